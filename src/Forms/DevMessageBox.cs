using System;
using System.Windows.Forms;

namespace Commons.Forms
{
    /// <summary>
    /// 提示框：文本总是写入 Util.LogFile（Info 写运行日志，Error 写错误日志）；
    /// 只有 Environment.UserInteractive 为 true 时才弹出模态 MessageBox。
    /// Windows 服务为 false；Mono 下恒为 false，所以在 Mono（含 xvfb 下的测试）中从不弹框、不会阻塞。
    /// </summary>
    public static class DevMessageBox
    {
        public static void Info(string text)
        {
            Util.LogFile.WriteLogMessage(text);
            Show(text, "提示", MessageBoxIcon.Information);
        }

        public static void Error(string text)
        {
            Util.LogFile.WriteErrorLogMessage(text);
            Show(text, "错误", MessageBoxIcon.Error);
        }

        private static void Show(string text, string caption, MessageBoxIcon icon)
        {
            if (Environment.UserInteractive)
            {
                MessageBox.Show(text, caption, MessageBoxButtons.OK, icon);
            }
        }
    }
}
