using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_carcode_reset:纠正车牌记录
    /// </summary>
    [Serializable]
    public partial class tc_carcode_reset
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 用户名称
        /// </summary>
        public string EmplyName { get; set; }
        /// <summary>
        /// 纠正前车牌
        /// </summary>
        public string OldCarCode { get; set; }
        /// <summary>
        /// 纠正后车牌
        /// </summary>
        public string ReSetCarCode { get; set; }
        /// <summary>
        /// 入场时间
        /// </summary>
        public DateTime Crdtm { get; set; }
        /// <summary>
        /// 纠正时间
        /// </summary>
        public DateTime ReSetTime { get; set; }
        /// <summary>
        /// 收费规则ID
        /// </summary>
        public int UserTypeid { get; set; }
        /// <summary>
        /// 操作员ID
        /// </summary>
        public int OperatorID { get; set; }
        /// <summary>
        /// 操作员名称
        /// </summary>
        public string Operator { get; set; }
        /// <summary>
        /// 通道ID
        /// </summary>
        public int Channleid { get; set; }
        /// <summary>
        /// 图片路径
        /// </summary>
        public string ImagePatch { get; set; }
        /// <summary>
        /// 设备系统编号
        /// </summary>
        public int DeviceSysId { get; set; }
        #endregion Model
    }
}
