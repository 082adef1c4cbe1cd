/*
 * Runs a daily cleanup of captured pictures and log files, each enabled separately by its own
 * system parameter record having IntParam equal to 1. Both cleanups use the same
 * ModelInfo.ClearPicturesAndLogDay value. Each cleanup has its own try block, so a failure in one
 * still lets the other run.
 */
using System;
using System.Threading;
using System.IO;
using DormeVo.BLL;
using DormeVo.Model;
using Util;
namespace DormeVo.Commons.CommonBusiness
{

    public class ClearPictureAndLogsClass
    {
        /// <summary>
        /// The timer is held in a field so it stays referenced after Start returns.
        /// </summary>
        System.Threading.Timer timerClear;

        public void Start()
        {

            TimerCallback timerDelegate = new TimerCallback((object o) =>
                {

                    try
                    {
                        pb_sysParam bll = new pb_sysParam();
                        try
                        {
                            // Record 33 enables picture cleanup, and record 34 enables log
                            // cleanup.
                            var modelPic = bll.GetModel(33);

                            if (modelPic != null && modelPic.IntParam == 1)
                            {

                                //清除图片
                                string picPath = Path.Combine(Util.TerminalInformation.PhotoPath, "Capture_Images");
                                ImageInfo.ClearPictures(picPath, ModelInfo.ClearPicturesAndLogDay);

                            }
                        }
                        catch (Exception ex)
                        {
                            Util.LogFile.WriteErrorLogMessage("清除图片失败：" + ex.ToString());
                        }
                        try
                        {
                            //清除日志
                            var modelLog = bll.GetModel(34);
                            if (modelLog != null && modelLog.IntParam == 1)
                            {

                                Util.LogFile.ClearLog(ModelInfo.ClearPicturesAndLogDay);

                            }
                        }
                        catch (Exception ex)
                        {
                            Util.LogFile.WriteErrorLogMessage("清除日志失败：" + ex.ToString());
                        }
                    }
                    catch { }
               
                  

                });

            // Only the hour is used, so minutes carry over. At 22:40 this gives 4 hours and a
            // first run at 02:40. At 01:15 it gives 25 hours and a first run at 02:15 the next
            // day.
            int hoursToFirstRun = 26 - System.DateTime.Now.Hour;

            timerClear = new Timer(timerDelegate);
            // After the first run, the callback repeats every 24 hours.
            timerClear.Change(TimeSpan.FromHours(hoursToFirstRun), TimeSpan.FromDays(1));

        }
    }
}
