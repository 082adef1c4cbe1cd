/*
 * xUnit tests that drive the parking-gate business classes against a test database and check the
 * rows they leave behind. Each test first empties the tables it touches through TestDb.Clear,
 * seeds rows with raw SQL or the InLot and User helpers, calls one business method, and then reads
 * the tables back. The Row helper asserts that a query returns exactly one row, so most checks
 * also prove that no duplicate row was written. Some tests also set static ConfigInfo switches and
 * TableDataCache collections, and later calls in the same test depend on those values.
 */
using System;
using System.Data;
using System.Linq;
using DormeVo.Commons.CommonBusiness;
using DormeVo.Commons.VideoRecognition;
using DormeVo.Model;
using Xunit;

namespace DormeVo.Commons.Tests
{
    /// <summary>
    /// The tests share the helpers inherited from GateRecBase, such as TestDb access, InLot, User,
    /// Count and Now, alongside the small static helpers below.
    /// </summary>
    public class RecTests : GateRecBase
    {
        /// <summary>
        /// Runs a query, fails the test unless exactly one row comes back, and returns that row. A
        /// lookup with this helper therefore also proves the table holds no second matching record.
        /// </summary>
        static DataRow Row(string sql, params object[] args)
        {
            var t = TestDb.Table(sql, args);
            Assert.Equal(1, t.Rows.Count);
            return t.Rows[0];
        }

        /// <summary>
        /// Converts through Convert.ToInt32 so a column of any integer width compares equal to an
        /// int literal in Assert.Equal.
        /// </summary>
        static int I(object o) { return Convert.ToInt32(o); }

        /// <summary>
        /// Saves an entry on channel 3 into lot 1 with image "a.jpg" and GUID "g". The rest are
        /// empty or zero, so only the plate and the time change between calls.
        /// </summary>
        static bool SaveIn(string car, DateTime t)
        {
            return CarInOutRecords.Save_CarInRecordByCarCode(3, 1, car, "", t, "a.jpg", 0, "g", "", 0, "", "", "", "");
        }

        [Fact]
        public void REC01_Save_CarInRecordByCarCode_main_lot_entry()
        {
            // Every table the entry save reads or writes starts empty, so the counts below see
            // only this test's rows.
            TestDb.Clear("tc_channel", "tc_usercrdtm_in", "tc_usercrdtmin_anomaly", "tc_userinfo", "tc_deptcarinfo", "pb_department", "tc_usercarcodewhiteinfo", "tc_usercrdtm_in_auxiliary");
            // Channel 3 carries charge rule 2, which a visitor entry is expected to inherit.
            TestDb.Exec("INSERT INTO tc_channel (ChannelID,ChargeRuleID) VALUES (3,2)");
            // Seeds an older in-lot row for the same plate under rule 1001, five hours back, so
            // the new entry has to deal with a car already recorded inside.
            int old = InLot("粤B12345", 1001, Now.AddHours(-5));
            TestDb.Exec("INSERT INTO tc_usercrdtm_in_auxiliary (CarCode) VALUES ('粤B12345')");
            // The time has 678 ms. The Crdtm check below expects the stored value without them.
            Assert.True(SaveIn("粤B12345", new DateTime(2024, 5, 1, 8, 0, 5, 678)));
            // The earlier in-lot row is gone. The entry replaces it rather than adding a second
            // row for the plate.
            Assert.Equal(0, Count("tc_usercrdtm_in", "RecordID=@p0", old));
            Assert.Equal(0, Count("tc_usercrdtm_in_auxiliary"));
            // The replaced row goes to the anomaly table with its old rule 1001, not with the
            // channel's rule 2.
            Assert.Equal(1001, I(TestDb.Scalar("SELECT ChargeRuleID FROM tc_usercrdtmin_anomaly WHERE CarCode='粤B12345'")));
            var r = Row("SELECT * FROM tc_usercrdtm_in");
            Assert.Equal("粤B12345", r["CarCode"]);
            // With no user or department match, the entry is stored as a visitor: CarType 13, the
            // temporary-user name, and charge rule 2 taken from channel 3.
            Assert.Equal(13, I(r["CarType"]));
            Assert.Equal(new DateTime(2024, 5, 1, 8, 0, 5), r["Crdtm"]);
            Assert.Equal("临时用户", r["UserName"]);
            Assert.Equal(2, I(r["ChargeRuleID"]));
            Assert.Equal(3, I(r["ChannelID"]));
            Assert.Equal("g", r["GUID"]);

            // Registers the plate for a long-term user whose validity runs from yesterday to
            // thirty days ahead. The entry should then take that user's type, rule and card
            // serial.
            User("张三", 4, 1, Now.AddDays(-1), Now.AddDays(30), "粤B12345");
            TestDb.Exec("UPDATE tc_userinfo SET Serial='S1'");
            Assert.True(SaveIn("粤B12345", Now));
            r = Row("SELECT * FROM tc_usercrdtm_in");
            Assert.Equal(1, I(r["CarType"]));
            Assert.Equal(4, I(r["ChargeRuleID"]));
            Assert.Equal("张三", r["UserName"]);
            Assert.Equal("S1", r["Serial"]);
            // Re-entering the plate replaced the visitor row, so the anomaly table now holds two
            // rows: the original 1001 row and the visitor row.
            Assert.Equal(2, Count("tc_usercrdtmin_anomaly"));

            TestDb.Clear("tc_userinfo");
            // With the user removed, the plate is linked to a valid department on lot 1 with rule
            // 6. The entry then carries the department's rule and name.
            TestDb.Exec("INSERT INTO pb_department (RecordId,name,ChargeRuleId,BeginDate,EndDate,ParkingLot) VALUES (9,'财务部',6,@p0,@p1,1)", Now.AddDays(-1), Now.AddDays(30));
            TestDb.Exec("INSERT INTO tc_deptcarinfo (DeptId,CarCode) VALUES (9,'粤B12345')");
            Assert.True(SaveIn("粤B12345", Now));
            r = Row("SELECT * FROM tc_usercrdtm_in");
            Assert.Equal(1, I(r["CarType"]));
            Assert.Equal(6, I(r["ChargeRuleID"]));
            Assert.Equal("财务部", r["UserName"]);

            // a car with no plate leaves the sub-area rows of the other cars with no plate
            TestDb.Exec("INSERT INTO tc_usercrdtm_in_auxiliary (CarCode) VALUES ('无车牌')");
            Assert.True(SaveIn("无车牌", Now));
            // The save for a no-plate car leaves the matching sub-area row in place, unlike the
            // plated car above.
            Assert.Equal(1, Count("tc_usercrdtm_in_auxiliary", "CarCode='无车牌'"));
        }

