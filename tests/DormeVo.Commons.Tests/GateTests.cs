/*
 * Unit tests for the gate checks of ValidationGateClass: how a plate is classed (lists, tags,
 * special suffixes), free special vehicles, watched vehicles, lot-full decisions, paid periods,
 * visitor charging when a user or company has more cars than spaces, switch-over records,
 * auxiliary lots, slip comparison, in-lot checks and change logging. GateRecBase resets the static
 * ConfigInfo flags and replaces the TableDataCache lists with empty ones before each test, and its
 * helpers write rows through TestDb. Each test clears the tables it reads first, so rows left by
 * other tests do not change its results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DormeVo.Model;
using DormeVo.Model.GuestCarType;
using Xunit;

namespace DormeVo.Commons.Tests
{
    /// <summary>Set-up shared by GateTests and RecTests: default gate settings, cached lists held in memory, row helpers.</summary>
    public abstract class GateRecBase : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own Vg and its own
        /// Now.
        /// </summary>
        protected readonly ValidationGateClass Vg = new ValidationGateClass();
        /// <summary>
        /// Now is read once, so every row a test inserts and every time it asserts refers to the
        /// same instant.
        /// </summary>
        protected readonly DateTime Now = DateTime.Now;

        /// <summary>
        /// The flags and cached lists are static, so they must be reset here or one test's settings
        /// would leak into the next. The tests then add tags to the emptied lists directly.
        /// </summary>
        protected GateRecBase()
        {
            ConfigInfo.IsLongUserToTemp = ConfigInfo.IsFuzzyMatch = ConfigInfo.IsEnabledCarCodeMatch = ConfigInfo.IsUpLoadSHData = false;
            ConfigInfo.IsMilitaryCharge = ConfigInfo.IsPliceCharge = ConfigInfo.IsConsulateCharge = ConfigInfo.IsPlateColorCharge = false;
            TableDataCache.IsLoad = true;
            TableDataCache.AllPublicsecurity = new List<tc_publicsecurity>();
            TableDataCache.ALLControlVehicle = new List<tc_publicsecurity>();
            TableDataCache.AllSimilarcarcode = new List<pb_similarcarcode>();
            TableDataCache.AllParkinglotinfoList = new List<tc_parkinglotinfo>();
        }

        public void Dispose()
        {
            // Runs after each test and puts the charge flags back to false, so a test that sets
            // IsPliceCharge or IsLongUserToTemp does not change later tests.
            ConfigInfo.IsLongUserToTemp = ConfigInfo.IsFuzzyMatch = ConfigInfo.IsEnabledCarCodeMatch = false;
            ConfigInfo.IsMilitaryCharge = ConfigInfo.IsPliceCharge = ConfigInfo.IsConsulateCharge = ConfigInfo.IsPlateColorCharge = false;
            TableDataCache.IsLoad = false;
        }

        /// <summary>A long-term user with up to five plates (CarCode, CarCode1..4).</summary>
        protected static void User(string name, int rule, int spaces, DateTime bgn, DateTime end, params string[] cars)
        {
            // Array.Copy fills the first slots and leaves the rest null, so a user with two plates
            // gets null in CarCode2..4. Passing more than five plates makes Array.Copy throw.
            var c = new string[5];
            Array.Copy(cars, c, cars.Length);
            TestDb.Exec("INSERT INTO tc_userinfo (UserName,ChargeRuleID,ParkingLot,Bgndt,Enddt,CarCode,CarCode1,CarCode2,CarCode3,CarCode4) VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9)",
                name, rule, spaces, bgn, end, c[0], c[1], c[2], c[3], c[4]);
        }

        /// <summary>An in-lot row (tc_usercrdtm_in); returns its RecordID.</summary>
        protected static int InLot(string car, int rule, DateTime crdtm, int lot = 1, int channel = 1)
        {
            // The insert and LAST_INSERT_ID run in one command, so the id read back is the row
            // just inserted. UserName and CarType are fixed, so only plate, rule, time, lot and
            // channel vary between rows.
            return Convert.ToInt32(TestDb.Scalar("INSERT INTO tc_usercrdtm_in (CarCode,ChargeRuleID,Crdtm,ParkingLotID,ChannelID,UserName,CarType) VALUES (@p0,@p1,@p2,@p3,@p4,'临时用户',13); SELECT LAST_INSERT_ID()",
                car, rule, crdtm, lot, channel));
        }

        /// <summary>A white-list (type) or black-list (type 0) row valid around now.</summary>
        protected void Listed(string car, int type)
        {
            // The row is valid from one day before Now to one day after it. GATE01 relies on this:
            // a time two days out falls outside the window.
            TestDb.Exec("INSERT INTO tc_usercarcodewhiteinfo (CarCode,WhiteType,StartTime,EndTime) VALUES (@p0,@p1,@p2,@p3)", car, type, Now.AddDays(-1), Now.AddDays(1));
        }

        protected static tc_publicsecurity Tag(string position, string content, string type, int control = 0)
        {
            return new tc_publicsecurity { TagPosition = position, TagContent = content, PublicSecurityType = type, ControlType = control };
        }

        protected static int Count(string table, string where = "1=1", params object[] args)
        {
            // The where text is joined straight into the SQL and its values bind as @p0, @p1 and
            // so on. With the default "1=1", Count returns the number of rows in the table.
            return Convert.ToInt32(TestDb.Scalar("SELECT COUNT(*) FROM " + table + " WHERE " + where, args));
        }
    }

    public class GateTests : GateRecBase
    {
        /// <summary>
        /// The enum members are cast to int once because GetCarType and the char-array
        /// IsPublic_Security return plain ints.
        /// </summary>
        static readonly int JWXC = (int)EnumCarCode_WhiteType.JWXC, JJC = (int)EnumCarCode_WhiteType.JJC, Tempmonth = (int)EnumCarCode_WhiteType.Tempmonth;

        [Fact]
        public void GATE01_GetCarType_classifies_plates()
        {
            // Emptying the list table first lets the first assert treat 京A12345 as unlisted, which
            // gives type 13.
            TestDb.Clear("tc_usercarcodewhiteinfo");
            Assert.Equal(13, Vg.GetCarType("京A12345"));
            Listed("京B00001", 0);
            // A black-list row (WhiteType 0) comes back as type 4, and IsBlackCarCode reports the
            // same plate as black.
            Assert.Equal(4, Vg.GetCarType("京B00001"));
            string remark = null;
            Assert.True(Vg.IsBlackCarCode("京B00001", ref remark));
            Listed("京C00001", 10);
            Assert.Equal(10, Vg.GetCarType("京C00001"));
            DateTime start, end;
            // getMyType checks the list at the given time string and returns the row's window
            // through start and end, here ending on Now+1 day.
            Assert.Equal(10, Vg.getMyType("京C00001", Now.ToString("yyyy-MM-dd HH:mm:ss"), out start, out end));
            Assert.Equal(Now.AddDays(1).Date, end.Date);
            // At Now+2 days the white row has expired, so the plate falls back to 13, the same
            // type as an unlisted plate.
            Assert.Equal(13, Vg.getMyType("京C00001", Now.AddDays(2).ToString("yyyy-MM-dd HH:mm:ss"), out start, out end));
            // The char-array overload returns JWXC for plates that begin with WJ or WA.
            Assert.Equal(JWXC, Vg.IsPublic_Security("WJ12345".ToCharArray()));
            Assert.Equal(JWXC, Vg.IsPublic_Security("WA12345".ToCharArray()));
            Assert.Equal(JJC, Vg.GetCarType("京A1234警"));
            Assert.Equal(Tempmonth, Vg.GetCarType("沪A1234领"));
            // A plate that begins with V1 matches none of the special rules and stays 13.
            Assert.Equal(13, Vg.GetCarType("V112345"));
            TableDataCache.AllPublicsecurity.Add(Tag("车牌头部", "粤Z", "7"));
            // A head tag for 粤Z with PublicSecurityType "7" makes GetCarType return 7, even though
            // the plate also ends in 港.
            Assert.Equal(7, Vg.GetCarType("粤Z1234港"));
        }

        [Fact]
        public void GATE01_special_plate_then_black_list_then_white_list()
        {
            TestDb.Clear("tc_usercarcodewhiteinfo");
            // black before white
            Listed("京D00001", 0);
            Listed("京D00001", 10);
            // One plate on both lists gives 4, so the black row is read before the white one.
            Assert.Equal(4, Vg.GetCarType("京D00001"));
            // a special plate returns before the black list is read
            Listed("京A1234警", 0);
            Assert.Equal(JJC, Vg.GetCarType("京A1234警"));
            // tags come before the fixed prefix rules
            TableDataCache.AllPublicsecurity.Add(Tag("车牌头部", "WJ", "8"));
            // With a head tag for WJ of type "8", WJ12345 gives 8 rather than the JWXC it got in
            // GATE01.
            Assert.Equal(8, Vg.GetCarType("WJ12345"));
            // a tag giving 12 goes on to the black and white lists, other tag types do not
            TableDataCache.AllPublicsecurity.Add(Tag("车牌尾部", "学", "12"));
            TableDataCache.AllPublicsecurity.Add(Tag("车牌包含", "挂", "3"));
            Listed("京E1234学", 0);
            Listed("京F1234学", 10);
            Listed("京G123挂4", 10);
            Assert.Equal(4, Vg.GetCarType("京E1234学"));
            Assert.Equal(10, Vg.GetCarType("京F1234学"));
            // The 挂 tag of type 3 returns 3 even though a white row of type 10 exists for that
            // plate.
            Assert.Equal(3, Vg.GetCarType("京G123挂4"));
        }

        [Fact]
        public void GATE02_IsPublic_Security_free_special_vehicle()
        {
            // The string overload returns true for the police, WJ and 领 plates that GetCarType
            // classes as special, and false for an ordinary plate.
            Assert.True(Vg.IsPublic_Security("京A1234警"));
            Assert.True(Vg.IsPublic_Security("WJ12345"));
            Assert.True(Vg.IsPublic_Security("沪A1234领"));
            Assert.False(Vg.IsPublic_Security("京A12345"));
            Assert.True(Vg.IsPublic_Security_Vehicle("京A1234警".ToCharArray()));
            Assert.False(Vg.IsPublic_Security_Vehicle("京A12345".ToCharArray()));
            ConfigInfo.IsPliceCharge = true;
            // With IsPliceCharge set, the 警 plate is charged while WJ stays free, so each flag
            // covers only its own kind of plate.
            Assert.False(Vg.IsPublic_Security("京A1234警"));
            Assert.True(Vg.IsPublic_Security("WJ12345"));
            ConfigInfo.IsMilitaryCharge = ConfigInfo.IsConsulateCharge = true;
            Assert.False(Vg.IsPublic_Security("WJ12345"));
            // After the military and consulate flags are also set, none of the three special
            // plates passes as free.
            Assert.False(Vg.IsPublic_Security("沪A1234领"));
        }

        [Fact]
        public void GATE03_JudgeControlVehicle_per_direction()
        {
            TableDataCache.ALLControlVehicle.Add(Tag("车牌尾部", "学", "", 1));
            TableDataCache.ALLControlVehicle.Add(Tag("车牌头部", "沪C", "", 0));
            // The tail tag has ControlType 1 and matches at direction 0 but not at direction 1.
            // The head tag has ControlType 0 and matches at direction 1.
            Assert.True(Vg.JudgeControlVehicle("京A1234学", 0));
            Assert.False(Vg.JudgeControlVehicle("京A1234学", 1));
            Assert.True(Vg.JudgeControlVehicle("沪C12345", 1));
            // A plate that matches no tag is never held, whatever the direction.
            Assert.False(Vg.JudgeControlVehicle("京A12345", 0));
        }

        [Fact]
        public void GATE04_Judge_ParkingFull_by_rule()
        {
            TestDb.Clear("tc_chargerule");
            // Rule 1001 is stored as not fixed and rule 5 as fixed, so the two rules take
            // different branches in Judge_ParkingFull.
            TestDb.Exec("INSERT INTO tc_chargerule (ChargeRuleID,ChargeRuleName,IsFixed) VALUES (1001,'临时',0),(5,'固定',1)");
            var full = new tc_parkinglotinfo { RecordId = 1, PrepCw = 0 };
            // With PrepCw 0, a not-fixed rule is refused as full while the fixed rule 5 still gets
            // in.
            Assert.True(Vg.Judge_ParkingFull(1001, full));
            Assert.False(Vg.Judge_ParkingFull(5, full));
            Assert.False(Vg.Judge_ParkingFull(1001, new tc_parkinglotinfo { RecordId = 1, PrepCw = 1 }));
            // One free space (PrepCw 1) or a null lot both count as not full.
            Assert.False(Vg.Judge_ParkingFull(1001, null));
            var rules = new List<tc_chargerule> { new tc_chargerule { ChargeRuleID = 5, IsFixed = true } };
            Assert.False(Vg.Judge_ParkingFull(5, rules, full));
            // The list overload reads IsFixed from the supplied rules. Its fourth argument, false,
            // makes even the fixed rule 5 see the lot as full.
            Assert.True(Vg.Judge_ParkingFull(5, rules, full, false));
        }

        [Fact]
        public void GATE05_paid_period_and_days_left()
        {
            TestDb.Clear("tc_userinfo", "tc_deptcarinfo", "pb_department");
            User("张三", 5, 1, Now.AddDays(-30), Now.AddDays(10).AddHours(1), "京A12345");
            // Enddt is Now+10 days+1 hour, so ten whole days are left. After the update to Now-2
            // days the plate reports -1.
            Assert.Equal(10, ValidationGateClass.GetLongUserInfor("京A12345"));
            Assert.False(Vg.EachIssue_IsValidity("京A12345"));
            TestDb.Exec("UPDATE tc_userinfo SET Enddt=@p0", Now.AddDays(-2));
            // EachIssue_IsValidity returns true when the paid period is over and false while it is
            // running.
            Assert.True(Vg.EachIssue_IsValidity("京A12345"));
            Assert.Equal(-1, ValidationGateClass.GetLongUserInfor("京A12345"));
            Assert.Equal(-2, ValidationGateClass.GetLongUserInfor("京Z99999"));
            // An unknown plate gives -2 from GetLongUserInfor, but EachIssue_IsValidity returns
            // false for it, as it does for a valid user.
            Assert.False(Vg.EachIssue_IsValidity("京Z99999"));
        }

        [Fact]
        public void GATE05_same_day_grace_only_for_EachIssue_IsValidity()
        {
            var endedToday = new tc_userinfo { Bgndt = Now.AddDays(-30), Enddt = DateTime.Today };
            var startsLaterToday = new tc_userinfo { Bgndt = DateTime.Today.AddDays(1).AddSeconds(-1), Enddt = Now.AddDays(30) };
            var startsTomorrow = new tc_userinfo { Bgndt = DateTime.Today.AddDays(1), Enddt = Now.AddDays(30) };
            // Enddt at today's midnight already counts as expired (-1) for GetLongUserInfor, but
            // EachIssue_IsValidity still lets it through for the rest of the day.
            Assert.False(Vg.EachIssue_IsValidity(endedToday));
            Assert.False(Vg.EachIssue_IsValidity(startsLaterToday));
            // A start at 23:59:59 today is accepted; a start at midnight tomorrow is the first one
            // refused.
            Assert.True(Vg.EachIssue_IsValidity(startsTomorrow));
            Assert.Equal(-1, ValidationGateClass.GetLongUserInfor(endedToday, null));
            Assert.Equal(-1, ValidationGateClass.GetLongUserInfor(startsLaterToday, null));
            var dept = new view_deptuser { BeginDate = Now.AddDays(-30), EndDate = DateTime.Today };
            Assert.False(Vg.EachIssue_IsValidity(dept));
            dept.EndDate = DateTime.Today.AddSeconds(-1);
            // For a company user, an EndDate one second before today's midnight is the first one
            // refused.
            Assert.True(Vg.EachIssue_IsValidity(dept));
            // A null user with no company record gives -2, the same as an unknown plate.
            Assert.Equal(-2, ValidationGateClass.GetLongUserInfor(null, null));
        }

        [Fact]
        public void GATE06_one_space_several_cars_visitor_charge()
        {
            TestDb.Clear("tc_userinfo", "tc_usercrdtm_in", "tc_longusertocasualuser", "tc_deptcarinfo", "tc_usercrdtm_in_auxiliary");
            User("张三", 5, 2, Now.AddDays(-30), Now.AddDays(30), "京A11111", "京A22222", "京A33333");
            InLot("京A11111", 5, Now.AddHours(-1));
            int rule;
            // Two spaces and only one of the user's cars in the lot, so the third car enters under
            // the user's own rule 5.
            Assert.False(Vg.LongUerInTempUserCharge("京A33333", out rule));
            Assert.Equal(5, rule);
            // CarCode3 was left null by User, so this adds a fourth plate to the same user rather
            // than replacing one.
            TestDb.Exec("UPDATE tc_userinfo SET CarCode3='京B22222'");
            InLot("京A22222", 1001, Now.AddMinutes(-30));
            InLot("京B22222", 1001, Now.AddMinutes(-20));
            // Three of the user's cars are now in the lot (one under 5, two under 1001) for two
            // spaces, so the arriving car is charged as a visitor.
            Assert.True(Vg.LongUerInTempUserCharge("京A33333", out rule));
            var user = new BLL.tc_userinfo().GetModelByCarCode("京B22222");
            // The user is found by its fourth plate, and its in-lot list holds all three rows
            // inserted above.
            Assert.Equal(3, Vg.GetLongUserCrdtm_in_List(user).Count);

            var dept = new view_deptuser { DeptId = 7, CarCode = "津A00001", ParkingLot = 1 };
            TestDb.Exec("INSERT INTO tc_deptcarinfo (DeptId,CarCode) VALUES (7,'津A00001'),(7,'津A00002')");
            // Company 7 has two cars for one space and none of them is in, so its car is not
            // charged.
            Assert.False(Vg.DeptUserInTempUserCharge(dept));
            Assert.False(Vg.DeputLongUerInCheckAuxiliaryCarCode(dept));
            InLot("津A00002", 1001, Now.AddMinutes(-10));
            Assert.True(Vg.DeptUserInTempUserCharge(dept));
            TestDb.Exec("INSERT INTO tc_usercrdtm_in_auxiliary (CarCode,ChargeRuleID) VALUES ('津A00002',1001)");
            // The auxiliary check reads tc_usercrdtm_in_auxiliary, so it turns true only after a
            // row is written there.
            Assert.True(Vg.DeputLongUerInCheckAuxiliaryCarCode(dept));
        }

        [Fact]
        public void GATE06_visitor_count_of_user_with_more_cars_than_spaces()
        {
            TestDb.Clear("tc_userinfo", "tc_usercrdtm_in", "tc_longusertocasualuser", "tc_usercrdtm_in_auxiliary");
            User("李四", 5, 2, Now.AddDays(-30), Now.AddDays(30), "京A11111", "京A22222", "京A33333");
            // Dropping the sub-second part makes InTime in the switch-over rows equal to the Crdtm
            // stored for the in-lot row, so the match the test comments describe can succeed.
            DateTime t1 = new DateTime(Now.Year, Now.Month, Now.Day, Now.Hour, Now.Minute, Now.Second).AddHours(-2);
            InLot("京A11111", 5, t1);
            InLot("京A22222", 1001, t1.AddMinutes(30));
            int rule;
            // 京A11111 is in under rule 5 and 京A22222 under 1001: one visitor car for two spaces.
            Assert.False(Vg.LongUerInTempUserCharge("京A33333", out rule));   // one visitor car in, two spaces
            TestDb.Exec("INSERT INTO tc_longusertocasualuser (CarCode,ChargeRuleID,InTime,LastUserCarCode) VALUES ('京A11111',5,@p0,'京A22222')", t1);
            Assert.False(Vg.LongUerInTempUserCharge("京A33333", out rule));   // switch-over ignored while the feature is off
            ConfigInfo.IsLongUserToTemp = true;
            Assert.True(Vg.LongUerInTempUserCharge("京A33333", out rule));    // switch-over car still in the lot counts
            var user = new BLL.tc_userinfo().GetModelByCarCode("京A33333");
            List<tc_usercrdtm_in> others;
            Assert.True(Vg.LongUerInTempUserCharge("京A33333", user, out others));
            // The overload that takes the user returns the user's in-lot rows; here both inserted
            // rows come back.
            Assert.Equal(2, others.Count);
            // a switch-over record whose car left (entry time no longer matches) is not counted, and is deleted at entry
            TestDb.Exec("UPDATE tc_longusertocasualuser SET InTime=@p0", t1.AddDays(-1));
            Assert.False(Vg.LongUerInTempUserCharge("京A33333", out rule));
            Assert.False(Vg.LongUerInTempUserCharge("京A33333", user, out others));
            // The second call removes the stale switch-over row, so the table is empty afterwards.
            Assert.Equal(0, Count("tc_longusertocasualuser"));
            // the arriving car's own switch-over record is deleted at entry
            TestDb.Exec("INSERT INTO tc_longusertocasualuser (CarCode,ChargeRuleID,InTime,LastUserCarCode) VALUES ('京A33333',5,@p0,'京A22222')", t1);
            Vg.LongUerInTempUserCharge("京A33333", user, out others);
            Assert.Equal(0, Count("tc_longusertocasualuser"));
            // the caller's table of in-lot rows
            var dt = TestDb.Table("SELECT * FROM tc_usercrdtm_in");
            // This overload reads the in-lot rows from the passed DataTable rather than querying,
            // so updating the database does not affect a table read earlier.
            Assert.False(Vg.LongUerInTempUserCharge("京A33333", user, out rule, dt));
            TestDb.Exec("UPDATE tc_usercrdtm_in SET ChargeRuleID=1002");
            // After the update both in-lot rows carry rule 1002, and the arriving car is charged
            // as a visitor.
            Assert.True(Vg.LongUerInTempUserCharge("京A33333", user, out rule, TestDb.Table("SELECT * FROM tc_usercrdtm_in")));
            // no more cars than spaces: never a visitor
            TestDb.Exec("UPDATE tc_userinfo SET ParkingLot=3");
            Assert.False(Vg.LongUerInTempUserCharge("京A33333", out rule));
            // auxiliary area: every inside row counts
            TestDb.Exec("UPDATE tc_userinfo SET ParkingLot=1");
            TestDb.Exec("INSERT INTO tc_usercrdtm_in_auxiliary (CarCode,ChargeRuleID,Crdtm) VALUES ('京A11111',5,@p0)", t1);
            // One space and one auxiliary row for 京A11111, so the auxiliary check finds the user
            // full.
            Assert.True(Vg.LongUerInCheckAuxiliaryCarCode("京A33333"));
            // a company's stale switch-over row is deleted and not counted: its one space stays free
            TestDb.Clear("tc_usercrdtm_in", "tc_deptcarinfo");
            TestDb.Exec("INSERT INTO tc_deptcarinfo (DeptId,CarCode) VALUES (7,'津A00001'),(7,'津A00002')");
            TestDb.Exec("INSERT INTO tc_longusertocasualuser (CarCode,ChargeRuleID,InTime,LastUserCarCode) VALUES ('津A00002',1001,@p0,'津A00001')", t1);
            // The company's switch-over row points at cars that are not in the lot, so it is
            // removed and the arriving car is not charged.
            Assert.False(Vg.DeptUserInTempUserCharge(new view_deptuser { DeptId = 7, CarCode = "津A00001", ParkingLot = 1 }));
            Assert.Equal(0, Count("tc_longusertocasualuser"));
        }

        [Fact]
        public void GATE07_JudgeIsLongUserToTempUser_records_switch_over()
        {
            TestDb.Clear("tc_userinfo", "tc_usercrdtm_in", "tc_longusertocasualuser");
            User("张三", 5, 2, Now.AddDays(-30), Now.AddDays(30), "京A11111", "京A22222", "京A33333");
            InLot("京A11111", 5, Now.AddHours(-3));
            InLot("京A22222", 5, Now.AddHours(-2));
            InLot("京A33333", 1001, Now);
            // Two of the user's cars are in under rule 5 for two spaces, and a third arrives under
            // 1001, so a switch-over row is written.
            Vg.JudgeIsLongUserToTempUser(null, null, "京A33333", Now, Now, 3, 1, 1001, "", 9, 1);
            var t = TestDb.Table("SELECT CarCode,ChargeRuleID,LastUserCarCode,ChannelID,ParkingLotID FROM tc_longusertocasualuser");
            Assert.Equal(1, t.Rows.Count);
            Assert.Equal("京A11111", t.Rows[0]["CarCode"]);
            Assert.Equal(5, Convert.ToInt32(t.Rows[0]["ChargeRuleID"]));
            Assert.Equal("京A33333", t.Rows[0]["LastUserCarCode"]);
            // The row names the earliest car 京A11111 with its own rule 5, records the arriving
            // plate as LastUserCarCode, and stores the channel passed as the sixth argument.
            Assert.Equal(3, Convert.ToInt32(t.Rows[0]["ChannelID"]));

            TestDb.Clear("tc_longusertocasualuser");
            TestDb.Exec("UPDATE tc_userinfo SET Enddt=@p0", Now.AddDays(-2));
            // After the paid period has ended, the same call writes no switch-over row.
            Vg.JudgeIsLongUserToTempUser(null, null, "京A33333", Now, Now, 3, 1, 1001, "", 9, 1);
            Assert.Equal(0, Count("tc_longusertocasualuser"));
        }

        [Fact]
        public void GATE08_IsAuxiliaryChannelInOrOut()
        {
            TestDb.Clear("tc_parkinglotinfo");
            TestDb.Exec("INSERT INTO tc_parkinglotinfo (RecordId,ParkingLotName,ParentId,CountCw,StopCw,PrepCw) VALUES (1,'主',0,10,0,10),(2,'辅',1,5,0,5)");
            tc_parkinglotinfo lot = null;
            // Lot 2 has ParentId 1, so it is auxiliary and lot receives its row. Lot 1 has
            // ParentId 0 and is not auxiliary.
            Assert.True(Vg.IsAuxiliaryChannelInOrOut(2, ref lot));
            Assert.Equal(1, lot.ParentId);
            Assert.False(Vg.IsAuxiliaryChannelInOrOut(1, ref lot));
            Assert.False(Vg.IsAuxiliaryChannelInOrOut(99, ref lot));
            // For an unknown lot the ref argument is set back to null, not left with the row from
            // the earlier call.
            Assert.Null(lot);
            var lots = new List<tc_parkinglotinfo> { new tc_parkinglotinfo { RecordId = 2, ParentId = 1 } };
            // The list overload looks lots up in the passed list instead of the table.
            Assert.True(Vg.IsAuxiliaryChannelInOrOut(2, lots, ref lot));
            Assert.False(Vg.IsAuxiliaryChannelInOrOut(1, lots, ref lot));
        }

        [Fact]
        public void GATE09_CompareCarCode_slip_against_recognised()
        {
            // Plates that differ at the head but share the tail 2345 compare as equal; different
            // tails do not.
            Assert.True(Vg.CompareCarCode("京A12345", "沪B92345"));
            Assert.False(Vg.CompareCarCode("京A12345", "京A67890"));
            Assert.True(Vg.CompareCarCode("京A12345", "未识别"));
            // A side reading 未识别 or 无车牌 matches any plate.
            Assert.True(Vg.CompareCarCode("无车牌", "京A67890"));
            // a partial plate is compared from its end
            Assert.True(Vg.CompareCarCode("京A12345", "2345"));
            // A partial read matches when it equals the plate's end, as 2345 does, but not when it
            // differs, as 678 does.
            Assert.False(Vg.CompareCarCode("京A12345", "678"));
            // Expected false for serial S1 and 1.
            Assert.False(Vg.ValidationOutCarByChargeCarCode("S1", 1));
        }

        [Fact]
        public void GATE10_ValidationInField()
        {
            TestDb.Clear("tc_usercrdtm_in");
            InLot("粤B12345", 1001, Now);
            InLot("无车牌", 1001, Now);
            Assert.True(Vg.ValidationInField(new tc_cartriggerrecords { CarCode = "粤B12345" }));
            Assert.False(Vg.ValidationInField(new tc_cartriggerrecords { CarCode = "粤B99999" }));
            // A row stored under 无车牌 does not count as being in the lot, while a real plate with
            // an in-lot row does.
            Assert.False(Vg.ValidationInField(new tc_cartriggerrecords { CarCode = "无车牌" }));
        }

        [Fact]
        public void GATE11_CheckDiffrentValue()
        {
            // Each changed property is written as name:old改为new, and unchanged properties are left
            // out.
            Assert.Equal("A:1改为2", ValidationGateClass.CheckDiffrentValue(new { A = 1, B = "x" }, new { A = 2, B = "x" }));
            // audit fields are skipped; null and "" are the same
            var o = new tc_userinfo_station { Serial = "S1", CreateDate = Now, UserName = null };
            var n = new tc_userinfo_station { Serial = "S2", CreateDate = Now.AddDays(1), UserName = "" };
            // CreateDate differs but is skipped, and null against "" is not reported, so only
            // Serial appears.
            Assert.Equal("Serial:S1改为S2", ValidationGateClass.CheckDiffrentValue(o, n));
        }
    }
}
