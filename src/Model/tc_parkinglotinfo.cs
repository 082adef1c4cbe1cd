using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_parkinglotinfo:停车区域
    /// </summary>
    [Serializable]
    public partial class tc_parkinglotinfo
    {
        #region Model
        /// <summary>
        /// 区域ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 区域名称
        /// </summary>
        public string ParkingLotName { get; set; }
        /// <summary>
        /// 上级区域ID，0=外场
        /// </summary>
        public int ParentId { get; set; }
        /// <summary>
        /// 总车位数
        /// </summary>
        public int CountCw { get; set; }
        /// <summary>
        /// 在场车辆数
        /// </summary>
        public int StopCw { get; set; }
        /// <summary>
        /// 剩余车位数
        /// </summary>
        public int PrepCw { get; set; }
        /// <summary>
        /// 平台设备树节点编号
        /// </summary>
        public string GUID { get; set; }
        #endregion Model
    }
}
