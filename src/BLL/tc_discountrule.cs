namespace DormeVo.BLL
{
    /// <summary>
    /// tc_discountrule:停车券发放规则（主键 id）
    /// </summary>
    public partial class tc_discountrule : BaseBLL<Model.tc_discountrule>
    {
    }
}
