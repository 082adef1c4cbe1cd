/*
 * Reads and writes INI-style key=value entries by loading the whole file as a list of lines.
 * FindSection locates a section's line range and FindKey locates a key's line within it; the code
 * then either reads that line or edits the list and rewrites the entire file. Both public methods
 * take the same static lock, so reads and writes within this process do not interleave.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Util
{
    /// <summary>
    /// INI 文件读写，托管实现，参数顺序同 Win32 的 GetPrivateProfileString / WritePrivateProfileString。
    /// 节名、键名不区分大小写。
    /// </summary>
    public class FileClass
    {
        private static readonly object lockObj = new object();

        /// <summary>
        /// 文件编码：Windows 上为系统 ANSI 代码页（Encoding.Default），同 Win32 API；
        /// 默认编码为 UTF-8 或纯 ASCII 时（Linux 上的 Mono）用不带 BOM 的 UTF-8，中文节名、键名才能保存。读取时有 BOM 按 BOM。
        /// </summary>
        private static readonly Encoding IniEncoding =
            Encoding.Default is UTF8Encoding || Encoding.Default.CodePage == 20127 ? new UTF8Encoding(false) : Encoding.Default;

        /// <summary>
        /// 读取 [section] 下 key 的值（去掉首尾空白）写入 retVal，最多 size − 1 个字符；
        /// 文件、节或键不存在时写入 def。返回写入的字符数。
        /// </summary>
        public static int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath)
        {
            // A null default becomes empty and the default is trimmed only at its end, so the
            // result is never null.
            string value = (def ?? "").TrimEnd();
            // Any failure while reading, such as an unreadable file, is swallowed, and the default
            // is returned.
            try
            {
                lock (lockObj)
                {
                    if (File.Exists(filePath))
                    {
                        List<string> lines = ReadLines(filePath);
                        int start, end;
                        if (FindSection(lines, section, out start, out end))
                        {
                            int index = FindKey(lines, start, end, key);
                            if (index >= 0)
                            {
                                string line = lines[index];
                                // Everything after the first '=' is the value, so a value may
                                // itself contain '=': for "Path = a=b " the result is "a=b".
                                value = line.Substring(line.IndexOf('=') + 1).Trim();
                            }
                        }
                    }
                }
            }
            catch { }
            // One slot is reserved as for a terminator: size 5 keeps at most 4 characters, while
            // size 0 or less keeps the whole value.
            if (size > 0 && value.Length > size - 1)
            {
                value = value.Substring(0, size - 1);
            }
            retVal.Clear();
            retVal.Append(value);
            return value.Length;
        }

        /// <summary>
        /// 写入 [section] 下 key=value：已有的键被改写，没有的节或键被添加，文件不存在时新建。
        /// 成功返回 true。
        /// </summary>
        public static bool WritePrivateProfileString(string section, string key, string value, string filePath)
        {
            try
            {
                lock (lockObj)
                {
                    // A missing file starts as an empty list with no sections, so the first write
                    // creates the file with one header and one key.
                    List<string> lines = File.Exists(filePath) ? ReadLines(filePath) : new List<string>();
                    string newLine = key + "=" + value;
                    int start, end;
                    if (!FindSection(lines, section, out start, out end))
                    {
                        lines.Add("[" + section + "]");
                        lines.Add(newLine);
                    }
                    else
                    {
                        int index = FindKey(lines, start, end, key);
                        if (index >= 0)
                        {
                            // Only the first matching key in the section is rewritten, and later
                            // duplicates stay. The new line drops any spacing that was around the
                            // '='.
                            lines[index] = newLine;
                        }
                        else
                        {
                            // 插在本节最后一个非空行之后
                            int insertAt = end;
                            while (insertAt > start + 1 && lines[insertAt - 1].Trim().Length == 0) insertAt--;
                            lines.Insert(insertAt, newLine);
                        }
                    }
                    // The whole file is rewritten in IniEncoding, even if it was read in another
                    // encoding because of a BOM.
                    File.WriteAllLines(filePath, lines, IniEncoding);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static List<string> ReadLines(string filePath)
        {
            List<string> lines = new List<string>();
            using (StreamReader reader = new StreamReader(filePath, IniEncoding, true))
            {
                string line;
                while ((line = reader.ReadLine()) != null) lines.Add(line);
            }
            return lines;
        }

        /// <summary>找节：start 为节头所在行，end 为下一节头所在行（或行数）</summary>
        private static bool FindSection(List<string> lines, string section, out int start, out int end)
        {
            start = -1;
            // end starts at the line count, so a section that runs to the end of the file covers
            // all remaining lines.
            end = lines.Count;
            for (int i = 0; i < lines.Count; i++)
            {
                string t = lines[i].Trim();
                if (t.StartsWith("[") && t.EndsWith("]"))
                {
                    // Once the target is found, the next header of any name closes its range; if a
                    // section name appears twice, only its first occurrence is used.
                    if (start >= 0)
                    {
                        end = i;
                        break;
                    }
                    if (string.Equals(t.Substring(1, t.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase))
                    {
                        start = i;
                    }
                }
            }
            return start >= 0;
        }

        private static int FindKey(List<string> lines, int start, int end, string key)
        {
            // Only lines strictly between the header and the next header are searched; a line
            // starting with '=' has eq 0 and is skipped.
            for (int i = start + 1; i < end; i++)
            {
                int eq = lines[i].IndexOf('=');
                if (eq > 0 && string.Equals(lines[i].Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
