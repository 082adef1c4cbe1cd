using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_userinfo:长期用户
    /// </summary>
    [Serializable]
    public partial class tc_userinfo
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 用户编号
        /// </summary>
        public string UserNo { get; set; }
        /// <summary>
        /// 用户名称
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string Serial { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }
        /// <summary>
        /// 车牌号1
        /// </summary>
        public string CarCode1 { get; set; }
        /// <summary>
        /// 车牌号2
        /// </summary>
        public string CarCode2 { get; set; }
        /// <summary>
        /// 车牌号3
        /// </summary>
        public string CarCode3 { get; set; }
        /// <summary>
        /// 车牌号4
        /// </summary>
        public string CarCode4 { get; set; }
        /// <summary>
        /// 车位数
        /// </summary>
        public int ParkingLot { get; set; }
        /// <summary>
        /// 收费规则ID
        /// </summary>
        public int ChargeRuleID { get; set; }
        /// <summary>
        /// 用户性质
        /// </summary>
        public int UserPropertiy { get; set; }
        /// <summary>
        /// 卡类型
        /// </summary>
        public int CardType { get; set; }
        /// <summary>
        /// 是否白名单卡
        /// </summary>
        public int IsWhiteList { get; set; }
        /// <summary>
        /// 有效期开始
        /// </summary>
        public DateTime Bgndt { get; set; }
        /// <summary>
        /// 有效期结束
        /// </summary>
        public DateTime Enddt { get; set; }
        /// <summary>
        /// 账户余额
        /// </summary>
        public decimal Balance { get; set; }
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
