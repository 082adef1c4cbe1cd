using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_tempcarwaitinfo:临时车等待放行信息
    /// </summary>
    [Serializable]
    public partial class tc_tempcarwaitinfo
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 事件时间
        /// </summary>
        public DateTime EventDt { get; set; }
        /// <summary>
        /// 获取时间
        /// </summary>
        public DateTime? GetDt { get; set; }
        /// <summary>
        /// 最后开闸时间
        /// </summary>
        public DateTime? LastOpenDt { get; set; }
        #endregion Model
    }
}
