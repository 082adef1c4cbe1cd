using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_usercrdtmin_anomaly:场内异常（被替换）记录
    /// </summary>
    [Serializable]
    public partial class tc_usercrdtmin_anomaly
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
        /// 用户名称
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string Serial { get; set; }
        /// <summary>
        /// 收费规则ID
        /// </summary>
        public int ChargeRuleID { get; set; }
        /// <summary>
        /// 通道ID
        /// </summary>
        public int ChannelID { get; set; }
        /// <summary>
        /// 区域ID
        /// </summary>
        public int ParkingLotID { get; set; }
        /// <summary>
        /// 入场时间
        /// </summary>
        public DateTime Crdtm { get; set; }
        /// <summary>
        /// 图片路径
        /// </summary>
        public string ImagePath { get; set; }
        /// <summary>
        /// 车辆颜色
        /// </summary>
        public string CarColor { get; set; }
        /// <summary>
        /// 车辆品牌
        /// </summary>
        public string CarLabel { get; set; }
        /// <summary>
        /// 车型ID
        /// </summary>
        public int CarStyleid { get; set; }
        #endregion Model
    }
}
