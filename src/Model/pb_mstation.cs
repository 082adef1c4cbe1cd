using System;

namespace DormeVo.Model
{
    /// <summary>
    /// pb_mstation:管理工作站（岗亭电脑）
    /// </summary>
    [Serializable]
    public partial class pb_mstation
    {
        #region Model
        /// <summary>
        /// 工作站编号（GetMStationNoByName 返回的编号）
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 计算机名
        /// </summary>
        public string StationName { get; set; }
        /// <summary>
        /// 工作站IP
        /// </summary>
        public string StationIp { get; set; }
        /// <summary>
        /// 运行状态
        /// </summary>
        public int StationRun { get; set; }
        #endregion Model
    }
}
