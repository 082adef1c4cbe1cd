/*
 * Reads an operator's display name by OperatorID, giving "" when that id is unknown or its name is
 * NULL.
 */
namespace DormeVo.BLL
{
    /// <summary>
    /// pb_operator:操作员（主键 OperatorID）
    /// </summary>
    public partial class pb_operator : BaseBLL<Model.pb_operator>
    {
        /// <summary>
        /// 按操作员ID取名称，没有时为 ""
        /// </summary>
        public string Get_OperatorName(string operatorID)
        {
            // GetSingle returns null both for a missing row and for a NULL name, so both cases end
            // up as "".
            object obj = DbHelperMySQL.GetSingle("select OperatorName from pb_operator where OperatorID=@p0", operatorID);
            return obj == null ? "" : obj.ToString();
        }
    }
}
