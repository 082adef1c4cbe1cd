using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_Charge_JM:减免类型
    /// </summary>
    [Serializable]
    public partial class tc_Charge_JM
    {
        // 主键：JMTypeId。本类没有 RecordId 属性，主键是第一个属性。
        #region Model
        /// <summary>
        /// 减免类型ID（主键）
        /// </summary>
        public int JMTypeId { get; set; }
        /// <summary>
        /// 减免名称
        /// </summary>
        public string JMTypeName { get; set; }
        /// <summary>
        /// 减免分类
        /// </summary>
        public int JMKind { get; set; }
        /// <summary>
        /// 减免编号
        /// </summary>
        public string JMCode { get; set; }
        /// <summary>
        /// 减免时间（小时）
        /// </summary>
        public decimal? JMTime { get; set; }
        /// <summary>
        /// 减免金额
        /// </summary>
        public decimal? JMMoney { get; set; }
        /// <summary>
        /// 减免折扣（10=不打折）
        /// </summary>
        public decimal? JMDiscount { get; set; }
        /// <summary>
        /// 行呗优惠值类型：1全免，2按时间，3按比例，4按金额
        /// </summary>
        public int discount_key { get; set; }
        /// <summary>
        /// 行呗优惠值
        /// </summary>
        public decimal discount_value { get; set; }
        /// <summary>
        /// 说明（行呗：卡名(商户名)）
        /// </summary>
        public string JMNote { get; set; }
        /// <summary>
        /// 行呗卡券ID
        /// </summary>
        public string card_id { get; set; }
        /// <summary>
        /// 行呗商户ID
        /// </summary>
        public string mch_id { get; set; }
        /// <summary>
        /// 行呗商户名称
        /// </summary>
        public string mch_name { get; set; }
        #endregion Model
    }
}
