using System;

namespace DormeVo.Model
{
    /// <summary>
    /// pb_dictype:数据字典
    /// </summary>
    [Serializable]
    public partial class pb_dictype
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 字典类型名称
        /// </summary>
        public string ItemTypeName { get; set; }
        /// <summary>
        /// 字典项名称
        /// </summary>
        public string ItemName { get; set; }
        /// <summary>
        /// 字典项值
        /// </summary>
        public string ItemValue { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate { get; set; }
        #endregion Model
    }
}
