using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_recognitioncamera:车牌识别相机
    /// </summary>
    [Serializable]
    public partial class tc_recognitioncamera
    {
        // 主键：CameraID。本类没有 RecordId 属性，主键是第一个属性。
        #region Model
        /// <summary>
        /// 相机ID（主键）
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
        /// 登录用户名
        /// </summary>
        public string CameraUserName { get; set; }
        /// <summary>
        /// 登录密码
        /// </summary>
        public string CameraUserPwd { get; set; }
        /// <summary>
        /// 相机类型，0=识别相机
        /// </summary>
        public int CameraType { get; set; }
        /// <summary>
        /// 品牌：1=大华，2=BJ，3=RV140E
        /// </summary>
        public int CameraBrandType { get; set; }
        #endregion Model
    }
}
