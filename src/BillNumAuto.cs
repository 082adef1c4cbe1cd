/*
 * Builds the next sequential number for a table and key column from what Tool_BillNumAuto returns:
 * either the current maximum, which is incremented, or the rows already in use, which are scanned
 * for the first free value. Each method creates its own Tool_BillNumAuto and reads the first table
 * of the returned DataSet. The result depends only on the data at the moment of the call, and
 * nothing is kept between calls. GenerateBillNum and GetIntNum use GetMaxId, GenerateZMBillNum
 * uses ZMBillNum and strips a prefix, and the two rule-ID methods read GetIntCollocId and look for
 * the first unused ChargeRuleID in a fixed list.
 */
using System;
using System.Linq;
using DormeVo.BLL;
using System.Data;
namespace DormeVo.Commons
{
    public class BillNumAuto
    {


        /// <summary>
        /// An empty table (null maximum) gives "0000000001". Otherwise the maximum must parse as an
        /// int. Results shorter than 10 digits are zero-padded to 10 characters, so a maximum of 41
        /// gives "0000000042". Results of 10 digits come back unpadded.
        /// </summary>
        public static string GenerateBillNum(string tableName, string id)
        {
            DormeVo.BLL.Tool_BillNumAuto bll = new DormeVo.BLL.Tool_BillNumAuto();
            DataTable dt = bll.GetMaxId(tableName, id).Tables[0];
            string result;
            if (dt.Rows[0].IsNull(0))
            {
                result = "0000000001";
                return result;
            }
            // int.Parse throws FormatException when the stored maximum is not plain integer text.
            int val = int.Parse(dt.Rows[0][0].ToString());
            val++;
            result =  val.ToString();
            if (result.Length < 10)
            {
                string zeros = "";
                // Runs 10 - result.Length times, so the padded result is always 10 characters.
                for (int j = result.Length-1; j < 9; j++)
                {
                    zeros = zeros + "0";
                }
                return zeros + result;
            }
            return result;
        }
        /// <summary>
        /// Prefixed variant. The stored maximum carries Tags, which is removed before parsing and
        /// put back in front of a nine-digit counter. With Tags "A", a stored "A000000041" becomes
        /// "000000041", then 41, then 42. Padding gives "0000000042", and the region below cuts
        /// that to "000000042", so the result is "A000000042". Replace removes every occurrence of
        /// Tags, not only the leading one.
        /// </summary>
        public static string GenerateZMBillNum(string tableName, string id,string Tags)
        {
            DormeVo.BLL.Tool_BillNumAuto bll = new DormeVo.BLL.Tool_BillNumAuto();
            DataTable dt = bll.ZMBillNum(tableName, id).Tables[0];
            string result;
            if (dt.Rows[0].IsNull(0))
            {
                result = Tags + "000000001";
                return result;
            }
            else
            {
                long val = Convert.ToInt64(dt.Rows[0][0].ToString().Replace(Tags, ""));
                val++;
                result = val.ToString();
                // Eight zeros are added in front of a value of up to 8 digits, and the block below
                // then keeps only the last nine characters.
                if (result.Length < 9)
                {
                    string zeros = "";
                    for (int j = 0; j < 8; j++)
                    {
                        zeros = zeros + "0";
                    }
                    result= zeros + result;
                }
                #region
                // Each branch cuts from the left so that exactly the last nine characters remain.
                // A value of exactly nine digits passes through unchanged. A value of ten to
                // nineteen digits keeps only its low nine digits. Nineteen is the most a long can
                // print.
                if (result.Length == 10)
                {
                    result = result.Substring(1, 9);
                }
                if (result.Length == 11)
                {
                    result = result.Substring(2, 9);
                }
                if (result.Length == 12)
                {
                    result = result.Substring(3, 9);
                }
                if (result.Length == 13)
                {
                    result = result.Substring(4, 9);
                }
                if (result.Length == 14)
                {
                    result = result.Substring(5, 9);
                }
                if (result.Length == 15)
                {
                    result = result.Substring(6, 9);
                }
                if (result.Length == 16)
                {
                    result = result.Substring(7, 9);
                }
                if (result.Length == 17)
                {
                    result = result.Substring(8, 9);
                }
                if (result.Length == 18)
                {
                    result = result.Substring(9, 9);
                }
                if (result.Length == 19)
                {
                    result = result.Substring(10, 9);
                }
                #endregion
                return Tags+result;
            }
        }

