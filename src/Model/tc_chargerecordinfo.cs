using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_chargerecordinfo:收费记录
    /// </summary>
    [Serializable]
    public partial class tc_chargerecordinfo
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 收费类型
        /// </summary>
        public int ChargeType { get; set; }
        /// <summary>
        /// 金额类型
        /// </summary>
        public int AmountType { get; set; }
        /// <summary>
        /// 收费员ID
        /// </summary>
        public int ChargeUserID { get; set; }
        /// <summary>
        /// 收费设备ID
        /// </summary>
        public int DeviceId { get; set; }
        #endregion Model
    }
}
