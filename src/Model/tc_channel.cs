using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_channel:通道（车道）
    /// </summary>
    [Serializable]
    public partial class tc_channel
    {
        // 主键：ChannelID。本类没有 RecordId 属性，主键是第一个属性。
        #region Model
        /// <summary>
        /// 通道ID（主键）
        /// </summary>
        public int ChannelID { get; set; }
        /// <summary>
        /// 通道名称
        /// </summary>
        public string ChannelName { get; set; }
        /// <summary>
        /// 0=入口，1=出口
        /// </summary>
        public int InOrOut { get; set; }
        /// <summary>
        /// 所属区域ID
        /// </summary>
        public int ParkingLotID { get; set; }
        /// <summary>
        /// 所属道闸（tc_parkingchannel.RecordID）
        /// </summary>
        public int ParkingChannelID { get; set; }
        /// <summary>
        /// 通道默认收费规则ID，0=未设置
        /// </summary>
        public int ChargeRuleID { get; set; }
        /// <summary>
        /// 主识别相机ID
        /// </summary>
        public int CameraID { get; set; }
        /// <summary>
        /// 辅识别相机ID（双相机），null=无
        /// </summary>
        public int? CameraID2 { get; set; }
        /// <summary>
        /// 是否判断重复进出
        /// </summary>
        public bool IsRepeatInOut { get; set; }
        /// <summary>
        /// 平台设备树节点编号
        /// </summary>
        public string GUID { get; set; }
        #endregion Model
    }
}
