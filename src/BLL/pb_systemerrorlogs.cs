namespace DormeVo.BLL
{
    /// <summary>
    /// pb_systemerrorlogs:系统错误日志
    /// </summary>
    public partial class pb_systemerrorlogs : BaseBLL<Model.pb_systemerrorlogs>
    {
    }
}
