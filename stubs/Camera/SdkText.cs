// Helper of the camera stand-ins (stubs/Camera): the fixed, NUL-padded text buffers of the vendor SDKs.
using System;
using System.Text;

namespace Stubs.Camera
{
    internal static class SdkText
    {
        /// <summary>文本按系统编码写入 size 字节的缓冲区，末尾至少留一个 0</summary>
        internal static byte[] Bytes(string s, int size)
        {
            byte[] r = new byte[size];
            byte[] b = Encoding.Default.GetBytes(s ?? "");
            Array.Copy(b, r, Math.Min(b.Length, size - 1));
            return r;
        }

        /// <summary>缓冲区中第一个 0 之前的文本</summary>
        internal static string Text(byte[] b)
        {
            if (b == null) return "";
            int n = Array.IndexOf(b, (byte)0);
            return Encoding.Default.GetString(b, 0, n < 0 ? b.Length : n);
        }
    }
}
