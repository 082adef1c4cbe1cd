using System;

namespace DormeVo.Model
{
    /// <summary>
    /// pb_pstation:图片服务工作站
    /// </summary>
    [Serializable]
    public partial class pb_pstation
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 服务器IP
        /// </summary>
        public string IpAddress { get; set; }
        /// <summary>
        /// 运行状态，1=运行
        /// </summary>
        public int StationRun { get; set; }
        #endregion Model
    }
}
