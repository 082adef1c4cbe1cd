/*
 * Encrypts and decrypts strings with DES, deriving key and IV from one MD5 hash of the key text,
 * and carries the ciphertext as hexadecimal through StringToByte. The one-argument overloads only
 * pass the fixed default key to the two-argument ones.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Util
{
    /// <summary>
    /// DES-CBC 加解密。密钥与 IV 均取 MD5(key) 大写十六进制的前 8 个字符；明文按 UTF-8 编码，PKCS7 填充；
    /// 密文为大写十六进制文本（不含 ';'，可放在连接字符串或加密狗数据里）。
    /// 不是十六进制或密钥不对的密文，Decrypt 抛异常（ConntionConfig/Host 以此判断"未加密"）。
    /// </summary>
    public class DESEncrypt
    {
        /// <summary>默认密钥：本项目自用于配置字符串（如 ConnectionString）的加密</summary>
        private const string DefaultKey = "DormeVo.Commons";

        public static string Encrypt(string text)
        {
            return Encrypt(text, DefaultKey);
        }

        public static string Encrypt(string text, string key)
        {
            using (DESCryptoServiceProvider des = CreateDes(key))
            using (ICryptoTransform encryptor = des.CreateEncryptor())
            {
                byte[] input = Encoding.UTF8.GetBytes(text);
                byte[] output = encryptor.TransformFinalBlock(input, 0, input.Length);
                // Each output byte becomes two hex characters: 5 plaintext bytes pad to one 8-byte
                // block and give 16 characters.
                return StringToByte.byteToHexStr(output, output.Length);
            }
        }

        public static string Decrypt(string text)
        {
            return Decrypt(text, DefaultKey);
        }

        public static string Decrypt(string text, string key)
        {
            // Empty or odd-length text is rejected before hex parsing, because strToToHexByte
            // would otherwise turn a trailing single character into its own byte instead of
            // failing.
            if (text == null || text.Length == 0 || text.Length % 2 != 0)
            {
                throw new FormatException("密文不是十六进制文本");
            }
            byte[] input = StringToByte.strToToHexByte(text);
            using (DESCryptoServiceProvider des = CreateDes(key))
            using (ICryptoTransform decryptor = des.CreateDecryptor())
            {
                byte[] output = decryptor.TransformFinalBlock(input, 0, input.Length);
                return Encoding.UTF8.GetString(output);
            }
        }

        private static DESCryptoServiceProvider CreateDes(string key)
        {
            // MD5 gives 32 uppercase hex characters; the first 8 become 8 ASCII bytes, the key
            // size DES needs, and the same bytes also serve as the IV.
            byte[] keyBytes = Encoding.ASCII.GetBytes(MD5Encrypt.StringToMD5Hash(key).Substring(0, 8));
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Mode = CipherMode.CBC;
            des.Padding = PaddingMode.PKCS7;
            des.Key = keyBytes;
            des.IV = keyBytes;
            return des;
        }
    }
}
