namespace DormeVo.BLL
{
    /// <summary>
    /// tc_usercrdtmin_anomaly:场内异常（被替换）记录
    /// </summary>
    public partial class tc_usercrdtmin_anomaly : BaseBLL<Model.tc_usercrdtmin_anomaly>
    {
    }
}
