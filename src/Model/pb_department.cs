using System;

namespace DormeVo.Model
{
    /// <summary>
    /// pb_department:单位（单位用户）
    /// </summary>
    [Serializable]
    public partial class pb_department
    {
        #region Model
        /// <summary>
        /// 单位ID（view_deptuser.DeptId）
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 单位名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 单位车辆收费规则ID
        /// </summary>
        public int ChargeRuleId { get; set; }
        /// <summary>
        /// 有效期开始
        /// </summary>
        public DateTime BeginDate { get; set; }
        /// <summary>
        /// 有效期结束
        /// </summary>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// 单位长期车位数
        /// </summary>
        public int ParkingLot { get; set; }
        #endregion Model
    }
}
