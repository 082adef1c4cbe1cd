namespace DormeVo.Commons
{
    /// <summary>
    /// 相机类型（view_camerabychannel.CameraType）与品牌（tc_recognitioncamera.CameraBrandType）
    /// </summary>
    public enum CameraTypeEnum
    {
        /// <summary>识别相机（CameraType）</summary>
        Recognition = 0,
        /// <summary>大华</summary>
        Dahua = 1,
        /// <summary>BJ（RV140B）</summary>
        BJ = 2,
        /// <summary>RV140E</summary>
        RV140e = 3
    }
}