        [Fact]
        public void REC02_auxiliary_area_passes_and_inside_rows()
        {
            TestDb.Clear("tc_channel", "tc_usercrdtm_in_auxiliary", "tc_auxiliarychannelinoutrecord", "tc_userinfo", "tc_deptcarinfo", "pb_department", "tc_usercarcodewhiteinfo");
            // Channel 5 has charge rule 0. The sub-area entry below ends up with rule 1.
            TestDb.Exec("INSERT INTO tc_channel (ChannelID,ChargeRuleID) VALUES (5,0)");
            var t = new DateTime(2024, 5, 1, 9, 0, 0);
            // The first sub-area entry for the plate returns true and stores a visitor row:
            // CarType 13 and the temporary-user name.
            Assert.True(CarInOutRecords.Save_CarInRecordByCarCodeAuxiliary(5, 2, "粤B12345", "", t, "b.jpg", 0));
            var r = Row("SELECT * FROM tc_usercrdtm_in_auxiliary");
            Assert.Equal(1, I(r["ChargeRuleID"]));
            Assert.Equal(13, I(r["CarType"]));
            Assert.Equal("临时用户", r["UserName"]);
            // A second entry five minutes later returns false. It still refreshes the existing
            // row's time and image instead of inserting another, which Row confirms by finding one
            // row.
            Assert.False(CarInOutRecords.Save_CarInRecordByCarCodeAuxiliary(5, 2, "粤B12345", "", t.AddMinutes(5), "c.jpg", 0));
            r = Row("SELECT * FROM tc_usercrdtm_in_auxiliary");
            Assert.Equal(t.AddMinutes(5), r["Crdtm"]);
            Assert.Equal("c.jpg", r["ImagePath"]);

            // The sub-area pass log stores direction 1, the card serial and the parking-lot id 2
            // given as the second argument.
            Assert.True(CarInOutRecords.SaveAuxiliaryChannelInOutRecord(5, 2, "粤B12345", "", t, 1, "b.jpg", "S1"));
            r = Row("SELECT * FROM tc_auxiliarychannelinoutrecord");
            Assert.Equal(1, I(r["InOrOut"]));
            Assert.Equal("S1", r["Serial"]);
            Assert.Equal(2, I(r["ParkingLotID"]));
        }

