using System.Configuration;
using System.Data;
using MySql.Data.MySqlClient;
using Util;

namespace DormeVo.Commons.AppConfig
{
    public class ConntionConfig
    {
        /// <summary>
        /// 测试配置文件中的数据库连接是否存在
        /// </summary>
        /// <returns></returns>
        static bool CheckedConnection()
        {
            string connectionString = ConString();
            // An empty or missing string is treated as unreachable without attempting a
            // connection.
            if (!string.IsNullOrEmpty(connectionString))
                return TestConntion(connectionString);
            return false;
        }
        /// <summary>
        /// 测试某个连接是否可用
        /// </summary>
        /// <param name="connectionString">连接字符串</param>
        /// <returns></returns>
        public static bool TestConntion(string connectionString)
        {
            // Any failure to open, including a malformed string, is reported as false rather than
            // thrown.
            using (MySqlConnection sqlConn = new MySqlConnection(connectionString))
            {
                try
                {
                    // A new connection starts closed, so this branch does not run for a fresh
                    // object.
                    if (sqlConn.State == ConnectionState.Open)
                    {
                        sqlConn.Close();
                    }
                    sqlConn.Open();
                    return true;
                }
                catch
                {
                    return false;
                }
                finally
                {
                    sqlConn.Close();
                    sqlConn.Dispose();
                }
            }
        }

        /// <summary>
        /// 得到连接字符串
        /// </summary>
        /// <returns></returns>
        public static string ConString()
        {
            string conStr = string.Empty;
            //是否加密连接字符串
            if (IsEncrypt())
            {
                try //加密解密 
                {
                    // The decrypted value is written back into AppSettings, so a second call
                    // decrypts plaintext, which throws and lands in the catch below.
                    ConfigurationManager.AppSettings["ConnectionString"] = DESEncrypt.Decrypt(ConfigurationManager.AppSettings["ConnectionString"]);//解密
                    conStr = ConfigurationManager.AppSettings["ConnectionString"];

                }
                catch //密钥不对或当前还没加密
                {
                    // On a bad key the setting is blanked in memory, so every later call in this
                    // process also yields an empty string.
                    ConfigurationManager.AppSettings["ConnectionString"] = string.Empty; //密钥错了，且返回的内容为空
                    return string.Empty;
                }
            }
            else
            {
                conStr = ConfigurationManager.AppSettings["ConnectionString"];
            }
            return conStr;
        }
        /// <summary>
        /// 是否加密
        /// </summary>
        /// <returns></returns>
        public static bool IsEncrypt()
        {
            //是否加密连接字符串
            switch (ConfigurationManager.AppSettings["ConStringEncrypt"])
            {
                // Only these exact spellings enable decryption; a missing key or "True" means
                // plaintext.
                case "1":
                case "TRUE":
                case "true":
                    //加密解密 
                    return true;
                default:
                    //不解密
                    return false;
            }
        }


    }
}
