/*
 * Logging front end over the Util.LogFile base. Two methods build system-error and user-action
 * records stamped with local time and the host IP and hand them to business-layer Add methods. The
 * Write wrappers route plain text to named log4net loggers chosen by a CustomizeLogStr member.
 * ClearLogs deletes dated files in a folder once they are 30 days old.
 */
using System;
using System.IO;
using DormeVo.BLL;

namespace DormeVo.Commons
{
    public class LogFileCode : Util.LogFile
    {
        /// <summary>
        /// 写系统异常日志
        /// </summary>
        /// <param name="message"></param>
        /// <param name="PageID"></param>
        public static void Write_SystemErrorLogs(string message, int PageID)
        {
            Model.pb_systemerrorlogs model = new Model.pb_systemerrorlogs();
            pb_systemerrorlogs bll = new pb_systemerrorlogs();
            model.ActionDate = DateTime.Now;
            // Host.GetHostIP is called on every write; PageID goes into ModuleID here and into
            // ActionModeID in the user-action record.
            model.ActionIP = Host.GetHostIP();
            model.ErrorContent = message;
            model.ModuleID = PageID;
            bll.Add(model);
        }

        /// <summary>
        /// 写系统操作日志（信息）
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="messgae"></param>
        /// <param name="ActionType"></param>
        /// <param name="PageID"></param>
        public static void Write_UserActionLogs(int UserID, string messgae, Model.EnumActionType ActionType, int PageID)
        {
            DormeVo.BLL.pb_useractionlogs bll = new DormeVo.BLL.pb_useractionlogs();
            DormeVo.Model.pb_useractionlogs model = new DormeVo.Model.pb_useractionlogs();
            model.ActionDate = DateTime.Now;
            model.ActionContent = messgae;
            model.ActionIP = Host.GetHostIP();
            model.ActionType = ActionType;
            model.UserID = UserID;
            model.ActionModeID = PageID;
            // Remarks is set explicitly to an empty string rather than left unset.
            model.Remarks = string.Empty;
            bll.Add(model);
        }

        #region SFJ日志

        public static void WriteSfjLogMessage(string message)
        {
            // Each wrapper only picks the logger: the enum member's name, via ToString, is the
            // logger name passed to Log4netHelper.GetInstance.
            WriteCustomizeLogMessage(CustomizeLogStr.SFJ, message);
        }

        public static void WriteSfjErrorLogMessage(string message)
        {
            WriteCustomizeErrorLogMessage(CustomizeLogStr.SFJ, message);
        }
        #endregion

        #region SH日志
        public static void WriteSHLogMessage(string message)
        {
            WriteCustomizeLogMessage(CustomizeLogStr.SHDT, message);
        }

        public static void WriteSHCJQLogMessage(string message)
        {
            WriteCustomizeLogMessage(CustomizeLogStr.SHCJQ, message);
        }
        #endregion

        public static void WriteHzDataLogMessage(string message)
        {
            WriteCustomizeLogMessage(CustomizeLogStr.HzData, message);
        }

        public static void WriteHttpDataLogMessage(string message)
        {
            WriteCustomizeLogMessage(CustomizeLogStr.HttpData, message);
        }

        public static void ClearLogs(object baseDir)
        {
            DirectoryInfo di = baseDir as DirectoryInfo;
            // Anything that is not a DirectoryInfo, including null, ends the call with nothing
            // deleted; only files directly in the folder are examined, not subfolders.
            if (di == null) return;
            DateTime currentDate = DateTime.Now;
            foreach (FileInfo fi in di.GetFiles())
            {
                // Names shorter than 8 characters are skipped because Substring(0, 8) would throw
                // on them.
                if (fi.Name.Length < 8)
                {
                    continue;
                }
                DateTime date;
                // The first 8 characters are read as yyyyMMdd: the first Insert puts "/" after the
                // year, which shifts the text by one, so the second Insert at 7 lands after the
                // month, giving yyyy/MM/dd. Prefixes that do not parse under the current culture
                // are left alone.
                if (DateTime.TryParse(fi.Name.Substring(0, 8).Insert(4, "/").Insert(7, "/"), out date))
                {
                    // The parsed date carries a midnight time, so a file stamped day D is deleted
                    // from midnight of day D+30 onward; a File.Delete failure is not caught and
                    // stops the loop.
                    if (currentDate.CompareTo(date.AddDays(30)) >= 0)
                    {
                        File.Delete(fi.FullName);
                    }
                }
            }
        }
        /// <summary>
        /// 物联数据日志
        /// </summary>
        /// <param name="Message"></param>
        public static void WritePackageLogMessage(string Message)
        {
            WriteCustomizeLogMessage(CustomizeLogStr.Package, Message);
        }

        /// <summary>
        /// 潮州信息数据日志
        /// </summary>
        /// <param name="Message"></param>
        public static void WriteXBCarParkInfoLogMessage(string Message)
        {
            WriteCustomizeLogMessage(CustomizeLogStr.XBCarParkInfo, Message);
        }
        /// <summary>
        /// 潮州上传场库数据日志
        /// </summary>
        /// <param name="Message"></param>
        public static void WriteXBUpLoadImageLogMessage(string Message)
        {
            WriteCustomizeLogMessage(CustomizeLogStr.XBUpLoadImage, Message);
        }

        /// <summary>
        /// 写自定义日志信息
        /// </summary>
        /// <param name="customizeStr">自定义日志名称</param>
        /// <param name="Message"></param>
        public static void WriteCustomizeLogMessage(CustomizeLogStr customizeStr, string Message)
        {
            try
            {
                // Any exception from fetching the logger or writing is swallowed, so logging never
                // fails the caller and a lost message leaves no trace.
                Util.log4netUtil.Log4netHelper.GetInstance(customizeStr.ToString()).Info(Message);
            }
            catch { }
        }

        /// <summary>
        /// 写自定义错误日志信息
        /// </summary>
        /// <param name="customizeStr">自定义日志名称</param>
        /// <param name="errMessage"></param>
        public static void WriteCustomizeErrorLogMessage(CustomizeLogStr customizeStr, string errMessage)
        {
            try
            {
                Util.log4netUtil.Log4netHelper.GetInstance(customizeStr.ToString()).Error(errMessage);
            }
            catch { }
        }
    }
}
