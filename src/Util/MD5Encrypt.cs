using System;
using System.Security.Cryptography;
using System.Text;

namespace Util
{
    /// <summary>
    /// MD5 摘要：字符串按 UTF-8 编码，结果为大写十六进制
    /// </summary>
    public class MD5Encrypt
    {
        /// <summary>32 位 MD5，例如 "abc" → "900150983CD24FB0D6963F7D28E17F72"</summary>
        public static string StringToMD5Hash(string inputString)
        {
            return BitConverter.ToString(Hash(inputString)).Replace("-", "");
        }

        /// <summary>16 位 MD5：32 位结果的第 9–24 位（字节 4–11）</summary>
        public static string GetMd5Str16(string inputString)
        {
            return BitConverter.ToString(Hash(inputString), 4, 8).Replace("-", "");
        }

        private static byte[] Hash(string inputString)
        {
            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(Encoding.UTF8.GetBytes(inputString));
            }
        }
    }
}
