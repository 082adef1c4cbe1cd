using System;

namespace DormeVo.Model
{
    /// <summary>
    /// pb_sysparam:系统参数
    /// </summary>
    [Serializable]
    public partial class pb_sysparam
    {
        #region Model
        /// <summary>
        /// 参数ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 参数名称
        /// </summary>
        public string ParamName { get; set; }
        /// <summary>
        /// 整型参数值
        /// </summary>
        public int? IntParam { get; set; }
        /// <summary>
        /// 字符参数值
        /// </summary>
        public string VarCharParam { get; set; }
        #endregion Model
    }
}
