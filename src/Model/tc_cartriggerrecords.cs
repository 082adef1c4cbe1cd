using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_cartriggerrecords:车辆触发（识别）记录
    /// </summary>
    [Serializable]
    public partial class tc_cartriggerrecords
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 通道ID
        /// </summary>
        public int ChannelID { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }
        /// <summary>
        /// 图片路径
        /// </summary>
        public string CarImage { get; set; }
        /// <summary>
        /// 触发时间
        /// </summary>
        public DateTime? TriggerDate { get; set; }
        #endregion Model
    }
}
