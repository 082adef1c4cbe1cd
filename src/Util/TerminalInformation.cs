using System;
using System.IO;

namespace Util
{
    /// <summary>
    /// 本终端信息
    /// </summary>
    public class TerminalInformation
    {
        /// <summary>
        /// 图片根目录，不带末尾分隔符；图片路径为 PhotoPath + "\Capture_Images\..."。
        /// 默认为程序目录，调用程序可改写。
        /// </summary>
        public static string PhotoPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
    }
}
