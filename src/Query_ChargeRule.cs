/*
 * Builds a text block of hexadecimal fields from the charge rules returned for the filter
 * ChargeRuleID<=1000, appending one record per row in the order the data set gives them. The
 * public Get_ChargeRule reads each row's AllFilesName, picks out the rule fields and reduces the
 * charge type to a mode. It then passes that mode and the rate text to the private overload. The
 * overload cuts the rate text into time segments and encodes exactly five fixed groups, filling
 * unused slots with a filler group. It calls TransformTime for hour values whenever the mode is
 * not zero. The class keeps no state, and every call builds a new data-layer object and queries
 * again.
 */
using System;
using System.Data;
using DormeVo.BLL;
namespace DormeVo.Commons
{
    public class Query_ChargeRule
    {
        /// <summary>
        /// Returns the records of all rows joined together. It returns an empty string when there
        /// is no data set, no table or no row. A row whose text lacks a '|', has too few '&amp;'
        /// fields or holds non-numeric values makes a parse or index call throw. That exception
        /// ends the whole call and no partial result is returned.
        /// </summary>
        public string Get_ChargeRule()
        {
            string newchargerule = string.Empty;
            tc_chargerule tc_chargeruleBll = new tc_chargerule();//收费类型
            // The filter text is handed to the data layer unchanged. An ID above 255, such as 1000
            // (3e8), still prints as three hex digits, which shifts every later field of its
            // record.
            DataSet ds = tc_chargeruleBll.GetList("ChargeRuleID<=1000");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Each row appends one record. Nothing separates records or states how many there
                // are.
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // Both columns are read through ToString. A DBNull ID therefore fails in
                    // int.Parse, and a DBNull name becomes an empty string that fails at the '|'
                    // index.
                    int ruleId =int.Parse(ds.Tables[0].Rows[i]["ChargeRuleID"].ToString());
                    string allFilesName = ds.Tables[0].Rows[i]["AllFilesName"].ToString();
                    string[] fields;
                    int ChargeType, ModeType, time_parameters;    //收费类型
                    string ratestandard; int time_withoutfree, RateParameters; string RateParameters_AddLine;
                    string newRateParameters_AddLine;
                    // Only the text after the first '|' is used. The part before it and anything
                    // after a second '|' are ignored.
                    string ruleParams = allFilesName.Split('|')[1];
                    // Field positions read below: 0 ChargeType, 1 time_parameters, 3 ratestandard,
                    // 4 time_withoutfree, 5 RateParameters, 6 RateParameters_AddLine.
                    fields = ruleParams.Split('&');

                    // int.Parse takes only a whole number here, so text such as "3.0" or an empty
                    // field throws a FormatException.
                    ChargeType = int.Parse(fields[0]);
                    // ModeType starts as the charge type and has 128, 64, 32 and 16 each removed
                    // once when it is at least that large; 3 is then taken off anything of 4 or
                    // more. Examples: 145 becomes 17, then 1; 20 becomes 4, then 1; 6 becomes 3.
                    // The overload only tests whether the result is zero: zero means colon times,
                    // anything else means hexadecimal hours.
                    ModeType = ChargeType;
                    if (!(ModeType < 128)) ModeType -= 128; if (!(ModeType < 64)) ModeType -= 64;
                    if (!(ModeType < 32)) ModeType -= 32; if (!(ModeType < 16)) ModeType -= 16; if (!(ModeType < 4)) ModeType -= 3;

                    // time_parameters and time_withoutfree are each written as two hex digits.
                    // Values up to 255 keep the record aligned, while 256 or more widens the
                    // field.
                    time_parameters = int.Parse(fields[1]);
                    ratestandard = fields[3];
                    time_withoutfree = int.Parse(fields[4]);
                    // The rate is stored in units and sent in hundredths, read as a decimal so
                    // that 1.15 gives 115; the cast truncates anything below a hundredth.
                    RateParameters = (int)(decimal.Parse(fields[5]) * 100);
                    // Parsing and printing again drops leading zeros, so "007" becomes "7". The
                    // value is parsed once more when the record is built.
                    RateParameters_AddLine = int.Parse(fields[6]).ToString();
                    // Gives five segment groups of 22 characters each, 110 in all, as long as no
                    // value widens its field.
                    newRateParameters_AddLine = Get_ChargeRule(ModeType, ratestandard);
                    newchargerule = newchargerule + ruleId.ToString("x").PadLeft(2, '0') + ChargeType.ToString("x").PadLeft(2, '0') + time_parameters.ToString("x").PadLeft(2, '0') + int.Parse(RateParameters_AddLine).ToString("x").PadLeft(2, '0') + newRateParameters_AddLine + RateParameters.ToString("x").PadLeft(4, '0') + time_withoutfree.ToString("x").PadLeft(2, '0');
                }

            }
            return newchargerule;
        }

        /// <summary>
        /// Encodes rateStandard as exactly five segment groups. The text is split on '/' into
        /// segments, and each segment is split on ',' into at least eight fields: 1 count, 2 start,
        /// 3 end, 5 hours, 6 minimum amount, 7 maximum amount. Split always returns at least one
        /// element, so an empty text reaches case 1 and throws on the index.
        /// </summary>
        private string Get_ChargeRule(int modeType, string rateStandard)
        {
            string strvalue = string.Empty;
            string[] segments = rateStandard.Split('/');
            string seg1_start = string.Empty,
                seg1_end = string.Empty,
                seg2_start = string.Empty,
                seg2_end = string.Empty,
                seg3_start = string.Empty,
                seg3_end = string.Empty,
                seg4_start = string.Empty,
                seg4_end = string.Empty,
                seg5_start = string.Empty,
                seg5_end = string.Empty;

            // Defaults used by every slot that no segment fills: type 60, with count, minimum and
            // maximum 0. Such a slot encodes as "00" plus its start plus "003c00000000".
            int seg1_type = 60, seg1_min = 0, seg1_max = 0, seg1_count = 0,
                seg2_type = 60, seg2_min = 0, seg2_max = 0, seg2_count = 0,
                seg3_type = 60, seg3_min = 0, seg3_max = 0, seg3_count = 0,
                seg4_type = 60, seg4_min = 0, seg4_max = 0, seg4_count = 0,
                seg5_type = 60, seg5_min = 0, seg5_max = 0, seg5_count = 0;
            // Each case fills the first N slots from the first N segments by the same steps and
            // gives the remaining slots the filler start. Six or more segments match no case, so
            // all five starts stay empty and only default groups are written.
            switch (segments.Length)
            {
                case 1:
                    string[] segxx1 = segments[0].Split(',');
                    // In colon mode a time such as "08:30" loses its colon, giving "0830", and is
                    // cut into hour and minute. At least four characters must remain, so "8:30"
                    // makes Substring throw, and extra text such as seconds is dropped ("12:00:15"
                    // gives "1200"). Start and end are then joined, so "08:00" to "18:00" gives
                    // "08001800", and seg1_start carries both from here on.
                    if (modeType == 0)
                    {
                        seg1_start = segxx1[2].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx1[2].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg1_end = segxx1[3].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx1[3].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg1_start = seg1_start + seg1_end;
                    }
                    else
                    {
                        seg1_start = segxx1[2].PadLeft(2, '0') + "00";
                        seg1_end = segxx1[3].PadLeft(2, '0') + "00";
                        // TransformTime reads the hour as hexadecimal and prints it in decimal, so
                        // "0A" gives "1000" and "12" gives "1800". An end of "99" becomes "FFFF".
                        TransformTime(segxx1[2], segxx1[3], out seg1_start, out seg1_end);
                        seg1_start = seg1_start + seg1_end;
                    }
                    // Converts hours to minutes: 0.5 becomes 30, 1 becomes 60; fractions below one
                    // minute are truncated. Amounts are read as decimals, so 1.15 gives 115.
                    seg1_type = (int)(decimal.Parse(segxx1[5]) * 60);
                    // Amounts are kept in hundredths, so 20 gives 2000, later written as "07d0". A
                    // value of 655.36 or more needs a fifth hex digit and widens the group.
                    seg1_min = (int)(decimal.Parse(segxx1[6]) * 100);
                    seg1_max = (int)(decimal.Parse(segxx1[7]) * 100);
                    // Field 1 becomes the group's leading pair, printed as two uppercase hex
                    // digits, so 10 gives "0A". Convert.ToInt32 throws on text that is not a whole
                    // number.
                    seg1_count = Convert.ToInt32(segxx1[1]);
                    // Slots two to five are unused here. Each gets start and end 2359 with the
                    // default type, count and amounts.
                    seg2_start = "23592359";

                    seg3_start = "23592359";

                    seg4_start = "23592359";

                    seg5_start = "23592359";
                    break;
                // Same steps as case 1, applied to the first two segments. Slots three to five get
                // the filler.
                case 2:
                    //第一段
                    string[] segxx2 = segments[0].Split(',');
                    if (modeType == 0)
                    {
                        seg1_start = segxx2[2].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx2[2].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg1_end = segxx2[3].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx2[3].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg1_start = seg1_start + seg1_end;
                    }
                    else
                    {
                        seg1_start = segxx2[2].PadLeft(2, '0') + "00";
                        seg1_end = segxx2[3].PadLeft(2, '0') + "00";
                        TransformTime(segxx2[2], segxx2[3], out seg1_start, out seg1_end);
                        seg1_start = seg1_start + seg1_end;
                    }

                    seg1_type = (int)(decimal.Parse(segxx2[5]) * 60);
                    seg1_min = (int)(decimal.Parse(segxx2[6]) * 100);
                    seg1_max = (int)(decimal.Parse(segxx2[7]) * 100);
                    seg1_count = Convert.ToInt32(segxx2[1]);

                    //第二段
                    string[] segxx22 = segments[1].Split(',');
                    // The second segment uses the same modeType as the first, because the mode is
                    // set per rule and not per segment.
                    if (modeType == 0)
                    {
                        seg2_start = segxx22[2].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx22[2].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg2_end = segxx22[3].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx22[3].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg2_start = seg2_start + seg2_end;
                    }
                    else
                    {
                        seg2_start = segxx22[2].PadLeft(2, '0') + "00";
                        seg2_end = segxx22[3].PadLeft(2, '0') + "00";
                        TransformTime(segxx22[2], segxx22[3], out seg2_start, out seg2_end);
                        seg2_start = seg2_start + seg2_end;
                    }

                    seg2_type = (int)(decimal.Parse(segxx22[5]) * 60);
                    seg2_min = (int)(decimal.Parse(segxx22[6]) * 100);
                    seg2_max = (int)(decimal.Parse(segxx22[7]) * 100);
                    seg2_count = Convert.ToInt32(segxx22[1]);

                    seg3_start = "23592359";

                    seg4_start = "23592359";

                    seg5_start = "23592359";
                    break;
                // Three segments fill slots one to three. Only slots four and five get the filler.
                case 3:
                    string[] segxx3 = segments[0].Split(',');
                    if (modeType == 0)
                    {
                        seg1_start = segxx3[2].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx3[2].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg1_end = segxx3[3].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx3[3].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg1_start = seg1_start + seg1_end;
                    }
                    else
                    {

                        seg1_start = segxx3[2].PadLeft(2, '0') + "00";
                        seg1_end = segxx3[3].PadLeft(2, '0') + "00";
                        TransformTime(segxx3[2], segxx3[3], out seg1_start, out seg1_end);
                        seg1_start = seg1_start + seg1_end;
                    }

                    seg1_type = (int)(decimal.Parse(segxx3[5]) * 60);
                    seg1_min = (int)(decimal.Parse(segxx3[6]) * 100);
                    seg1_max = (int)(decimal.Parse(segxx3[7]) * 100);
                    seg1_count = Convert.ToInt32(segxx3[1]);

                    //第二段
                    string[] segxx32 = segments[1].Split(',');
                    if (modeType == 0)
                    {
                        seg2_start = segxx32[2].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx32[2].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg2_end = segxx32[3].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx32[3].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg2_start = seg2_start + seg2_end;
                    }
                    else
                    {
                        seg2_start = segxx32[2].PadLeft(2, '0') + "00";
                        seg2_end = segxx32[3].PadLeft(2, '0') + "00";
                        TransformTime(segxx32[2], segxx32[3], out seg2_start, out seg2_end);
                        seg2_start = seg2_start + seg2_end;
                    }
                    seg2_type = (int)(decimal.Parse(segxx32[5]) * 60);
                    seg2_min = (int)(decimal.Parse(segxx32[6]) * 100);
                    seg2_max = (int)(decimal.Parse(segxx32[7]) * 100);
                    seg2_count = Convert.ToInt32(segxx32[1]);

                    //第三段
                    string[] segxx33 = segments[2].Split(',');
                    if (modeType == 0)
                    {
                        seg3_start = segxx33[2].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx33[2].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg3_end = segxx33[3].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx33[3].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg3_start = seg3_start + seg3_end;
                    }
                    else
                    {
                        // As in segments one and two, TransformTime overwrites this pre-fill, so
                        // only its output is kept.
                        seg3_start = segxx33[2].PadLeft(2, '0') + "00";
                        seg3_end = segxx33[3].PadLeft(2, '0') + "00";
                        TransformTime(segxx33[2], segxx33[3], out seg3_start, out seg3_end);
                        seg3_start = seg3_start + seg3_end;
                    }
                    seg3_type = (int)(decimal.Parse(segxx33[5]) * 60);
                    seg3_min = (int)(decimal.Parse(segxx33[6]) * 100);
                    seg3_max = (int)(decimal.Parse(segxx33[7]) * 100);
                    seg3_count = Convert.ToInt32(segxx33[1]);

                    seg4_start = "23592359";

                    seg5_start = "23592359";
                    break;
                // Four segments fill slots one to four. Slot five gets the filler.
                case 4:
                    string[] segxx4 = segments[0].Split(',');
                    if (modeType == 0)
                    {
                        seg1_start = segxx4[2].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx4[2].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg1_end = segxx4[3].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx4[3].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg1_start = seg1_start + seg1_end;
                    }
                    else
                    {
                        seg1_start = segxx4[2].PadLeft(2, '0') + "00";
                        seg1_end = segxx4[3].PadLeft(2, '0') + "00";
                        TransformTime(segxx4[2], segxx4[3], out seg1_start, out seg1_end);
                        seg1_start = seg1_start + seg1_end;
                    }
                    seg1_type = (int)(decimal.Parse(segxx4[5]) * 60);
                    seg1_min = (int)(decimal.Parse(segxx4[6]) * 100);
                    seg1_max = (int)(decimal.Parse(segxx4[7]) * 100);
                    seg1_count = Convert.ToInt32(segxx4[1]);

                    //第二段
                    string[] segxx42 = segments[1].Split(',');
                    if (modeType == 0)
                    {
                        seg2_start = segxx42[2].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx42[2].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg2_end = segxx42[3].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx42[3].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg2_start = seg2_start + seg2_end;
                    }
                    else
                    {
                        seg2_start = segxx42[2].PadLeft(2, '0') + "00";
                        seg2_end = segxx42[3].PadLeft(2, '0') + "00";
                        TransformTime(segxx42[2], segxx42[3], out seg2_start, out seg2_end);
                        seg2_start = seg2_start + seg2_end;
                    }
                    seg2_type = (int)(decimal.Parse(segxx42[5]) * 60);
                    seg2_min = (int)(decimal.Parse(segxx42[6]) * 100);
                    seg2_max = (int)(decimal.Parse(segxx42[7]) * 100);
                    seg2_count = Convert.ToInt32(segxx42[1]);

                    //第三段
                    string[] segxx43 = segments[2].Split(',');
                    if (modeType == 0)
                    {
                        seg3_start = segxx43[2].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx43[2].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg3_end = segxx43[3].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx43[3].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg3_start = seg3_start + seg3_end;
                    }
                    else
                    {
                        seg3_start = segxx43[2].PadLeft(2, '0') + "00";
                        seg3_end = segxx43[3].PadLeft(2, '0') + "00";
                        TransformTime(segxx43[2], segxx43[3], out seg3_start, out seg3_end);
                        seg3_start = seg3_start + seg3_end;
                    }
                    seg3_type = (int)(decimal.Parse(segxx43[5]) * 60);
                    seg3_min = (int)(decimal.Parse(segxx43[6]) * 100);
                    seg3_max = (int)(decimal.Parse(segxx43[7]) * 100);
                    seg3_count = Convert.ToInt32(segxx43[1]);

                    //第四段
                    string[] segxx44 = segments[3].Split(',');
                    if (modeType == 0)
                    {
                        seg4_start = segxx44[2].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx44[2].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg4_end = segxx44[3].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx44[3].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg4_start = seg4_start + seg4_end;
                    }
                    else
                    {
                        seg4_start = segxx44[2].PadLeft(2, '0') + "00";
                        seg4_end = segxx44[3].PadLeft(2, '0') + "00";
                        TransformTime(segxx44[2], segxx44[3], out seg4_start, out seg4_end);
                        seg4_start = seg4_start + seg4_end;
                    }

                    seg4_type = (int)(decimal.Parse(segxx44[5]) * 60);
                    seg4_min = (int)(decimal.Parse(segxx44[6]) * 100);
                    seg4_max = (int)(decimal.Parse(segxx44[7]) * 100);
                    seg4_count = Convert.ToInt32(segxx44[1]);

                    seg5_start = "23592359";
                    break;
                // Five segments fill every slot, so no filler start is written in this case.
                case 5:
                    //第一段
                    string[] segxx5 = segments[0].Split(',');
                    if (modeType == 0)
                    {
                        seg1_start = segxx5[2].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx5[2].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg1_end = segxx5[3].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx5[3].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg1_start = seg1_start + seg1_end;
                    }
                    else
                    {
                        seg1_start = segxx5[2].PadLeft(2, '0') + "00";
                        seg1_end = segxx5[3].PadLeft(2, '0') + "00";
                        TransformTime(segxx5[2], segxx5[3], out seg1_start, out seg1_end);
                        seg1_start = seg1_start + seg1_end;
                    }
                    seg1_type = (int)(decimal.Parse(segxx5[5]) * 60);
                    seg1_min = (int)(decimal.Parse(segxx5[6]) * 100);
                    seg1_max = (int)(decimal.Parse(segxx5[7]) * 100);
                    seg1_count = Convert.ToInt32(segxx5[1]);

                    //第二段
                    string[] segxx52 = segments[1].Split(',');
                    if (modeType == 0)
                    {
                        seg2_start = segxx52[2].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx52[2].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg2_end = segxx52[3].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx52[3].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg2_start = seg2_start + seg2_end;
                    }
                    else
                    {
                        seg2_start = segxx52[2].PadLeft(2, '0') + "00";
                        seg2_end = segxx52[3].PadLeft(2, '0') + "00";
                        TransformTime(segxx52[2], segxx52[3], out seg2_start, out seg2_end);
                        seg2_start = seg2_start + seg2_end;
                    }
                    seg2_type = (int)(decimal.Parse(segxx52[5]) * 60);
                    seg2_min = (int)(decimal.Parse(segxx52[6]) * 100);
                    seg2_max = (int)(decimal.Parse(segxx52[7]) * 100);
                    seg2_count = Convert.ToInt32(segxx52[1]);

                    //第三段
                    string[] segxx53 = segments[2].Split(',');
                    if (modeType == 0)
                    {
                        seg3_start = segxx53[2].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx53[2].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg3_end = segxx53[3].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx53[3].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg3_start = seg3_start + seg3_end;
                    }
                    else
                    {
                        seg3_start = segxx53[2].PadLeft(2, '0') + "00";
                        seg3_end = segxx53[3].PadLeft(2, '0') + "00";
                        TransformTime(segxx53[2], segxx53[3], out seg3_start, out seg3_end);
                        seg3_start = seg3_start + seg3_end;
                    }

                    seg3_type = (int)(decimal.Parse(segxx53[5]) * 60);
                    seg3_min = (int)(decimal.Parse(segxx53[6]) * 100);
                    seg3_max = (int)(decimal.Parse(segxx53[7]) * 100);
                    seg3_count = Convert.ToInt32(segxx53[1]);

                    //第四段
                    string[] segxx54 = segments[3].Split(',');
                    if (modeType == 0)
                    {
                        seg4_start = segxx54[2].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx54[2].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg4_end = segxx54[3].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx54[3].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg4_start = seg4_start + seg4_end;
                    }
                    else
                    {
                        seg4_start = segxx54[2].PadLeft(2, '0') + "00";
                        seg4_end = segxx54[3].PadLeft(2, '0') + "00";
                        TransformTime(segxx54[2], segxx54[3], out seg4_start, out seg4_end);
                        seg4_start = seg4_start + seg4_end;
                    }
                    seg4_type = (int)(decimal.Parse(segxx54[5]) * 60);
                    seg4_min = (int)(decimal.Parse(segxx54[6]) * 100);
                    seg4_max = (int)(decimal.Parse(segxx54[7]) * 100);
                    seg4_count = Convert.ToInt32(segxx54[1]);

                    //第五段
                    string[] segxx55 = segments[4].Split(',');
                    if (modeType == 0)
                    {
                        seg5_start = segxx55[2].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx55[2].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg5_end = segxx55[3].Replace(":", "").Substring(0, 2).PadLeft(2, '0') + segxx55[3].Replace(":", "").Substring(2, 2).PadLeft(2, '0');
                        seg5_start = seg5_start + seg5_end;
                    }
                    else
                    {
                        seg5_start = segxx55[2].PadLeft(2, '0') + "00";
                        seg5_end = segxx55[3].PadLeft(2, '0') + "00";
                        TransformTime(segxx55[2], segxx55[3], out seg5_start, out seg5_end);
                        seg5_start = seg5_start + seg5_end;
                    }

                    // As in every slot, a part of a minute is dropped: 0.01 hours gives 0, written
                    // as "0000".
                    seg5_type = (int)(decimal.Parse(segxx55[5]) * 60);
                    seg5_min = (int)(decimal.Parse(segxx55[6]) * 100);
                    seg5_max = (int)(decimal.Parse(segxx55[7]) * 100);
                    seg5_count = Convert.ToInt32(segxx55[1]);
                    break;
            }


            // Group layout: count as two uppercase hex digits, eight characters of start and end,
            // then type, minimum and maximum as four lowercase hex digits each. That is 22
            // characters when nothing widens. A filler slot gives "0023592359003c00000000".
            strvalue = seg1_count.ToString("X2").PadLeft(2, '0') +
                    seg1_start +
                    seg1_type.ToString("x").PadLeft(4, '0') +
                    seg1_min.ToString("x").PadLeft(4, '0') +
                    seg1_max.ToString("x").PadLeft(4, '0');

            string strvalue2 =
                seg2_count.ToString("X2").PadLeft(2, '0') +
                seg2_start +
            seg2_type.ToString("x").PadLeft(4, '0') +
            seg2_min.ToString("x").PadLeft(4, '0') +
            seg2_max.ToString("x").PadLeft(4, '0');

            string strvalue3 =
                seg3_count.ToString("X2").PadLeft(2, '0') +
                seg3_start +
            seg3_type.ToString("x").PadLeft(4, '0') +
            seg3_min.ToString("x").PadLeft(4, '0') +
            seg3_max.ToString("x").PadLeft(4, '0');

            string strvalue4 =
                seg4_count.ToString("X2").PadLeft(2, '0') +
                seg4_start +
            seg4_type.ToString("x").PadLeft(4, '0') +
            seg4_min.ToString("x").PadLeft(4, '0') +
            seg4_max.ToString("x").PadLeft(4, '0');

            string strvalue5 =
                seg5_count.ToString("X2").PadLeft(2, '0') +
                seg5_start +
            seg5_type.ToString("x").PadLeft(4, '0') +
            seg5_min.ToString("x").PadLeft(4, '0') +
            seg5_max.ToString("x").PadLeft(4, '0');
            // Slots are joined in order one to five with no separator. Each group starts 22
            // characters after the previous one as long as no field widened.
            strvalue = strvalue + strvalue2 + strvalue3 + strvalue4 + strvalue5;

            return strvalue;
        }
        /// <summary>
        /// Turns a start and end hour from the rate text into HHMM text. The part before a '.' is
        /// read as hexadecimal and printed in decimal, padded to two digits. The part after it is
        /// read as decimal and multiplied by 6. Only an end of exactly "99" is not parsed; a start
        /// of "99" reads as 153 and gives "15300".
        /// </summary>
        private void TransformTime(string start, string end, out string segstart, out string segend)
        {
            segstart = "0000";
            segend = "0000";
            string[] startParts = start.Split('.');
            int value;
            // Without a '.' the minutes are "00", so "0C" gives "1200".
            if (startParts.Length == 1)
            {
                // Convert.ToInt32 with base 16 throws a FormatException on characters other than
                // hex digits.
                value = Convert.ToInt32(start, 16);
                segstart = value.ToString().PadLeft(2, '0') + "00";
            }
            else
            {
                // Only the first two '.'-separated parts are read, so "0A.5.9" is handled as
                // "0A.5".
                value = Convert.ToInt32(startParts[0], 16);
                string hourText = value.ToString().PadLeft(2, '0');
                // The tenths digit times 6 gives minutes: ".5" gives 30, so "0A.5" yields "1030".
                // A multi-digit fraction like ".25" gives 150, widening the field.
                value = int.Parse(startParts[1]) * 6;
                // Padding only fills short values: ".0" gives "00" and ".1" gives "06".
                string minuteText = value.ToString().PadLeft(2, '0');
                segstart = hourText + minuteText;
            }
            // The test is an exact text match, so "99.0" goes through the hex parse instead and
            // gives hour 153 with minutes "00", that is "15300".
            if (end == "99")
            {
                segend = "FFFF";
            }
            else
            {
                string[] endParts = end.Split('.');

                // Mirrors the start handling: "0A.5" gives "1030" and "11" gives "1700".
                if (endParts.Length == 1)
                {
                    value = Convert.ToInt32(endParts[0], 16);
                    segend = value.ToString().PadLeft(2, '0') + "00";
                }
                else
                {
                    value = Convert.ToInt32(endParts[0], 16);
                    string hourText = value.ToString().PadLeft(2, '0');
                    // An end such as "17.5" reads the hour as hex 17, which is 23, and the minutes
                    // as 30, giving "2330".
                    value = int.Parse(endParts[1]) * 6;
                    string minuteText = value.ToString().PadLeft(2, '0');
                    segend = hourText + minuteText;
                }

            }
        }
    }
}
