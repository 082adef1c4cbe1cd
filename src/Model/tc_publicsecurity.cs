using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_publicsecurity:特殊车牌标识 / 车辆管制规则
    /// </summary>
    [Serializable]
    public partial class tc_publicsecurity
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 标识类别：1=特殊车辆，101=管制车辆（GetModelList 第二参数）
        /// </summary>
        public int TagType { get; set; }
        /// <summary>
        /// 标识位置：车牌头部、车牌包含、车牌尾部
        /// </summary>
        public string TagPosition { get; set; }
        /// <summary>
        /// 标识内容
        /// </summary>
        public string TagContent { get; set; }
        /// <summary>
        /// 特殊车辆类型（整数文本）
        /// </summary>
        public string PublicSecurityType { get; set; }
        /// <summary>
        /// 管制方向：0=进出，1=进，2=出
        /// </summary>
        public int ControlType { get; set; }
        #endregion Model
    }
}
