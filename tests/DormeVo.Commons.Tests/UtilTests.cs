/*
 * Pins down helper routines of the parking library by calling them with fixed inputs and comparing
 * exact results. They cover money wording, form checks, stay durations, time-slot cutting,
 * repeat-plate filtering, barcode serials, network helpers, log cleanup, update lists and discount
 * building. Some facts also rest on shared state: static settings in ConfigInfo, the static plate
 * list in Process_CarCodeOrSerial, and rows put into the test database through TestDb. Those tests
 * reset that state first. The assembly turns off parallel runs, so these statics and tables are
 * not touched concurrently. D, AssertSlot, Holiday, UpdateXml and Relief only build inputs or
 * bundle assertions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using DormeVo.Commons.CommonBusiness;
using DormeVo.Commons.CommonData;
using DormeVo.Model;
using Xunit;

namespace DormeVo.Commons.Tests
{
    /// <summary>UTIL-01 .. UTIL-25 (jobs.md): pure functions.</summary>
    public class UtilTests
    {
        /// <summary>
        /// Accepts exactly the layout yyyy-MM-dd HH:mm:ss. Any other layout throws FormatException,
        /// so every time literal in these tests must follow it.
        /// </summary>
        static DateTime D(string s) { return DateTime.ParseExact(s, "yyyy-MM-dd HH:mm:ss", null); }

        /// <summary>
        /// Checks a slot's bounds, ID and GetHours together. Hours are compared as a double, so
        /// GetHours must return the exact whole value; for example, 08:00:00 to 08:59:59 must give
        /// 1.
        /// </summary>
        static void AssertSlot(TimeSlot ts, string start, string end, int id, double hours)
        {
            Assert.Equal(D(start), ts.startTime);
            Assert.Equal(D(end), ts.endTime);
            Assert.Equal(id, ts.ID);
            Assert.Equal(hours, ts.GetHours());
        }

        /// <summary>
        /// The ChargeRuleId given here becomes the ID of the holiday piece after cutting, as the
        /// slot with ID 5 below shows.
        /// </summary>
        static pb_holidayinfo Holiday(string start, string end, int rule)
        {
            return new pb_holidayinfo { StartDate = D(start), EndDate = D(end), ChargeRuleId = rule };
        }

        // ---------- UTIL-01 ----------
        [Fact]
        public void UTIL01_GetUpper_spoken_amount_codes()
        {
            // Results are compared as exact strings. Zero still yields a unit code, not an empty
            // string.
            Assert.Equal("1T2Y5J", MoneyConvert.GetUpper(12.5m));
            Assert.Equal("1HY05F", MoneyConvert.GetUpper(100.05m));
            Assert.Equal("0Y", MoneyConvert.GetUpper(0m));
            Assert.Equal("1亿Y", MoneyConvert.GetUpper(100000000m));
            // Get_ChargeVioce does not follow GetUpper for this amount: the same 100000000 gives
            // "0" here.
            Assert.Equal("0", MoneyConvert.Get_ChargeVioce(100000000m));
            // An amount that is a valid decimal but too large for the wording gives the fixed
            // overflow text instead of throwing.
            Assert.Equal("溢出", MoneyConvert.GetUpper(99999999999999.99m));
        }

        [Fact]
        public void UTIL01_sign_rounding_overflow_and_voice_passthrough()
        {
            // The sign is dropped, so -12.5 gives the same code as 12.5.
            Assert.Equal("1T2Y5J", MoneyConvert.GetUpper(-12.5m));
            Assert.Equal("1J2F", MoneyConvert.GetUpper(0.125m));      // banker's rounding
            // 0.004 rounds to 0.00 and so gives the same text as 0m.
            Assert.Equal("0Y", MoneyConvert.GetUpper(0.004m));
            // For an in-range amount, Get_ChargeVioce returns GetUpper's code unchanged. It also
            // passes on the overflow text.
            Assert.Equal("1T2Y5J", MoneyConvert.Get_ChargeVioce(12.5m));
            Assert.Equal("溢出", MoneyConvert.Get_ChargeVioce(99999999999999.99m));
            // The overflow text covers only part of the too-large range. At 1e17 the call throws
            // OverflowException instead.
            Assert.Throws<OverflowException>(() => MoneyConvert.GetUpper(100000000000000000m));
        }

        // ---------- UTIL-02 ----------
        [Fact]
        public void UTIL02_CheckFrom_field_checks()
        {
            // Type 1 is the empty check and type 2 the phone check. CheckNumberAreaForInt returns
            // the upper message when 11 is above the upper bound of 10.
            Assert.Equal("不能为空", CheckFrom.Check("", 1));
            Assert.Equal("电话号码格式不正确。格式：0571-88888888", CheckFrom.Check("abc", 2));
            Assert.Equal("hi", CheckFrom.CheckNumberAreaForInt("11", 1, 10, "lo", "hi"));
        }

        [Fact]
        public void UTIL02_CheckFrom_branches()
        {
            // Check: only "" fails CheckNull, unknown types pass, custom messages are used
            Assert.Equal("", CheckFrom.Check(null, 1));
            Assert.Equal("", CheckFrom.Check("", 3));
            Assert.Equal("m", CheckFrom.Check("", 1, "m"));
            Assert.Equal("电话号码格式不正确。格式：0571-88888888", CheckFrom.Check("电话 0571-88888888 转", 2));  // the whole value must be a number
            // lengths in Encoding.Default bytes; both messages when SLen > ELen
            Assert.Equal("e", CheckFrom.CheckLengh("abcd", 2, 3, "s", "e"));
            Assert.Equal("s", CheckFrom.CheckLengh("a", 2, 3, "s", "e"));
            // With SLen 3 above ELen 1, a 2-byte value is both too short and too long. Both
            // messages come back joined, start message first.
            Assert.Equal("se", CheckFrom.CheckLengh("ab", 3, 1, "s", "e"));
            // The byte count comes from the same Encoding.Default that the check uses, so the test
            // holds on any machine's default code page.
            int n = Encoding.Default.GetBytes("粤粤").Length;
            Assert.Equal("", CheckFrom.CheckLengh("粤粤", n, n, "s", "e"));
            // ELen 0 adds no end message, although the value is longer than 0 bytes. In this case
            // zero works as no upper limit.
            Assert.Equal("s", CheckFrom.CheckLengh("粤粤", n + 1, 0, "s", "e"));
            // This overload builds its own message from the field name: true checks the minimum
            // and false the maximum.
            Assert.Equal("名称不能少于4个字符", CheckFrom.CheckLengh("abc", 4, true, "名称"));
            Assert.Equal("名称不能多于2个字符", CheckFrom.CheckLengh("abc", 2, false, "名称"));
            // In this overload the message comes before the flag; "abc" against 2 with false
            // yields the given text.
            Assert.Equal("x", CheckFrom.CheckLengh("abc", 2, "x", false));
            // numbers
            Assert.Equal("", CheckFrom.CheckNumber(" -12 "));
            Assert.Equal("必须为数字", CheckFrom.CheckNumber("1.5"));
            // null fails, and the custom message "n" comes back.
            Assert.Equal("n", CheckFrom.CheckNumber(null, "n"));
            // A value that is not a number gets the number message before any range check.
            Assert.Equal("必须为数字", CheckFrom.CheckNumberAreaForInt("x", 1, 10, "lo", "hi"));
            // Both bounds are inclusive: with 1..10, both 1 and 10 pass, and 0 gets the lower
            // message.
            Assert.Equal("", CheckFrom.CheckNumberAreaForInt("1", 1, 10, "lo", "hi"));
            Assert.Equal("", CheckFrom.CheckNumberAreaForInt("10", 1, 10, "lo", "hi"));
            Assert.Equal("lo", CheckFrom.CheckNumberAreaForInt("0", 1, 10, "lo", "hi"));
            // With a single bound, true means the value must be at least 6 and false means at most
            // 6. Each case fails here with its own message.
            Assert.Equal("min", CheckFrom.CheckNumberAreaForInt("5", 6, "min", true));
            Assert.Equal("max", CheckFrom.CheckNumberAreaForInt("7", 6, "max", false));
            // phone, email, regex, IP
            Assert.Equal("", CheckFrom.CheckPhoneNumber("13800138000"));
            Assert.Equal("", CheckFrom.CheckEmail("a.b@mail.example.cn"));
            Assert.Equal("Email格式不正确。格式：temp@mail.example", CheckFrom.CheckEmail("abc"));
            // The phone and email checks match the whole value, so a valid number or address
            // inside other text fails.
            Assert.Equal("电话号码格式不正确。格式：0571-88888888", CheckFrom.CheckPhoneNumber("tel 13800138000"));
            Assert.Equal("Email格式不正确。格式：temp@mail.example", CheckFrom.CheckEmail("mail a.b@mail.example.cn now"));
            // Regular is a bare pattern test: "^ab" matches "abc" and "^b" does not.
            Assert.True(CheckFrom.Regular("abc", "^ab"));
            Assert.False(CheckFrom.Regular("abc", "^b"));
            Assert.True(CheckFrom.IsIPAddress("192.168.1.1"));
            // IsIPAddress needs four parts, each no greater than 255.
            Assert.False(CheckFrom.IsIPAddress("10.1"));
            Assert.False(CheckFrom.IsIPAddress("1.2.3.999"));
        }

        // ---------- UTIL-03 ----------
        [Fact]
        public void UTIL03_Get_StopTime_text()
        {
            DateTime inTime = D("2024-01-01 08:00:00");
            // Arguments are (out, in). A stay of 2 d 3 h 4 min gives days, hours and minutes with
            // no seconds.
            Assert.Equal("2天3小时4分钟", TimeClass.Get_StopTime(inTime.AddDays(2).AddHours(3).AddMinutes(4), inTime));
            // PublicClass keeps seconds next to hours and minutes.
            Assert.Equal("1小时30分钟5秒", PublicClass.Get_StopTime(inTime.Add(new TimeSpan(1, 30, 5)), inTime));
        }

        [Fact]
        public void UTIL03_Get_StopTime_short_stays_and_order()
        {
            DateTime t = D("2024-01-01 08:00:00");
            // TimeClass drops the seconds once there is a minute or hour part, so 1:05:09 shows
            // hours and minutes only. A 9-second stay shows seconds alone.
            Assert.Equal("1小时5分钟", TimeClass.Get_StopTime(t.Add(new TimeSpan(1, 5, 9)), t));
            Assert.Equal("5分钟", TimeClass.Get_StopTime(t.AddMinutes(5), t));
            Assert.Equal("9秒", TimeClass.Get_StopTime(t.AddSeconds(9), t));
            Assert.Equal("5分钟", TimeClass.Get_StopTime(t, t.AddMinutes(5)));           // either order
            // PublicClass starts at the largest non-zero unit, so 123 s gives 2 min 3 s. Once days
            // show, it keeps zero hours and minutes, as one day and one second shows.
            Assert.Equal("2分钟3秒", PublicClass.Get_StopTime(t.AddSeconds(123), t));
            Assert.Equal("9秒", PublicClass.Get_StopTime(t.AddSeconds(9), t));
            Assert.Equal("1天0小时0分钟1秒", PublicClass.Get_StopTime(t.AddDays(1).AddSeconds(1), t));
        }

        // ---------- UTIL-04 ----------
        [Fact]
        public void UTIL04_Min_Max()
        {
            Assert.Equal(1m, CalculateClass.Min(3, 1, 2));
            // An empty array gives 0 instead of throwing. The null decimal array at the end gives
            // 0m too.
            Assert.Equal(0, CalculateClass.Max(new int[0]));
            Assert.Equal(9, CalculateClass.Max(4, 9, 2));
            Assert.Equal(1.5m, CalculateClass.Max(-2m, 1.5m, 0m));
            Assert.Equal(-2m, CalculateClass.Min(5m, -2m));
            Assert.Equal(0m, CalculateClass.Min((decimal[])null));
        }

        // ---------- UTIL-05 ----------
        [Fact]
        public void UTIL05_SetSettingsByName_appends_next_id()
        {
            // The new item gets the largest RecordId plus one (9 + 1 = 10), not the count plus
            // one.
            var list = new List<pb_sysparam> { new pb_sysparam { RecordId = 3, ParamName = "a" }, new pb_sysparam { RecordId = 9, ParamName = "b" } };
            // No item has this name, so the call appends a new one.
            list.SetSettingsByName("new", 2, "v");
            Assert.Equal(3, list.Count);
            Assert.Equal(10, list[2].RecordId);
            Assert.Equal("new", list[2].ParamName);
            Assert.Equal(2, list[2].IntParam);
            Assert.Equal("v", list[2].VarCharParam);
        }

        [Fact]
        public void UTIL05_settings_update_find_and_empty_text()
        {
            var list = new List<pb_sysparam> { new pb_sysparam { RecordId = 9, ParamName = "b", IntParam = 1, VarCharParam = "old" },
                                               new pb_sysparam { RecordId = 3, ParamName = "a", IntParam = 1, VarCharParam = "x" } };
            list.SetSettingsByName("b", 5);                  // empty text keeps "old"
            Assert.Equal(2, list.Count);
            Assert.Equal(5, list[0].IntParam);
            Assert.Equal("old", list[0].VarCharParam);
            list.SetSettingsByName("b", 6, "", true);        // allowed empty text
            Assert.Equal("", list[0].VarCharParam);
            list.SetSettingsByName("c", 0);                  // max id found past the first item
            Assert.Equal(10, list[2].RecordId);
            var empty = new List<pb_sysparam>();
            // On an empty list the first id is 1.
            empty.SetSettingsByName("z", 0);
            Assert.Equal(1, empty[0].RecordId);

            // The int and string overloads each change only their own field of the row with that
            // id. An unknown id changes nothing and adds no row.
            list.SetSettingsById(3, 7);
            list.SetSettingsById(3, "t");
            list.SetSettingsById(99, 8);                     // unknown id ignored
            Assert.Equal(7, list.FindSettingsById(3).IntParam);
            Assert.Equal("t", list.FindSettingsByName("a").VarCharParam);
            // A lookup that finds nothing returns null instead of throwing.
            Assert.Null(list.FindSettingsById(99));
            Assert.Null(list.FindSettingsByName("A"));       // case-sensitive
        }

        // ---------- UTIL-06 ----------
        [Fact]
        public void UTIL06_relief_hours_in_window()
        {
            DateTime s = D("2024-01-01 08:00:00"), e = D("2024-01-01 12:00:00");
            // The stay overlaps the 08:00 to 12:00 window for 1 h 20 min. The count is whole
            // overlap hours plus one, so 1 + 1 = 2. The last argument caps the result, so a cap of
            // 1 gives 1.
            Assert.Equal(2, GetReliefHourInfo.GetTimeRangesReliefHour(D("2024-01-01 07:00:00"), s, e, D("2024-01-01 09:20:00"), 10));
            Assert.Equal(1, GetReliefHourInfo.GetTimeRangesReliefHour(D("2024-01-01 07:00:00"), s, e, D("2024-01-01 09:20:00"), 1));
        }

        [Fact]
        public void UTIL06_relief_hour_branches()
        {
            // In the cases below an exact 1 h still gets the extra hour. The result never exceeds
            // the window's 4 h, even with the cap at 10.
            DateTime s = D("2024-01-01 08:00:00"), e = D("2024-01-01 12:00:00");
            // out after the window: capped at the window's 4 h
            Assert.Equal(4, GetReliefHourInfo.GetTimeRangesReliefHour(D("2024-01-01 07:00:00"), s, e, D("2024-01-01 15:00:00"), 10));
            // in inside the window, out after it: endTime - inTime = 1 h -> 2
            Assert.Equal(2, GetReliefHourInfo.GetTimeRangesReliefHour(D("2024-01-01 11:00:00"), s, e, D("2024-01-01 15:00:00"), 10));
            // whole stay inside: 2.5 h -> 3
            Assert.Equal(3, GetReliefHourInfo.GetTimeRangesReliefHour(D("2024-01-01 08:30:00"), s, e, D("2024-01-01 11:00:00"), 10));

            // GetReliefHour measures from "now"; window placed around now
            DateTime now = DateTime.Now;
            // Seconds are dropped so the window and the times built from now0 fall on whole
            // minutes. GetReliefHour reads the clock itself, so the window is placed relative to
            // now.
            DateTime now0 = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
            // The window runs from now0 - 90 min to now0 + 150 min, so now falls 1.5 h into it.
            DateTime ws = now0.AddMinutes(-90), we = ws.AddHours(4);
            Assert.Equal(2, GetReliefHourInfo.GetReliefHour(ws.AddHours(-1), ws, we, now0));     // 1.5 h -> 1 + 1
            Assert.Equal(4, GetReliefHourInfo.GetReliefHour(ws.AddHours(-10), ws, we, now0));    // stayed longer than the window
            Assert.Equal(0, GetReliefHourInfo.GetReliefHour(ws.AddMinutes(10), ws, we, now0));   // entered after start
            Assert.Equal(0, GetReliefHourInfo.GetReliefHour(ws.AddHours(-1), ws, we, we.AddMinutes(1)));  // out after end
        }

        // ---------- UTIL-07 ----------
        [Fact]
        public void UTIL07_holiday_cuts_stay()
        {
            // A one-day holiday under rule 5 sits inside a stay from 20:00 the day before to 08:00
            // the day after.
            var hol = new List<pb_holidayinfo> { Holiday("2024-10-01 00:00:00", "2024-10-01 23:59:59", 5) };
            var stay = new TimeSlot(D("2024-09-30 20:00:00"), D("2024-10-02 08:00:00"), 1, TimeSlot.CommonPriority, false);
            // The stay splits at the holiday bounds into three pieces: before, holiday and after.
            // The outer pieces keep the stay's ID 1. The middle one takes the rule id and
            // HolidayPriority. 20:00 to 23:59:59 counts as 4 hours and a full day as 24.
            var r = HolidayTimeSlot.GetCutTimeList(stay, hol);
            Assert.Equal(3, r.Count);
            AssertSlot(r[0], "2024-09-30 20:00:00", "2024-09-30 23:59:59", 1, 4);
            AssertSlot(r[1], "2024-10-01 00:00:00", "2024-10-01 23:59:59", 5, 24);
            Assert.Equal(TimeSlot.HolidayPriority, r[1].Priority);
            // The after piece starts exactly at midnight, right after the holiday ends at
            // 23:59:59.
            AssertSlot(r[2], "2024-10-02 00:00:00", "2024-10-02 08:00:00", 1, 8);

            // A stay with ZeroMoneyPriority is not cut by holidays and comes back as one 36 h slot
            // with its own ID.
            var free = new TimeSlot(D("2024-09-30 20:00:00"), D("2024-10-02 08:00:00"), 1, TimeSlot.ZeroMoneyPriority, false);
            var r0 = HolidayTimeSlot.GetCutTimeList(free, hol);
            Assert.Single(r0);
            AssertSlot(r0[0], "2024-09-30 20:00:00", "2024-10-02 08:00:00", 1, 36);

            var day = new TimeSlot(D("2024-01-01 08:00:00"), D("2024-01-01 12:00:00"), 1, 10, false);
            // A priority-5 slot from 09:00 to 10:00 cuts the priority-10 slot from 08:00 to 12:00.
            // The outer pieces move one second away from the inserted slot, so the first ends at
            // 08:59:59 and the last starts at 10:00:01.
            var cut = day.GetListFrom(new TimeSlot(D("2024-01-01 09:00:00"), D("2024-01-01 10:00:00"), 2, 5, false));
            Assert.Equal(3, cut.Count);
            AssertSlot(cut[0], "2024-01-01 08:00:00", "2024-01-01 08:59:59", 1, 1);
            AssertSlot(cut[1], "2024-01-01 09:00:00", "2024-01-01 10:00:00", 2, 1);
            AssertSlot(cut[2], "2024-01-01 10:00:01", "2024-01-01 12:00:00", 1, 2);
        }

        [Fact]
        public void UTIL07_timeslot_merge_priority_and_no_overlap()
        {
            // two adjacent holiday days of one rule merge into one 48 h slot
            var hol = new List<pb_holidayinfo> { Holiday("2024-10-02 00:00:00", "2024-10-02 23:59:59", 5),
                                                 Holiday("2024-10-01 00:00:00", "2024-10-01 23:59:59", 5) };
            // The holidays are listed out of date order. They still join into one 48 h slot from
            // 10-01 to 10-02 23:59:59, because they are adjacent and share one rule id.
            var stay = new TimeSlot(D("2024-09-30 20:00:00"), D("2024-10-03 08:00:00"), 1, TimeSlot.CommonPriority, false);
            var r = HolidayTimeSlot.GetCutTimeList(stay, hol);
            Assert.Equal(3, r.Count);
            AssertSlot(r[1], "2024-10-01 00:00:00", "2024-10-02 23:59:59", 5, 48);
            AssertSlot(r[2], "2024-10-03 00:00:00", "2024-10-03 08:00:00", 1, 8);
            Assert.Equal(TimeSlot.CommonPriority, stay.Priority);   // source not changed
            Assert.Equal(1, stay.ID);

            // holidays wholly before or after the stay leave it whole
            var before = HolidayTimeSlot.GetCutTimeList(stay, new List<pb_holidayinfo> { Holiday("2024-09-01 00:00:00", "2024-09-01 23:59:59", 5) });
            Assert.Single(before);
            AssertSlot(before[0], "2024-09-30 20:00:00", "2024-10-03 08:00:00", 1, 60);
            var after = HolidayTimeSlot.GetCutTimeList(stay, new List<pb_holidayinfo> { Holiday("2024-10-05 00:00:00", "2024-10-05 23:59:59", 5) });
            Assert.Single(after);
            Assert.Equal(1, after[0].ID);

            // the higher priority (smaller number) slot is not cut; equal priority is
            var day = new TimeSlot(D("2024-01-01 08:00:00"), D("2024-01-01 12:00:00"), 1, 3, false);
            var high = new TimeSlot(D("2024-01-01 09:00:00"), D("2024-01-01 10:00:00"), 2, 5, false);
            var kept = day.GetListFrom(high);
            Assert.Single(kept);
            Assert.Same(day, kept[0]);
            Assert.Equal(3, day.GetListFrom(new TimeSlot(D("2024-01-01 09:00:00"), D("2024-01-01 10:00:00"), 2, 3, false)).Count);
            // start inside the other slot: overlap takes its ID, rest keeps ours
            var tail = day.GetListFrom(new TimeSlot(D("2024-01-01 07:00:00"), D("2024-01-01 09:00:00"), 2, 1, false));
            Assert.Equal(2, tail.Count);
            // The overlap piece runs to the other slot's end, 09:00:00. The remainder starts one
            // second later, at 09:00:01.
            AssertSlot(tail[0], "2024-01-01 08:00:00", "2024-01-01 09:00:00", 2, 1);
            AssertSlot(tail[1], "2024-01-01 09:00:01", "2024-01-01 12:00:00", 1, 3);

            // SortList: orders by start and merges same-ID neighbours up to 1 s apart
            var sorted = TimeSlot.SortList(new List<TimeSlot> {
                new TimeSlot(D("2024-01-01 09:00:00"), D("2024-01-01 10:00:00"), 1, 10, false),
                new TimeSlot(D("2024-01-01 08:00:00"), D("2024-01-01 08:59:59"), 1, 10, false),
                new TimeSlot(D("2024-01-01 10:00:02"), D("2024-01-01 11:00:00"), 1, 10, false) });
            // The 08:00 and 09:00 slots are 1 s apart and merge into 08:00 to 10:00. The 10:00:02
            // slot is 2 s past that end and stays separate.
            Assert.Equal(2, sorted.Count);
            AssertSlot(sorted[0], "2024-01-01 08:00:00", "2024-01-01 10:00:00", 1, 2);
            Assert.Equal(D("2024-01-01 10:00:02"), sorted[1].startTime);
            // a same-ID slot lying wholly inside the earlier one keeps the earlier end
            var inner = TimeSlot.SortList(new List<TimeSlot> {
                new TimeSlot(D("2024-01-01 08:00:00"), D("2024-01-01 12:00:00"), 1, 10, false),
                new TimeSlot(D("2024-01-01 09:00:00"), D("2024-01-01 10:00:00"), 1, 10, false) });
            AssertSlot(Assert.Single(inner), "2024-01-01 08:00:00", "2024-01-01 12:00:00", 1, 4);
            // GetHours counts any started hour, so 1 h 1 min gives 2, while 59 min 59 s gives 1.
            Assert.Equal(2, new TimeSlot(D("2024-01-01 08:00:00"), D("2024-01-01 09:01:00"), 1, 10, false).GetHours());
        }

        // ---------- UTIL-08 ----------
        [Fact]
        public void UTIL08_repeat_plate_dropped_inside_window()
        {
            // The window is counted in seconds here: a one-second window followed by a 1.1 s sleep
            // lets the plate in again. Setting the static list to null clears whatever earlier
            // tests left in it.
            ConfigInfo.RepeatRecordTime = 1;
            Process_CarCodeOrSerial.CarCodeOrSerialList = null;
            // The first sighting is accepted, and a repeat inside the window is rejected.
            Assert.True(Process_CarCodeOrSerial.InsertCarCodeList(false, "粤B12345"));
            Assert.False(Process_CarCodeOrSerial.InsertCarCodeList(false, "粤B12345"));
            // Sleeping past the one-second window makes the plate new again, so this test takes
            // over a second.
            Thread.Sleep(1100);
            Assert.True(Process_CarCodeOrSerial.InsertCarCodeList(false, "粤B12345"));
        }

        [Fact]
        public void UTIL08_empty_key_other_key_card_and_remove()
        {
            ConfigInfo.RepeatRecordTime = 60;
            Process_CarCodeOrSerial.CarCodeOrSerialList = null;
            Assert.True(Process_CarCodeOrSerial.RemoveCarCodeList(false, "粤A00001"));   // list not yet made
            // An empty key is always accepted and never stored, as the ContainsKey("") check at
            // the end confirms.
            Assert.True(Process_CarCodeOrSerial.InsertCarCodeList(false, ""));
            Assert.True(Process_CarCodeOrSerial.InsertCarCodeList(false, ""));
            // The flag is stored inverted as IsAlreadyPlate: true records false and false records
            // true.
            Assert.True(Process_CarCodeOrSerial.InsertCarCodeList(true, "粤A00001"));
            Assert.True(Process_CarCodeOrSerial.InsertCarCodeList(false, "粤A00002"));
            // Within the 60 s window a repeat is rejected for either flag value.
            Assert.False(Process_CarCodeOrSerial.InsertCarCodeList(true, "粤A00001"));
            Assert.False(Process_CarCodeOrSerial.InsertCarCodeList(false, "粤A00002"));
            Assert.True(Process_CarCodeOrSerial.CarCodeOrSerialList["粤A00002"].IsAlreadyPlate);
            Assert.False(Process_CarCodeOrSerial.CarCodeOrSerialList["粤A00001"].IsAlreadyPlate);
            // Removing an entry lets the same key be inserted as new straight away.
            Assert.True(Process_CarCodeOrSerial.RemoveCarCodeList(false, "粤A00001"));
            Assert.True(Process_CarCodeOrSerial.InsertCarCodeList(false, "粤A00001"));
            Assert.False(Process_CarCodeOrSerial.CarCodeOrSerialList.ContainsKey(""));

            // periodic cleanup drops only entries older than the window
            Process_CarCodeOrSerial.CarCodeOrSerialList["粤A00002"].EventDate = DateTime.Now.AddSeconds(-61);
            // The overload with no arguments sweeps the list and drops entries whose EventDate is
            // older than RepeatRecordTime. The entry pushed back 61 s goes and the fresh one
            // stays.
            Process_CarCodeOrSerial.RemoveCarCodeList();
            Assert.False(Process_CarCodeOrSerial.CarCodeOrSerialList.ContainsKey("粤A00002"));
            Assert.True(Process_CarCodeOrSerial.CarCodeOrSerialList.ContainsKey("粤A00001"));
        }

        // ---------- UTIL-09 ----------
        [Fact]
        public void UTIL09_Get_NewCarCode_led_letters()
        {
            Assert.Equal("粤Bo123@", PublicClass.Get_NewCarCode("粤BK123F"));
            Assert.Equal("粤A&12#I", PublicClass.Get_NewCarCode("粤AH12JW"));  // first hit past K/F
            Assert.Equal("粤A$%1@", PublicClass.Get_NewCarCode("粤ATY1F"));
            // A plate with none of the replaced letters comes back unchanged.
            Assert.Equal("粤A12345", PublicClass.Get_NewCarCode("粤A12345"));
        }

        // ---------- UTIL-10 ----------
        [Fact]
        public void UTIL10_isNewEnergyCar()
        {
            // In the shown cases only eight-character plates count as new-energy. The ordinary
            // seven-character plate does not, and neither does a D followed by I.
            Assert.True("粤BD12345".isNewEnergyCar());
            Assert.False("粤B12345".isNewEnergyCar());
            Assert.True("粤B12345F".isNewEnergyCar());
            Assert.True("粤BFA1234".isNewEnergyCar());
            Assert.False("粤BDI2345".isNewEnergyCar());   // I not allowed after D
            // null and empty strings return false instead of throwing.
            Assert.False(((string)null).isNewEnergyCar());
            Assert.False("".isNewEnergyCar());
        }

        // ---------- UTIL-11 ----------
        [Fact]
        public void UTIL11_Write_ANSIFile_default_code_page()
        {
            // A unique temp folder keeps runs apart, and the finally removes it whatever the
            // assertions do.
            string dir = TestEnv.TempDir("utiltests_");
            try
            {
                string path = Path.Combine(dir, "a.txt");
                PublicClass.Write_ANSIFile(path, "一段很长的文字 long text 0123456789");
                // The shorter second write must replace the whole file, not just its start. The
                // bytes must match Encoding.Default.
                PublicClass.Write_ANSIFile(path, "粤B12345 车牌");      // overwrites, no tail left
                Assert.Equal(Encoding.Default.GetBytes("粤B12345 车牌"), File.ReadAllBytes(path));
            }
            finally { Directory.Delete(dir, true); }
        }

        // ---------- UTIL-12 ----------
        [Fact]
        public void UTIL12_month_end_checks()
        {
            // GetToday is static while GetLastDay needs an instance. GetLastDay returns the number
            // of days in the month, 29 for February 2024.
            Assert.True(UserAcount.GetToday(new DateTime(2024, 1, 30)));
            Assert.False(UserAcount.GetToday(new DateTime(2023, 1, 28)));
            Assert.Equal(29, new UserAcount().GetLastDay(2024, 2));
        }

        [Fact]
        public void UTIL12_leap_rule_and_other_months()
        {
            // In January the true day follows February's length. With a 28-day February in 2023 it
            // is the 29th; with a 29-day February in 2024 it is the 30th. March 31st is false.
            Assert.True(UserAcount.GetToday(new DateTime(2023, 1, 29)));
            Assert.False(UserAcount.GetToday(new DateTime(2024, 1, 29)));
            Assert.False(UserAcount.GetToday(new DateTime(2023, 3, 31)));
            Assert.Equal(28, new UserAcount().GetLastDay(2023, 2));
            // Month 13 is not clamped and throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => new UserAcount().GetLastDay(2023, 13));
        }

        // ---------- UTIL-13 ----------
        [Fact]
        public void UTIL13_ticket_serial_from_bar_and_qr_code()
        {
            // A 20-digit decimal code is read as an unsigned 64-bit number and written as 16
            // upper-case hex digits, so 255 gives ...00FF.
            Assert.Equal("00000000000000FF", ParseBarCodeClass.GetRealSerial("00000000000000000255"));
            // With BoxQRCodeAddress set, that prefix is removed before conversion, so 4096 gives
            // ...1000.
            ConfigInfo.BoxQRCodeAddress = "http://p.example/q?c=";
            Assert.Equal("0000000000001000", ParseBarCodeClass.GetRealSerial("http://p.example/q?c=" + "00000000000000004096"));
        }

        [Fact]
        public void UTIL13_serial_lengths_and_bad_input()
        {
            ConfigInfo.BoxQRCodeAddress = "http://p.example/q?c=";
            string code = "00000000000000004096";
            Assert.Equal(code, ParseBarCodeClass.InterceptTwoBarCode("http://x/" + code));
            // Besides a plain 20-digit code and the configured address, the accepted inputs shown
            // are 64 characters long, or 63 with a leading space. Other lengths and foreign
            // prefixes give "".
            Assert.Equal("0000000000001000", ParseBarCodeClass.GetRealSerial(new string('x', 44) + code));         // 64
            Assert.Equal("0000000000001000", ParseBarCodeClass.GetRealSerial(" " + new string('x', 42) + code));   // 63, leading space
            Assert.Equal("", ParseBarCodeClass.GetRealSerial("x" + new string('x', 42) + code));                    // 63, no space
            Assert.Equal("", ParseBarCodeClass.GetRealSerial("http://other/q?c=" + code));                          // other prefix
            Assert.Equal("", ParseBarCodeClass.GetRealSerial("0000000000000000025"));                              // 19 digits
            Assert.Equal("", ParseBarCodeClass.GetRealSerial("0000000000000000025A"));                             // not a number
            // 18446744073709551615 is UInt64.MaxValue and maps to all F. One more, or a wrong
            // digit count, or a non-digit, gives "" rather than an exception.
            Assert.Equal("FFFFFFFFFFFFFFFF", ParseBarCodeClass.GetRealSerial("18446744073709551615"));
            Assert.Equal("", ParseBarCodeClass.GetRealSerial("18446744073709551616"));                             // > UInt64
        }

        // ---------- UTIL-14 ----------
        [Fact]
        public void UTIL14_host_ip_name_ports()
        {
            // ServerIpIndex is static, so it is reset before the host address is read.
            ModelInfo.ServerIpIndex = 0;
            IPAddress ip;
            Assert.True(IPAddress.TryParse(Host.GetHostIP(), out ip));
            Assert.Equal(Dns.GetHostName(), Host.Get_ComputerName());
            // ReturnAvaiPort returns a port from 9000 to 9999. The service ports below are fixed
            // expected constants.
            int port = Host.ReturnAvaiPort();
            Assert.InRange(port, 9000, 9999);
            Assert.Equal(7000, Host.Get_ServicePort_Udp());
            Assert.Equal(6448, Host.Get_Client_Port());
            Assert.Equal(6551, Host.Get_MobileService_Port());
            Assert.Equal(6582, Host.Get_JQRXMachineService_Port());
            Assert.Equal(6560, Host.Get_PM15Sercice_Port());
        }

        [Fact]
        public void UTIL14_ReturnAvaiPort_skips_bound_port()
        {
            ModelInfo.ServerIpIndex = 0;
            IPAddress ip = IPAddress.Parse(Host.GetHostIP());
            int first = Host.ReturnAvaiPort();
            // A listening socket holds the first free port, so ReturnAvaiPort must pick another.
            // The finally releases the port.
            var busy = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                busy.Bind(new IPEndPoint(ip, first));
                busy.Listen(1);
                int next = Host.ReturnAvaiPort();
                Assert.NotEqual(first, next);
                Assert.InRange(next, 9000, 9999);
            }
            finally { busy.Close(); }
        }

        // ---------- UTIL-15 ----------
        [Fact]
        public void UTIL15_reachability_and_ip_text()
        {
            // Loopback must answer ping. Port 1 on loopback is expected to refuse within the 1000
            // ms timeout.
            Assert.True(Host.PingIP("127.0.0.1"));
            Assert.False(Host.SocketConnect(new IPEndPoint(IPAddress.Loopback, 1), 1000));
            Assert.False(Host.CheckIPAddr("1.2.3"));
        }

        [Fact]
        public void UTIL15_connect_ping_and_ip_branches()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                Assert.True(Host.SocketConnect(new IPEndPoint(IPAddress.Loopback, port), 2000));
            }
            finally { listener.Stop(); }

            Assert.True(Host.PingIP("127.0.0.1", 1000));
            Assert.True(Host.TestNetConnectity("127.0.0.1"));
            Assert.True(Host.TestNetConnected("127.0.0.1", 10, 1));
            Assert.False(Host.TestNetConnectity("localhost"));          // names are refused
            // Bad IP text fails, and so does a call asking for zero attempts, even against
            // loopback.
            Assert.False(Host.TestNetConnected("1.2.3", 10, 2));
            Assert.False(Host.TestNetConnected("127.0.0.1", 10, 0));
            Assert.False(Host.PingIP("no.such.host.invalid"));
            // a failed attempt leaves no socket open
            int fds = Directory.GetFileSystemEntries("/proc/self/fd").Length;
            // Open handles are counted through /proc/self/fd, so this part needs Linux. Twenty
            // failed connects may add at most ten handles.
            for (int i = 0; i < 20; i++) Assert.False(Host.SocketConnect(new IPEndPoint(IPAddress.Loopback, 1), 1000));
            Assert.InRange(Directory.GetFileSystemEntries("/proc/self/fd").Length, 0, fds + 10);

            // CheckIPAddr wants four dotted parts of digits from 0 to 255. Empty, null, missing or
            // non-digit parts return false.
            Assert.True(Host.CheckIPAddr("127.0.0.1"));
            Assert.True(Host.CheckIPAddr("0.0.0.255"));
            Assert.False(Host.CheckIPAddr("1.2.3.256"));
            Assert.False(Host.CheckIPAddr("1..3.4"));
            Assert.False(Host.CheckIPAddr("1.2.3.a"));
            Assert.False(Host.CheckIPAddr(""));
            Assert.False(Host.CheckIPAddr(null));
        }

        // ---------- UTIL-16 ----------
        [Fact]
        public void UTIL16_ClearLogs_deletes_dated_files_30_days_old()
        {
            // File names are built from today's date around the 30-day line. The 31-day-old file
            // goes, the 29-day-old file stays, and a 30-day-old name with a suffix after the date
            // also goes.
            string dir = TestEnv.TempDir("utiltests_");
            try
            {
                DateTime today = DateTime.Today;
                string old = today.AddDays(-31).ToString("yyyyMMdd") + ".log";
                string young = today.AddDays(-29).ToString("yyyyMMdd") + ".log";
                string edge = today.AddDays(-30).ToString("yyyyMMdd") + "_err.log";
                // Names without a date and the impossible date 20241399 are kept. The old file in
                // sub is kept too, so only the top folder is swept.
                foreach (var n in new[] { old, young, edge, "abc.txt", "a.log", "20241399.log" })
                    File.WriteAllText(Path.Combine(dir, n), "x");
                Directory.CreateDirectory(Path.Combine(dir, "sub"));
                File.WriteAllText(Path.Combine(dir, "sub", old), "x");

                LogFileCode.ClearLogs(new DirectoryInfo(dir));

                // Ordinal ordering keeps the comparison independent of culture.
                var left = Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(x => x, StringComparer.Ordinal).ToArray();
                Assert.Equal(new[] { "20241399.log", young, "a.log", "abc.txt" }.OrderBy(x => x, StringComparer.Ordinal).ToArray(), left);
                Assert.True(File.Exists(Path.Combine(dir, "sub", old)));
            }
            finally { Directory.Delete(dir, true); }
        }

        // ---------- UTIL-17 ----------
        static string UpdateXml(string dir, string name, int version, params string[] files)
        {
            var sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?><AutoUpdater><Url>http://127.0.0.1:1/u</Url>"
                + "<Application applicationId=\"park\"/><Versoin>" + version + "</Versoin><Files>");
            // files comes in pairs of name and version, so an odd count would read past the end of
            // the array.
            for (int i = 0; i < files.Length; i += 2)
                sb.Append("<File Ver=\"" + files[i + 1] + "\" Name=\"" + files[i] + "\"/>");
            sb.Append("</Files></AutoUpdater>");
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, sb.ToString());
            return path;
        }

        [Fact]
        public void UTIL17_CheckForUpdate_compares_lists()
        {
            string dir = TestEnv.TempDir("utiltests_");
            try
            {
                var cu = new CheckUpdate();
                var ht = new Hashtable();
                string local = UpdateXml(dir, "local.xml", 3, "a.dll", "1.0");
                string server = UpdateXml(dir, "server.xml", 3, "a.dll", "1.1", "b.dll", "1.0");
                // With the same main version 3, a changed a.dll and a new b.dll give 2. ht stays
                // empty because AutoUpdate.exe is not listed.
                Assert.Equal(2, cu.CheckForUpdate(server, local, ref ht));
                Assert.Empty(ht);

                local = UpdateXml(dir, "local2.xml", 3, "a.dll", "1.0", "AutoUpdate.exe", "1.0");
                server = UpdateXml(dir, "server2.xml", 3, "a.dll", "1.0", "AutoUpdate.exe", "2.0");
                ht = new Hashtable();
                // Only AutoUpdate.exe changed, so it counts once and its server version goes into
                // ht under its name.
                Assert.Equal(1, cu.CheckForUpdate(server, local, ref ht));
                Assert.Equal("2.0", ht["AutoUpdate.exe"]);

                // A missing list file on either side gives -1.
                Assert.Equal(-1, cu.CheckForUpdate(Path.Combine(dir, "none.xml"), local, ref ht));
                Assert.Equal(-1, cu.CheckForUpdate(server, Path.Combine(dir, "none.xml"), ref ht));
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void UTIL17_newer_main_version_and_new_updater()
        {
            string dir = TestEnv.TempDir("utiltests_");
            try
            {
                var cu = new CheckUpdate();
                // newer <Versoin>: every server file counts, even unchanged ones
                string local = UpdateXml(dir, "l.xml", 3, "a.dll", "1.0", "AutoUpdate.exe", "1.0");
                string server = UpdateXml(dir, "s.xml", 4, "a.dll", "1.0", "AutoUpdate.exe", "1.0");
                var ht = new Hashtable();
                Assert.Equal(2, cu.CheckForUpdate(server, local, ref ht));
                Assert.Equal("1.0", ht["AutoUpdate.exe"]);
                // same lists: nothing to do
                ht = new Hashtable();
                Assert.Equal(0, cu.CheckForUpdate(local, local, ref ht));
                // AutoUpdate.exe missing locally: counted and noted
                local = UpdateXml(dir, "l2.xml", 4, "a.dll", "1.0");
                ht = new Hashtable();
                Assert.Equal(1, cu.CheckForUpdate(server, local, ref ht));
                Assert.Equal("1.0", ht["AutoUpdate.exe"]);
            }
            finally { Directory.Delete(dir, true); }
        }

        // ---------- UTIL-18 ----------
        [Fact]
        public void UTIL18_CommonData_decisions()
        {
            // Every name in the enum is checked: names starting with Not, in any case, refuse
            // entry and all others allow it.
            Assert.True(TriggerCarCodeInData.IsAllowIn(TriggerCarCodeInType.In_Normal));
            var names = Enum.GetNames(typeof(TriggerCarCodeInType));
            Assert.Contains(names, n => n.StartsWith("Not"));
            foreach (var n in names)
                Assert.Equal(!n.StartsWith("Not", StringComparison.OrdinalIgnoreCase),
                             TriggerCarCodeInData.IsAllowIn((TriggerCarCodeInType)Enum.Parse(typeof(TriggerCarCodeInType), n)));
            Assert.True(TriggerCarCodeInData.IsAllowIn((TriggerCarCodeInType)12345));   // undefined value

            // arrearage_real is arrearage divided by 100. Setting it multiplies by 100 and
            // truncates toward zero, so 12.345 gives 1234 and -0.019 gives -1.
            var a = new ArrearData { arrearage = 1250 };
            Assert.Equal(12.50m, a.arrearage_real);
            a.arrearage_real = 12.345m;
            Assert.Equal(1234, a.arrearage);
            a.arrearage_real = -0.019m;
            Assert.Equal(-1, a.arrearage);
        }

        // ---------- UTIL-19 ----------
        [Fact]
        public void UTIL19_no_plate_openid()
        {
            // The hex text 1A is read as 26 and padded to 20 digits after the openidPX_ prefix.
            // Such an id displays as the no-plate text.
            string id = OperateDataClass.BuildPXOpenid("1A");
            Assert.Equal("openidPX_00000000000000000026", id);
            Assert.Equal("无车牌", OperateDataClass.GetDisPlayCarCode(id));
        }

        [Fact]
        public void UTIL19_openid_edges()
        {
            Assert.Equal("openidWX_abc", OperateDataClass.BuildOpenid("WX", "abc"));
            // Substring(9) skips the 9-character openidPX_ prefix. All-F hex gives
            // UInt64.MaxValue.
            Assert.Equal("18446744073709551615", OperateDataClass.BuildPXOpenid("FFFFFFFFFFFFFFFF").Substring(9));
            Assert.ThrowsAny<Exception>(() => OperateDataClass.BuildPXOpenid("XYZ"));
            // Text without the PX openid form, including null and empty, comes back as given.
            Assert.Equal("OpenidX", OperateDataClass.GetDisPlayCarCode("OpenidX"));
            Assert.Equal("粤B12345", OperateDataClass.GetDisPlayCarCode("粤B12345"));
            Assert.Null(OperateDataClass.GetDisPlayCarCode(null));
            Assert.Equal("", OperateDataClass.GetDisPlayCarCode(""));
        }

        // ---------- UTIL-20 ----------
        [Fact]
        public void UTIL20_BuildCarImagePath()
        {
            // The path is the date folder, then the plate folder, then the plate with a stamp to
            // milliseconds. It uses backslashes and a leading separator whatever the platform.
            Assert.Equal(@"\Capture_Images\20240105\A12345\A12345_20240105080910123.jpg",
                OperateDataClass.BuildCarImagePath("A12345", new DateTime(2024, 1, 5, 8, 9, 10, 123)));
        }

        // ---------- UTIL-21 ----------
        [Fact]
        public void UTIL21_IsJMParamVisible_param62()
        {
            // The static list is saved and restored so later tests see it unchanged. The test also
            // replaces every pb_sysparam row.
            var keep = ConfigInfo.lst_JMKindVisiable;
            try
            {
                TestDb.Clear("pb_sysparam");
                // When record 62 has empty text, kind 3 counts as visible and kind 6 does not.
                TestDb.Exec("INSERT INTO pb_sysparam (RecordId, ParamName, IntParam, VarCharParam) VALUES (62, '减免显示', 0, '')");
                ConfigInfo.Get_ConfigInfo();
                Assert.True(OperateDataClass.IsJMParamVisible(3));
                Assert.False(OperateDataClass.IsJMParamVisible(6));

                // Once the text lists 2,7, only the listed kinds are visible, so 3 turns false.
                // Get_ConfigInfo must run again to pick up the change.
                TestDb.Exec("UPDATE pb_sysparam SET VarCharParam='2,7' WHERE RecordId=62");
                ConfigInfo.Get_ConfigInfo();
                Assert.True(OperateDataClass.IsJMParamVisible(7));
                Assert.False(OperateDataClass.IsJMParamVisible(3));

                ConfigInfo.lst_JMKindVisiable = null;       // unreadable list -> false, no throw
                Assert.False(OperateDataClass.IsJMParamVisible(1));
            }
            finally { ConfigInfo.lst_JMKindVisiable = keep; }
        }

        // ---------- UTIL-22 ----------
        [Fact]
        public void UTIL22_saas_uid()
        {
            // Build joins the two parts with an underscore, and Analyze returns the part after it,
            // or "" if there is none. An empty or null part gives "".
            Assert.Equal("12_abc", OperateRecordsClass.Build_saas_uid("12", "abc"));
            Assert.Equal("", OperateRecordsClass.Analyze_saas_uid("abc"));
            Assert.Equal("abc", OperateRecordsClass.Analyze_saas_uid("12_abc"));
            Assert.Equal("", OperateRecordsClass.Build_saas_uid("", "abc"));
            Assert.Equal("", OperateRecordsClass.Build_saas_uid("12", null));
            Assert.Equal("", OperateRecordsClass.Analyze_saas_uid(null));
        }

        // ---------- UTIL-23 ----------
        [Fact]
        public void UTIL23_shift_where_clause()
        {
            // For each filter, the largest MaxChargeID among that collector's rows sets the lower
            // RecordId bound. Operator 7 has 300 and 500, so 500; device 7 has 600.
            TestDb.Clear("shiftinfo");
            TestDb.Exec("INSERT INTO shiftinfo (OperatorID, DeviceId, MaxChargeID) VALUES (7,0,300),(7,0,500),(8,0,900),(0,7,600),(0,9,950)");
            Assert.Equal(" RecordId>500 and AmountType in(0,1,4) and ChargeType in (0,1,3,1000) and ChargeUserID=7",
                OperateShiftinfo.GetShiftInfoSqlWhere(OperateShiftinfo.CollectorType.Man, 7));
            int chargeId;
            Assert.Equal(" RecordId>600 and AmountType in(0,1,4) and ChargeType=2 and DeviceId=7",
                OperateShiftinfo.GetShiftInfoSqlWhere(OperateShiftinfo.CollectorType.Device, 7, out chargeId));
            // The out overload returns that same bound.
            Assert.Equal(600, chargeId);
            // no handover yet -> 0
            Assert.Equal(" RecordId>0 and AmountType in(0,1,4) and ChargeType in (0,1,3,1000) and ChargeUserID=3",
                OperateShiftinfo.GetShiftInfoSqlWhere(OperateShiftinfo.CollectorType.Man, 3));
        }

        // ---------- UTIL-24 ----------
        static MallConsumerReliefModel Relief(string code, decimal hours, decimal money)
        {
            // Only the code, hours and money vary, and JMMoneyLY is set to the same money.
            var m = new MallConsumerReliefModel(0, 0, "", code, hours, 0, money, 10, false, 0, 0);
            m.JMMoneyLY = money;
            return m;
        }

        [Fact]
        public void UTIL24_BuildXBCalcDiscountClassList_platform_format()
        {
            var coupons = new List<DiscountClass> { new DiscountClass { discount_code = "C1", mch_id = "M9" } };
            // 1.5 hours become "90" minutes. Amounts are in hundredths and truncated, so 12.345
            // becomes "1234". mch_id comes from the matched coupon.
            var r = OperateDiscountClass.BuildXBCalcDiscountClassList(coupons, new List<MallConsumerReliefModel> { Relief("C1", 1.5m, 0m) });
            Assert.Single(r);
            Assert.Equal("C1", r[0].discount_code);
            Assert.Equal("90", r[0].discount_time);
            Assert.Equal("0", r[0].discount_amount);
            Assert.Equal("M9", r[0].mch_id);

            r = OperateDiscountClass.BuildXBCalcDiscountClassList(coupons, new List<MallConsumerReliefModel> { Relief("C1", 0m, 12.345m) });
            Assert.Equal("1234", r[0].discount_amount);
            Assert.Equal("1234", r[0].discount_amount_theory);
        }

        [Fact]
        public void UTIL24_unmatched_and_empty_inputs()
        {
            var m = Relief("C2", 0.99m, 1m);
            m.JMTypeID = 42;
            m.JMKind = 3;
            var coupons = new List<DiscountClass> { new DiscountClass { discount_code = "C1" }, new DiscountClass { discount_code = "" },
                                                    new DiscountClass { discount_code = "C2", discount_value = "v" } };
            // A coupon is kept only when a relief model carries its code; C1 and the empty code
            // have none. For C2 the first matching model is used.
            var r = OperateDiscountClass.BuildXBCalcDiscountClassList(coupons, new List<MallConsumerReliefModel> { m, Relief("C2", 5m, 5m) });
            Assert.Single(r);                        // only C2, first model wins
            // 0.99 h is 59.4 min, which becomes 59.
            Assert.Equal("59", r[0].discount_time);  // truncated
            Assert.Equal("42", r[0].discount_rule_id);
            Assert.Equal("3", r[0].discount_type);
            Assert.Equal("v", r[0].discount_value);
            // Empty or null lists give an empty result, not null and not an exception.
            Assert.Empty(OperateDiscountClass.BuildXBCalcDiscountClassList(coupons, new List<MallConsumerReliefModel>()));
            Assert.Empty(OperateDiscountClass.BuildXBCalcDiscountClassList(coupons, null));
            Assert.Empty(OperateDiscountClass.BuildXBCalcDiscountClassList(null, new List<MallConsumerReliefModel> { m }));
        }

        // ---------- UTIL-25 ----------
        [Fact]
        public void UTIL25_TCQ_codes()
        {
            // The park id row is replaced, and the private _ParkUniqueID cache is cleared so
            // ConfigInfo reads P001 from the table. The finally clears the cache again so later
            // reads reload it.
            TestDb.Exec("DELETE FROM pb_sysparam WHERE ParamName='车场唯一标志'");
            TestDb.Exec("INSERT INTO pb_sysparam (ParamName, IntParam, VarCharParam) VALUES ('车场唯一标志', 0, 'P001')");
            var cache = typeof(ConfigInfo).GetField("_ParkUniqueID", BindingFlags.NonPublic | BindingFlags.Static);
            cache.SetValue(null, null);
            try
            {
                // A code that starts with the park id P001 yields a rule id. A wrong prefix, bad
                // content after it, or null gives 0.
                Assert.Equal(31, OperateDiscountClass.GetTCQDiscountruleID("P0010000001FXYZ"));
                Assert.Equal(0, OperateDiscountClass.GetTCQDiscountruleID("bad"));
                Assert.Equal(0, OperateDiscountClass.GetTCQDiscountruleID("P001ZZZZZZZZ"));
                Assert.Equal(0, OperateDiscountClass.GetTCQDiscountruleID(null));
            }
            finally { cache.SetValue(null, null); }

            // 16 hex digits of MD5(code + salt placeholder), the placeholder left as it is
            Assert.Equal("262A28B62ECA7303", OperateDiscountClass.GetTCQParam("P0010000001F"));
        }
    }
}
