using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_usercrdtm_inout:进出场配对记录（上海直传）
    /// </summary>
    [Serializable]
    public partial class tc_usercrdtm_inout
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 凭证类型
        /// </summary>
        public int voucherType { get; set; }
        /// <summary>
        /// 凭证号
        /// </summary>
        public string voucherNo { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }
        /// <summary>
        /// 入场时间
        /// </summary>
        public DateTime InTime { get; set; }
        /// <summary>
        /// 出场时间
        /// </summary>
        public DateTime OutTime { get; set; }
        /// <summary>
        /// 入场记录ID
        /// </summary>
        public int InRecordId { get; set; }
        /// <summary>
        /// 出场记录ID
        /// </summary>
        public int OutRecordId { get; set; }
        /// <summary>
        /// 入场操作员ID
        /// </summary>
        public int InOperatorId { get; set; }
        /// <summary>
        /// 出场操作员ID
        /// </summary>
        public int OutOperatorId { get; set; }
        /// <summary>
        /// 入场批次号
        /// </summary>
        public string parkingBatchCode { get; set; }
        /// <summary>
        /// 入场业务流水号
        /// </summary>
        public string parkingBizSn { get; set; }
        /// <summary>
        /// 出场批次号
        /// </summary>
        public string leavingBatchCode { get; set; }
        /// <summary>
        /// 出场业务流水号
        /// </summary>
        public string leavingBizSn { get; set; }
        #endregion Model
    }
}
