using System;

namespace DormeVo.Model
{
    /// <summary>
    /// view_camerabychannel:识别相机及其所在通道（视图：tc_recognitioncamera 连 tc_channel，CameraID 或 CameraID2）
    /// </summary>
    [Serializable]
    public partial class view_camerabychannel
    {
        // 视图，只读：没有主键。
        #region Model
        /// <summary>
        /// 相机ID
        /// </summary>
        public int CameraID { get; set; }
        /// <summary>
        /// 相机IP
        /// </summary>
        public string CameraIP { get; set; }
        /// <summary>
        /// 相机端口
        /// </summary>
        public int CameraPort { get; set; }
        /// <summary>
        /// 相机类型，0=识别相机
        /// </summary>
        public int CameraType { get; set; }
        /// <summary>
        /// 品牌：1=大华，2=BJ，3=RV140E
        /// </summary>
        public int CameraBrandType { get; set; }
        /// <summary>
        /// 通道ID
        /// </summary>
        public int ChannelID { get; set; }
        /// <summary>
        /// 0=入口，1=出口
        /// </summary>
        public int InOrOut { get; set; }
        #endregion Model
    }
}
