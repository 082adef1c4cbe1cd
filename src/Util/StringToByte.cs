/*
 * Converts between hexadecimal text and byte arrays and computes a CRC-16 over a byte prefix;
 * DESEncrypt uses the hex pair to carry ciphertext as text.
 */
using System;
using System.Text;

namespace Util
{
    /// <summary>
    /// 十六进制文本与字节的转换（输出大写），以及 CRC16
    /// </summary>
    public class StringToByte
    {
        /// <summary>
        /// 十六进制文本转字节，空格忽略，大小写均可："AA A5 0c" → {0xAA, 0xA5, 0x0C}；
        /// 奇数长度时最后一个字符单独成一个字节；非十六进制字符抛 FormatException
        /// </summary>
        public static byte[] strToToHexByte(string hexString)
        {
            hexString = hexString.Replace(" ", "");
            // Rounding up with (Length + 1) / 2 makes room for odd input: "ABC" yields 2 bytes,
            // 0xAB and 0x0C.
            byte[] returnBytes = new byte[(hexString.Length + 1) / 2];
            for (int i = 0; i < returnBytes.Length; i++)
            {
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, Math.Min(2, hexString.Length - i * 2)), 16);
            }
            return returnBytes;
        }

        /// <summary>
        /// 前 length 个字节转为大写十六进制文本，无分隔："4C0A"
        /// </summary>
        public static string byteToHexStr(byte[] bytes, int length)
        {
            return byteToHexStr(bytes, length, "");
        }

        /// <summary>
        /// 前 length 个字节转为大写十六进制文本，字节之间插入 separator（末尾不加）："AA A5 07"
        /// </summary>
        public static string byteToHexStr(byte[] bytes, int length, string separator)
        {
            StringBuilder sb = new StringBuilder();
            // A length larger than the array throws IndexOutOfRangeException, and length 0 yields
            // an empty string.
            for (int i = 0; i < length; i++)
            {
                if (i > 0) sb.Append(separator);
                sb.Append(bytes[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 字符串每个字符的编码转为两位大写十六进制："AB12" → "41423132"
        /// </summary>
        public static string Get_StrTo16No(string str)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                // Each char is written as its UTF-16 code, so characters above 0xFF give more than
                // two digits, for example U+4E2D gives 4E2D.
                sb.Append(((int)c).ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// CRC-16/XMODEM（多项式 0x1021，初值 0，不反转，不异或）对前 length 个字节，
        /// 例如 4C 00 00 00 00 20 25 01 02 03 04 05 03 00 → 0x00FA
        /// </summary>
        public static int GetCRC16(byte[] bt, int length)
        {
            int crc = 0;
            for (int i = 0; i < length; i++)
            {
                // Each byte is XORed into the high 8 bits and then shifted out one bit at a time,
                // XORing in the polynomial whenever the top bit was set; the 0xFFFF mask keeps crc
                // within 16 bits.
                crc ^= bt[i] << 8;
                for (int j = 0; j < 8; j++)
                {
                    crc = (crc & 0x8000) != 0 ? ((crc << 1) ^ 0x1021) & 0xFFFF : (crc << 1) & 0xFFFF;
                }
            }
            return crc;
        }
    }
}
