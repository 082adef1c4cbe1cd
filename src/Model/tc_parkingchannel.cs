using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_parkingchannel:道闸（区域下的出入口）
    /// </summary>
    [Serializable]
    public partial class tc_parkingchannel
    {
        #region Model
        /// <summary>
        /// 道闸ID
        /// </summary>
        public int RecordID { get; set; }
        /// <summary>
        /// 所属区域ID
        /// </summary>
        public int ParkingLotID { get; set; }
        #endregion Model
    }
}
