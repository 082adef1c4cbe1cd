/*
 * Appends timestamped lines to one file per day in the program's log folder, with a separate
 * folder for errors. It also deletes dated files once they reach a given age. Writes and deletions
 * take one static lock, and every failure is caught and discarded.
 */
using System;
using System.IO;
using System.Text;

namespace Util
{
    /// <summary>
    /// 文本日志：程序目录\Log\yyyyMMdd.log，错误日志 程序目录\Log\Error\yyyyMMdd.log（UTF-8）。
    /// 文件名以日期开头，与 LogFileCode.ClearLogs 的命名一致。写日志从不抛异常。
    /// </summary>
    public class LogFile
    {
        private static readonly object lockObj = new object();

        /// <summary>运行日志目录：程序目录\Log</summary>
        public static string LogDir
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log"); }
        }

        private static string ErrorLogDir
        {
            get { return Path.Combine(LogDir, "Error"); }
        }

        public static void WriteLogMessage(string logMsg)
        {
            Write(LogDir, logMsg);
        }

        public static void WriteErrorLogMessage(string logMsg)
        {
            Write(ErrorLogDir, logMsg);
        }

        private static void Write(string dir, string logMsg)
        {
            try
            {
                // The time is read once, so the file name and the line's timestamp agree even
                // across midnight.
                DateTime now = DateTime.Now;
                lock (lockObj)
                {
                    // CreateDirectory does nothing when the folder exists, so calling it on every
                    // write recreates a folder deleted by hand.
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(Path.Combine(dir, now.ToString("yyyyMMdd") + ".log"),
                        now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "  " + logMsg + Environment.NewLine, Encoding.UTF8);
                }
            }
            catch { }
        }

        /// <summary>
        /// 删除日志目录及错误日志目录中名称以 yyyyMMdd 开头、且已满 days 天（从该日 0 点算起）的文件；
        /// 规则同 ImageInfo.ClearPictures，days = 0 时连当天的也删除
        /// </summary>
        public static void ClearLog(int days)
        {
            foreach (string dir in new[] { LogDir, ErrorLogDir })
            {
                // Each folder has its own try, so a failure in one folder still lets the other be
                // cleaned.
                try
                {
                    if (!Directory.Exists(dir)) continue;
                    DateTime now = DateTime.Now;
                    foreach (string file in Directory.GetFiles(dir))
                    {
                        string name = Path.GetFileName(file);
                        DateTime date;
                        // Files whose first 8 characters are not a date are kept. With days = 7, a
                        // file named for day D is deleted from midnight of D + 7 onward.
                        if (name.Length >= 8 && DateTime.TryParseExact(name.Substring(0, 8), "yyyyMMdd",
                            System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date)
                            && now >= date.AddDays(days))
                        {
                            lock (lockObj)
                            {
                                try { File.Delete(file); } catch { }
                            }
                        }
                    }
                }
                catch { }
            }
        }
    }
}