        /// <summary>
        /// Returns the next integer ID with a floor of 10. No maximum gives "10", and a maximum
        /// below 10 (negatives included) is raised to 9 and then gives "10". Otherwise the result
        /// is the maximum plus one, so 41 gives "42", with no padding.
        /// </summary>
        public static string GetIntNum(string tableName, string id)
        {
            DormeVo.BLL.Tool_BillNumAuto bll = new DormeVo.BLL.Tool_BillNumAuto();
            DataTable dt = bll.GetMaxId(tableName, id).Tables[0];
            int result;
            if (dt.Rows[0].IsNull(0))
            {
                result = 10;
                return result.ToString();
            }
            else
            {
                int val = int.Parse(dt.Rows[0][0].ToString());
                if (val < 10)
                {
                    val = 9;
                }
                val++;
                result = val;
                return result.ToString();
            }
        }


        /// <summary>
        /// Picks the first ChargeRuleID among 5, 6, 7 and 8 that no returned row uses, so rows
        /// holding 5 and 6 give "7". When all four are taken, the result is "9". A null DataSet, no
        /// table, no rows, or a null first column in the first row gives "5".
        /// </summary>
        public static string Get_PrepaidChargeRuleID(string tableName, string id,string ChargeNo)
         {
            int result = 0;
            DormeVo.BLL.Tool_BillNumAuto bll = new DormeVo.BLL.Tool_BillNumAuto();
            DataSet ds = bll.GetIntCollocId(tableName, id, ChargeNo);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return "5";
            else if (ds.Tables[0].Rows[0].IsNull(0))
             {
                result = 5;
                 return result.ToString();
             }
             else
             {
                 string[] ruleIds = new string[] { "5", "6", "7", "8" };
                 for (int i = 0; i < ruleIds.Length; i++)
                 {
                     // Select evaluates a DataTable filter expression, so the returned table must
                     // have a ChargeRuleID column or Select throws.
                     DataRow[] drc = ds.Tables[0].Select("ChargeRuleID=" + ruleIds[i]);
                     if (drc.Length == 0)
                     {
                         return ruleIds[i];
                     }
                 }
                 return "9";

             }
         }

        /// <summary>
        /// Same first-free scan as Get_PrepaidChargeRuleID, but over 1 to 4, with "5" when all are
        /// taken. A null DataSet or a table with no rows gives "1". Here a null first column is not
        /// checked, and Tables[0] must exist.
        /// </summary>
        public static string GetIntColloctNum(string tableName, string id, string ChargeNo)
        {
                DormeVo.BLL.Tool_BillNumAuto bll = new DormeVo.BLL.Tool_BillNumAuto();
                DataSet ds = bll.GetIntCollocId(tableName, id, ChargeNo);
                // ds only decides the null case; the rows are read from a second GetIntCollocId
                // call.
                if (ds != null)
                {
                    DataTable dt = bll.GetIntCollocId(tableName, id, ChargeNo).Tables[0];
                    int result;
                    if (dt.Rows.Count == 0)
                    {
                        result = 1;
                        return result.ToString();
                    }
                    else
                    {
                        string[] ruleIds = new string[] { "1", "2", "3", "4" };
                        for (int i = 0; i < ruleIds.Length; i++)
                        {
                            DataRow[] drc = dt.Select("ChargeRuleID=" + ruleIds[i]);
                            if (drc.Length == 0)
                            {
                                return ruleIds[i];
                            }
                        }
                        return "5";
                    }
                }
                else
                {

                    int result = 1;
                    return result.ToString();
                }

             
        }
    }
}
