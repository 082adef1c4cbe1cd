/*
 * Pairs plate-recognition results from a channel's two cameras so that one vehicle read by both is
 * handled once, then chooses which plate to trust. ProcessCameraResult takes one call per camera
 * result, on separate threads. The first trigger becomes main and blocks on a ManualResetEvent. A
 * trigger from the other camera within DiffCarTime becomes backup, sets the event and returns
 * false, and the waiting call returns true with the backup as result2. GetRightResult then picks
 * the plate and may swap an in-lot record's two plates. The ByImage methods keep their own trigger
 * state and event but share the timeout counter and timed-out camera id.
 */
using DormeVo.Commons.VideoRecognition;
using DormeVo.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Util;

namespace DormeVo.Commons
{
    /// <summary>
    /// One camera trigger: which camera fired, the plate it read, when, and, for a second trigger,
    /// the full result that is handed back to the waiting first caller.
    /// </summary>
    public class TriggerInfo
    {
        public int CameraId;
        public string CarCode;
        public DateTime Time;
        public CameraResult result;

        public TriggerInfo()
        {
            this.CameraId = 0;
            this.CarCode = "";
            // The time starts one hour back, so a fresh main trigger always counts as expired. The
            // first real trigger then opens a new pairing window, because DiffCarTime is at most
            // 4000 ms.
            this.Time = DateTime.Now.AddHours(-1);
        }
    }

    public class DoubleCamera
    {
        /// <summary>
        /// Data-access objects for the in-lot, record and in/out tables, channels, cameras and
        /// users. ChangeDoubleCameraModel uses the three record tables.
        /// </summary>
        BLL.tc_usercrdtm_in bllusercrdtm_in = new BLL.tc_usercrdtm_in();
        BLL.tc_usercrdtm bllusercrdtm = new BLL.tc_usercrdtm();
        BLL.tc_usercrdtm_inout bllusercrdtm_inout = new BLL.tc_usercrdtm_inout();
        BLL.tc_channel bllchannel = new BLL.tc_channel();
        BLL.tc_recognitioncamera bllrecognitioncamera = new BLL.tc_recognitioncamera();
        BLL.tc_userinfo bll_user = new BLL.tc_userinfo();

        /// <summary>
        /// 是否双相机
        /// </summary>
        public bool IsDoubleCamera = false;
        /// <summary>
        /// 相机进来触发间隔时间（ms)
        /// </summary>
        private int SameCarTimeOut;
        /// <summary>
        /// 测目识别进来时间间隔事件（ms)
        /// </summary>
        private int DiffCarTime;
        /// <summary>
        /// Both events start signalled. Each first trigger resets its own event before waiting on
        /// it, and the matching second trigger sets it.
        /// </summary>
        private ManualResetEvent manualResetEvent = new ManualResetEvent(true);
        private ManualResetEvent manualResetEventByImage = new ManualResetEvent(true);
        /// <summary>
        /// Main is the first trigger of the current pair. Backup is the other camera's trigger
        /// within DiffCarTime, or null while none has arrived. Only ProcessCameraResult reads and
        /// writes these two, inside lock(this). The ByImage pair below belongs to
        /// ProcessCameraResultByImage.
        /// </summary>
        TriggerInfo mainTriggerInfo;
        TriggerInfo backupTriggerInfo;

        TriggerInfo mainTriggerInfoByImage;
        TriggerInfo backupTriggerInfoByImage;
        /// <summary>
        /// 通道
        /// </summary>
        public tc_channel channel = null;
        /// <summary>
        /// 车场辅助通道
        /// </summary>
        public bool IsAuxiliaryChannel = false;
        /// <summary>
        /// Camera1 is loaded only when the channel has a positive CameraID. Camera2 is loaded only
        /// after camera1 is found.
        /// </summary>
        public tc_recognitioncamera modelCamera1 = null;
        public tc_recognitioncamera modelCamera2 = null;
        /// <summary>
        /// 记录所对应相机最后一次触发时间
        /// </summary>
        Dictionary<string, DateTime> dicLastCameraTrigger = new Dictionary<string, DateTime>();
        /// <summary>
        /// 超时Id,默认为0
        /// </summary>
        int TimeOutCameraId = 0;
        /// <summary>
        /// 超时次数
        /// </summary>
        int TimeOutNum;
        /// <summary>
        /// 车场信息
        /// </summary>
        tc_parkinglotinfo parkingLotInfo = null;

