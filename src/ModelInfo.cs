/*
 * Loads the program's runtime settings from configuration into public static fields that other
 * code reads as shared, process-wide values. Get_ConfigInfo reads one key per setting through
 * Util.Config.Get_ConfigValue and converts it. If the read or the conversion throws, it stores a
 * hard-coded fallback instead. Until Get_ConfigInfo runs, each field holds its initializer, and
 * several initializers differ from the fallbacks. ServiceIP is the only value that can also come
 * from the database: when it is empty, its getter looks up the running station record.
 */
using System;
using DormeVo.Model.ViewModel;
using DormeVo.BLL;
using DormeVo.Model;

namespace DormeVo.Commons
{
    /// <summary>
    /// Every member is static, so all callers in the process see the same values, and any later
    /// assignment replaces them for everyone.
    /// </summary>
    public class ModelInfo
    {
        /// <summary>
        /// 停车场编号
        /// </summary>
        public static string GStationNo = "001";
        /// <summary>
        /// 系统开启关闭
        /// </summary>
        public static bool GService = false;
        /// <summary>
        /// 系统运行日志开启
        /// </summary>
        public static bool GGenLinkLog = true;

        /// <summary>
        /// 远程管理密码
        /// </summary>
        public static string str_SystemPassword = "111111111111";

        /// <summary>
        /// 是否处理远程卡
        /// </summary>
        public static bool Process_RemoteCard = false;

        /// <summary>
        /// 到期提醒天数
        /// </summary>
        public static int Validity_Remind = 0;

        /// <summary>
        /// 允许远程卡修改车位
        /// </summary>
        public static bool RemoteCard_EditCw = false;

        /// <summary>
        /// 车位满语音播报
        /// </summary>
        public static bool Cwym_Voice = false;

        /// <summary>
        /// 语音播报车牌号
        /// </summary>
        public static bool IsPlayCarCodeVoice = false;
        /// <summary>
        /// Starts as false and is overwritten from key "HX_IsUploadRecord" in Get_ConfigInfo,
        /// keeping false if that key cannot be read or parsed.
        /// </summary>
        public static bool HX_IsUploadRecord = false;
        /// <summary>
        /// The initializer and the Get_ConfigInfo fallback are both 6500, so the port is 6500
        /// whether or not configuration loading has run or succeeded.
        /// </summary>
        public static int DeviceServicePort = 6500;
        public static bool Is_BigLed = false;
        public static bool Is_SHYD = false;