        [Fact]
        public void REC03_movement_history_cache_and_repeat_check()
        {
            TestDb.Clear("tc_usercrdtm", "tc_userinfo", "tc_channel", "tc_usercarcodewhiteinfo", "tc_deptcarinfo", "pb_department", "tc_usercrdtm_in");
            TestDb.Exec("INSERT INTO tc_channel (ChannelID,ChargeRuleID) VALUES (3,2)");
            var t = Now.AddMinutes(-5);
            int id, id2;
            // Direction 0 is an entry. The out parameter returns the new RecordId, and the row
            // carries channel 3's rule 2, the reliability text and visitor CarType 13.
            Assert.True(CarInOutRecords.Save_CarInOrOutRecordByCarCode(3, 1, "粤B12345", "", t, 0, "a.jpg", 0, null, 0, "", "", "", "90", out id));
            Assert.True(id > 0);
            var r = Row("SELECT * FROM tc_usercrdtm WHERE RecordId=@p0", id);
            Assert.Equal(2, I(r["ChargeRuleID"]));
            Assert.Equal("90", r["Reliability"]);
            Assert.Equal(13, I(r["CarType"]));
            // The same entry again, with the same plate, time and direction, is refused, and the
            // out id is reset to 0.
            Assert.False(CarInOutRecords.Save_CarInOrOutRecordByCarCode(3, 1, "粤B12345", "", t, 0, "a.jpg", 0, null, 0, "", "", "", "90", out id2));
            Assert.Equal(0, id2);
            // Direction 1 with the same time is accepted, so the refusal above depends on the
            // direction as well as the plate and time.
            Assert.True(CarInOutRecords.Save_CarInOrOutRecordByCarCode(3, 1, "粤B12345", "", t, 1, "a.jpg", 0, null, 0, "", "", "", "90"));

            var cam = new CameraResult { pateno = "粤B12345", EventDt = t.AddSeconds(30) };
            // The cache key joins the plate, "&" and the event time's default string form. It must
            // be built exactly the same way to find the list the save stored.
            string key = cam.pateno + "&" + cam.EventDt;
            TableDataCache.AllUsercrdtmList.Clear();
            // Passing a CameraResult makes the save also put a cache entry under that key, whose
            // single item carries the cache label.
            Assert.True(CarInOutRecords.Save_CarInOrOutRecordByCarCode(3, 1, "粤B12345", "", cam.EventDt, 1, "b.jpg", 0, null, 0, "", "", "", "90", out id, "", cam));
            Assert.Equal("缓存", TableDataCache.AllUsercrdtmList[key].Single().CarLabel);
            // The plate now has three movement rows: the entry at t, the exit at t, and the exit
            // at t+30 s. The list starts with the record just saved, and GetInOutList replaces the
            // cache entry with this same list instance.
            var list = CarInOutRecords.GetInOutList("粤B12345", cam.EventDt, 1, 3, cam);
            Assert.Equal(3, list.Count);
            Assert.Equal(id, list[0].RecordId);
            Assert.Same(list, TableDataCache.AllUsercrdtmList[key]);
            TableDataCache.AllUsercrdtmList.Clear();

            // repeat check: an entry within RepeatRecordTime is a repeat; on the top-level area the inside image is refreshed
            ConfigInfo.RepeatRecordTime = 60;
            // Lot 1 is registered with ParentId 0, making it a top-level area for the image
            // refresh below.
            TableDataCache.AllParkinglotinfoList.Add(new tc_parkinglotinfo { RecordId = 1, ParentId = 0 });
            InLot("粤B54321", 2, Now.AddSeconds(-20));
            Assert.True(CarInOutRecords.Save_CarInOrOutRecordByCarCode(3, 1, "粤B54321", "", Now.AddSeconds(-20), 0, "a.jpg", 0, null, 0, "", "", "", "90"));
            // The entry 20 s ago falls inside the 60 s window, so direction "0" is reported as a
            // repeat, and the in-lot row's image is replaced with new.jpg.
            Assert.True(CarInOutRecords.IsExistOneMinuteRecord(1, "粤B54321", "new.jpg", "0"));
            Assert.Equal("new.jpg", TestDb.Scalar("SELECT ImagePath FROM tc_usercrdtm_in WHERE CarCode='粤B54321'"));
            // Direction "1" finds no exit within the window for this plate, so it is not a repeat.
            Assert.False(CarInOutRecords.IsExistOneMinuteRecord(1, "粤B54321", "new.jpg", "1"));
            // That plate's latest movement is about 4.5 minutes old, past the 60 s window, so it
            // is not a repeat.
            Assert.False(CarInOutRecords.IsExistOneMinuteRecord(1, "粤B12345", "new.jpg", "0"));
        }

        [Fact]
        public void REC04_Save_CarInOut_RecordByCarCode_pairs()
        {
            TestDb.Clear("tc_usercrdtm_inout");
            var tIn = new DateTime(2024, 5, 1, 8, 0, 0);
            var tOut = tIn.AddHours(2);
            // The first entry for plate, lot and "V1" creates a pair row holding in-record 101.
            // DateTime.MinValue stands for no exit yet.
            int x = CarInOutRecords.Save_CarInOut_RecordByCarCode(1, "V1", "粤B12345", tIn, DateTime.MinValue, "0", 101);
            Assert.True(x > 0);
            // A second entry while the pair is still open returns 0 and leaves in-record 101 in
            // place.
            Assert.Equal(0, CarInOutRecords.Save_CarInOut_RecordByCarCode(1, "V1", "粤B12345", tIn, DateTime.MinValue, "0", 102));
            // The exit, marked "1", closes the same pair and returns its id. It sets OutTime and
            // OutRecordId 202 and keeps InRecordId 101.
            Assert.Equal(x, CarInOutRecords.Save_CarInOut_RecordByCarCode(1, "V1", "粤B12345", tIn, tOut, "1", 202));
            var r = Row("SELECT * FROM tc_usercrdtm_inout");
            Assert.Equal(tOut, r["OutTime"]);
            Assert.Equal(202, I(r["OutRecordId"]));
            Assert.Equal(101, I(r["InRecordId"]));
            // An exit for a plate with no open pair returns 0 and creates no row, so Row above
            // still finds exactly one.
            Assert.Equal(0, CarInOutRecords.Save_CarInOut_RecordByCarCode(1, "V1", "粤B99999", tIn, tOut, "1", 203));
        }

        /// <summary>
        /// Resets lot 1 as a top-level area of 50 spaces with the given parked and free counts.
        /// </summary>
        static void Lot(int stop, int prep)
        {
            TestDb.Clear("tc_parkinglotinfo");
            TestDb.Exec("INSERT INTO tc_parkinglotinfo (RecordId,ParkingLotName,ParentId,CountCw,StopCw,PrepCw) VALUES (1,'A区',0,50,@p0,@p1)", stop, prep);
        }

        static void AssertLot(int stop, int prep)
        {
            var r = Row("SELECT StopCw,PrepCw FROM tc_parkinglotinfo WHERE RecordId=1");
            Assert.Equal(stop, I(r["StopCw"]));
            Assert.Equal(prep, I(r["PrepCw"]));
        }

