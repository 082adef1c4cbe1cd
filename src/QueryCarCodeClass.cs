/*
 * Resolves a recognized plate string against stored records and builds the SQL conditions used to
 * find matching ones. Get_CarCode checks the long-term user table (tc_userinfo) across five plate
 * columns: exact match first, then a substring match without the first character. It returns the
 * stored spelling, the long-user flag and the row model. The other public methods query
 * tc_usercrdtm_in through a cascade: exact equality, then substring, then wildcard patterns that
 * tolerate one, two or three differing characters, optionally widened by single-character
 * substitutions read from pb_carcodemach. Get_CarCodeSqlwhere probes each candidate pattern with a
 * query and keeps the first that returns rows, and GetCarCodeWhere wraps conditions so
 * openid-prefixed records are kept apart from plate records.
 */
using DormeVo.Model;
using System;
using System.Collections.Generic;
using System.Data;
using Util;

namespace DormeVo.Commons
{
    /// <summary>
    /// Stateless static helpers; the only outside state read is ConfigInfo flags and the
    /// TableDataCache similar-plate list.
    /// </summary>
    public class QueryCarCodeClass
    {
        /// <summary>
        /// 根据车牌获取车牌，如果查询到该车牌为长期用户车牌，使用库中长期用户车牌，否则使用识别出的车牌
        /// </summary>
        /// <param name="TriggerCarCode"></param>
        /// <returns></returns>
        public static string Get_CarCode(string TriggerCarCode, out bool IsLongUser, ref tc_userinfo model)
        {
            // ds is declared outside the try so the finally block can dispose whichever DataSet
            // the last query left in it.
            DataSet ds = null;
            DormeVo.BLL.tc_userinfo LongBLL = null;
            // The out flag must be assigned before the early return; model is left exactly as the
            // caller passed it on that path.
            IsLongUser = false;

            //如果传入的车牌为无车牌，直接返回
            if (TriggerCarCode == "无车牌" || TriggerCarCode == "未识别")
            {
                // The two marker strings skip all database work and come back unchanged.
                return TriggerCarCode;
            }
            try
            {
                LongBLL = new DormeVo.BLL.tc_userinfo();
                // The escaped copy is only placed into SQL text; every comparison below uses the
                // raw TriggerCarCode.
                string sqlCarCode = EscapeSql(TriggerCarCode);
                //7位及以上的车牌号，先用全匹配方式
                if (TriggerCarCode.Length >= 7)
                {
                    // Exact match against any of the five plate columns of one user row.
                    ds = LongBLL.GetList("CarCode='" + sqlCarCode + "' or CarCode1='" + sqlCarCode + "' or CarCode2 ='" + sqlCarCode + "' or CarCode3 ='" + sqlCarCode + "' or CarCode4 ='" + sqlCarCode + "' ");

                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        LogFile.WriteLogMessage("长期用户车牌号全匹配成功，" + TriggerCarCode);
                        // Only the first row is used here. Model and IsLongUser are set before the
                        // column checks, so if no trimmed column equals the input, execution
                        // continues with both already set.
                        model = LongBLL.DataRowToModel(ds.Tables[0].Rows[0]);
                        IsLongUser = true;
                        // Columns are trimmed before comparing, and they are checked in the order
                        // CarCode, CarCode1 … CarCode4; the first non-empty equal one is returned
                        // as the stored spelling.
                        string code = ds.Tables[0].Rows[0]["CarCode"].ToString().Trim();
                        string code1 = ds.Tables[0].Rows[0]["CarCode1"].ToString().Trim();
                        string code2 = ds.Tables[0].Rows[0]["CarCode2"].ToString().Trim();
                        string code3 = ds.Tables[0].Rows[0]["CarCode3"].ToString().Trim();
                        string code4 = ds.Tables[0].Rows[0]["CarCode4"].ToString().Trim();
                        if (!string.IsNullOrEmpty(code) && TriggerCarCode == code)
                            return code;
                        if (!string.IsNullOrEmpty(code1) && TriggerCarCode == code1)
                            return code1;
                        if (!string.IsNullOrEmpty(code2) && TriggerCarCode == code2)
                            return code2;
                        if (!string.IsNullOrEmpty(code3) && TriggerCarCode == code3)
                            return code3;
                        if (!string.IsNullOrEmpty(code4) && TriggerCarCode == code4)
                            return code4;
                    }

                    //相似车牌中没有该车牌时才用模糊匹配
                    List<pb_similarcarcode> similarCarCodes = TableDataCache.AllSimilarcarcode.FindAll(p => p.TempCarCode == TriggerCarCode || p.LongCarCode == TriggerCarCode);
                    // When the input appears on either side of a cached similar-plate pair, the
                    // fuzzy query is skipped and ds still holds the exact-match result, which the
                    // loop below then resolves.
                    if (similarCarCodes == null || similarCarCodes.Count == 0)
                    {
                        int length = TriggerCarCode.Length;
                        // The fuzzy key drops only the first character, e.g. "XB12345" becomes
                        // "B12345", so any stored plate containing that tail matches.
                        string fuzzyCode = EscapeSql(TriggerCarCode.Substring(1, length - 1));
                        LogFile.WriteLogMessage("长期用户车牌号模糊匹配开始");
                        // LIKE '%…%' on all five columns can return several users; the loop below
                        // picks the first row that passes its checks.
                        ds = LongBLL.GetList("CarCode like '%" + fuzzyCode + "%' or CarCode1 like '%" + fuzzyCode + "%' or CarCode2 like '%" + fuzzyCode + "%' or CarCode3 like '%" + fuzzyCode + "%' or CarCode4 like '%" + fuzzyCode + "%' ");
                        LogFile.WriteLogMessage("长期用户车牌号模糊匹配结束");
                    }
                }
                //6位以内的车牌的匹配只能全匹配
                else
                {
                    // Inputs shorter than seven characters never use the substring query.
                    ds = LongBLL.GetList("CarCode='" + sqlCarCode + "' or CarCode1='" + sqlCarCode + "' or CarCode2 ='" + sqlCarCode + "' or CarCode3 ='" + sqlCarCode + "' or CarCode4 ='" + sqlCarCode + "' ");
                }
                // Shared resolution for whichever result set was produced above.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // matchCode falls back to the input when no column of an accepted row matches
                    // better.
                    var matchCode = TriggerCarCode;
                    //目前长期用户挨个比对
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // Every row provisionally sets model and IsLongUser; the checks below
                        // clear both when the row does not fit, and the loop stops at the first
                        // row left accepted.
                        model = LongBLL.DataRowToModel(ds.Tables[0].Rows[i]);
                        IsLongUser = true;
                        string code = ds.Tables[0].Rows[i]["CarCode"].ToString().Trim();
                        string code1 = ds.Tables[0].Rows[i]["CarCode1"].ToString().Trim();
                        string code2 = ds.Tables[0].Rows[i]["CarCode2"].ToString().Trim();
                        string code3 = ds.Tables[0].Rows[i]["CarCode3"].ToString().Trim();
                        string code4 = ds.Tables[0].Rows[i]["CarCode4"].ToString().Trim();
                        // An exact column match is recorded first, but for inputs of six or more
                        // characters the first-character check below overwrites matchCode.
                        if (!string.IsNullOrEmpty(code) && TriggerCarCode == code)
                            matchCode = code;

                        else if (!string.IsNullOrEmpty(code1) && TriggerCarCode == code1)
                            matchCode = code1;

                        else if (!string.IsNullOrEmpty(code2) && TriggerCarCode == code2)
                            matchCode = code2;

                        else if (!string.IsNullOrEmpty(code3) && TriggerCarCode == code3)
                            matchCode = code3;

                        else if (!string.IsNullOrEmpty(code4) && TriggerCarCode == code4)
                            matchCode = code4;
                        var codeLength = TriggerCarCode.Length;
                        //6字母以上的比较后几位
                        if (codeLength >= 6)
                        {
                            #region 优化6字母及以上的===>首位替换的校验
                            if (!string.IsNullOrEmpty(code) && code.Length == codeLength && TriggerCarCode.Substring(1, codeLength - 1) == code.Substring(1, codeLength - 1))

                                matchCode = code;
                            else if (!string.IsNullOrEmpty(code1) && code1.Length == codeLength && TriggerCarCode.Substring(1, codeLength - 1) == code1.Substring(1, codeLength - 1))
                                matchCode = code1;
                            else if (!string.IsNullOrEmpty(code2) && code2.Length == codeLength && TriggerCarCode.Substring(1, codeLength - 1) == code2.Substring(1, codeLength - 1))
                                matchCode = code2;
                            else if (!string.IsNullOrEmpty(code3) && code3.Length == codeLength && TriggerCarCode.Substring(1, codeLength - 1) == code3.Substring(1, codeLength - 1))
                                matchCode = code3;
                            else if (!string.IsNullOrEmpty(code4) && code4.Length == codeLength && TriggerCarCode.Substring(1, codeLength - 1) == code4.Substring(1, codeLength - 1))
                                matchCode = code4;
                            #endregion
                            else
                            {
                                // No column shares the tail, so this row is rejected and the loop
                                // moves on.
                                IsLongUser = false;
                                model = null;
                                matchCode = TriggerCarCode;
                            }
                        }
                        else if (TriggerCarCode != code && TriggerCarCode != code1 && TriggerCarCode != code2 && TriggerCarCode != code3 && TriggerCarCode != code4)
                        {
                            // Below six characters only exact equality with a trimmed column keeps
                            // the row.
                            IsLongUser = false;
                            model = null;
                            matchCode = TriggerCarCode;

                        }
                        // If every row is rejected, the method ends with model null, IsLongUser
                        // false and the input as result.
                        if (IsLongUser)
                        {
                            break;
                        }
                    }
                    return matchCode;
                }
                // No rows at all: model is cleared so the caller does not keep a stale user.
                model = null;
                return TriggerCarCode;
            }

            catch (Exception ex)
            {
                // Any failure is only logged; the method then returns the input, and IsLongUser
                // and model keep whatever was assigned before the exception.
                LogFile.WriteErrorLogMessage("长期用户车牌号模糊匹配失败," + ex.ToString());
            }
            finally
            {
                // Runs on every exit path, including the returns inside the try.
                if (ds != null)
                {
                    ds.Dispose();
                    ds = null;
                }
            }

            return TriggerCarCode;
        }

        /// <summary>
        /// 获取七个中任意六个位字母的匹配情况
        /// </summary>
        /// <param name="TriggerCarCode">车牌号字符串</param>
        /// <returns></returns>
        public static String Get_SixCarCodeMatchingNumber(string TriggerCarCode)
        {
            // Builds seven CarCode LIKE patterns, each with one of the first seven positions
            // replaced by '_'. The input needs at least seven characters or Substring throws, and
            // characters past the seventh are ignored.
            string sqlWhere = string.Empty;
            // '_' matches exactly one character, so for "ABCDEFG" the patterns are "ABCDEF_",
            // "_BCDEFG", "A_CDEFG" … "ABCDE_G": a seven-character plate differing in at most one
            // place.
            sqlWhere = " CarCode like '" + EscapeSql(TriggerCarCode.Substring(0, 6)) + "_' ";
            sqlWhere = sqlWhere + " or CarCode like '_" + EscapeSql(TriggerCarCode.Substring(1, 6)) + "' ";
            sqlWhere = sqlWhere + " or CarCode like '" + EscapeSql(TriggerCarCode.Substring(0, 1)) + "_" + EscapeSql(TriggerCarCode.Substring(2, 5)) + "'";
            sqlWhere = sqlWhere + " or CarCode like '" + EscapeSql(TriggerCarCode.Substring(0, 2)) + "_" + EscapeSql(TriggerCarCode.Substring(3, 4)) + "'";
            sqlWhere = sqlWhere + " or CarCode like '" + EscapeSql(TriggerCarCode.Substring(0, 3)) + "_" + EscapeSql(TriggerCarCode.Substring(4, 3)) + "'";
            sqlWhere = sqlWhere + " or CarCode like '" + EscapeSql(TriggerCarCode.Substring(0, 4)) + "_" + EscapeSql(TriggerCarCode.Substring(5, 2)) + "'";
            sqlWhere = sqlWhere + " or CarCode like '" + EscapeSql(TriggerCarCode.Substring(0, 5)) + "_" + EscapeSql(TriggerCarCode.Substring(6, 1)) + "'";
            return sqlWhere;
        }

        /// <summary>
        /// 获取六个中任意五个位字母的匹配情况
        /// </summary>
        /// <param name="TriggerCarCode">车牌号字符串</param>
        /// <returns></returns>
        public static String Get_FiveCarCodeMatchingNumber(string TriggerCarCode)
        {
            string sqlWhere = string.Empty;

            // Inputs of seven or more characters are cut to characters two through seven. Through
            // Get_CarCodeSqlwhere, a seven-character plate already arrives here as six characters.
            // At least six characters are required.
            if (TriggerCarCode.Length >= 7)
            {
                TriggerCarCode = TriggerCarCode.Substring(1, 6);
            }

            // For "ABCDEF" this gives "%ABCDE%", "%BCDEF%", then "_A_CDEF", "_AB_DEF", "_ABC_EF",
            // "_ABCD_F". The anchored forms are seven characters with any first character and one
            // interior wildcard. The outer parentheses let the fragment be OR-joined or followed
            // by a filter.
            sqlWhere = " (CarCode like '%" + EscapeSql(TriggerCarCode.Substring(0, 5)) + "%' ";
            sqlWhere = sqlWhere + " or CarCode like '%" + EscapeSql(TriggerCarCode.Substring(1, 5)) + "%' ";
            sqlWhere = sqlWhere + " or CarCode like '_" + EscapeSql(TriggerCarCode.Substring(0, 1)) + "_" + EscapeSql(TriggerCarCode.Substring(2, 4)) + "'";
            sqlWhere = sqlWhere + " or CarCode like '_" + EscapeSql(TriggerCarCode.Substring(0, 2)) + "_" + EscapeSql(TriggerCarCode.Substring(3, 3)) + "'";
            sqlWhere = sqlWhere + " or CarCode like '_" + EscapeSql(TriggerCarCode.Substring(0, 3)) + "_" + EscapeSql(TriggerCarCode.Substring(4, 2)) + "'";
            sqlWhere = sqlWhere + " or CarCode like '_" + EscapeSql(TriggerCarCode.Substring(0, 4)) + "_" + EscapeSql(TriggerCarCode.Substring(5, 1)) + "')";

            return sqlWhere;
        }


        /// <summary>
        /// 获取六个中任意四个位字母的匹配情况
        /// </summary>
        /// <param name="TriggerCarCode">车牌号字符串</param>
        /// <returns></returns>
        public static String Get_FourCarCodeMatchingNumber(string TriggerCarCode)
        {
            string sqlWhere = string.Empty;

            // A seven-character input keeps its last five characters and a six-character input
            // drops its first. The checks run in sequence, so a reduced value is not cut again;
            // other lengths are used as they are and need at least five characters.
            if (TriggerCarCode.Length == 7)
            {
                TriggerCarCode = TriggerCarCode.Substring(2, 5);
            }

            if (TriggerCarCode.Length == 6)
            {
                TriggerCarCode = TriggerCarCode.Substring(1, 5);
            }

            // For "BCDEF": "%BCDE%", "%CDEF%", "__B_DEF", "__BC_EF", "__BCD_F". The anchored forms
            // fix four of the last five positions of a seven-character plate.
            sqlWhere = " (CarCode like '%" + EscapeSql(TriggerCarCode.Substring(0, 4)) + "%' ";
            sqlWhere = sqlWhere + " or CarCode like '%" + EscapeSql(TriggerCarCode.Substring(1, 4)) + "%' ";
            sqlWhere = sqlWhere + " or CarCode like '__" + EscapeSql(TriggerCarCode.Substring(0, 1)) + "_" + EscapeSql(TriggerCarCode.Substring(2, 3)) + "'";
            sqlWhere = sqlWhere + " or CarCode like '__" + EscapeSql(TriggerCarCode.Substring(0, 2)) + "_" + EscapeSql(TriggerCarCode.Substring(3, 2)) + "'";
            sqlWhere = sqlWhere + " or CarCode like '__" + EscapeSql(TriggerCarCode.Substring(0, 3)) + "_" + EscapeSql(TriggerCarCode.Substring(4, 1)) + "')";

            return sqlWhere;
        }

        /// <summary>
        /// 获取六个中任意三个位字母的匹配情况
        /// </summary>
        /// <param name="TriggerCarCode">车牌号字符串</param>
        /// <returns></returns>
        public static String Get_ThreeCarCodeMatchingNumber(string TriggerCarCode)
        {
            string sqlWhere = string.Empty;

            // Same reduction to five characters as in the four-character builder.
            if (TriggerCarCode.Length == 7)
            {
                TriggerCarCode = TriggerCarCode.Substring(2, 5);
            }

            if (TriggerCarCode.Length == 6)
            {
                TriggerCarCode = TriggerCarCode.Substring(1, 5);
            }

            // For "BCDEF" the fragments are "%BCD%", "__BC_E_", "__BC__F", "__B_DE_", "__B_D_F",
            // "__B__EF", "%CDE%", "___CD_F", "___C_EF", "%DEF%". Each fixes three of the last five
            // positions.
            sqlWhere = " (CarCode like '%" + EscapeSql(TriggerCarCode.Substring(0, 3)) + "%' ";
            sqlWhere = sqlWhere + " or CarCode like '__" + EscapeSql(TriggerCarCode.Substring(0, 2)) + "_" + EscapeSql(TriggerCarCode.Substring(3, 1)) + "_'";
            sqlWhere = sqlWhere + " or CarCode like '__" + EscapeSql(TriggerCarCode.Substring(0, 2)) + "__" + EscapeSql(TriggerCarCode.Substring(4, 1)) + "'";
            sqlWhere = sqlWhere + " or CarCode like '__" + EscapeSql(TriggerCarCode.Substring(0, 1)) + "_" + EscapeSql(TriggerCarCode.Substring(2, 2)) + "_'";
            sqlWhere = sqlWhere + " or CarCode like '__" + EscapeSql(TriggerCarCode.Substring(0, 1)) + "_" + EscapeSql(TriggerCarCode.Substring(2, 1)) + "_" + EscapeSql(TriggerCarCode.Substring(4, 1)) + "'";
            sqlWhere = sqlWhere + " or CarCode like '__" + EscapeSql(TriggerCarCode.Substring(0, 1)) + "__" + EscapeSql(TriggerCarCode.Substring(3, 2)) + "'";


            sqlWhere = sqlWhere + " or CarCode like '%" + EscapeSql(TriggerCarCode.Substring(1, 3)) + "%' ";
            sqlWhere = sqlWhere + " or CarCode like '___" + EscapeSql(TriggerCarCode.Substring(1, 2)) + "_" + EscapeSql(TriggerCarCode.Substring(4, 1)) + "'";
            sqlWhere = sqlWhere + " or CarCode like '___" + EscapeSql(TriggerCarCode.Substring(1, 1)) + "_" + EscapeSql(TriggerCarCode.Substring(3, 2)) + "'";

            sqlWhere = sqlWhere + " or CarCode like '%" + EscapeSql(TriggerCarCode.Substring(2, 3)) + "%') ";


            return sqlWhere;
        }


        /// <summary>
        /// 根据配置参数来译码平时识别错误的字母
        /// </summary>
        /// <param name="TriggerCarCode"></param>
        /// <returns></returns>
        public static List<string> MatchCarCode(string TriggerCarCode)
        {
            // All substitution rules are loaded on every call.
            List<string> allMatchCode = new List<string>();
            var carCodeMatchBLL = new DormeVo.BLL.pb_carcodemach();
            var carCodeMatchModel = carCodeMatchBLL.GetModelList("");
            // For each position, only the first rule whose CarCodeChar equals that character
            // applies, giving at most one candidate per position. Each candidate differs from the
            // input in one place only; combined substitutions are not produced. For example, a
            // rule 8→B turns "A18C" into "A1BC".
            for (int j = 0; j < TriggerCarCode.Length; j++)
            {

                foreach (var carcodeModel in carCodeMatchModel)
                {
                    // The character is compared as a one-character string, so only
                    // single-character CarCodeChar values can match.
                    if (TriggerCarCode[j].ToString() == carcodeModel.CarCodeChar)
                    {
                        int k = j + 1;
                        // At the last position k equals Length, so the tail Substring is empty.
                        string matchCode = TriggerCarCode.Substring(0, j) + carcodeModel.MachChar + TriggerCarCode.Substring(k, TriggerCarCode.Length - k);
                        // Rules that map a character to itself add nothing.
                        if (matchCode != TriggerCarCode)
                        {
                            allMatchCode.Add(matchCode);
                        }
                        break;
                    }
                }
            }

            return allMatchCode;
        }

        /// <summary>
        /// 获取车牌号的匹配情况
        /// </summary>
        /// <param name="TriggerCarCode">车牌号字符串</param>
        /// <returns></returns>
        public static List<tc_usercrdtm_in> Get_CarCodeList(int top, string TriggerCarCode, string strWhere, string order)
        {
            bool isThreeOrFourOrFiveCarCodeMatching = false;
            // Convenience overload that discards the fuzzy-tier flag.
            return Get_CarCodeList(top, TriggerCarCode, strWhere, order, out isThreeOrFourOrFiveCarCodeMatching);
        }

        public static List<tc_usercrdtm_in> Get_CarCodeList(int top, string TriggerCarCode, string strWhere, string order, out bool IsThreeOrFourOrFiveCarCodeMatching)
        {
            IsThreeOrFourOrFiveCarCodeMatching = false;
            List<tc_usercrdtm_in> list = null;
            try
            {
                DormeVo.BLL.tc_usercrdtm_in tc_usercrdtm_in = new DormeVo.BLL.tc_usercrdtm_in();
                // Get_CarCodeDs chooses the query cascade; this method only converts the result to
                // models.
                DataSet ds = QueryCarCodeClass.Get_CarCodeDs(top, TriggerCarCode, strWhere, order, out IsThreeOrFourOrFiveCarCodeMatching);
                if (ds != null && ds.Tables.Count > 0)
                {
                    list = tc_usercrdtm_in.DataTableToList(ds.Tables[0]);
                }
            }
            catch
            {
                // Any exception from the query or conversion yields null instead of propagating,
                // the same as an empty table set.
                list = null;
            }
            return list;
        }




        /// <summary>
        /// 查询缴费车辆
        /// </summary>
        /// <param name="top"></param>
        /// <param name="TriggerCarCode"></param>
        /// <param name="strWhere"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public static List<tc_usercrdtm_in> Get_QueryCarCodeList(int top, string TriggerCarCode, string strWhere, string order, out bool IsThreeOrFourOrFiveCarCodeMatching)
        {
            IsThreeOrFourOrFiveCarCodeMatching = false;
            List<tc_usercrdtm_in> list = null;
            DormeVo.BLL.tc_usercrdtm_in tc_usercrdtm_in = new DormeVo.BLL.tc_usercrdtm_in();

            // The length test uses the untrimmed string, while the pattern below is built from the
            // trimmed one.
            if (TriggerCarCode.Length < 6)
            {
                string CarCodeWhere = "";
                if (!string.IsNullOrEmpty(TriggerCarCode))
                {
                    char[] carcode = TriggerCarCode.Trim().ToCharArray();
                    string pattern = "";
                    foreach (var ch in carcode)
                    {
                        // Builds an ordered-subsequence pattern: "AB1" becomes "%A%B%1", plus the
                        // trailing '%' below. It matches plates containing those characters in
                        // that order with anything in between.
                        pattern += "%" + ch;
                    }
                    // This condition is not passed through GetCarCodeWhere, so openid records are
                    // not excluded here.
                    CarCodeWhere = " (CarCode like '" + EscapeSql(pattern) + "%' or CarCode2 like '" + EscapeSql(pattern) + "%')";
                }

                if (!string.IsNullOrEmpty(strWhere))
                {
                    if (!string.IsNullOrEmpty(CarCodeWhere))
                        CarCodeWhere += strWhere;
                    else
                        CarCodeWhere = " 1=1 " + strWhere;
                }

                list = tc_usercrdtm_in.GetModelList(top, CarCodeWhere, order);
                return list;
            }
            else if (TriggerCarCode.Length >= 6)
            {
                // Exact equality on CarCode or CarCode2 is tried first; the caller's filter is not
                // applied to this query.
                list = tc_usercrdtm_in.GetModelList(top, GetEqualCarCodeWhere(TriggerCarCode), order);

                //查询无数据才继续
                if (list == null || list.Count <= 0)
                {
                    // Here the fuzzy cascade always runs, independent of ConfigInfo.IsFuzzyMatch.
                    string sqlWhere = Get_CarCodeSqlwhere(TriggerCarCode, true, out IsThreeOrFourOrFiveCarCodeMatching);
                    //开启路图译码功能
                    if (ConfigInfo.IsEnabledCarCodeMatch)
                    {
                        // Each substituted candidate contributes its own cascade result,
                        // OR-joined. Unlike Get_CarCodeDs this does not depend on the fuzzy-tier
                        // flag, and the out flag ends up reflecting only the last candidate.
                        var allmatchCodes = MatchCarCode(TriggerCarCode);
                        for (int i = 0; i < allmatchCodes.Count; i++)
                        {
                            sqlWhere = sqlWhere + " or " + Get_CarCodeSqlwhere(allmatchCodes[i], true, out IsThreeOrFourOrFiveCarCodeMatching);
                        }
                    }

                    // The parentheses make the caller's filter apply to the whole OR chain.
                    if (!string.IsNullOrEmpty(strWhere)) sqlWhere = "(" + sqlWhere + ")" + strWhere;

                    list = tc_usercrdtm_in.GetModelList(top, sqlWhere, order);
                }
            }

            return list;
        }




        /// <summary>
        /// 获取车牌号的匹配情况
        /// </summary>
        /// <param name="TriggerCarCode">车牌号字符串</param>
        /// <returns></returns>
        public static DataSet Get_CarCodeDs(int top, string TriggerCarCode, string strWhere, string order)
        {
            bool IsThreeOrFourOrFiveCarCodeMatching = false;
            // Convenience overload that discards the fuzzy-tier flag.
            return Get_CarCodeDs(top, TriggerCarCode, strWhere, order, out IsThreeOrFourOrFiveCarCodeMatching);
        }

        /// <summary>
        /// 获取车牌号的匹配情况
        /// </summary>
        /// <param name="TriggerCarCode">车牌号字符串</param>
        /// <returns></returns>
        public static DataSet Get_CarCodeDs(int top, string TriggerCarCode, string strWhere, string order, out bool IsThreeOrFourOrFiveCarCodeMatching)
        {
            IsThreeOrFourOrFiveCarCodeMatching = false;
            DataSet ds = null;
            DormeVo.BLL.tc_usercrdtm_in tc_usercrdtm_in = new DormeVo.BLL.tc_usercrdtm_in();
            // Short codes and openid identifiers use only the substring condition, which keeps
            // openid records for openid input and excludes them for plates.
            if (TriggerCarCode.Length < 6 || TriggerCarCode.StartsWith("openid"))
            {
                string sqlWhere = GetNotSplitCarCodeWhere(TriggerCarCode);
                // The condition from GetNotSplitCarCodeWhere is parenthesized, so an appended "
                // and …" binds after it. For an empty code it is "", leaving strWhere alone.
                if (!string.IsNullOrEmpty(strWhere)) sqlWhere += strWhere;

                ds = tc_usercrdtm_in.GetList(top, sqlWhere, order);
                return ds;
            }
            else if (TriggerCarCode.Length >= 6)
            {
                // Exact equality plus the caller's filter, without the openid wrapping.
                ds = tc_usercrdtm_in.GetList(top, GetEqualCarCodeWhere(TriggerCarCode) + strWhere, order);

                //查询无数据才继续
                if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
                {

                    // With IsFuzzyMatch off, the cascade stops at the substring condition.
                    string sqlWhere = Get_CarCodeSqlwhere(TriggerCarCode, ConfigInfo.IsFuzzyMatch, out IsThreeOrFourOrFiveCarCodeMatching);
                    //开启路图译码功能
                    if (IsThreeOrFourOrFiveCarCodeMatching && ConfigInfo.IsEnabledCarCodeMatch)
                    {
                        var allmatchCodes = MatchCarCode(TriggerCarCode);
                        for (int i = 0; i < allmatchCodes.Count; i++)
                        {
                            sqlWhere = sqlWhere + " or " + Get_CarCodeSqlwhere(allmatchCodes[i], ConfigInfo.IsFuzzyMatch, out IsThreeOrFourOrFiveCarCodeMatching);
                        }
                    }

                    if (!string.IsNullOrEmpty(strWhere))
                    {
                        sqlWhere = "(" + sqlWhere + ")" + strWhere;
                    }



                    // GetCarCodeWhere wraps the whole condition, filter included, in the openid
                    // exclusion for ordinary plates, on top of the wrapping the fragments already
                    // carry.
                    ds = tc_usercrdtm_in.GetList(top, GetCarCodeWhere(TriggerCarCode, sqlWhere), order);
                }

            }

            return ds;
        }

        /// <summary>
        /// 获取车牌号的匹配情况
        /// </summary>
        /// <param name="TriggerCarCode">车牌号字符串</param>
        /// <returns></returns>
        public static DataSet Get_CarCode_DataSetSplit(string TriggerCarCode)
        {
            DataSet ds = null;
            DormeVo.BLL.tc_usercrdtm_in tc_usercrdtm_in = new BLL.tc_usercrdtm_in();

            //转为模糊查询
            string sqlWhere = string.Empty;

            // Short codes use the ordered-subsequence pattern, on CarCode only.
            if (TriggerCarCode.Length < 6)
            {
                char[] carcode = TriggerCarCode.Trim().ToCharArray();
                string pattern = "";
                foreach (var ch in carcode)
                {
                    pattern += "%" + ch;
                }
                sqlWhere = " CarCode like '" + EscapeSql(pattern) + "%'";
            }
            else
            {
                // Seven or more characters keep characters two through seven, e.g. "XAB1234" gives
                // "AB1234"; six characters are used as is.
                string carCode = "";
                if (TriggerCarCode.Length >= 7)
                    carCode = TriggerCarCode.Substring(1, 6);
                else
                    carCode = TriggerCarCode;

                sqlWhere = " CarCode like '%" + EscapeSql(carCode) + "%'";
            }

            // For an empty code GetCarCodeWhere returns "", and then no query runs and null is
            // returned.
            sqlWhere = GetCarCodeWhere(TriggerCarCode, sqlWhere);

            if (!string.IsNullOrEmpty(sqlWhere))
            {
                // The ordering, newest Crdtm first, is appended to the condition string itself.
                ds = tc_usercrdtm_in.GetList(sqlWhere + " order by Crdtm desc");
            }

            return ds;
        }

        /// <summary>
        /// 获取车牌号的匹配情况
        /// </summary>
        /// <param name="TriggerCarCode">车牌号字符串</param>
        /// <returns></returns>
        private static string Get_CarCodeSqlwhere(string TriggerCarCode, bool isFuzzyMatch, out bool IsThreeOrFourOrFiveCarCodeMatching)
        {
            // Each tier is probed with an unbounded query, without the caller's filter, and the
            // first one that returns rows is chosen. This can cost up to four queries, and the
            // chosen condition may still return nothing once the filter is added.
            IsThreeOrFourOrFiveCarCodeMatching = false;

            DormeVo.BLL.tc_usercrdtm_in tc_usercrdtm_in = new DormeVo.BLL.tc_usercrdtm_in();
            //转为模糊查询
            string sqlWhere = string.Empty;

            if (TriggerCarCode.Length >= 7)
            {
                // Dropping the first character changes the input for every later step, including
                // the 5/4/3 builders. "XAB1234" becomes "AB1234", and the all-match condition
                // accepts any first character before that tail.
                TriggerCarCode = TriggerCarCode.Substring(1, TriggerCarCode.Length - 1);
                sqlWhere = GetAllMatchCarCodeWhere(TriggerCarCode);
                DataSet ds = tc_usercrdtm_in.GetList(sqlWhere);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count >= 1)
                {
                    return sqlWhere;
                }
            }

            // Substring match on CarCode or CarCode2 using the possibly shortened code.
            sqlWhere = GetNotSplitCarCodeWhere(TriggerCarCode);
            DataSet dsCarCode = tc_usercrdtm_in.GetList(sqlWhere);
            if (dsCarCode != null && dsCarCode.Tables.Count > 0 && dsCarCode.Tables[0].Rows.Count >= 1)
            {
                return sqlWhere;
            }
            else
            {
                // With fuzzy matching off, the substring condition is returned even when its probe
                // found nothing.
                if (isFuzzyMatch)
                {
                    sqlWhere = Get_FiveCarCodeMatchingNumber(TriggerCarCode);
                    dsCarCode = tc_usercrdtm_in.GetList(sqlWhere);
                    if (dsCarCode != null && dsCarCode.Tables.Count > 0 && dsCarCode.Tables[0].Rows.Count >= 1)
                    {
                        IsThreeOrFourOrFiveCarCodeMatching = true;
                        return sqlWhere;
                    }


                    sqlWhere = Get_FourCarCodeMatchingNumber(TriggerCarCode);
                    dsCarCode = tc_usercrdtm_in.GetList(sqlWhere);
                    if (dsCarCode != null && dsCarCode.Tables.Count > 0 && dsCarCode.Tables[0].Rows.Count >= 1)
                    {
                        IsThreeOrFourOrFiveCarCodeMatching = true;
                        return sqlWhere;
                    }

                    // The three-character tier is returned without probing, and the flag is set
                    // regardless of whether it matches anything.
                    IsThreeOrFourOrFiveCarCodeMatching = true;
                    sqlWhere = Get_ThreeCarCodeMatchingNumber(TriggerCarCode);
                }
            }

            return sqlWhere;
        }


        /// <summary>
        /// 获取绝对匹配WHERE语句
        /// 解决设备绑定车2号为空导致无法匹配虚拟车1或主车牌
        /// </summary>
        /// <returns></returns>
        private static string GetEqualCarCodeWhere(string carCode)
        {

            // Parenthesized so a caller can append an AND clause. It is not wrapped by
            // GetCarCodeWhere, so openid records are not excluded.
            return "(CarCode = '" + EscapeSql(carCode) + "' or CarCode2 = '" + EscapeSql(carCode) + "')";
        }

        /// <summary>
        /// 同时匹配CarCode和CarCode2
        /// 解决设备绑定车2号为空导致无法匹配虚拟车1或主车牌
        /// </summary>
        /// <returns></returns>
        private static string GetNotSplitCarCodeWhere(string carCode)
        {
            // Checks both columns so a record whose CarCode2 is empty can still match on CarCode.
            return GetCarCodeWhere(carCode, "CarCode like '%" + EscapeSql(carCode) + "%' or CarCode2 like '%" + EscapeSql(carCode) + "%'");
        }

        /// <summary>
        /// 全匹配CarCode和CarCode2
        /// </summary>
        /// <returns></returns>
        private static string GetAllMatchCarCodeWhere(string carCode)
        {
            // The single leading '_' requires exactly one character before the code, e.g. "AB1234"
            // matches "XAB1234" but not "AB1234".
            return GetCarCodeWhere(carCode, "CarCode like '_" + EscapeSql(carCode) + "' or CarCode2 like '_" + EscapeSql(carCode) + "'");
        }

        /// <summary>
        /// Three cases. The no-plate marker discards carCodeWhere and matches that marker or any
        /// openid record. An openid code keeps only openid-capable matches unchanged, and any other
        /// code gets openid records excluded. Empty input returns "".
        /// </summary>
        private static string GetCarCodeWhere(string carCode, string carCodeWhere)
        {
            //无牌车Where sql中特殊处理，openid车不作处理
            if (!string.IsNullOrEmpty(carCode) && !string.IsNullOrEmpty(carCodeWhere))
            {
                if (carCode == "无车牌")
                {
                    return " (CarCode ='无车牌' or CarCode like 'openid%') ";
                }
                else if (carCode.StartsWith("openid"))
                {
                    return "(" + carCodeWhere + ")";
                }
                else
                {
                    return " (CarCode NOT like 'openid%' and (" + carCodeWhere + "))";
                }
            }
            else
            {
                return "";
            }

        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Only single quotes are doubled, e.g. "O'B" becomes "O''B"; null passes through, and
            // '%' or '_' in the value still act as LIKE wildcards.
            return value == null ? value : value.Replace("'", "''");
        }


    }
}
