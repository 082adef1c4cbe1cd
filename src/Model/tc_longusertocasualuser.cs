using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_longusertocasualuser:一位多车：转为临时计费的长期车
    /// </summary>
    [Serializable]
    public partial class tc_longusertocasualuser
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 转为临时计费的车牌
        /// </summary>
        public string CarCode { get; set; }
        /// <summary>
        /// 用户名称
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 通道ID
        /// </summary>
        public int ChannelID { get; set; }
        /// <summary>
        /// 区域ID
        /// </summary>
        public int ParkingLotID { get; set; }
        /// <summary>
        /// 原收费规则ID
        /// </summary>
        public int ChargeRuleID { get; set; }
        /// <summary>
        /// 该车入场时间
        /// </summary>
        public DateTime InTime { get; set; }
        /// <summary>
        /// 记录时间
        /// </summary>
        public DateTime CurrentTime { get; set; }
        /// <summary>
        /// 占用车位的长期车牌
        /// </summary>
        public string LastUserCarCode { get; set; }
        /// <summary>
        /// 长期车入场时间
        /// </summary>
        public DateTime LastUserInTime { get; set; }
        /// <summary>
        /// 长期车出场时间
        /// </summary>
        public DateTime LastUserOutTime { get; set; }
        #endregion Model
    }
}