        [Fact]
        public void REC05_parked_and_free_space_counts()
        {
            Lot(40, 10);
            // Entry (0) moves one space from free to parked: 40/10 becomes 41/9. Exit (1) moves it
            // back: 40/10 becomes 39/11.
            CarInOutRecords.Edit_ParkingNumber(0, 1);
            AssertLot(41, 9);
            Lot(40, 10);
            CarInOutRecords.Edit_ParkingNumber(1, 1);
            AssertLot(39, 11);
            int p;
            Lot(40, 10);
            // The overload also returns the free count after the change: 9 after an entry from
            // 40/10, then 10 after the following exit.
            Assert.True(CarInOutRecords.Edit_ParkingNumber(0, 1, 3, out p));
            Assert.Equal(9, p);
            AssertLot(41, 9);
            Assert.True(CarInOutRecords.Edit_ParkingNumber(1, 1, 3, out p));
            Assert.Equal(10, p);

            TestDb.Clear("tc_usercrdtm_in");
            // Forty cars sit in lot 1, and one more is seeded with an extra InLot argument of 2.
            for (int i = 0; i < 40; i++) InLot("粤B1" + i.ToString("0000"), 1001, Now);
            InLot("粤B99999", 1001, Now, 2);
            // The record-based update on an entry still gives 41 parked and 9 free from the 40/10
            // start.
            Assert.True(CarInOutRecords.Edit_ParkingNumberByRecord(0, 1, 3, out p));
            Assert.Equal(9, p);
            AssertLot(41, 9);
        }

        [Fact]
        public void REC06_Get_CarCode_long_term_user()
        {
            TestDb.Clear("tc_userinfo");
            User("张三", 4, 1, Now.AddDays(-1), Now.AddDays(30), "粤B12345", "粤C88888");
            bool isLong;
            tc_userinfo u = null;
            // The read plate differs from the registered one only in its first character, and it
            // resolves to the long-term plate, sets isLong and fills the user.
            Assert.Equal("粤B12345", QueryCarCodeClass.Get_CarCode("湘B12345", out isLong, ref u));
            Assert.True(isLong);
            Assert.Equal("张三", u.UserName);
            // A last-character difference is not matched. The read plate comes back unchanged,
            // isLong is false, and the user reference is set back to null.
            Assert.Equal("粤B12346", QueryCarCodeClass.Get_CarCode("粤B12346", out isLong, ref u));
            Assert.False(isLong);
            Assert.Null(u);
        }

        [Fact]
        public void REC06_exact_before_fuzzy_and_similar_plates()
        {
            TestDb.Clear("tc_userinfo");
            User("张三", 4, 1, Now.AddDays(-1), Now.AddDays(30), "粤B12345", "粤C88888");
            bool isLong;
            tc_userinfo u = null;
            // The user's second registered plate matches exactly and counts as long-term too.
            Assert.Equal("粤C88888", QueryCarCodeClass.Get_CarCode("粤C88888", out isLong, ref u));
            Assert.True(isLong);
            // a listed similar plate is never matched fuzzily
            TableDataCache.AllSimilarcarcode.Add(new pb_similarcarcode { TempCarCode = "湘B12345", LongCarCode = "粤B12345" });
            // Once the read plate is listed as similar to a long-term plate, the first-character
            // match no longer applies and the plate stays a visitor.
            Assert.Equal("湘B12345", QueryCarCodeClass.Get_CarCode("湘B12345", out isLong, ref u));
            Assert.False(isLong);
            // under 7 characters only an exact match counts
            Assert.Equal("B12345", QueryCarCodeClass.Get_CarCode("B12345", out isLong, ref u));
            Assert.False(isLong);
            // The no-plate marker is returned unchanged.
            Assert.Equal("无车牌", QueryCarCodeClass.Get_CarCode("无车牌", out isLong, ref u));
        }

        /// <summary>
        /// Runs the in-lot plate search on the first table with no extra condition, newest first,
        /// and reports through fuzzy whether fuzzy matching was used.
        /// </summary>
        static DataTable Ds(string code, out bool fuzzy)
        {
            return QueryCarCodeClass.Get_CarCodeDs(0, code, "", "Crdtm desc", out fuzzy).Tables[0];
        }

        [Fact]
        public void REC07_find_in_lot_cars_exact_then_fuzzy()
        {
            TestDb.Clear("tc_usercrdtm_in", "pb_carcodemach");
            InLot("粤B12345", 1001, Now.AddHours(-1));
            InLot("无车牌", 1001, Now.AddHours(-2));
            InLot("openid_abc", 1001, Now.AddHours(-3));
            bool fuzzy;
            var t = Ds("粤B12345", out fuzzy);
            // An exact search returns only the matching car, not the no-plate or QR-code rows, and
            // reports no fuzzy use.
            Assert.Equal("粤B12345", t.Rows.Cast<DataRow>().Single()["CarCode"]);
            Assert.False(fuzzy);
            ConfigInfo.IsFuzzyMatch = true;
            // With IsFuzzyMatch on, 粤B12845 differs from 粤B12345 in one character, finds it, and
            // sets fuzzy.
            t = Ds("粤B12845", out fuzzy);
            Assert.Equal("粤B12345", t.Rows.Cast<DataRow>().Single()["CarCode"]);
            Assert.True(fuzzy);
            // Searching the no-plate marker returns two of the three seeded rows.
            Assert.Equal(2, Ds("无车牌", out fuzzy).Rows.Count);
            // the caller's AND condition holds for a QR-code car's whole plate condition
            Assert.Equal(0, QueryCarCodeClass.Get_CarCodeDs(0, "openid_abc", " and ChargeRuleID=5", "Crdtm desc").Tables[0].Rows.Count);
            Assert.Equal(1, QueryCarCodeClass.Get_CarCodeDs(0, "openid_abc", " and ChargeRuleID=1001", "Crdtm desc").Tables[0].Rows.Count);
            Assert.Equal("粤B12345", QueryCarCodeClass.Get_CarCodeList(0, "粤B12345", "", "Crdtm desc").Single().CarCode);
            Assert.Equal("粤B12345", QueryCarCodeClass.Get_QueryCarCodeList(0, "B123", "", "Crdtm desc", out fuzzy).Single().CarCode);
            // The split search finds the in-lot car from a plate whose first character differs.
            Assert.Equal(1, QueryCarCodeClass.Get_CarCode_DataSetSplit("湘B12345").Tables[0].Rows.Count);
            // Get_SixCarCodeMatchingNumber builds a condition that GetList runs, and here it finds
            // the one-character-off car.
            Assert.Equal(1, new BLL.tc_usercrdtm_in().GetList(QueryCarCodeClass.Get_SixCarCodeMatchingNumber("粤B12845")).Tables[0].Rows.Count);
            TestDb.Exec("INSERT INTO pb_carcodemach (CarCodeChar,MachChar) VALUES ('8','3')");
            // With one mapping of 8 to 3, each 8 in 粤B18845 is replaced one at a time. That gives
            // 粤B13845 and 粤B18345, and the input itself is not part of the result.
            Assert.Equal(new[] { "粤B13845", "粤B18345" }, QueryCarCodeClass.MatchCarCode("粤B18845"));
        }