        /// <summary>
        /// SameCarTimeOut is clamped to 50..1500 ms and DiffCarTime to 1500..4000 ms before they
        /// are stored. For example, passing 3000 and 1000 stores 1500 and 1500.
        /// </summary>
        public DoubleCamera(int channelId, int SameCarTimeOut, int DiffCarTime = 2000)
        {
            SameCarTimeOut = GetLimitValue(SameCarTimeOut, 50, 1500);
            DiffCarTime = GetLimitValue(DiffCarTime, 1500, 4000);

            channel = bllchannel.GetModel(channelId);

            this.SameCarTimeOut = SameCarTimeOut;
            this.DiffCarTime = DiffCarTime;

            if (channel != null)
            {
                if (channel.CameraID > 0)
                {
                    modelCamera1 = bllrecognitioncamera.GetModel(channel.CameraID);
                    ValidationGateClass gate = new ValidationGateClass();
                    // Fills parkingLotInfo by reference as well as returning the auxiliary-channel
                    // flag.
                    IsAuxiliaryChannel = gate.IsAuxiliaryChannelInOrOut(channel.ParkingLotID, ref parkingLotInfo);
                }

                // An int? that has a value never formats to an empty string, so this condition
                // reduces to CameraID2.HasValue. Double-camera mode needs both camera records to
                // load.
                if (modelCamera1 != null && (channel.CameraID2.HasValue ? channel.CameraID2.ToString() != "" : false))
                {
                    modelCamera2 = bllrecognitioncamera.GetModel(channel.CameraID2.Value);
                    if (modelCamera2 != null) IsDoubleCamera = true;
                }
            }

            if (IsDoubleCamera)
            {
                // Keys are camera IPs. The last-trigger time starts an hour back, so the first
                // read from each camera passes the debounce check.
                dicLastCameraTrigger.Add(modelCamera1.CameraIP, DateTime.Now.AddHours(-1));
                dicLastCameraTrigger.Add(modelCamera2.CameraIP, DateTime.Now.AddHours(-1));
            }

            mainTriggerInfo =  new TriggerInfo();
            mainTriggerInfoByImage = new TriggerInfo();
            TimeOutNum = 0;
        }

