using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_chargerule:收费规则
    /// </summary>
    [Serializable]
    public partial class tc_chargerule
    {
        // 主键：ChargeRuleID。本类没有 RecordId 属性，主键是第一个属性。
        #region Model
        /// <summary>
        /// 收费规则ID（主键），>1000 为临时车规则
        /// </summary>
        public int ChargeRuleID { get; set; }
        /// <summary>
        /// 规则名称
        /// </summary>
        public string ChargeRuleName { get; set; }
        /// <summary>
        /// 是否固定车位
        /// </summary>
        public bool IsFixed { get; set; }
        /// <summary>
        /// 规则参数串
        /// </summary>
        public string AllFilesName { get; set; }
        #endregion Model
    }
}