        [Fact]
        public void REC07_exact_partial_fuzzy_and_decoding_switches()
        {
            TestDb.Clear("tc_usercrdtm_in", "pb_carcodemach");
            InLot("粤B12345", 1001, Now.AddHours(-1));
            InLot("粤B33333", 1001, Now.AddHours(-2));
            bool fuzzy;
            // first character wrong: found without fuzzy matching
            Assert.Equal(1, Ds("湘B12345", out fuzzy).Rows.Count);
            Assert.False(fuzzy);
            // part of a plate
            Assert.Equal(1, Ds("12345", out fuzzy).Rows.Count);
            // one wrong character: not without IsFuzzyMatch
            Assert.Equal(0, Ds("粤B12845", out fuzzy).Rows.Count);
            Assert.False(fuzzy);
            ConfigInfo.IsFuzzyMatch = true;
            // three wrong characters: only when the 8→3 decoding is on as well
            TestDb.Exec("INSERT INTO pb_carcodemach (CarCodeChar,MachChar) VALUES ('8','3')");
            // 粤B88833 differs from 粤B33333 in three places. Fuzzy matching is tried, as fuzzy
            // shows, but finds nothing while the mapping switch is off.
            Assert.Equal(0, Ds("粤B88833", out fuzzy).Rows.Count);
            Assert.True(fuzzy);
            ConfigInfo.IsEnabledCarCodeMatch = true;
            // With IsEnabledCarCodeMatch also on, the mapped alternative 粤B33333 matches exactly
            // one car.
            Assert.Equal("粤B33333", Ds("粤B88833", out fuzzy).Rows.Cast<DataRow>().Single()["CarCode"]);
            // the caller's AND condition holds for every decoded alternative
            Assert.Equal(0, QueryCarCodeClass.Get_CarCodeDs(0, "粤B12845", " and ChargeRuleID=5", "Crdtm desc").Tables[0].Rows.Count);
            Assert.Equal(1, QueryCarCodeClass.Get_CarCodeDs(0, "粤B12845", " and ChargeRuleID=1001", "Crdtm desc").Tables[0].Rows.Count);
            Assert.Empty(QueryCarCodeClass.Get_QueryCarCodeList(0, "粤B12845", " and ChargeRuleID=5", "Crdtm desc", out fuzzy));
            Assert.Single(QueryCarCodeClass.Get_QueryCarCodeList(0, "粤B12845", " and ChargeRuleID=1001", "Crdtm desc", out fuzzy));
        }

        [Fact]
        public void REC08_CorrectCarCode_on_in_park_record()
        {
            TestDb.Clear("tc_usercrdtm_in", "tc_channel", "tc_carcode_reset", "tc_usercrdtm", "tc_userinfo", "tc_deptcarinfo", "pb_department", "pb_operator", "tc_usercrdtmin_anomaly");
            TestDb.Exec("INSERT INTO tc_channel (ChannelID,ChargeRuleID) VALUES (1,1001)");
            // The in-lot car entered through channel 1, whose rule 1001 also appears in the reset
            // log below.
            int id = InLot("粤A12345", 1001, Now.AddHours(-1));
            TestDb.Exec("UPDATE tc_usercrdtm_in SET Plate_Color='蓝色'");
            var m = new BLL.tc_usercrdtm_in().GetModelByCarCode("粤A12345");
            bool l;
            // Correcting to a plate with no user or department keeps the record a visitor, so the
            // long-term flag is false.
            Assert.True(OperateRecordsClass.CorrectCarCode(ref m, "粤A54321", Now, 7, "蓝色", out l));
            Assert.False(l);
            var r = Row("SELECT * FROM tc_usercrdtm_in WHERE RecordID=@p0", id);
            Assert.Equal("粤A54321", r["CarCode"]);
            // The row takes the new plate, and the plate as first read is kept in
            // RecognizeCarCode.
            Assert.Equal("粤A12345", r["RecognizeCarCode"]);
            Assert.Equal("临时用户", r["UserName"]);
            // Each correction writes one reset-log row with the old and new plate, the rule 1001,
            // operator 7 and channel 1.
            r = Row("SELECT * FROM tc_carcode_reset");
            Assert.Equal("粤A12345", r["OldCarCode"]);
            Assert.Equal("粤A54321", r["ReSetCarCode"]);
            Assert.Equal(1001, I(r["UserTypeid"]));
            Assert.Equal(7, I(r["OperatorID"]));
            Assert.Equal(1, I(r["Channleid"]));
            // An empty new plate is refused.
            Assert.False(OperateRecordsClass.CorrectCarCode(ref m, "", Now, 7, "蓝色", out l));
            ConfigInfo.YellowChargeRule = 1003;
            // With YellowChargeRule set, the yellow colour name maps to rule 1003. An unknown
            // colour maps to 0.
            Assert.Equal(1003, OperateRecordsClass.PlateColorToChargeRuleId("黄色"));
            Assert.Equal(0, OperateRecordsClass.PlateColorToChargeRuleId("紫色"));
        }

