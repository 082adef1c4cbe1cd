namespace DormeVo.BLL
{
    /// <summary>
    /// tc_systemalarm:系统报警
    /// </summary>
    public partial class tc_systemalarm : BaseBLL<Model.tc_systemalarm>
    {
    }
}
