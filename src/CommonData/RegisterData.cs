using System.Collections.Generic;

namespace DormeVo.Commons.CommonData
{
    /// <summary>
    /// register_time is held as a string, so the reader decides its format and parsing. valid_days
    /// is a count of days.
    /// </summary>
    public class RegisterData
    {
        #region 属性
        /// <summary>
        /// 设备列表
        /// </summary>
        public List<string> lists_localserial { get; set; }
        /// <summary>
        /// 注册时间
        /// </summary>
        public string register_time { get; set; }
        /// <summary>
        /// 有效时长
        /// </summary>
        public int valid_days { get; set; }
        /// <summary>
        /// 注册类型
        /// </summary>
        public int code_type { get; set; }
        /// <summary>
        /// 注册类型
        /// </summary>
        public int ralnono_type { get; set; }
        #endregion
    }
}
