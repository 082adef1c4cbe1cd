using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_rollback_backup:回滚备份
    /// </summary>
    [Serializable]
    public partial class tc_rollback_backup
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int Recordid { get; set; }
        /// <summary>
        /// 备份类型（pb_dictype 回滚备份类型）
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 原记录ID
        /// </summary>
        public int OldRecordid { get; set; }
        /// <summary>
        /// 备份内容（JSON）
        /// </summary>
        public string BackUp { get; set; }
        /// <summary>
        /// 备份时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        #endregion Model
    }
}