        /// <summary>
        /// Starts as false, but Get_ConfigInfo falls back to true when key
        /// "Is_ProcessHistoryRecords" fails to read or parse, so a broken setting enables history
        /// processing.
        /// </summary>
        public static bool Is_ProcessHistoryRecords = false;
        /// <summary>
        /// 上传间隔时间
        /// </summary>
        public static int UploadMobileIntervalTime;
        /// <summary>
        /// 上票箱记录时间  
        /// </summary>
        public static int TicketBoxRecordIntervalTime;
        /// <summary>
        /// 服务器相机处理频率
        /// </summary>
        public static int ServiceCameraPollTime = 0;
        /// <summary>
        /// Defaults to false before loading; Get_ConfigInfo sets true when its key fails.
        /// </summary>
        public static bool IsDeviceOnLineMessage;
        public static int CameraResultTimeInterval = 0;
        public static int ParametersDaty = 0;//当车辆未处理结束时能否上点击查看
        public static int parametersCount = 0;//超多少张图片将删除之前的
        /// <summary>
        /// Holds 0 until Get_ConfigInfo runs, which then loads it from "ServerIpIndex" with a
        /// fallback of 1.
        /// </summary>
        public static int ServerIpIndex;
        public static int DeleteInRecordDay = 0;
        /// <summary>
        /// These four intervals have initializers equal to their Get_ConfigInfo fallbacks, so a
        /// failed read leaves them unchanged.
        /// </summary>
        public static int CheckInterval = 1;
        public static int CheckCameraInterval = 3;
        public static int BlockingTime = 120;
        public static int CheckMobileKeepAliveInterval = 15;
        private static string _ServiceIP;
        /// <summary>
        /// Backed by _ServiceIP, and filled either from configuration by Get_ConfigInfo or lazily
        /// from the database by the getter.
        /// </summary>
        public static string ServiceIP
        {
            get 
            {
                // An empty value is treated the same as null, so while no address has been found,
                // every read repeats the database lookup.
                if (string.IsNullOrEmpty(_ServiceIP))
                {
                    try
                    {
                        DormeVo.BLL.pb_pstation bll = new DormeVo.BLL.pb_pstation();
                        // Only station rows matching the filter "StationRun=1" are considered, and
                        // the first returned row supplies the address.
                        var list = bll.GetModelList("StationRun=1");
                        _ServiceIP = list[0].IpAddress;
                    }
                    catch
                    {
                        // An empty result list makes list[0] throw, which lands here along with
                        // any database error. The field stays empty, so the next read tries again.
                        _ServiceIP = string.Empty;
                    }
                }
                return _ServiceIP; 
            }
            // Setting the property to an empty string does not disable the lookup; the next read
            // still queries the database.
            set { _ServiceIP = value; }
        }
        public static string initCmd;
        public static string ReadCardCmd;
        public static string OperationCmd;
        public static string Port;
        public static int rate;
        /// <summary>
        /// Holds 0 until Get_ConfigInfo runs; the fallback is 300 for the same-car timeout and 2000
        /// for the different-car time.
        /// </summary>
        public static int DoubleCamera_SameCarTimeOut;
        public static int DoubleCamera_DiffCarTime;
        /// <summary>
        /// AutoSnapShot and AutoSnapShotTime keep these initial values if their keys fail to read
        /// or parse.
        /// </summary>
        public static bool AutoSnapShot = false;
        public static int AutoSnapShotTime = 2000;
        public static string InCaremaIp = string.Empty; //入口相机ip
        public static string OutCaremaIp = string.Empty; //出口相机ip

