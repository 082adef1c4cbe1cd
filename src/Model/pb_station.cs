using System;

namespace DormeVo.Model
{
    /// <summary>
    /// pb_station:设备站点（票箱、机器人、扫码设备等）
    /// </summary>
    [Serializable]
    public partial class pb_station
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordID { get; set; }
        /// <summary>
        /// 设备编号
        /// </summary>
        public string StationNo { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string StationName { get; set; }
        /// <summary>
        /// 设备类型（B、E、R、Z ...）
        /// </summary>
        public string StationType { get; set; }
        /// <summary>
        /// 设备IP
        /// </summary>
        public string StationIp { get; set; }
        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; set; }
        /// <summary>
        /// 子网掩码
        /// </summary>
        public string SubnetMask { get; set; }
        /// <summary>
        /// 默认网关
        /// </summary>
        public string DefaultGateway { get; set; }
        /// <summary>
        /// 设备序列号（mid）
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// 所属通道ID
        /// </summary>
        public int ChannelID { get; set; }
        /// <summary>
        /// 所属区域ID
        /// </summary>
        public int ParkingLotID { get; set; }
        #endregion Model
    }
}
