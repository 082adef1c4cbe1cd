/*
 * Carries one vehicle's pass-through data at a channel as a mutable object. It holds the plate,
 * the entry and current times, the charge rule, the channel, the direction, the fee, a
 * preformatted stay length and five user or gate flags.
 */
using System;

namespace DormeVo.Commons.CommonData
{
    /// <summary>
    /// No parameterless constructor is declared, so every instance must be built through the
    /// thirteen-argument constructor below.
    /// </summary>
    public class LedInfoData
    {
        /// <summary>
        /// 车牌
        /// </summary>
        public string carCode { get; set; }
        /// <summary>
        /// 停车时间
        /// </summary>
        public DateTime inTime { get; set; }
        /// <summary>
        /// 当前时间
        /// </summary>
        public DateTime currentTime { get; set; }
        /// <summary>
        /// 计费方式-规则ID
        /// </summary>
        public int chargeRuleID { get; set; }
        /// <summary>
        /// 当前通道id
        /// </summary>
        public int channelID { get; set; }
        /// <summary>
        /// 进出类型
        /// </summary>
        public int inOrOut { get; set; }
        /// <summary>
        /// 费用
        /// </summary>
        public decimal chargeMoney { get; set; }
        /// <summary>
        /// 停车时长
        /// </summary>
        public string stopTime { get; set; }
        /// <summary>
        /// 是否是长期用户
        /// </summary>
        public bool isLongUser { get; set; }
        /// <summary>
        /// 是否通道限制
        /// </summary>
        public bool isChannleControl { get; set; }
        /// <summary>
        /// 是否可以更改车牌
        /// </summary>
        public bool isLongUserCarCodeAlter { get; set; }
        /// <summary>
        /// 先缴费再出场
        /// </summary>
        public bool isChargeAfter { get; set; }
        /// <summary>
        /// 免费开闸
        /// </summary>
        public bool isAutoOpen { get; set; }

        /// <summary>
        /// Each property is copied as given. stopTime is stored text and is not derived from inTime
        /// and currentTime here, so callers have to keep the two consistent.
        /// </summary>
        public LedInfoData(string carCode, DateTime inTime, DateTime currentTime, int chargeRuleID, int channelID, int inOrOut, decimal chargeMoney, string stopTime, bool isLongUser, bool isChannleControl, bool isLongUserCarCodeAlter, bool isChargeAfter, bool isAutoOpen)
        {
            this.carCode = carCode;
            this.inTime = inTime;
            this.currentTime = currentTime;
            this.chargeRuleID = chargeRuleID;
            this.channelID = channelID;
            this.inOrOut = inOrOut;
            this.chargeMoney = chargeMoney;
            this.stopTime = stopTime;
            this.isLongUser = isLongUser;
            this.isChannleControl = isChannleControl;
            this.isLongUserCarCodeAlter = isLongUserCarCodeAlter;
            this.isChargeAfter = isChargeAfter;
            this.isAutoOpen = isAutoOpen;
        }
    }
}
