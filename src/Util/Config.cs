/*
 * Holds process-wide path settings as static properties and reads appSettings from the running
 * program's configuration file.
 */
using System.Configuration;

namespace Util
{
    /// <summary>
    /// 配置基类：调用程序 app.config 的 appSettings，以及各端的图片/日志路径（由 ConfigInfo 从系统参数 110–117 赋值）
    /// </summary>
    public class Config
    {
        /// <summary>
        /// Every path starts as an empty string rather than null, so callers can concatenate or
        /// compare it before any value is assigned.
        /// </summary>
        public static string ClientPhotoPath { get; set; } = "";
        public static string ServerPhotoPath { get; set; } = "";
        public static string CentrePhotoPath { get; set; } = "";
        public static string ClientLogPath { get; set; } = "";
        public static string ServerLogPath { get; set; } = "";
        public static string CentreLogPath { get; set; } = "";
        public static string InterFaceLogPath { get; set; } = "";
        public static string PlugLogPath { get; set; } = "";

        /// <summary>
        /// 读取 appSettings 的值。键不存在时返回 null（调用方靠 int.Parse/bool.Parse 抛异常走默认值）
        /// </summary>
        public static string Get_ConfigValue(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}
