using System;

namespace DormeVo.Model
{
    /// <summary>
    /// view_deptuser:单位车辆及其单位（视图：tc_deptcarinfo 连 pb_department）
    /// </summary>
    [Serializable]
    public partial class view_deptuser
    {
        // 视图，只读：没有主键。
        #region Model
        /// <summary>
        /// 单位ID
        /// </summary>
        public int DeptId { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }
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
        public int CarStyleId { get; set; }
        /// <summary>
        /// 单位收费规则ID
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
