using System;

namespace DormeVo.Model
{
    /// <summary>
    /// pb_rolegroup:角色权限组
    /// </summary>
    [Serializable]
    public partial class pb_rolegroup
    {
        // 主键：RoleID。本类没有 RecordId 属性，主键是第一个属性。
        #region Model
        /// <summary>
        /// 角色ID（主键）
        /// </summary>
        public int RoleID { get; set; }
        /// <summary>
        /// 权限值，逗号分隔
        /// </summary>
        public string RolePowerValue { get; set; }
        #endregion Model
    }
}