        [Fact]
        public void REC08_correction_rules_empty_plate_long_user_duplicates()
        {
            TestDb.Clear("tc_usercrdtm_in", "tc_channel", "tc_carcode_reset", "tc_usercrdtm", "tc_userinfo", "tc_deptcarinfo", "pb_department", "pb_operator", "tc_usercrdtmin_anomaly");
            TestDb.Exec("INSERT INTO tc_channel (ChannelID,ChargeRuleID) VALUES (1,1001)");
            // Truncated to whole seconds so the in-lot row and the matching movement row get an
            // identical time.
            var inTime = new DateTime(Now.Year, Now.Month, Now.Day, Now.Hour, Now.Minute, Now.Second).AddHours(-1);
            int id = InLot("粤A12345", 1001, inTime);
            TestDb.Exec("INSERT INTO tc_usercrdtm (CarCode,Crdtm,InOrOut,ChargeRuleID) VALUES ('粤A12345',@p0,0,1001)", inTime);
            var m = new BLL.tc_usercrdtm_in().GetModelByCarCode("粤A12345");
            bool l;
            // an empty plate changes nothing
            Assert.False(OperateRecordsClass.CorrectCarCode(ref m, "", Now, 7, "蓝色", out l));
            Assert.False(OperateRecordsClass.CorrectCarCode(ref m, null, Now, 7, "蓝色", out l));
            Assert.Equal("粤A12345", m.CarCode);
            Assert.Equal(0, Count("tc_carcode_reset"));
            Assert.Equal(1, Count("tc_usercrdtm_in", "CarCode='粤A12345'"));
            // no in-park record: nothing
            var none = new tc_usercrdtm_in { CarCode = "粤A12345" };
            Assert.False(OperateRecordsClass.CorrectCarCode(ref none, "粤A54321", Now, 7, "蓝色", out l));
            Assert.Equal(0, Count("tc_carcode_reset"));
            // to a long-term user's plate: the user's rule and name; the registration follows
            User("张三", 4, 1, Now.AddDays(-1), Now.AddDays(30), "粤A77777");
            // The new plate belongs to a long-term user, so the long-term flag is set. The row
            // takes the user's rule 4, the user's name and the given colour.
            Assert.True(OperateRecordsClass.CorrectCarCode(ref m, "粤A77777", Now, 7, "黄色", out l));
            Assert.True(l);
            var r = Row("SELECT * FROM tc_usercrdtm_in WHERE RecordID=@p0", id);
            Assert.Equal(4, I(r["ChargeRuleID"]));
            Assert.Equal("张三", r["UserName"]);
            Assert.Equal("黄色", r["Plate_Color"]);
            // The matching movement row also switches to the new plate and keeps the old one in
            // OldCarCode.
            r = Row("SELECT * FROM tc_usercrdtm");
            Assert.Equal("粤A77777", r["CarCode"]);
            Assert.Equal("粤A12345", r["OldCarCode"]);
            // a visitor plate under plate-colour charging; an older in-park row with that plate is moved out
            ConfigInfo.IsPlateColorCharge = true;
            ConfigInfo.YellowChargeRule = 1003;
            ConfigInfo.BlueChargeRule = 1002;
            // An older in-park row for the target plate already exists, half an hour before the
            // corrected record's entry time.
            InLot("粤A66666", 1001, inTime.AddMinutes(-30));
            Assert.True(OperateRecordsClass.CorrectCarCode(ref m, "粤A66666", Now, 7, "黄色", out l));
            // Yellow gives rule 1003. The corrected record is now the only row with that plate,
            // and the older row has moved to the anomaly table.
            Assert.Equal(1003, I(TestDb.Scalar("SELECT ChargeRuleID FROM tc_usercrdtm_in WHERE RecordID=@p0", id)));
            Assert.Equal(id, I(TestDb.Scalar("SELECT RecordID FROM tc_usercrdtm_in WHERE CarCode='粤A66666'")));
            Assert.Equal(1, Count("tc_usercrdtmin_anomaly", "CarCode='粤A66666'"));
            // An unknown colour falls back to the blue rule 1002. The call reuses m, which still
            // refers to the same in-park record.
            Assert.True(OperateRecordsClass.CorrectCarCode(ref m, "粤A55555", Now, 7, "紫色", out l));
            Assert.Equal(1002, I(TestDb.Scalar("SELECT ChargeRuleID FROM tc_usercrdtm_in WHERE RecordID=@p0", id)));
        }

