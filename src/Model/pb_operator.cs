using System;

namespace DormeVo.Model
{
    /// <summary>
    /// pb_operator:操作员
    /// </summary>
    [Serializable]
    public partial class pb_operator
    {
        // 主键：OperatorID。本类没有 RecordId 属性，主键是第一个属性。
        #region Model
        /// <summary>
        /// 操作员ID（主键）
        /// </summary>
        public int OperatorID { get; set; }
        /// <summary>
        /// 操作员姓名
        /// </summary>
        public string OperatorName { get; set; }
        /// <summary>
        /// 角色ID（pb_rolegroup.RoleID）
        /// </summary>
        public int RoleID { get; set; }
        #endregion Model
    }
}
