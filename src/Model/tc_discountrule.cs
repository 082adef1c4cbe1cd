using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_discountrule:停车券发放规则
    /// </summary>
    [Serializable]
    public partial class tc_discountrule
    {
        // 主键：id。本类没有 RecordId 属性，主键是第一个属性。
        #region Model
        /// <summary>
        /// 规则ID（主键）
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 规则名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 发放单位ID
        /// </summary>
        public int? deptid { get; set; }
        #endregion Model
    }
}
