namespace DormeVo.BLL
{
    /// <summary>
    /// tc_tempcarwaitinfo:临时车等待放行信息
    /// </summary>
    public partial class tc_tempcarwaitinfo : BaseBLL<Model.tc_tempcarwaitinfo>
    {
    }
}
