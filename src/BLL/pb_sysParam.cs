/*
 * Reads the single fixed system parameter row for the ticket-box key, returning its text field as
 * the key and its int field as the sector.
 */
namespace DormeVo.BLL
{
    /// <summary>
    /// pb_sysparam:系统参数
    /// </summary>
    public partial class pb_sysParam : BaseBLL<Model.pb_sysparam>
    {
        /// <summary>
        /// 票箱秘钥：返回密钥（VarCharParam），sector 为扇区（IntParam）；没有该行时为 "" 和 0
        /// </summary>
        public string Get_KeyParam(out int sector)
        {
            Model.pb_sysparam model = SelectOne("ParamName=@p0", "票箱秘钥");
            // A missing row or a NULL IntParam both give sector 0.
            sector = model != null && model.IntParam.HasValue ? model.IntParam.Value : 0;
            // A missing row or a NULL VarCharParam both give "".
            return model != null && model.VarCharParam != null ? model.VarCharParam : "";
        }
    }
}
