namespace DormeVo.BLL
{
    /// <summary>
    /// pb_pstation:图片服务工作站
    /// </summary>
    public partial class pb_pstation : BaseBLL<Model.pb_pstation>
    {
    }
}
