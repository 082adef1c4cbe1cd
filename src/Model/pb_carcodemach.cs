using System;

namespace DormeVo.Model
{
    /// <summary>
    /// pb_carcodemach:车牌易混淆字符对照
    /// </summary>
    [Serializable]
    public partial class pb_carcodemach
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 车牌中的字符
        /// </summary>
        public string CarCodeChar { get; set; }
        /// <summary>
        /// 可替换成的相似字符
        /// </summary>
        public string MachChar { get; set; }
        #endregion Model
    }
}
