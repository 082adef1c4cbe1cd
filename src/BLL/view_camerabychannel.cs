/*
 * Fetches a camera's channel view row by exact camera IP, passed unchecked.
 */
namespace DormeVo.BLL
{
    /// <summary>
    /// view_camerabychannel:识别相机及其通道（视图）
    /// </summary>
    public partial class view_camerabychannel : BaseBLL<Model.view_camerabychannel>
    {
        public Model.view_camerabychannel GetModelByCameraIP(string cameraIP)
        {
            return SelectOne("CameraIP=@p0", cameraIP);
        }
    }
}
