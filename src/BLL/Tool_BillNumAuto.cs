using System.Data;

namespace DormeVo.BLL
{
    /// <summary>
    /// 编号工具：表名、列名由调用方给出（BillNumAuto），没有 Model 类
    /// </summary>
    public partial class Tool_BillNumAuto
    {
        /// <summary>
        /// 列 id 的当前最大值（空表时为一行 NULL）
        /// </summary>
        public DataSet GetMaxId(string tableName, string id)
        {
            return DbHelperMySQL.Query("select max(" + id + ") from " + tableName);
        }

        /// <summary>
        /// 带前缀（如 "ZM"）的单号的当前最大值（空表时为一行 NULL）
        /// </summary>
        public DataSet ZMBillNum(string tableName, string id)
        {
            return GetMaxId(tableName, id);
        }

        /// <summary>
        /// 列 id 等于 chargeNo 的全部行（其中的 ChargeRuleID 为已用的规则号）
        /// </summary>
        public DataSet GetIntCollocId(string tableName, string id, string chargeNo)
        {
            return DbHelperMySQL.Query("select * from " + tableName + " where " + id + "=@p0", chargeNo);
        }
    }
}
