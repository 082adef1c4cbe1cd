using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_userinfo_station:设备白名单卡
    /// </summary>
    [Serializable]
    public partial class tc_userinfo_station
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 设备编号
        /// </summary>
        public string StationNo { get; set; }
        /// <summary>
        /// 用户编号
        /// </summary>
        public string UserNo { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string Serial { get; set; }
        /// <summary>
        /// 用户名称
        /// </summary>
        public string UserName { get; set; }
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
        /// 是否白名单（"0"/"1"）
        /// </summary>
        public string IsWhiteList { get; set; }
        /// <summary>
        /// 有效期开始
        /// </summary>
        public DateTime Bgndt { get; set; }
        /// <summary>
        /// 有效期结束
        /// </summary>
        public DateTime Enddt { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate { get; set; }
        #endregion Model
    }
}
