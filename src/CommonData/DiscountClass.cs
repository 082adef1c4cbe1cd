namespace DormeVo.Commons.CommonData
{
    /// <summary>
    /// 用于页面快速传值用的
    /// </summary>
   public class DiscountClass
    {
       /// <summary>
       /// 优惠项code
       /// </summary>
        public string discount_code{get;set;}
        /// <summary>
        /// 优惠名称
        /// </summary>
        public string discount_name{get;set;}
        /// <summary>
        /// 优惠项所在规则ID
        /// </summary>
        public string discount_rule_id{get;set;}
        /// <summary>
        /// 优惠类型
        /// </summary>
        public string discount_type{get;set;}
        /// <summary>
        /// 优惠金额
        /// </summary>
        public string discount_amount{get;set;}
        /// <summary>
        /// 理论优惠金额
        /// </summary>
        public string discount_amount_theory{get;set;}
        /// <summary>
        /// 优惠时间
        /// </summary>
        public string discount_time{get;set;}
        /// <summary>
        /// 优惠操作员ID
        /// </summary>
        public string discount_operator_id{get;set;}
        public string discount_key{get;set;}
        public string discount_value{get;set;}
        /// <summary>
        /// 商户编号
        /// </summary>
        public string mch_id{get;set;}
        /// <summary>
        /// 优惠名称
        /// </summary>
        public string mch_name{get;set;}
        /// <summary>
        /// 卡编号
        /// </summary>
        public string card_id{get;set;}
        /// <summary>
        /// 卡名称
        /// </summary>
        public string card_name { get; set; }

        /// <summary>
        /// Every field starts as an empty string rather than null, so a fresh object can be
        /// concatenated or compared without null checks. Amounts and times are also text and must
        /// be parsed by whoever reads them.
        /// </summary>
        public DiscountClass()
        {
            discount_code = "";
            discount_name = "";
            discount_rule_id = "";
            discount_type = "";
            discount_amount = "";
            discount_amount_theory = "";
            discount_time = "";
            discount_operator_id = "";
            discount_key = "";
            discount_value = "";
            mch_id = "";
            mch_name = "";
            card_id = "";
            card_name = "";
        }
    }
}
