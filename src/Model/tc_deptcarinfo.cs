using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_deptcarinfo:单位车辆
    /// </summary>
    [Serializable]
    public partial class tc_deptcarinfo
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 单位ID（pb_department.RecordId）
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
        #endregion Model
    }
}