        [Fact]
        public void REC09_ProcessHandControlRecords()
        {
            TestDb.Clear("tc_cartriggerrecords", "tc_opengaterecord");
            var t = new DateTime(2024, 5, 1, 8, 0, 0);
            // Channel 3 has two triggers a minute apart, and channel 4 has one at the later time.
            TestDb.Exec("INSERT INTO tc_cartriggerrecords (ChannelID,CarCode,CarImage,TriggerDate) VALUES (3,'粤A0','p0',@p0),(3,'粤A1','p1',@p1),(4,'粤A2','p2',@p1)", t.AddMinutes(-1), t);
            tc_cartriggerrecords trig = null;
            // Takes the latest trigger for channel 3, the 粤A1 one at t, and hands it back through
            // the ref argument.
            OperateRecordsClass.ProcessHandControlRecords(3, 7, "img.jpg", ref trig);
            Assert.Equal("粤A1", trig.CarCode);
            // The open-gate row takes the trigger's image instead of the one passed in, along with
            // its plate and time, operator 7, the hand-control type and the current time.
            var r = Row("SELECT * FROM tc_opengaterecord");
            Assert.Equal(3, I(r["ChannelID"]));
            Assert.Equal((int)OpenGateRecordType.HANDCONTROL, I(r["OpenType"]));
            Assert.Equal("p1", r["ImagePath"]);
            Assert.Equal(7, I(r["OperatorID"]));
            Assert.Equal("粤A1", r["TriggerCarCode"]);
            Assert.Equal(t, r["TriggerDate"]);
            Assert.True(Math.Abs(((DateTime)r["OpenDate"] - DateTime.Now).TotalMinutes) < 1);
            TestDb.Clear("tc_opengaterecord");
            // Channel 5 has no trigger. The ref argument is set back to null, and the row uses the
            // passed image, an empty trigger plate and a null trigger date.
            OperateRecordsClass.ProcessHandControlRecords(5, 7, "img.jpg", ref trig);
            Assert.Null(trig);
            r = Row("SELECT * FROM tc_opengaterecord");
            Assert.Equal("img.jpg", r["ImagePath"]);
            Assert.Equal("", r["TriggerCarCode"]);
            Assert.Equal(DBNull.Value, r["TriggerDate"]);
        }

        [Fact]
        public void REC10_UpdateMStationState()
        {
            TestDb.Clear("pb_mstation");
            // Row 2 is named after this computer, and row 3 after another name.
            TestDb.Exec("INSERT INTO pb_mstation (RecordId,StationName,StationRun) VALUES (2,@p0,0),(3,'other-pc',0)", Host.Get_ComputerName());
            // Only the row for the local computer name gets this host's IP and the run state 1.
            // The other station is untouched.
            OperateRecordsClass.UpdateMStationState(1);
            var r = Row("SELECT * FROM pb_mstation WHERE RecordId=2");
            Assert.Equal(Host.GetHostIP(), r["StationIp"]);
            Assert.Equal(1, I(r["StationRun"]));
            Assert.Equal(0, I(TestDb.Scalar("SELECT StationRun FROM pb_mstation WHERE RecordId=3")));
        }

        [Fact]
        public void REC11_Edit_ChannelCheckRepeat()
        {
            TestDb.Clear("pb_station", "tc_channel");
            // Station "05" maps to channel 3. Channel 4 belongs to no station.
            TestDb.Exec("INSERT INTO pb_station (StationNo,ChannelID) VALUES ('05',3)");
            TestDb.Exec("INSERT INTO tc_channel (ChannelID,ChargeRuleID,IsRepeatInOut) VALUES (3,2,0),(4,2,0)");
            // Turns on the repeat in/out check only on the station's channel and leaves its charge
            // rule alone. A flag of 0 clears it again.
            PublicClass.Edit_ChannelCheckRepeat("05", 1);
            Assert.Equal(1, Count("tc_channel", "IsRepeatInOut=1"));
            Assert.Equal(1, Count("tc_channel", "ChannelID=3 AND IsRepeatInOut=1 AND ChargeRuleID=2"));
            PublicClass.Edit_ChannelCheckRepeat("05", 0);
            Assert.Equal(0, Count("tc_channel", "IsRepeatInOut=1"));
        }

        [Fact]
        public void REC12_card_white_list_per_station()
        {
            TestDb.Clear("tc_userinfo", "tc_userinfo_station");
            User("张三", 4, 1, Now.AddDays(-1), Now.AddDays(30), "粤B12345");
            TestDb.Exec("UPDATE tc_userinfo SET Serial='S1'");
            // Flag "1" marks the card's user as white-listed and copies the station, serial and
            // user name into a per-station row.
            PublicClass.Edit_UserWhiteCard("05", "S1", "1");
            Assert.Equal(1, I(TestDb.Scalar("SELECT IsWhiteList FROM tc_userinfo")));
            var r = Row("SELECT * FROM tc_userinfo_station");
            Assert.Equal("05", r["StationNo"]);
            Assert.Equal("S1", r["Serial"]);
            Assert.Equal("张三", r["UserName"]);
            // Flag "0" removes the per-station row and clears the user's flag.
            PublicClass.Edit_UserWhiteCard("05", "S1", "0");
            Assert.Equal(0, Count("tc_userinfo_station"));
            Assert.Equal(0, I(TestDb.Scalar("SELECT IsWhiteList FROM tc_userinfo")));
            PublicClass.Edit_UserWhiteCard("05", "S1", "1");
            // Clears every white-list entry of the station and resets the flags of the users
            // concerned.
            PublicClass.Delete_AllWhite("05");
            Assert.Equal(0, Count("tc_userinfo_station"));
            Assert.Equal(0, I(TestDb.Scalar("SELECT IsWhiteList FROM tc_userinfo")));
        }

        [Fact]
        public void REC13_Save_RemoteCardNo()
        {
            TestDb.Clear("tc_userinfo", "tc_remotecard");
            // The date text is parsed into EventDt, and a new card number is stored once for the
            // station.
            Assert.True(PublicClass.Save_RemoteCardNo("S9", "2024-05-01 08:00:00", "05"));
            var r = Row("SELECT * FROM tc_remotecard");
            Assert.Equal("05", r["StationNo"]);
            Assert.Equal("S9", r["CardNo"]);
            Assert.Equal(new DateTime(2024, 5, 1, 8, 0, 0), r["EventDt"]);
            // The same card and time again is refused.
            Assert.False(PublicClass.Save_RemoteCardNo("S9", "2024-05-01 08:00:00", "05"));
            TestDb.Exec("INSERT INTO tc_userinfo (Serial) VALUES ('S8')");
            // A number that is already a user's card serial is refused, so the table keeps its
            // single row.
            Assert.False(PublicClass.Save_RemoteCardNo("S8", "2024-05-01 08:00:00", "05"));
            Assert.Equal(1, Count("tc_remotecard"));
        }