        #region 换班
        /// <summary>
        /// Stored as raw text without parsing, so any configured string is accepted unchanged.
        /// </summary>
        public static string DutyTime = string.Empty;
        #endregion
        /// <summary>
        /// 小屏设置时间(秒)
        /// </summary>
        public static int CarCodeLedShowTime = 30;
        /// <summary>
        /// The initial value equals the Get_ConfigInfo fallback of 1.
        /// </summary>
        public static int JQRXMachineKeepAliveTimeInterval = 1;   //机器间握手时间
        public static int LongUserValidReminder;
        /// <summary>
        /// Holds 0 until Get_ConfigInfo runs, which falls back to 30 if the key fails.
        /// </summary>
        public static int ClearPicturesAndLogDay;   //自动删除图片及日志的天数
        /// <summary>
        /// Loaded with Convert.ToInt32, not int.Parse, so a null configuration value gives 0, not
        /// this 3000 fallback.
        /// </summary>
        public static int WaitNonSecretPayInterval = 3000; //非保密缴费时间
        public static string HX_ServerIP;
        public static int HX_Port;
        public static int HX_IntervalTime;
        public static string HX_CheckChar;
        /// <summary>
        /// Each setting sits in its own try/catch, so one bad key only resets that field to its
        /// fallback, and later settings still load. Call it before reading the fields, because
        /// until then they hold their initializers.
        /// </summary>
        public static void Get_ConfigInfo()
        {
            #region 生成运行日志  
            try
            {
                // bool.Parse accepts only "true" or "false", ignoring case and surrounding
                // whitespace; any other text or null throws, and the catch below turns it into
                // false.
                GGenLinkLog = bool.Parse(Util.Config.Get_ConfigValue("Write_Logs"));
            }
            catch (Exception)
            {
                GGenLinkLog = false;
            }
            #endregion

            #region 停车场编号
            try
            {
                // String settings are assigned as returned, without parsing, so an empty or null
                // value is kept. The fallback applies only when the lookup itself throws.
                GStationNo = Util.Config.Get_ConfigValue("PStationNo");
            }
            catch
            {
                GStationNo = "001";
            }
            #endregion
            #region 系统管理密码
            try
            {
                str_SystemPassword = Util.Config.Get_ConfigValue("SystemPassword");
            }
            catch
            {
                str_SystemPassword = "111111111111";
            }
            #endregion
            #region 到期提醒天数
            try
            {
                // The initializer is 0, but a failed read or parse here gives 7. For example, a
                // value of "abc" ends up as 7, not 0.
                Validity_Remind = int.Parse(Util.Config.Get_ConfigValue("Validity_Remind"));
            }
            catch
            {
                Validity_Remind = 7;
            }
            #endregion
            #region 是否处理远程卡
            try
            {
                Process_RemoteCard = bool.Parse(Util.Config.Get_ConfigValue("Process_RemoteCard"));
            }
            catch
            {
                Process_RemoteCard = false;
            }
            #endregion
            #region 允许远程卡修改车位
            try
            {
                RemoteCard_EditCw = bool.Parse(Util.Config.Get_ConfigValue("RemoteCard_EditCw"));
            }
            catch
            {
                // A failed read enables remote-card space editing, although the initializer is
                // false.
                RemoteCard_EditCw = true;
            }
            #endregion

            #region 车位满播报方式
            try
            {
                Cwym_Voice = bool.Parse(Util.Config.Get_ConfigValue("Cwym_Voice"));
            }
            catch
            {
                // Like RemoteCard_EditCw, a failed read turns this feature on, not off.
                Cwym_Voice = true;
            }
            #endregion

            #region HX上传数据
            try
            {
                HX_IsUploadRecord = bool.Parse(Util.Config.Get_ConfigValue("HX_IsUploadRecord"));
            }
            catch
            {
                HX_IsUploadRecord = false;
            }
            #endregion
            #region 服务端口
            try
            {
                DeviceServicePort = int.Parse(Util.Config.Get_ConfigValue("DeviceServicePort"));
            }
            catch
            {
                DeviceServicePort = 6500;
            }
            #endregion

            #region 是否大显示屏
            try
            {
                Is_BigLed = bool.Parse(Util.Config.Get_ConfigValue("Is_BigLed"));
            }
            catch
            {
                Is_BigLed = false;
            }
            #endregion

            #region 是否经济开发区项目
            try
            {
                Is_SHYD = bool.Parse(Util.Config.Get_ConfigValue("Is_SHYD"));
            }
            catch
            {
                Is_SHYD = false;
            }
            #endregion

            #region 是否处理历史出入记录
            try
            {
                Is_ProcessHistoryRecords = bool.Parse(Util.Config.Get_ConfigValue("Is_ProcessHistoryRecords"));
            }
            catch
            {
                Is_ProcessHistoryRecords = true;
            }
            #endregion

            #region 寻找数据的时间间隔
            try
            {
                CheckInterval = int.Parse(Util.Config.Get_ConfigValue("CheckInterval"));
            }
            catch
            {
                CheckInterval = 1;
            }
            #endregion

            #region 检查相机数据间隔
            try
            {
                CheckCameraInterval = int.Parse(Util.Config.Get_ConfigValue("CheckCameraInterval"));
            }
            catch
            {
                CheckCameraInterval = 3;
            }
            #endregion

            #region 阻塞时间
            try
            {
                BlockingTime = int.Parse(Util.Config.Get_ConfigValue("BlockingTime"));
            }
            catch
            {
                BlockingTime = 120;
            }
            #endregion

            #region  语音播报
            try
            {
                IsPlayCarCodeVoice = bool.Parse(Util.Config.Get_ConfigValue("IsPlayCarCodeVoice"));
            }
            catch
            {
                IsPlayCarCodeVoice = false;
            }
            #endregion
            #region 上传Mobile时间
            try
            {
                UploadMobileIntervalTime = int.Parse(Util.Config.Get_ConfigValue("UploadMobileIntervalTime"));
            }
            catch
            {
                // A missing or non-numeric value gives 1 here, while the field has no initializer
                // and stays 0 until this runs.
                UploadMobileIntervalTime = 1;
            }
            #endregion
            #region 上票箱记录时间
            try
            {
                TicketBoxRecordIntervalTime = int.Parse(Util.Config.Get_ConfigValue("TicketBoxRecordIntervalTime"));
            }
            catch
            {
                // Falls back to 5 when the key is missing or not a whole number.
                TicketBoxRecordIntervalTime = 5;
            }
            #endregion
            #region 服务器相机处理频率
            try
            {
                ServiceCameraPollTime = int.Parse(Util.Config.Get_ConfigValue("ServiceCameraPollTime"));
            }
            catch
            {
                ServiceCameraPollTime = 0;
            }
            #endregion
            #region 考核设备离线信息
            try
            {
                IsDeviceOnLineMessage = bool.Parse(Util.Config.Get_ConfigValue("IsDeviceOnLineMessage"));
            }
            catch
            {
                IsDeviceOnLineMessage = true;
            }
            #endregion
            #region 检查手机保持活动间断
            try
            {
                CheckMobileKeepAliveInterval = int.Parse(Util.Config.Get_ConfigValue("CheckMobileKeepAliveInterval"));
            }
            catch
            {
                CheckMobileKeepAliveInterval = 15;
            }
            #endregion
            #region 相机识别返回车牌最小时间间隔(秒)
            try
            {
                CameraResultTimeInterval = int.Parse(Util.Config.Get_ConfigValue("CameraResultTimeInterval"));
            }
            catch
            {
                CameraResultTimeInterval = 0;
            }
            #endregion
            #region 当车辆未处理结束时能否上点击查看(是1否0)
            try
            {
                ParametersDaty = int.Parse(Util.Config.Get_ConfigValue("ParametersDaty"));
            }
            catch
            {
                ParametersDaty = 0;
            }
            #endregion
            #region 超多少张图片将删除之前的
            try
            {
                // The configuration key is "ParametersCount" with a capital P, unlike the field
                // name.
                parametersCount = int.Parse(Util.Config.Get_ConfigValue("ParametersCount"));
            }
            catch
            {
                parametersCount = 0;
            }
            #endregion
            #region 
            try
            {
                ServerIpIndex = int.Parse(Util.Config.Get_ConfigValue("ServerIpIndex"));
            }
            catch
            {
                // The fallback of 1 differs from the field's implicit initial value of 0.
                ServerIpIndex = 1;
            }
            #endregion
            #region 删除入场记录天数
            try
            {
                DeleteInRecordDay = int.Parse(Util.Config.Get_ConfigValue("DeleteInRecordDay"));
            }
            catch
            {
                DeleteInRecordDay = 0;
            }
            #endregion
            #region 服务端IP
            try
            {
                try
                {
                    // This goes through the property setter. If the configured value is empty, the
                    // getter later falls back to the database lookup.
                    ServiceIP = Util.Config.Get_ConfigValue("ServiceIP");
                }
                catch
                {
                    // An empty string here means later reads of ServiceIP will query the station
                    // table.
                    ServiceIP = "";
                }
            }
            catch
            {
            }
            #endregion

            #region 双相机是否开启出入场记录超时(秒)
            try
            {

                // int.Parse also throws on values outside the Int32 range, so an overflowing
                // setting falls back to 300.
                DoubleCamera_SameCarTimeOut = int.Parse(Util.Config.Get_ConfigValue("DoubleCamera_SameCarTimeOut"));
            }
            catch
            {
                DoubleCamera_SameCarTimeOut = 300;
            }
            #endregion
            #region 双相机是否开启不同车辆抓拍间隔
            try
            {
                DoubleCamera_DiffCarTime = int.Parse(Util.Config.Get_ConfigValue("DoubleCamera_DiffCarTime"));
            }
            catch
            {
                // The fallback of 2000 equals the AutoSnapShotTime default.
                DoubleCamera_DiffCarTime = 2000;
            }
            #endregion
            #region 双相机是否开启自动抓拍
            try
            {
                AutoSnapShot = bool.Parse(Util.Config.Get_ConfigValue("AutoSnapShot"));
            }
            catch
            {
                AutoSnapShot = false;
            }
            #endregion
            #region 双相机是否开启自动抓拍时间
            try
            {
                AutoSnapShotTime = int.Parse(Util.Config.Get_ConfigValue("AutoSnapShotTime"));
            }
            catch
            {
                AutoSnapShotTime = 2000;
            }
            #endregion
            #region 双相机是否开启入口相机Ip
            try
            {
                InCaremaIp = Util.Config.Get_ConfigValue("InCaremaIp");
            }
            catch
            {
                // When the key cannot be read, a fixed address literal is used for the entry
                // camera, and the exit camera below gets its own literal.
                InCaremaIp = "192.168.10.198";
            }

            #endregion
            #region 双相机是否开启出口相机Ip
            try
            {
                OutCaremaIp = Util.Config.Get_ConfigValue("OutCaremaIp");
            }
            catch
            {
                OutCaremaIp = "192.168.10.123";
            }
            #endregion
            #region 换班
            try
            {
                DutyTime = Util.Config.Get_ConfigValue("DutyTime");
            }
            catch
            {
                // A failed read leaves the duty time empty.
                DutyTime = "";
            }
            #endregion
            #region 机器间握手时间
            try
            {
                JQRXMachineKeepAliveTimeInterval = int.Parse(Util.Config.Get_ConfigValue("JQRXMachineKeepAliveTimeInterval"));
            }
            catch
            {
                // Keeps the same value as the field initializer when the key fails.
                JQRXMachineKeepAliveTimeInterval = 1;
            }
            #endregion
            #region 自动删除图片及日志的天数
            try
            {
                ClearPicturesAndLogDay = int.Parse(Util.Config.Get_ConfigValue("ClearPicturesAndLogDay"));
            }
            catch
            {
                ClearPicturesAndLogDay = 30;
            }
            #endregion
            #region 
            try
            {
                // Convert.ToInt32 returns 0 for a null string but still throws on non-numeric
                // text, which is the case this catch covers.
                WaitNonSecretPayInterval = Convert.ToInt32(Util.Config.Get_ConfigValue("WaitNonSecretPayInterval"));
            }
            catch
            {
                WaitNonSecretPayInterval = 3000;
            }
            #endregion
        }
        /// <summary>
        /// Formats key as len hexadecimal-style byte pairs separated by single spaces, with Fde as
        /// a leading prefix. For example, key "1A2B", len 3, Fde "" becomes "001A2B" and then "00
        /// 1A 2B"; with Fde "F" it becomes "F01A2B" and then "F0 1A 2B".
        /// </summary>
        private static string GetCmd(string key, int len, string Fde = "")
        {
            string str = string.Empty;
            // Keeps only the first 2*len characters of an overlong key, so "ABCDEFGH" with len 3
            // becomes "ABCDEF".
            if (key.Length > 2 * len)
            {
                key = key.Substring(0, 2 * len);
            }
            // PadLeft needs a non-negative width, so Fde must not be longer than 2*len or this
            // line throws. Because Fde is added after truncation, the result can exceed 2*len
            // characters, and the loop then uses only the first 2*len.
            key = Fde + key.PadLeft(2 * len - Fde.Length, '0');

            // Each pass takes two characters starting at 2*i, so exactly len pairs are emitted.
            for (int i = 0; i < len; i++)
            {
                // A space goes before every pair except the first, so the result has no leading or
                // trailing space.
                if (!string.IsNullOrEmpty(str))
                {
                    str = str + " ";
                }
                str = str + key.Substring(2 * i, 2);
            }
            return str;
        }
    }
}
