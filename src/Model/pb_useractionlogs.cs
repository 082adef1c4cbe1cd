using System;

namespace DormeVo.Model
{
    /// <summary>
    /// pb_useractionlogs:用户操作日志
    /// </summary>
    [Serializable]
    public partial class pb_useractionlogs
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 操作员ID
        /// </summary>
        public int UserID { get; set; }
        /// <summary>
        /// 操作类型（存 int）
        /// </summary>
        public EnumActionType ActionType { get; set; }
        /// <summary>
        /// 操作内容
        /// </summary>
        public string ActionContent { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime ActionDate { get; set; }
        /// <summary>
        /// 本机IP
        /// </summary>
        public string ActionIP { get; set; }
        /// <summary>
        /// 模块（页面）ID
        /// </summary>
        public int ActionModeID { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks { get; set; }
        #endregion Model
    }
}
