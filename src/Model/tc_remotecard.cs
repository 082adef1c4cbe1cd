using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_remotecard:远程发卡记录
    /// </summary>
    [Serializable]
    public partial class tc_remotecard
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 设备编号
        /// </summary>
        public string StationNo { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }
        /// <summary>
        /// 发卡时间
        /// </summary>
        public DateTime EventDt { get; set; }
        #endregion Model
    }
}
