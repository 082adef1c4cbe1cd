/*
 * Parses a CSV file into one string array per non-blank line, using a small per-character state
 * machine that tracks whether the scan is inside double quotes.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Util
{
    /// <summary>
    /// CSV 文件读取
    /// </summary>
    public class CSVUtil
    {
        /// <summary>
        /// 按行读取（Encoding.Default，即相机 SDK 写文件的编码；默认编码为纯 ASCII 时——未装该区域设置的 Mono——按 UTF-8；有 BOM 时按 BOM），每行按逗号拆成字段，跳过空行；
        /// 双引号括起的字段可含逗号，"" 表示一个引号。第一行（表头）也原样返回。
        /// </summary>
        public static List<string[]> ReadCSV(string filePath)
        {
            List<string[]> rows = new List<string[]>();
            using (StreamReader reader = new StreamReader(filePath, Encoding.Default.CodePage == 20127 ? Encoding.UTF8 : Encoding.Default, true))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Whitespace-only lines are dropped, so row indexes in the result do not match
                    // line numbers in the file.
                    if (line.Trim().Length == 0) continue;
                    List<string> fields = new List<string>();
                    StringBuilder field = new StringBuilder();
                    bool quoted = false;
                    for (int i = 0; i < line.Length; i++)
                    {
                        char c = line[i];
                        if (quoted)
                        {
                            // Inside quotes, a doubled quote appends one quote and skips the
                            // second by advancing i, while a lone quote ends quoting. Later
                            // characters still go into the same field, so a"b"c yields abc.
                            if (c != '"') field.Append(c);
                            else if (i + 1 < line.Length && line[i + 1] == '"') { field.Append('"'); i++; }
                            else quoted = false;
                        }
                        else if (c == '"') quoted = true;
                        else if (c == ',') { fields.Add(field.ToString()); field.Clear(); }
                        else field.Append(c);
                    }
                    // The last field has no trailing comma, so it is added after the loop; a line
                    // ending in a comma therefore yields a final empty field.
                    fields.Add(field.ToString());
                    rows.Add(fields.ToArray());
                }
            }
            return rows;
        }
    }
}
