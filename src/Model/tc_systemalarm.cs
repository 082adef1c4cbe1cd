using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_systemalarm:系统报警
    /// </summary>
    [Serializable]
    public partial class tc_systemalarm
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 通道ID
        /// </summary>
        public int ChannleID { get; set; }
        /// <summary>
        /// 设备编号
        /// </summary>
        public string StationNo { get; set; }
        /// <summary>
        /// 报警类型
        /// </summary>
        public int AlarmType { get; set; }
        /// <summary>
        /// 报警描述
        /// </summary>
        public string AlarmDesc { get; set; }
        /// <summary>
        /// 报警时间
        /// </summary>
        public DateTime AlarmDate { get; set; }
        #endregion Model
    }
}