        [Fact]
        public void REC14_Save_SystemAlarm_once_per_5_minutes()
        {
            TestDb.Clear("tc_systemalarm");
            // The first alarm for channel 3, station "05" and type 2 is stored.
            PublicClass.Save_SystemAlarm(3, "05", 2, "相机断开");
            var r = Row("SELECT * FROM tc_systemalarm");
            Assert.Equal("相机断开", r["AlarmDesc"]);
            // Repeating it within five minutes adds nothing, while a different type or channel is
            // stored. That makes 3 rows.
            PublicClass.Save_SystemAlarm(3, "05", 2, "相机断开");
            Assert.Equal(1, Count("tc_systemalarm"));
            PublicClass.Save_SystemAlarm(3, "05", 1, "x");
            PublicClass.Save_SystemAlarm(4, "05", 2, "x");
            Assert.Equal(3, Count("tc_systemalarm"));
            // Moving every alarm six minutes back puts them outside the window, so the repeat is
            // stored: 4 rows.
            TestDb.Exec("UPDATE tc_systemalarm SET AlarmDate=@p0", Now.AddMinutes(-6));
            PublicClass.Save_SystemAlarm(3, "05", 2, "相机断开");
            Assert.Equal(4, Count("tc_systemalarm"));
        }

        [Fact]
        public void REC15_pay_from_account()
        {
            TestDb.Clear("tc_userinfo");
            User("张三", 4, 1, Now.AddDays(-1), Now.AddDays(30), "粤B12345");
            TestDb.Exec("UPDATE tc_userinfo SET Balance=10");
            // Balance 10 pays a fee of 3, returning an empty message and leaving 7.
            Assert.Equal("", UserAcount.PayFeeByAccount(3, "粤B12345"));
            Assert.Equal(7m, Convert.ToDecimal(TestDb.Scalar("SELECT Balance FROM tc_userinfo")));
            // A zero fee succeeds even for a plate with no user.
            Assert.Equal("", UserAcount.PayFeeByAccount(0, "粤Z00000"));
            // A fee of 8 against 7 and a visitor plate each return a prompt, and neither changes
            // the balance.
            Assert.Equal("长期用户余额不足,是否现金缴费放行", UserAcount.PayFeeByAccount(8, "粤B12345"));
            Assert.Equal("非长期用户,是否现金缴费放行", UserAcount.PayFeeByAccount(1, "粤Z00000"));
            Assert.Equal(7m, Convert.ToDecimal(TestDb.Scalar("SELECT Balance FROM tc_userinfo")));
            // The check returns the same prompts without charging. A fee equal to the balance, 7
            // against 7, is enough.
            Assert.Equal("非长期用户", UserAcount.isEnoughToPay(1, "粤Z00000"));
            Assert.Equal("长期用户余额不足", UserAcount.isEnoughToPay(8, "粤B12345"));
            Assert.Equal("", UserAcount.isEnoughToPay(7, "粤B12345"));
        }

        [Fact]
        public void REC16_expiry_reminder()
        {
            TestDb.Clear("tc_userinfo", "tc_deptcarinfo", "pb_department");
            // Long-term users are reminded when at most seven days of validity remain.
            ConfigInfo.LongUserValidReminder = 7;
            // Ending five days and an hour ahead falls inside the window and yields 5 remaining
            // days, by plate and by card serial alike.
            User("张三", 4, 1, Now.AddDays(-1), Now.AddDays(5).AddHours(1), "粤B12345");
            TestDb.Exec("UPDATE tc_userinfo SET Serial='S1'");
            // Starts days at -9 so the assertion proves the method overwrote it.
            int days = -9;
            Assert.True(PublicClass.GetLongUserInfor("粤B12345", ref days));
            Assert.Equal(5, days);
            days = -9;
            Assert.True(PublicClass.GetLongUserInforBySerial("S1", ref days));
            Assert.Equal(5, days);
            // An unknown plate or serial returns false.
            Assert.False(PublicClass.GetLongUserInfor("粤Z00000", ref days));
            Assert.False(PublicClass.GetLongUserInforBySerial("S0", ref days));
            // Nine days left is outside the seven-day window, and an already expired user is not
            // reminded either.
            TestDb.Exec("UPDATE tc_userinfo SET Enddt=@p0", Now.AddDays(9));
            Assert.False(PublicClass.GetLongUserInfor("粤B12345", ref days));
            TestDb.Exec("UPDATE tc_userinfo SET Enddt=@p0", Now.AddDays(-1));
            Assert.False(PublicClass.GetLongUserInfor("粤B12345", ref days));

            // A department ending two days and an hour ahead reminds its linked car with 2 days.
            // An unlinked plate gets false.
            TestDb.Exec("INSERT INTO pb_department (RecordId,name,BeginDate,EndDate) VALUES (9,'财务部',@p0,@p1)", Now.AddDays(-1), Now.AddDays(2).AddHours(1));
            TestDb.Exec("INSERT INTO tc_deptcarinfo (DeptId,CarCode) VALUES (9,'粤D00001')");
            days = -9;
            Assert.True(PublicClass.GetDeptLongUserInfor("粤D00001", ref days));
            Assert.Equal(2, days);
            Assert.False(PublicClass.GetDeptLongUserInfor("粤D00002", ref days));
        }
    }
}
