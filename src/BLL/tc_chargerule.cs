namespace DormeVo.BLL
{
    /// <summary>
    /// tc_chargerule:收费规则（主键 ChargeRuleID）
    /// </summary>
    public partial class tc_chargerule : BaseBLL<Model.tc_chargerule>
    {
    }
}
