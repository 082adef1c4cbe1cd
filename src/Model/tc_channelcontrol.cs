using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_channelcontrol:通道管制
    /// </summary>
    [Serializable]
    public partial class tc_channelcontrol
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        #endregion Model
    }
}
