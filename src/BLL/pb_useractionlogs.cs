namespace DormeVo.BLL
{
    /// <summary>
    /// pb_useractionlogs:用户操作日志
    /// </summary>
    public partial class pb_useractionlogs : BaseBLL<Model.pb_useractionlogs>
    {
    }
}