        /// <summary>
        /// 处理双相机识别结果，返回是否需要通知闸机
        /// </summary>
        public bool ProcessCameraResult(ref CameraResult result,out CameraResult result2, List<tc_recognitioncamera> RecognitioncameraList)
        {
            bool Ok = false;
            result2 = null;

            try
            {
                // On a single-camera channel every result is handled on its own, with no pairing.
                if (!IsDoubleCamera) return true;

                string cameraip = result.cameraip;
                tc_recognitioncamera cameraModel = RecognitioncameraList.Find(b => b.CameraIP == cameraip);
                if (cameraModel == null) {
                    return false;
                }

                // After three pairing timeouts, TimeOutCameraId names the camera that failed to
                // pair. Results from the other camera then return true at once, unpaired. The
                // first result from the named camera clears the timeout state and is itself
                // dropped.
                if (TimeOutCameraId > 0)
                {
                    if (TimeOutCameraId == cameraModel.CameraID)
                    {
                        TimeOutNum = 0;
                        TimeOutCameraId = 0;
                        LogFile.WriteLogMessage(string.Format("^*-*^相机恢复正常：ip：{0},Id：{1}，第一次恢复不处理车牌，防止错乱", cameraModel.CameraIP, cameraModel.CameraID));
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }

                // This is a per-camera debounce. A repeat within SameCarTimeOut is dropped, and
                // its timestamp still refreshes, so a steady stream stays suppressed. With 500 ms,
                // reads at 0, 300 and 700 ms: 300 is dropped, and 700 is only 400 ms after 300, so
                // it is dropped too.
                if (dicLastCameraTrigger.ContainsKey(result.cameraip))
                {
                    if ((DateTime.Now - dicLastCameraTrigger[result.cameraip]).TotalMilliseconds < SameCarTimeOut)
                    {
                        dicLastCameraTrigger[result.cameraip] = DateTime.Now;

                        return false;
                    }
                    else {
                        dicLastCameraTrigger[result.cameraip] = DateTime.Now;
                    }
                }

                bool needReset = true;
                bool backup = false;
                // The lock only guards the main/backup decision. The wait below runs outside it,
                // so the other camera's call can enter and record the backup while this call is
                // blocked.
                lock (this)
                {
                    Thread.Sleep(5);
                    var nowTime = DateTime.Now;
                    LogFile.WriteLogMessage(string.Format("^*-*^开始处理双相机触发，本次触发相机Ip:{0},时间:{1},车牌:{2}",cameraModel.CameraIP, nowTime.ToString("yyyy-MM-dd HH:mm:ss:fff"),result.pateno));
                    // If the window since the last main trigger has passed, this trigger starts a
                    // new pair and discards any earlier backup.
                    if ((nowTime - mainTriggerInfo.Time).TotalMilliseconds > DiffCarTime)
                    {
                        needReset = true;
                        mainTriggerInfo.Time = nowTime;
                        mainTriggerInfo.CarCode = result.pateno;
                        mainTriggerInfo.CameraId = cameraModel.CameraID;
                        backupTriggerInfo = null;
                    }
                    else
                    {
                        // A pair is already complete, so a third trigger within the window starts
                        // a new pair instead of being matched.
                        if (backupTriggerInfo != null)
                        {
                            needReset = true;
                            mainTriggerInfo.Time = nowTime;
                            mainTriggerInfo.CarCode = result.pateno;
                            mainTriggerInfo.CameraId = cameraModel.CameraID;
                            backupTriggerInfo = null;
                        }
                        else
                        {
                            needReset = false;
                            // A second trigger from the same camera within the window is neither
                            // main nor backup. It returns false without setting the event.
                            if (cameraModel.CameraID != mainTriggerInfo.CameraId )
                            {
                                backup = true;
                                backupTriggerInfo = new TriggerInfo();
                                backupTriggerInfo.CarCode = result.pateno;
                                backupTriggerInfo.Time = nowTime;
                                backupTriggerInfo.CameraId = cameraModel.CameraID;
                                backupTriggerInfo.result = result;
                            }
                            else
                            {
                                backup = false;
                            }
                        }
                    }
                }
                
                if (needReset)
                {
                    // The event is reset before waiting so that the wait blocks until this pair's
                    // backup sets it, or until it times out.
                    manualResetEvent.Reset();
                    bool signal = false;

                    //没有检测到车牌的等待时间 ，检测到车牌的等待时间
                    signal = manualResetEvent.WaitOne(result.pateno != "无车牌" ? SameCarTimeOut : DiffCarTime);
                    // The first trigger always returns true here, whether or not a second trigger
                    // arrived. Only result2 differs.
                    Ok = true;
                    if (signal)
                    {
                        if (mainTriggerInfo != null && backupTriggerInfo != null)
                        {
                            LogFile.WriteLogMessage("^*-*^第一触发识别id：" + mainTriggerInfo.CameraId + ",识别结果：" + mainTriggerInfo.CarCode + "，等待到第二触发识别id：" + backupTriggerInfo.CameraId + ",识别结果：" + backupTriggerInfo.CarCode);
                            // Each successful pairing lowers the timeout count by one, never below
                            // zero.
                            TimeOutNum = TimeOutNum < 1 ? 0 : TimeOutNum - 1;
                        }
                        result2 = backupTriggerInfo.result;
                    }
                    else
                    {
                        // Only no-plate reads that wait in vain count toward the timeout. Three of
                        // them mark the other camera of the channel as timed out, and the check at
                        // the top of this method then uses that id.
                        if (result.pateno == "无车牌")
                        {
                            TimeOutNum++;
                            if (TimeOutNum >= 3)
                            {
                                if (channel.CameraID == cameraModel.CameraID)
                                {
                                    TimeOutCameraId = channel.CameraID2.HasValue ? channel.CameraID2.Value : 0;
                                }
                                else {
                                    if (channel.CameraID2 == cameraModel.CameraID && channel.CameraID2.HasValue)
                                    {
                                        TimeOutCameraId = channel.CameraID;
                                    }
                                }
                                LogFile.WriteLogMessage("^*-*^第一触发识别等待到第二触发超时超过3次，超时相机Id："+TimeOutCameraId);
                            }
                        }
                        if (mainTriggerInfo != null)
                            LogFile.WriteLogMessage("^*-*^第一触发识别id：" + mainTriggerInfo.CameraId + ",识别结果：" + mainTriggerInfo.CarCode + "，未等待到第二触发");
                    }
                }
                else
                {
                    // Second and ignored triggers return false, so only the waiting first trigger
                    // leads to a gate notification.
                    Ok = false;
                    if (backup)
                    {
                        // Setting the event releases the waiting first trigger, which then reads
                        // this backup's result as result2.
                        manualResetEvent.Set();
                        //处理第二触发，不需要做任何处理
                        if (backupTriggerInfo != null)
                            LogFile.WriteLogMessage("^*-*^第二触发识别id：" + backupTriggerInfo.CameraId + ",识别结果：" + backupTriggerInfo.CarCode);
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("^*-*^处理双相机返回结果异常！" + ex.ToString());
                Ok = false;
            }

            return Ok;
        }

        /// <summary>
        /// 获取正确的结果。信任vip车牌获取场内存在的车牌
        /// 信任非法车牌切换车牌
        /// </summary>
        public CameraResult GetRightResult(CameraResult result1, CameraResult result2)
        {
            // Starts from the first result. The chosen CameraResult object may get its
            // secondCarCode set, so the caller's object changes.
            CameraResult result = result1;
            try
            {
                bool NeedChangeModel = true;
                bool isFind = false;
                // Nothing changes when there is no second result, its plate is empty, or both
                // plates are the same.
                if (result2 != null && !string.IsNullOrEmpty(result2.pateno) && result1.pateno != result2.pateno)
                {
                    if (result1.pateno != "无车牌" && result2.pateno != "无车牌")
                    {
                        // A second plate belonging to a registered user or a department car is
                        // trusted, and the first plate is kept as secondCarCode.
                        if (bll_user.Get_UserInfo(result2.pateno)|| new BLL.tc_deptcarinfo().IsExist_CarCode(result2.pateno))
                        {
                            //信任第二触发车牌
                            result = result2;
                            result.secondCarCode = result1.pateno;
                        }
                        else
                        {
                            //判断是否是一对一
                            if (channel.InOrOut == 1 || IsAuxiliaryChannel)
                            {
                                ChangeDoubleCameraModel(result2.pateno,out isFind);
                                if (isFind)
                                {
                                    //信任第二触发车牌
                                    result = result2;
                                    result.secondCarCode = result1.pateno;
                                    NeedChangeModel = false;
                                }
                            }
                            else {
                                //出口处理
                                if (string.IsNullOrEmpty(result.secondCarCode))
                                {
                                    result.secondCarCode = result2.pateno;
                                  
                                }
                            }
                        }
                    }
                    else
                    {
                        if (result2.pateno != "无车牌"&&result1.pateno=="无车牌")
                        {
                            // When only the second camera read a plate, its result replaces the
                            // no-plate first read.
                            result = result2;
                        }
                    }
                }

                // On entry or auxiliary channels with a real plate, the chosen plate gets one more
                // in-lot lookup and possible swap, unless the trusted-second branch already ran
                // it.
                if (NeedChangeModel && (channel.InOrOut == 1 || IsAuxiliaryChannel)&& result.pateno != "无车牌") ChangeDoubleCameraModel(result.pateno,out isFind);
          
                LogFile.WriteLogMessage("^*-*^处理双相机完毕，车牌：" + result.pateno);
            }
            catch (Exception ex) {
                LogFile.WriteErrorLogMessage("^*-*^处理双相机异常！" + ex.ToString());
            }

            // If an exception is caught, the result as assigned so far is returned.
            return result;
        }

        /// <summary>
        /// 是否传入车牌在数据库内进行了切换
        /// </summary>
        /// <param name="isFind">返回传入车牌在数据库内</param>
        public bool ChangeDoubleCameraModel(string CarCode,out bool isFind)
        {
            // Returns true only when a swap took place. isFind reports whether the plate exists in
            // the in-lot table under either column.
            bool changed = false;
            isFind = false;
            tc_usercrdtm_in model = null;
            try
            {
                if (!string.IsNullOrEmpty(CarCode) && CarCode != "无车牌")
                {
                    // Single quotes are doubled because the plate is embedded in string filters
                    // passed to the data layer.
                    string safeCarCode = CarCode.Replace("'", "''");
                    DataSet ds = bllusercrdtm_in.GetList("CarCode='" + safeCarCode + "'");
                    // If the plate is already some in-lot row's CarCode, isFind is set and nothing
                    // changes. Otherwise the newest row (by Crdtm) that holds it as CarCode2 is
                    // searched for.
                    if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
                    {
                        List<tc_usercrdtm_in> models = bllusercrdtm_in.GetModelList("CarCode2='" + safeCarCode + "' order by Crdtm desc");
                        if (models != null && models.Count > 0)
                        {
                            isFind = true;

                            changed = true;
                            model = models[0];
                            // The row's two plates are swapped so the plate just read becomes the
                            // primary one. For example, a row with CarCode P1 and CarCode2 P2,
                            // read as P2, becomes CarCode P2 and CarCode2 P1.
                            var oldCarCode = model.CarCode;
                            var oldCarCode2 = model.CarCode2;
                            model.CarCode2 = oldCarCode;
                            model.CarCode = oldCarCode2;
                            bllusercrdtm_in.Update(model);

                            //同时切换usercrdtm表
                            bllusercrdtm.ChangeDoubleCarCodeByCarCode1(oldCarCode, model.Crdtm);
                            //同事切换inout表
                            bllusercrdtm_inout.ChangeDoubleCarCode(oldCarCode, oldCarCode2, model.Crdtm);
                        }

                    }
                    else
                    {
                        isFind = true;
                    }
                }
            }
            catch (Exception exs) {
                LogFile.WriteErrorLogMessage("双相机：是否传入车牌在数据库内进行了切换异常" + exs.ToString());
            }

            return changed;
        }

        /// <summary>
        /// Matches by camera IP. It returns false when camera1 was not loaded.
        /// </summary>
        public bool IsMainCameraByIp(string ip)
        {
            if (modelCamera1 != null && modelCamera1.CameraIP == ip)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches by camera IP. It returns false when camera2 was not loaded.
        /// </summary>
        public bool IsSecondCameraByIp(string ip)
        {
            if (modelCamera2 != null && modelCamera2.CameraIP == ip)
            {
                return true;
            }
            return false;
        }

        public bool HasCameraByIp(string ip)
        {
            return IsMainCameraByIp(ip) || IsSecondCameraByIp(ip);
        }

        /// <summary>
        /// Clamps a value into min..max. For example, with 50..1500, 3000 becomes 1500 and 20
        /// becomes 50.
        /// </summary>
        int GetLimitValue(int inputValue, int min, int max)
        {
            if (inputValue > max)
            {
                inputValue = max;
            }
            if (inputValue < min)
            {
                inputValue = min;
            }

            return inputValue;
        }
      
        /// <summary>
        /// The same pairing as ProcessCameraResult, with its own main/backup state and event, but
        /// with no debounce, no timed-out-camera check and no logging. It still updates the shared
        /// TimeOutNum and TimeOutCameraId. Exceptions are swallowed and it returns false.
        /// </summary>
        public bool ProcessCameraResultByImage(ref CameraResult result, out CameraResult result2, List<tc_recognitioncamera> RecognitioncameraList)
        {
            bool Ok = false;
            result2 = null;

            try
            {
                if (!IsDoubleCamera) return true;

                string cameraip = result.cameraip;
                tc_recognitioncamera cameraModel = RecognitioncameraList.Find(b => b.CameraIP == cameraip);
                if (cameraModel == null)
                {
                    return false;
                }

                bool needReset = true;
                bool backup = false;
                lock (this)
                {
                    Thread.Sleep(5);
                    var nowTime = DateTime.Now;
                    if ((nowTime - mainTriggerInfoByImage.Time).TotalMilliseconds > DiffCarTime)
                    {
                        needReset = true;
                        mainTriggerInfoByImage.Time = nowTime;
                        mainTriggerInfoByImage.CarCode = result.pateno;
                        mainTriggerInfoByImage.CameraId = cameraModel.CameraID;
                        backupTriggerInfoByImage = null;
                    }
                    else
                    {
                        if (backupTriggerInfoByImage != null)
                        {
                            needReset = true;
                            mainTriggerInfoByImage.Time = nowTime;
                            mainTriggerInfoByImage.CarCode = result.pateno;
                            mainTriggerInfoByImage.CameraId = cameraModel.CameraID;
                            backupTriggerInfoByImage = null;
                        }
                        else
                        {
                            needReset = false;
                            if (cameraModel.CameraID != mainTriggerInfoByImage.CameraId)
                            {
                                backup = true;
                                backupTriggerInfoByImage = new TriggerInfo();
                                backupTriggerInfoByImage.CarCode = result.pateno;
                                backupTriggerInfoByImage.Time = nowTime;
                                backupTriggerInfoByImage.CameraId = cameraModel.CameraID;
                                backupTriggerInfoByImage.result = result;
                            }
                            else
                            {
                                backup = false;
                            }
                        }
                    }

                }

                if (needReset)
                {
                    manualResetEventByImage.Reset();
                    bool signal = false;

                    //没有检测到车牌的等待时间 ，检测到车牌的等待时间
                    signal = manualResetEventByImage.WaitOne(result.pateno != "无车牌" ? SameCarTimeOut : DiffCarTime);
                    Ok = true;
                    if (signal)
                    {
                        if (mainTriggerInfoByImage != null && backupTriggerInfoByImage != null)
                        {
                            // This counter is shared with ProcessCameraResult, so pairings on
                            // either path lower the same count.
                            TimeOutNum = TimeOutNum < 1 ? 0 : TimeOutNum - 1;
                        }

                        result2 = backupTriggerInfoByImage.result;
                    }
                    else
                    {
                        if (result.pateno == "无车牌")
                        {
                            TimeOutNum++;
                            // A TimeOutCameraId set here is only checked at the start of
                            // ProcessCameraResult. This method does not check it.
                            if (TimeOutNum >= 3)
                            {
                                if (channel.CameraID == cameraModel.CameraID)
                                {
                                    TimeOutCameraId = channel.CameraID2.HasValue ? channel.CameraID2.Value : 0;
                                }
                                else
                                {
                                    if (channel.CameraID2 == cameraModel.CameraID && channel.CameraID2.HasValue)
                                    {
                                        TimeOutCameraId = channel.CameraID;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    Ok = false;
                    if (backup)
                    {
                        // Releases the first ByImage trigger waiting on manualResetEventByImage.
                        manualResetEventByImage.Set();
                    }
                }
            }
            catch (Exception)
            {
                Ok = false;
            }

            return Ok;
        }

        /// <summary>
        /// The same choice as GetRightResult, except that only registered users are trusted, the
        /// lookup never changes stored data, and no final lookup runs. Exceptions are swallowed,
        /// and the result as assigned so far is returned.
        /// </summary>
        public CameraResult GetRightResultByImage(CameraResult result1, CameraResult result2)
        {
            CameraResult result = result1;
            try
            {
                bool isFind = false;
                if (result2 != null && !string.IsNullOrEmpty(result2.pateno) && result1.pateno != result2.pateno)
                {
                    if (result1.pateno != "无车牌" && result2.pateno != "无车牌")
                    {
                        if (bll_user.Get_UserInfo(result2.pateno))
                        {
                            //信任第二触发车牌
                            result = result2;
                            result.secondCarCode = result1.pateno;
                        }
                        else
                        {
                            //判断是否是一对一
                            if (channel.InOrOut == 1 || IsAuxiliaryChannel)
                            {
                                ChangeDoubleCameraModelByImage(result2.pateno, out isFind);
                                if (isFind)
                                {
                                    //信任第二触发车牌
                                    result = result2;
                                    result.secondCarCode = result1.pateno;
                                }
                            }
                            else {
                                //出口处理
                                if (string.IsNullOrEmpty(result.secondCarCode))
                                {
                                    result.secondCarCode = result2.pateno;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (result2.pateno != "无车牌" && result1.pateno == "无车牌")
                        {
                            // When only the second read has a plate, the result is taken from the
                            // stored ByImage backup trigger and not from the result2 argument.
                            result = backupTriggerInfoByImage.result;
                        }
                    }
                }
            }
            catch (Exception) { }

            return result;
        }

        /// <summary>
        /// Runs the same two lookups as ChangeDoubleCameraModel but never writes. It returns true
        /// only when the plate was found as CarCode2. isFind is true when it was found in either
        /// column.
        /// </summary>
        public bool ChangeDoubleCameraModelByImage(string CarCode, out bool isFind)
        {
            bool matchedCarCode2 = false;
            isFind = false;
            try
            {
                if (!string.IsNullOrEmpty(CarCode) && CarCode != "无车牌")
                {
                    string safeCarCode = CarCode.Replace("'", "''");
                    DataSet ds = bllusercrdtm_in.GetList("CarCode='" + safeCarCode + "'");
                    if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
                    {
                        List<tc_usercrdtm_in> models = bllusercrdtm_in.GetModelList("CarCode2='" + safeCarCode + "' order by Crdtm desc");
                        if (models != null && models.Count > 0)
                        {
                            isFind = true;
                            matchedCarCode2 = true;
                        }
                    }
                    else
                    {
                        isFind = true;
                    }
                }
            }
            catch (Exception)
            {
            }

            return matchedCarCode2;
        }
    }
}
