using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_ledinfo:LED 显示屏
    /// </summary>
    [Serializable]
    public partial class tc_ledinfo
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        #endregion Model
    }
}
