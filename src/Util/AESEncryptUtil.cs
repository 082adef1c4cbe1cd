/*
 * Decrypts a Base64 string with AES into UTF-8 text in one pass: Base64 decode, key setup, then a
 * single TransformFinalBlock call.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Util
{
    /// <summary>
    /// AES 解密：密文为 Base64，AES-ECB、PKCS7 填充，密钥为 key 的 UTF-8 字节（16/24/32 字节）
    /// </summary>
    public class AESEncryptUtil
    {
        /// <summary>
        /// 空串返回 null；密文或密钥不对时抛异常（调用方 RegisterClass 捕获后视为无授权）
        /// </summary>
        public static string AesDecrypt(string str, string key)
        {
            if (string.IsNullOrEmpty(str)) return null;
            byte[] input = Convert.FromBase64String(str);
            using (RijndaelManaged aes = new RijndaelManaged())
            {
                // The key's length in UTF-8 bytes, not in characters, sets the AES key size, so a
                // key whose byte count is not 16, 24 or 32 makes this setter throw.
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(input, 0, input.Length));
                }
            }
        }
    }
}
