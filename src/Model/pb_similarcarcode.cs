using System;

namespace DormeVo.Model
{
    /// <summary>
    /// pb_similarcarcode:相似车牌对照（临时车牌→长期车牌）
    /// </summary>
    [Serializable]
    public partial class pb_similarcarcode
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 长期车牌号
        /// </summary>
        public string LongCarCode { get; set; }
        /// <summary>
        /// 识别出的相似车牌号
        /// </summary>
        public string TempCarCode { get; set; }
        #endregion Model
    }
}
