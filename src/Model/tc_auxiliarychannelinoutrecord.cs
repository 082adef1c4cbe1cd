using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_auxiliarychannelinoutrecord:辅通道（内场）进出记录
    /// </summary>
    [Serializable]
    public partial class tc_auxiliarychannelinoutrecord
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }
        /// <summary>
        /// 第二车牌号
        /// </summary>
        public string CarCode2 { get; set; }
        /// <summary>
        /// 通道ID
        /// </summary>
        public int ChannelID { get; set; }
        /// <summary>
        /// 区域ID
        /// </summary>
        public int ParkingLotID { get; set; }
        /// <summary>
        /// 0=进，1=出
        /// </summary>
        public int InOrOut { get; set; }
        /// <summary>
        /// 进出时间
        /// </summary>
        public DateTime Crdtm { get; set; }
        /// <summary>
        /// 图片路径
        /// </summary>
        public string ImagePath { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string Serial { get; set; }
        #endregion Model
    }
}
