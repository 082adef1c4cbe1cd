using System;

namespace DormeVo.Model
{
    /// <summary>
    /// pb_systemerrorlogs:系统错误日志
    /// </summary>
    [Serializable]
    public partial class pb_systemerrorlogs
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 发生时间
        /// </summary>
        public DateTime ActionDate { get; set; }
        /// <summary>
        /// 本机IP
        /// </summary>
        public string ActionIP { get; set; }
        /// <summary>
        /// 错误内容
        /// </summary>
        public string ErrorContent { get; set; }
        /// <summary>
        /// 模块（页面）ID
        /// </summary>
        public int ModuleID { get; set; }
        #endregion Model
    }
}
