using System;

namespace DormeVo.Model
{
    /// <summary>
    /// pb_holidayinfo:节假日收费时段
    /// </summary>
    [Serializable]
    public partial class pb_holidayinfo
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? StartDate { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// 节假日收费规则ID
        /// </summary>
        public int? ChargeRuleId { get; set; }
        #endregion Model
    }
}
