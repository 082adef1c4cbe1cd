/*
 * Reads the MySQL connection string from the "ConnectionString" app setting and checks whether it
 * can be opened. When the "ConStringEncrypt" setting asks for it, the string is first decrypted
 * with DESEncrypt. CheckedConnection links the two steps by passing ConString's result to
 * TestConntion, and it treats an empty string as a failure. Decryption errors never reach callers;
 * they come back as an empty string.
 */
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
            // An empty result covers both a missing setting and a failed decryption, because
            // ConString turns a decryption exception into string.Empty.
            string connectionString = ConString();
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
            try
            {
                using (MySqlConnection sqlConn = new MySqlConnection(connectionString))
                {
                    try
                    {
                        if (sqlConn.State == ConnectionState.Open)
                        {
                            sqlConn.Close();
                        }
                        // Success means only that Open did not throw. Any exception, including an
                        // invalid connection string rejected by the constructor, reaches the outer
                        // catch and is reported as false.
                        sqlConn.Open();
                        return true;
                    }
                    finally
                    {
                        sqlConn.Close();
                        sqlConn.Dispose();
                    }
                }
            }
            catch
            {
                return false;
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
                    // Any exception from decrypting the setting is caught below and returned as an
                    // empty string, so callers cannot tell a wrong key from a value that was never
                    // encrypted.
                    conStr = DESEncrypt.Decrypt(ConfigurationManager.AppSettings["ConnectionString"]);//解密

                }
                catch //密钥不对或当前还没加密
                {
                    return string.Empty; //密钥错了，且返回的内容为空
                }
            }
            else
            {
                // Without encryption the setting is returned exactly as stored, which is null when
                // the key is absent from AppSettings.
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
                // Matching is exact and case-sensitive. Only "1", "TRUE" and "true" turn on
                // decryption, while values such as "True", "yes" or a missing setting (null) fall
                // to default and mean plain text.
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
