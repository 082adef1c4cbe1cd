namespace DormeVo.BLL
{
    /// <summary>
    /// tc_recognitioncamera:车牌识别相机（主键 CameraID）
    /// </summary>
    public partial class tc_recognitioncamera : BaseBLL<Model.tc_recognitioncamera>
    {
    }
}
