using System;
using System.Linq;
using DormeVo.BLL;
using System.Data;
namespace DormeVo.Commons
{
    /// <summary>
    /// Each method reads the current maximum, or the rule ids already used, through
    /// Tool_BillNumAuto and works out the next value from it.
    /// </summary>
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
            string str;
            if (dt.Rows[0].IsNull(0))
            {
                str = "0000000001";
                return str;
            }
            int val = int.Parse(dt.Rows[0][0].ToString());
            val++;
            str =  val.ToString();
            if (str.Length < 10)
            {
                string per = "";
                // Runs 10 - str.Length times, so the padded result is always 10 characters.
                for (int j = str.Length-1; j < 9; j++)
                {
                    per = per + "0";
                }
                return per + str;
            }
            return str;
        }
        /// <summary>
        /// The result is Tags followed by nine digits when the incremented value has at most 9
        /// digits. For example, a maximum of "ZM000000041" with Tags "ZM" gives "ZM000000042".
        /// </summary>
        public static string GenerateZMBillNum(string tableName, string id,string Tags)
        {
            DormeVo.BLL.Tool_BillNumAuto bll = new DormeVo.BLL.Tool_BillNumAuto();
            DataTable dt = bll.ZMBillNum(tableName, id).Tables[0];
            string str;
            if (dt.Rows[0].IsNull(0))
            {
                str = Tags + "000000001";
                return str;
            }
            else
            {
                // Replace removes every occurrence of Tags, not only the prefix. What remains must
                // be digits, or Convert.ToInt64 throws.
                long val = Convert.ToInt64(dt.Rows[0][0].ToString().Replace(Tags, ""));
                val++;
                str = val.ToString();
                // Eight zeros are added in front of a value of up to 8 digits, and the block below
                // then keeps only the last nine characters.
                if (str.Length < 9)
                {
                    string per = "";
                    for (int j = 0; j < 8; j++)
                    {
                        per = per + "0";
                    }
                    str= per + str;
                }
                #region
                // Each branch keeps the last nine characters, for lengths 10 to 19.
                if (str.Length == 10)
                {
                    str = str.Substring(1, 9);
                }
                if (str.Length == 11)
                {
                    str = str.Substring(2, 9);
                }
                if (str.Length == 12)
                {
                    str = str.Substring(3, 9);
                }
                if (str.Length == 13)
                {
                    str = str.Substring(4, 9);
                }
                if (str.Length == 14)
                {
                    str = str.Substring(5, 9);
                }
                if (str.Length == 15)
                {
                    str = str.Substring(6, 9);
                }
                if (str.Length == 16)
                {
                    str = str.Substring(7, 9);
                }
                if (str.Length == 17)
                {
                    str = str.Substring(8, 9);
                }
                if (str.Length == 18)
                {
                    str = str.Substring(9, 9);
                }
                if (str.Length == 19)
                {
                    str = str.Substring(10, 9);
                }
                #endregion
                return Tags+str;
            }
        }

        /// <summary>
        /// Never returns less than 10. An empty table gives 10, and so does a maximum under 10.
        /// Otherwise the result is maximum + 1, so 15 gives 16.
        /// </summary>
        public static string GetIntNum(string tableName, string id)
        {
            DormeVo.BLL.Tool_BillNumAuto bll = new DormeVo.BLL.Tool_BillNumAuto();
            DataTable dt = bll.GetMaxId(tableName, id).Tables[0];
            int str;
            if (dt.Rows[0].IsNull(0))
            {
                str = 10;
                return str.ToString();
            }
            else
            {
                int val = int.Parse(dt.Rows[0][0].ToString());
                if (val < 10)
                {
                    val = 9;
                }
                val++;
                str = val;
                return str.ToString();
            }
        }


        /// <summary>
        /// Returns the first of 5 to 8 not yet used as ChargeRuleID for ChargeNo, "9" when all four
        /// are taken, and "5" when nothing is found. The table needs a ChargeRuleID column for
        /// Select to work.
        /// </summary>
        public static string Get_PrepaidChargeRuleID(string tableName, string id,string ChargeNo)
         {
            int str = 0;
            DormeVo.BLL.Tool_BillNumAuto bll = new DormeVo.BLL.Tool_BillNumAuto();
            DataSet Set = bll.GetIntCollocId(tableName, id, ChargeNo);

            if (Set == null || Set.Tables.Count == 0 || Set.Tables[0].Rows.Count == 0)
                return "5";
            else if (Set.Tables[0].Rows[0].IsNull(0))
             {
                str = 5;
                 return str.ToString();
             }
             else
             {
                 string[] str1 = new string[] { "5", "6", "7", "8" };
                 for (int i = 0; i < str1.Length; i++)
                 {
                     DataRow[] drc = Set.Tables[0].Select("ChargeRuleID=" + str1[i]);
                     if (drc.Length == 0)
                     {
                         return str1[i].ToString();
                     }
                 }
                 return "9";

             }
         }

        /// <summary>
        /// Runs the same search over 1 to 4 and falls back to "5". An empty result gives "1".
        /// </summary>
        public static string GetIntColloctNum(string tableName, string id, string ChargeNo)
        {
                DormeVo.BLL.Tool_BillNumAuto bll = new DormeVo.BLL.Tool_BillNumAuto();
                DataSet Set = bll.GetIntCollocId(tableName, id, ChargeNo);
                // Set only decides the null case; the rows are read from a second GetIntCollocId
                // call.
                if (Set != null)
                {
                    DataTable dt = bll.GetIntCollocId(tableName, id, ChargeNo).Tables[0];
                    int str;
                    if (dt.Rows.Count == 0)
                    {
                        str = 1;
                        return str.ToString();
                    }
                    else
                    {
                        string[] str1 = new string[] { "1", "2", "3", "4" };
                        for (int i = 0; i < str1.Length; i++)
                        {
                            DataRow[] drc = dt.Select("ChargeRuleID=" + str1[i]);
                            if (drc.Length == 0)
                            {
                                return str1[i].ToString();
                            }
                        }
                        return "5";
                    }
                }
                else
                {

                    int str = 1;
                    return str.ToString();
                }

             
        }
    }
}
