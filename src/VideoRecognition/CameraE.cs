/*
 * Connects licence-plate cameras through the native CameraE_SDK and keeps them in a static table
 * keyed by camera ID. It turns the SDK's recognition and IO callbacks into CameraResult records,
 * drives the barrier gate and its GPIO emergency state, and manages the camera's white list.
 * Camera_Init must run first: it starts the SDK, registers the image callback and starts a
 * background thread that retries cameras queued in dic_notconnectcamera every 5 seconds.
 * ConnectCamera fills a CameraItem with address and login ID. The callbacks, gate methods and
 * white-list methods all find their camera through that entry, either by camera ID or by matching
 * loginid to the SDK handle.
 */
using DormeVo.BLL;
using DormeVo.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using Util;
using System.Collections.Concurrent;

namespace DormeVo.Commons.VideoRecognition
{
    /// <summary>
    /// All camera state lives in static fields, so every instance reads and writes the same camera
    /// table, reconnect queue and callback delegates.
    /// </summary>
    public class CameraE : AbstractCamera
    {
        /// <summary>
        /// Loads camera records by ID in ConnectCamera and by filter in NEWConnect_CameraAll.
        /// Reconnection goes back through ConnectCamera(string, int), so each retry uses the record
        /// as it is stored in the database at that moment.
        /// </summary>
        private static BLL.tc_recognitioncamera bll_camera = new BLL.tc_recognitioncamera();

        private static tc_opengaterecord bll_opengate = new tc_opengaterecord();

        private static BLL.tc_channel bll_channel = new BLL.tc_channel();


        /// <summary>
        /// Keeping the delegate in a static field keeps it reachable for as long as the class is
        /// loaded, so native code can keep calling it. The same instance is registered for each
        /// login in ConnectCamera_SDK.
        /// </summary>
        private static CameraE_SDK.FGetReportCBEx fGetReportCBEx = new CameraE_SDK.FGetReportCBEx(FGetReportCBEx);

        //识别结果回调函数
        static CameraE_SDK.FGetImageCB2 fGetImageCB2;//CameraSDK
 
        /// <summary>
        /// Null until the first ConnectCamera or Initialization call, which is why most readers
        /// test it for null first. The callbacks locate an entry by comparing its loginid with the
        /// SDK handle, and a loginid of -1 marks an entry with no live session.
        /// </summary>
        public static Dictionary<string, CameraItem> CameraList;//CameraSDK
        /// <summary>
        /// Holds cameras that failed to connect in service mode (IsExeOrService 2). Entries are
        /// added in ConnectCamera and removed by AutoReconnectCamera only after a successful retry;
        /// both steps lock this object.
        /// </summary>
        public static ConcurrentDictionary<string, CameraItem> dic_notconnectcamera = new ConcurrentDictionary<string, CameraItem>();
        /// <summary>
        /// A single ImageInfo shared by every save thread that FGetImageCB2 starts; each thread
        /// gets its own CameraResult as its argument.
        /// </summary>
        public static ImageInfo imgInfo = new ImageInfo();

        #region 相机连接,异常重连
        /// <summary>
        /// 相机SDK初始化回调
        /// </summary>
        public void Camera_Init()
        {
            // Net_Init has to come before Net_RegImageRecv2, and the delegate is stored in the
            // static field before it is registered so that it stays reachable.
            CameraE_SDK.Net_Init();
            fGetImageCB2 = new CameraE_SDK.FGetImageCB2(FGetImageCB2);
            CameraE_SDK.Net_RegImageRecv2(fGetImageCB2);
            // The argument 5 reaches WhileRealLoadPicture as the poll interval in seconds, so
            // queued cameras are retried about every 5 seconds for the life of the process.
            Thread threadRealLoad = new Thread(WhileRealLoadPicture);
            threadRealLoad.IsBackground = true;
            threadRealLoad.Start(5);
        }
        /// <summary>
        /// 相机SDK初始化回调 断开
        /// </summary>
        public void Camera_UnInit()
        {
            CameraE_SDK.Net_UNinit();
        }
        /// <summary>
        /// 连接相机
        /// </summary>
        /// <param name="CameraID"></param>
        /// <param name="IsExeOrService"></param>
        /// <returns></returns>
        public bool ConnectCamera(string CameraID, int IsExeOrService)
        {
            // CameraID must parse as an int; a non-numeric ID throws, is logged and yields false.
            // A missing database record also yields false, and it is not queued for reconnection
            // because no address is known.
            bool bResult = false;
            try
            {
                Model.tc_recognitioncamera Mc_recognitioncamera = bll_camera.GetModel(int.Parse(CameraID));
                if (Mc_recognitioncamera != null)
                {
                    bResult = ConnectCamera(CameraID,
                                            IsExeOrService,
                                            Mc_recognitioncamera.CameraType,
                                            Mc_recognitioncamera.CameraIP,
                                            Mc_recognitioncamera.CameraPort,
                                            Mc_recognitioncamera.CameraUserName,
                                            Mc_recognitioncamera.CameraUserPwd);
                }
                else
                {
                    LogFile.WriteLogMessage("没有找到识别相机信息");
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                LogFile.WriteErrorLogMessage("连接相机140E,异常,CameraID:" + CameraID + ";" + ex.ToString());
            }
            return bResult;
        }
        public bool ConnectCamera(string CameraID, int IsExeOrService, int cameraType, string str_ip, int port, string userName, string password)
        {
            bool bResult = false;
            try
            {
                // Creates the table lazily, in the same way as Initialization, so that this
                // overload also works when it is called before any other setup.
                if (CameraList == null) CameraList = new Dictionary<string, CameraItem>();
                if (!CameraList.ContainsKey(CameraID))
                {
                    Initialization(CameraID);
                }
                // Tearing down a live session first means that calling this again for a connected
                // camera does not leave its earlier login open in the SDK.
                if (CameraList[CameraID].connect)
                {
                    Disconnect(CameraID);
                }
                // Address and credentials are stored before the SDK attempt, so a camera that
                // fails still carries its details when it is placed in the reconnect queue.
                CameraList[CameraID].ip = str_ip;
                CameraList[CameraID].port = port.ToString();
                CameraList[CameraID].name = userName;
                CameraList[CameraID].password = password;
                CameraList[CameraID].carmeraType = cameraType;
                CameraList[CameraID].IsExeOrService = IsExeOrService;
                int loginID = ConnectCamera_SDK(str_ip, port);
                if (loginID < 0)
                {
                    // Only mode 2 queues a failure for retry. AutoReconnectCamera retries with
                    // mode 1, so a failed retry does not queue the camera again. It stays queued
                    // because removal happens only after a success.
                    bResult = false;
                    //重连机制
                    if (IsExeOrService == 2 && !dic_notconnectcamera.ContainsKey(CameraID))
                    {
                        CameraItem cameraItem = CameraList[CameraID];
                        lock(dic_notconnectcamera)
                        {
                            dic_notconnectcamera[CameraID] = cameraItem;
                        }
                    }
                }
                else
                {
                    // loginid and connect are set only on success. After a failure they keep
                    // whatever Disconnect or the initial entry left in them.
                    CameraList[CameraID].loginid = loginID;
                    CameraList[CameraID].connect = true;
                    bResult = true;
                    LogFile.WriteLogMessage("连接相机RV140E:" + str_ip + "成功");
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                LogFile.WriteErrorLogMessage("连接相机140E,异常,CameraID:" + CameraID + ";" + ex.ToString());
            }
            return bResult;
        }
        /// <summary>
        /// 连接相机 SDK方法
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public int ConnectCamera_SDK(string ip, int port)
        {
            // -1 is the failure value; callers test for it with < 0.
            int loginID = -1;
            try
            {
                loginID = CameraE_SDK.Net_AddCamera(ip);
                if (loginID >= 0)
                {
                    // A nonzero result means the connection failed. Disconnect(int) then releases
                    // the handle that Net_AddCamera created, and -1 is returned.
                    int ret = CameraE_SDK.Net_ConnCamera(loginID, (ushort)port, 3);
                    if (0 != ret)
                    {
                        Disconnect(loginID);
                        loginID = -1;
                    }
                    else
                    {
                        // The report callback is registered per login and only after a successful
                        // connection, so gate IO reports reach FGetReportCBEx only from connected
                        // cameras.
                        CameraE_SDK.Net_RegReportMessEx(loginID, fGetReportCBEx, IntPtr.Zero);
                    }
                }
            }
            catch (Exception ex)
            {
                loginID = -1;
                LogFile.WriteErrorLogMessage("连接相机SDK,异常" + ex.ToString());
            }
            return loginID;
        }
        /// <summary>
        /// 连接全部相机
        /// </summary>
        /// <returns></returns>
        public bool NEWConnect_CameraAll()
        {
            bool Result = false;
            // Connects every record matching this filter in mode 1, so failures here are not
            // queued for reconnection. The result is true whenever at least one record matched,
            // whatever the individual connections returned.
            List<Model.tc_recognitioncamera> Mc_recognitioncameras = bll_camera.GetModelList("CameraType=0 and CameraBrandType=3");
            if (Mc_recognitioncameras != null && Mc_recognitioncameras.Count > 0)
            {
                foreach (Model.tc_recognitioncamera mc_RecognitionCamera in Mc_recognitioncameras)
                {
                    ConnectCamera(mc_RecognitionCamera.CameraID.ToString(), 1);
                }
                Result = true;
            }
            return Result;
        }
        /// <summary>
        /// Safe to call repeatedly: an existing entry is left untouched, and a new entry carries
        /// only its ID and the init flag until ConnectCamera fills it.
        /// </summary>
        public void Initialization(String CameraID)
        {
            if (CameraList == null)
            {
                CameraList = new Dictionary<string, CameraItem>();
            }
            if (!CameraList.ContainsKey(CameraID))
            {
                CameraItem item = new CameraItem();
                item.init = true;
                item.carmeraId = CameraID;

                CameraList[CameraID] = item;
            }
        }
        /// <summary>
        /// Stops video, disconnects and then removes the camera from the SDK, in that order; a
        /// handle of -1 is ignored. SDK exceptions are logged and not rethrown.
        /// </summary>
        public void Disconnect(int LoginID)
        {
            try
            {
                if (-1 != LoginID)
                {
                    CameraE_SDK.Net_StopVideo(LoginID);
                    CameraE_SDK.Net_DisConnCamera(LoginID);
                    CameraE_SDK.Net_DelCamera(LoginID);
                    LoginID = -1;
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("关闭相机连接失败" + ex.ToString());
            }
        }
        /// <summary>
        /// 根据相机类型关闭连接
        /// </summary>
        public void Disconnect(String CameraID)
        {
            // After the SDK teardown it resets loginid to -1 and clears the connect and preview
            // flags that IsConnect, RemoteOpenGate and the other gate methods read.
            if (CameraList != null && CameraList[CameraID].loginid != -1)
            {
                Disconnect(CameraList[CameraID].loginid);
                CameraList[CameraID].loginid = -1;
                CameraList[CameraID].connect = false;
                CameraList[CameraID].preview = false;
            }
        }
        /// <summary>
        /// 删除所有相机连接状态
        /// </summary>
        /// <returns></returns>
        public bool DisconnectAll()
        {
            try
            {
                if (CameraList != null && CameraList.Count > 0)
                {
                    // Copies the keys first, so the loop does not enumerate CameraList directly
                    // while it works; the ContainsKey test skips any key that has gone away in the
                    // meantime. Entries stay in the table and only their sessions are closed.
                    List<string> keys = new List<string>();
                    foreach (string key in CameraList.Keys)
                    {
                        keys.Add(key);
                    }
                    for (int i = 0; i < keys.Count; i++)
                    {
                        if (!CameraList.ContainsKey(keys[i])) continue;
                        Disconnect(keys[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("RV140E删除所有连接状态，" + ex.ToString());
                // false is returned only when an exception escapes. Failures inside
                // Disconnect(int) are logged there and still end in true.
                return false;
            }
            return true;
        }
        #endregion

        #region 视频预览
        /// <summary>
        /// 开启预览
        /// </summary>
        /// <param name="LoginID"></param>
        /// <param name="ControlHandel"></param>
        /// <returns></returns>
        public bool Open_VideoPreview(int LoginID, IntPtr ControlHandel)
        {
            try
            {
                // Success only when Net_StartVideo returns 0; any exception is also reported as
                // false.
                int iRet = CameraE_SDK.Net_StartVideo(LoginID, 0, ControlHandel);
                if (iRet != 0)
                {
                    return false;
                }
                else
                {
                    return true;
                    
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 根据ID开启视频
        /// </summary>
        /// <param name="CameraID"></param>
        /// <param name="ControlHandel"></param>
        /// <returns></returns>
        public bool Open_VideoPreview(string CameraID, IntPtr ControlHandel)
        {
            try
            {
                // A null CameraList or an unknown CameraID throws and is caught, giving false.
                // preview and frmHandle are recorded only when the SDK call succeeds.
                if (CameraList.Count == 0) return false;

                if (Open_VideoPreview(CameraList[CameraID].loginid, ControlHandel))
                {
                    CameraList[CameraID].preview = true;
                    CameraList[CameraID].frmHandle = ControlHandel;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 关闭视频预览
        /// </summary>
        /// <param name="LoginID"></param>
        public void Close_VideoPreview(int LoginID)
        {
            try
            {
                CameraE_SDK.Net_StopVideo(LoginID);
            }
            catch (Exception ex)
            {

                LogFile.WriteErrorLogMessage("关闭视频预览,异常" + ex.ToString());
            }
        }
        public void Close_VideoPreview(string CameraID)
        {
            try
            {
                // Unknown IDs are ignored silently. The preview flag on the entry is left as it
                // is.
                if (CameraList != null && CameraList.ContainsKey(CameraID))
                {
                    Close_VideoPreview(CameraList[CameraID].loginid);
                }
            }
            catch (Exception ex)
            {

                LogFile.WriteErrorLogMessage("根据相机ID关闭视频预览,异常" + ex.ToString());
            }
        }
        #endregion

        #region 独共用方法

        public override bool IsConnect(string CameraID)
        {
            bool Result = false;
            try
            {
                // Returns the stored flag set by ConnectCamera and cleared by Disconnect; nothing
                // here asks the camera for its current state.
                if (CameraList != null && CameraList.ContainsKey(CameraID))
                {
                    Result = CameraList[CameraID].connect;
                }
            }
            catch
            {
                Result = false;
            }
            return Result;
        }

        #endregion

        #region 事件通知
        /// <summary>
        /// 识别回调函数
        /// </summary>
        /// <param name="tHandle"></param>
        /// <param name="uiImageId"></param>
        /// <param name="tImageInfo"></param>
        /// <param name="tPicInfo"></param>
        /// <returns></returns>
        private int FGetImageCB2(int tHandle, uint uiImageId, ref CameraE_SDK.T_ImageUserInfo2 tImageInfo, ref CameraE_SDK.T_PicInfo tPicInfo)
        {
            // Recognition callback shared by every login: the entry whose loginid equals tHandle
            // supplies the camera ID and IP. The result goes out through OnTransferFinishedThread,
            // and the panorama JPEG is saved on a separate thread.
            try
            {
                if (CameraList != null && CameraList.Count > 0)
                {
                    // Works on a snapshot of the keys, so it does not enumerate CameraList
                    // directly while the table may change; keys that vanish are skipped.
                    List<string> keys = new List<string>();
                    foreach (string key in CameraList.Keys)
                    {
                        keys.Add(key);
                    }
                    for (int i = 0; i < keys.Count; i++)
                    {
                        if (!CameraList.ContainsKey(keys[i])) continue;
                        CameraItem camItem = CameraList[keys[i]];
                        if (camItem.loginid == tHandle)
                        {
                            string plateColor = "蓝色";
                            string carColor = "", carBrand = "";
                            int carType = 0;
                            string reliability = "1.0000";
                            string carCode = string.Empty;
                            DateTime nowTime = DateTime.Now;
                            // A result is built only when ucViolateCode is 0. Any other value
                            // reaches the break below and emits nothing for this image.
                            if (0 == tImageInfo.ucViolateCode)
                            {
                                // The plate is decoded with the system default code page and
                                // stripped of NUL padding. Empty text and the camera's two "no
                                // plate" strings are all turned into the single value 无车牌, which
                                // then also names the image folder.
                                carCode = Encoding.Default.GetString(tImageInfo.szLprResult).Replace("\0", "");
                                if (string.IsNullOrEmpty(carCode) || carCode.Equals("未识别") || carCode.Equals("无牌车"))
                                {
                                    carCode = "无车牌";
                                }
                                // With IsShieldingChineseChar on, a leading Chinese character
                                // followed by an uppercase letter is dropped; for example 京A12345
                                // becomes A12345. Plates that do not match the pattern, such as
                                // 无车牌, pass through unchanged.
                                if (ConfigInfo.IsShieldingChineseChar)
                                {
                                    if (Regex.IsMatch(carCode, "^[一-龥]{1}[A-Z]{1}"))
                                    {
                                        carCode = carCode.Substring(1, carCode.Length - 1);
                                    }
                                }
                                carBrand = Encoding.Default.GetString(tImageInfo.strVehicleBrand).Replace("\0", "");
                                // The score is read as a percentage and written with two decimals;
                                // for example ucScore 87 gives "0.87". The default "1.0000" is
                                // kept only on paths that never reach this line.
                                reliability = (tImageInfo.ucScore * 1.0 / 100).ToString("f2");//可信度
                                // The size codes are mapped onto the reverse scale: small 1→3,
                                // medium 2→2, large 3→1. The codes 0, 4 and 5 give 0, and any
                                // other value leaves carType at its initial 0.
                                switch (tImageInfo.ucVehicleSize)
                                {
                                    case 0:  //0 未知
                                    case 4: //4 特型
                                    case 5: //5 格式错误
                                         carType = 0;  
                                        break;
                                    case 1:  //1 小车
                                        carType = 3; 
                                        break;
                                    case 2:  //2 中车
                                        carType = 2;  
                                        break;
                                    case 3:  //3 大车
                                        carType = 1; 
                                        break;
                                }

                                // The colour and brand names come from the numeric codes through
                                // GetColor and GetCarBrand; codes those tables do not list become
                                // 未知.
                                plateColor = GetColor(tImageInfo.ucPlateColor);
                                carColor = GetColor(tImageInfo.ucVehicleColor);
                                carBrand = GetCarBrand(tImageInfo.ucVehicleBrand);
                               
                                // The file name is the plate, an underscore and a 17-digit
                                // timestamp down to milliseconds; for example A12345 gives A12345_
                                // followed by the digits and .jpg. Two reads in the same
                                // millisecond for the same plate produce the same name.
                                string imageName = carCode + "_" + nowTime.ToString("yyyyMMddHHmmssfff") + ".jpg";
                                // A relative folder made from the capture day and the plate, with
                                // backslash separators; imagePath joins it with imageName.
                                String filepath = "\\Capture_Images\\" + nowTime.ToString("yyyyMMdd") + "\\" + carCode + "\\";

                                CameraResult CR = new CameraResult();

                                CR.cameraID = camItem.carmeraId;
                                CR.cameraip = camItem.ip;
                                // Every result from this camera type is reported on channel 1, and
                                // brand letter 'E' tags the source for consumers.
                                CR.channelid = 1;
                                CR.pateno = carCode;
                                CR.FilePath = filepath;
                                CR.imagePath = filepath + imageName;
                                CR.imgName = imageName;
                                CR.EventDt = nowTime;
                                CR.CameraBrand = 'E';
                                //可信度
                                CR.Reliability = reliability;
                                CR.Plate_Color = plateColor;
                                CR.CarColor = carColor;
                                CR.CarBrand = carBrand;
                                CR.CarType = carType;
                                OnTransferFinishedThread(CR);
                                LogFile.WriteLogMessage("[RV140E]ip地址：" + camItem.ip + "，识别车牌：" + carCode);
                                // Only a non-null buffer with a nonzero length is copied.
                                // Marshal.Copy gives the save thread its own managed bytes, so it
                                // does not need the native pointer after the callback returns.
                                if (tPicInfo.ptPanoramaPicBuff != IntPtr.Zero && tPicInfo.uiPanoramaPicLen != 0)
                                {
                                    byte[] bs_img = new byte[tPicInfo.uiPanoramaPicLen];
                                    Marshal.Copy(tPicInfo.ptPanoramaPicBuff, bs_img, 0, (int)tPicInfo.uiPanoramaPicLen);
                                    CameraImageResult cameraImageResult = new CameraImageResult();
                                    cameraImageResult.cameraIp = camItem.ip;
                                    cameraImageResult.carCode = carCode;
                                    cameraImageResult.bs_img = bs_img;
                                    cameraImageResult.FilePath = filepath;
                                    cameraImageResult.imageName = imageName;
                                    CR.cameraImageResult = cameraImageResult;
                                    // Each image starts a new background thread running
                                    // imgInfo.Save_Image with the whole CameraResult, so the
                                    // callback returns without waiting for disk I/O.
                                    Thread saveSmallImgThread = new Thread(imgInfo.Save_Image);
                                    saveSmallImgThread.IsBackground = true;
                                    saveSmallImgThread.Start(CR);
                                   
                                }
                                // Stops at the first matching login, so each image is reported
                                // once.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("通道相机触发识别错误，" + ex.ToString());
            }
            // Returns 0 in every case, including after a logged exception.
            return 0;
        }
        /// <summary>
        /// 道闸回调函数
        /// </summary>
        /// <param name="tHandle"></param>
        /// <param name="ucType"></param>
        /// <param name="ptMessage"></param>
        /// <param name="pUserData"></param>
        /// <returns></returns>
        private static int FGetReportCBEx(int tHandle, byte ucType, IntPtr ptMessage, IntPtr pUserData)
        {

            try
            {
                // Only report type 7 with IO index 1 is acted on; all other reports are ignored.
                if (7 == ucType)//控制端
                {
                    // Copies the native message into a managed T_IOStateRsp before it is read.
                    CameraE_SDK.T_IOStateRsp tRsp = (CameraE_SDK.T_IOStateRsp)Marshal.PtrToStructure(ptMessage, typeof(CameraE_SDK.T_IOStateRsp));
                    if (1 == tRsp.ucIndex)
                    {
                        if (CameraList != null && CameraList.Count > 0)
                        {
                            List<string> keys = new List<string>();
                            foreach (string key in CameraList.Keys)
                            {
                                keys.Add(key);
                            }
                            for (int i = 0; i < keys.Count; i++)
                            {
                                if (!CameraList.ContainsKey(keys[i])) continue;
                                CameraItem camItem = CameraList[keys[i]];
                                if (camItem.loginid == tHandle)
                                {
                                    // A bare result with only camera ID, IP and brand 'E' is
                                    // handed to OnHandControlFinishedThread for the camera whose
                                    // login matches tHandle.
                                    CameraResult cameraResult = new CameraResult();
                                    cameraResult.cameraID = camItem.carmeraId;
                                    cameraResult.cameraip = camItem.ip;
                                    cameraResult.CameraBrand = 'E';
                                    OnHandControlFinishedThread(cameraResult);                                    
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                
            }
            // Exceptions are swallowed without logging, and 0 is always returned to the SDK.
            return 0;
        }
        #endregion

        #region 道闸控制
        /// <summary>
        /// 操作道闸	
        /// </summary>
        /// <param name="loginID">登录ID</param>
        /// <param name="status">道闸状态(1开闸/2关闸)</param>
        /// <returns></returns>
        public int OperateGate(int loginID, int status)
        {
            // Returns the raw SDK result, or -1 on an exception. Callers treat 0 as success;
            // status 1 opens and 2 closes, following the parameter docs.
            int result = -1;
            try
            {
                CameraE_SDK.T_ControlGate param = new CameraE_SDK.T_ControlGate();
                param.ucState = (byte)status;
                // The structure expects a three-byte reserved array, so one is supplied and left
                // zeroed.
                byte[] keep = new byte[3];
                param.ucReserved = keep;
                result = CameraE_SDK.Net_GateSetup(loginID, ref param);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("RV140E操作道闸，异常" + ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// 远程开关闸（普通识别开闸/远程开关闸/普通关闸）
        /// </summary>
        /// <param name="OpenType"></param>
        /// <param name="ChannelID"></param>
        /// <param name="ImagePath"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public override int RemoteOpenGate(string CameraID, OpenGateType OpenType, int ChannelID, string ImagePath, int UserID)
        {
            // Returns 0 on success and 1 on failure, or the GateType from CheckGateStateIsUrgent
            // (2 or 3) when the gate is held in an emergency state. An unknown CameraID throws, is
            // logged and gives 1.
            bool isFlag = false;
            try
            {
                if (CameraList != null && CameraList.Count > 0)
                {
                    CameraItem camItem = CameraList[CameraID];
                    if (camItem.loginid >= 0)
                    {
                        if (CameraList[CameraID].connect)
                        {
                            int GateType = 1;
                            // The emergency check runs before any gate command, including the
                            // urgent open type, so a gate held by UrgentOpenGate or its close
                            // counterpart is not moved from here.
                            if (CheckGateStateIsUrgent(CameraID, OpenType, out GateType))
                            {
                                LogFile.WriteLogMessage("RV140E相机处于紧急状态,不允许开关闸！相机ID：" + CameraID + " 开闸类型：" + OpenType + " 操作员ID：" + UserID);
                                return GateType;
                            }
                            // Recognition, remote and urgent open all send status 1; remote and
                            // urgent close send status 2. Any other OpenType sends nothing and
                            // ends with 1.
                            if((OpenType == OpenGateType.RecognitionOPenGate || OpenType == OpenGateType.RemoteOpenGate || OpenType == OpenGateType.UrgentOpenGate))
                            {
                                isFlag = 0 == OperateGate(camItem.loginid, 1);                               
                                LogFile.WriteLogMessage("道闸打开,通道号:" + ChannelID);
                            }
                            else if (OpenType == OpenGateType.RemoteCloseGate || OpenType == OpenGateType.UrgentClosenGate)
                            {
                                isFlag = (0 == OperateGate(camItem.loginid, 2));
                                LogFile.WriteLogMessage("道闸关闭,通道号:" + ChannelID);
                            }

                        }
                    }
                    else
                    {
                        // Reached when loginid is negative, that is, when no session exists for
                        // this camera.
                        LogFile.WriteLogMessage("打开道闸失败！通道号：" + ChannelID + "相机IP：" + camItem.ip + "相机断网！");
                    }
                    LogFile.WriteLogMessage("@@打开道闸时间" + DateTime.Now);
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("RV140E遥控开关闸，异常" + ex.ToString());
            }
            if (isFlag)
                return 0;
            else
                return 1;
        }
        /// <summary>
        /// 紧急开关闸
        /// </summary>
        /// <param name="OpenType"></param>
        /// <param name="ChannelID"></param>
        /// <param name="ImagePath"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public override int UrgentOpenGate(string CameraID, OpenGateType OpenType, int ChannelID, string ImagePath, int UserID)
        {
            // Returns 0 only when both GPIO writes return 0, and -1 otherwise. Non-urgent types
            // return -1 at once, and an unknown CameraID throws, is logged and gives -1.
            int result = -1;
            try
            {
                if (CameraList != null && CameraList.Count > 0)
                {
                    CameraItem camItem = CameraList[CameraID];
                    if (camItem.loginid >= 0 && CameraList[CameraID].connect)
                    {
                        if (OpenType == OpenGateType.UrgentOpenGate)
                        {
                            // Urgent open sets output 0 to 1 and output 1 to 0; urgent close below
                            // does the mirror image. Because of &&, the second write is skipped
                            // when the first one fails.
                            if (0 == CameraE_SDK.Net_WriteGPIOState(camItem.loginid, 0, 1) && 0 == CameraE_SDK.Net_WriteGPIOState(camItem.loginid, 1, 0))
                            {
                                result = 0;
                            }
                        }
                        else if (OpenType == OpenGateType.UrgentClosenGate)
                        {
                            if (0 == CameraE_SDK.Net_WriteGPIOState(camItem.loginid, 1, 1) && 0 == CameraE_SDK.Net_WriteGPIOState(camItem.loginid, 0, 0))
                            {
                                result = 0;
                            }
                        }
                        else
                        {
                            LogFile.WriteLogMessage("RV140E相机:非紧急开关闸请勿调用此方法,开闸类型：" + OpenType);
                            return -1;
                        }
                        if (0 != result)
                        {
                            LogFile.WriteLogMessage("RV140E设置紧急开关闸失败：开闸类型：" + OpenType + "相机iP：" + camItem.ip);
                        }
                    }
                    else
                    {
                        LogFile.WriteLogMessage("RV140E设置紧急开关闸失败：相机未连接,相机iP：" + camItem.ip);
                    }
                }
                else
                {
                    LogFile.WriteLogMessage("RV140E设置紧急开关闸失败：相机列表为空！！！");
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("RV140E设置紧急开关闸,异常：" + ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// 解除道闸紧急状态
        /// </summary>
        /// <param name="CameraID"></param>
        /// <param name="OpenType"></param>
        /// <returns></returns>
        public override int RemoveUrgentState(string CameraID, OpenGateType OpenType)
        {
            // Writes 0 to both outputs, which clears either emergency state set by UrgentOpenGate.
            // As with the gate methods, the result is 0 only when both writes succeed.
            int result = -1;
            try
            {
                if (CameraList != null && CameraList.Count > 0)
                {
                    CameraItem camItem = CameraList[CameraID];
                    if (camItem.loginid >= 0 && CameraList[CameraID].connect)
                    {
                        if (0 == CameraE_SDK.Net_WriteGPIOState(camItem.loginid, 0, 0) && 0 == CameraE_SDK.Net_WriteGPIOState(camItem.loginid, 1, 0))
                        {
                            result = 0;
                        }
                        else
                        {
                            LogFile.WriteLogMessage("RV140E解除紧急状态,失败：相机iP：" + camItem.ip); 
                        }
                    }
                    else
                    {
                        LogFile.WriteLogMessage("RV140E解除紧急状态,失败：相机未连接,相机iP：" + camItem.ip);
                    }
                }
                else
                {
                    LogFile.WriteLogMessage("RV140E解除紧急状态,失败：相机列表为空！！！");
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("RV140E解除紧急状态,异常：" + ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// 检测开关闸状态（紧急需要处理）
        /// </summary>
        /// <param name="OpenType"></param>
        /// <returns></returns>
        public bool CheckGateStateIsUrgent(String CameraID, OpenGateType OpenType, out int GateType)
        {
            // Reads IO 0 and then IO 1. The first one found with state 0 and value 1 makes the
            // gate count as urgent, giving GateType 2 for IO 0 and 3 for IO 1. Otherwise the
            // result is false and GateType stays 1. IO 0 and IO 1 are the outputs that
            // UrgentOpenGate and its close branch set to 1.
            bool Result = false;
            GateType = 1;
            try
            {
                if (CameraList != null && CameraList.Count > 0)
                {
                    CameraItem camItem = CameraList[CameraID];
                    CameraE_SDK.T_QueryIOState tState1 = new CameraE_SDK.T_QueryIOState();
                    tState1.ucIndex = 0;
                    tState1.ucIOType = 1;
                    // 99 differs from both 0 and 1, so fields that a query leaves unfilled cannot
                    // pass the test below.
                    tState1.ucState = 99;
                    tState1.ucValue = 99;
                    CameraE_SDK.T_QueryIOState tState2 = new CameraE_SDK.T_QueryIOState();
                    tState2.ucIndex = 1;
                    tState2.ucIOType = 1;
                    tState2.ucState = 99;
                    tState2.ucValue = 99;
                    if (0 == CameraE_SDK.Net_QueryIOState(camItem.loginid, ref tState1))
                    {
                        if (tState1.ucState == 0 && 1 == tState1.ucValue)
                        {
                            Result = true;
                            GateType = 2;
                        }
                    }
                    // IO 1 is queried only when IO 0 did not already show an emergency, so IO 0
                    // wins when both are set.
                    if (!Result)
                    {
                        if (0 == CameraE_SDK.Net_QueryIOState(camItem.loginid, ref tState2))
                        {
                            if (tState2.ucState == 0 && 1 == tState2.ucValue)
                            {
                                Result = true;
                                GateType = 3;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("RV140E检测道闸状态异常：" + ex.ToString());
            }
            return Result;
        }
        #endregion

        #region 白名单管理
        /// <summary>
        /// 查看相机白名单资料
        /// </summary>
        /// <param name="ChannelID"></param>
        /// <returns></returns>
        public static bool GetWhiteItem(int cameraID, out List<White> whiteList)
        {
            // The SDK exports the camera's list to a CSV file in the application directory, which
            // is then read back into White records. An unknown cameraID or a bad row throws, is
            // logged and returns false; entries already added stay in whiteList.
            bool isFlag = false;
            whiteList = new List<White>();
            try
            {
                int loginID = CameraList[cameraID.ToString()].loginid;
                if (loginID >= 0)
                {
                    CameraE_SDK.T_GetBlackWhiteList tList = new CameraE_SDK.T_GetBlackWhiteList();
                    tList.LprMode = 1; //车牌搜索
                    //文件task
                    string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RV140E_All.csv");
                    // Deleting first means that a leftover file from an earlier export cannot be
                    // read if the SDK writes nothing this time.
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                    // The path is passed as default-code-page bytes in a 256-byte buffer with zero
                    // padding. A longer path makes CopyTo throw, which ends in false.
                    byte[] pa = Encoding.Default.GetBytes(filePath);
                    tList.aucLplPath = new byte[256];
                    pa.CopyTo(tList.aucLplPath, 0);
                    int res = CameraE_SDK.Net_GetBlackWhiteListAsCSV(loginID, ref tList);
                    if (res == 0)
                    {
                        List<string[]> list = CSVUtil.ReadCSV(filePath);
                        if (list != null && list.Count > 0)
                        {
                            // Starts at row 1 to skip the CSV header. Each row must hold plate,
                            // start and end, with times in yyyyMMdd_HH:mm:ss format, or parsing
                            // throws and false is returned.
                            for (int i = 1; i < list.Count; i++)
                            {
                                White m_White = new White();
                                m_White.CarCode = list[i][0];
                                m_White.StartTime = DateTime.ParseExact(list[i][1], "yyyyMMdd_HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture);
                                m_White.StopTime = DateTime.ParseExact(list[i][2], "yyyyMMdd_HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture);
                                whiteList.Add(m_White);
                            }
                        }
                        // true means that the SDK export succeeded, even when the file held only a
                        // header or could not be read into rows.
                        isFlag = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("RV140E查看白名单，异常" + ex.ToString());
            }
            return isFlag;
        }
        /// <summary>
        /// 根据车牌更新相机的白名单
        /// </summary>
        /// <param name="dr_item"></param>
        /// <returns></returns>
        public static bool DownloadWhiteList(int cameraID, White modelWhite)
        {
            // Type 1 is used for adding or updating a plate with its validity window; DelWhiteList
            // uses type 2. Both use mode 1.
            return OperateWhiteList(cameraID, 1, 1, modelWhite.CarCode, modelWhite.StartTime, modelWhite.StopTime);
        }
        public static bool DelWhiteList(int cameraID, string carCode)
        {
            // Removal still passes a time window, here from one hour ago to now.
            return OperateWhiteList(cameraID, 1, 2, carCode, DateTime.Now.AddHours(-1), DateTime.Now);
        }
        /// <summary>
        /// Builds a one-record task file with Net_BlackWhiteListSetup and then sends it to the
        /// camera with Net_BlackWhiteListSend. true means both calls returned 0.
        /// </summary>
        private static bool OperateWhiteList(int cameraID, byte mode, byte type, string carCode, DateTime beginTime, DateTime endTime)
        {
            bool isFlag = false;
            int loginID;
            try
            {
                loginID = CameraList[cameraID.ToString()].loginid;
                if (loginID >= 0)
                {
                    try
                    {
                        //车牌
                        CameraE_SDK.T_LprResult cameraTime = new CameraE_SDK.T_LprResult();
                        // The plate bytes are copied into a 16-byte field padded with zeros; a
                        // plate that encodes to more than 16 bytes throws and is logged as a
                        // failure.
                        byte[] car = Encoding.Default.GetBytes(carCode);
                        cameraTime.LprResult = new byte[16];
                        car.CopyTo(cameraTime.LprResult, 0);
                        //起始时间
                        byte[] sTime = Encoding.Default.GetBytes(beginTime.ToString("yyyyMMddHHmmss"));
                        cameraTime.StartTime = new byte[16];
                        sTime.CopyTo(cameraTime.StartTime, 0);
                        //结束时间
                        byte[] eTime = Encoding.Default.GetBytes(endTime.ToString("yyyyMMddHHmmss"));
                        cameraTime.EndTime = new byte[16];
                        eTime.CopyTo(cameraTime.EndTime, 0);
                        //文件task
                        CameraE_SDK.T_BlackWhiteListCount countTask = new CameraE_SDK.T_BlackWhiteListCount();
                        countTask.uiCount = 1; //添加1条白名单
                        // The file name ends with the mode and type digits, for example mode 1 and
                        // type 2 give _12.ini, so adds and deletes use different files. Any old
                        // file is deleted before the SDK is given the path.
                        string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RV140E_" + mode + type + ".ini");
                        if (File.Exists(filePath))
                        {
                            File.Delete(filePath);
                        }
                        byte[] pa = Encoding.Default.GetBytes(filePath);
                        countTask.aucLplPath = new byte[256];
                        pa.CopyTo(countTask.aucLplPath, 0);

                        // Setup takes the record and the count task with its file path, but no
                        // login ID; only the send step below is tied to a camera.
                        int iRet = CameraE_SDK.Net_BlackWhiteListSetup(ref cameraTime, ref countTask);
                        if (iRet == 0)//操作白名单结合
                        {
                            CameraE_SDK.T_BlackWhiteList parameTask = new CameraE_SDK.T_BlackWhiteList();
                            parameTask.LprMode = mode;
                            parameTask.Lprnew = type;
                            parameTask.aucLplPath = new byte[256];
                            // The same path bytes go into the send request, so the file built by
                            // the setup step is the one sent.
                            pa.CopyTo(parameTask.aucLplPath, 0);

                            iRet = CameraE_SDK.Net_BlackWhiteListSend(loginID, ref parameTask);
                            if (iRet == 0)//发送
                            {
                                isFlag = true;
                            }
                            else
                            {
                                isFlag = false;
                            }
                        }
                        else
                        {
                            isFlag = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogFile.WriteLogMessage("RV140E操作白名单" + cameraID.ToString() + ",异常" + ex.ToString());
                        isFlag = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("RV140E操作白名单，异常" + ex.ToString());
            }
            return isFlag;
        }
        /// <summary>
        /// 查找单个车牌的白名单
        /// </summary>
        /// <param name="CarCode"></param>
        /// <param name="ChannelID"></param>
        /// <returns></returns>
        public override bool FindWhiteItem(string CarCode, int CameraID)
        {
            bool isFlag = false;
            try
            {
                // Asks the camera for the record for this plate. true means the record exists
                // (ucResult 1) and the current time lies within its window; a missing record, a
                // failed query or unparseable times give false.
                int loginID = CameraList[CameraID.ToString()].loginid;
                if (loginID >= 0)
                {
                    DateTime nowTime = DateTime.Now;
                    byte[] by_carCode = Encoding.Default.GetBytes(CarCode);
                    CameraE_SDK.T_RspLprResult tResult = new CameraE_SDK.T_RspLprResult();
                    if (0 == CameraE_SDK.Net_QueryWhiteListByPlate(loginID, by_carCode, ref tResult))
                    {
                        if (1 == tResult.ucResult)
                        {
                            DateTime recStartTime = DateTime.ParseExact(Encoding.Default.GetString(tResult.tLprResult.StartTime).Replace("\0", ""), "yyyyMMddHHmmss", CultureInfo.CurrentCulture);
                            DateTime recEndTime = DateTime.ParseExact(Encoding.Default.GetString(tResult.tLprResult.EndTime).Replace("\0", ""), "yyyyMMddHHmmss", CultureInfo.CurrentCulture);
                            // Both ends are inclusive; for example a window from 08:00:00 to
                            // 18:00:00 matches at exactly 18:00:00 and not one second later.
                            isFlag = nowTime >= recStartTime && nowTime <= recEndTime;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("RV140E查找相机中的单个白名单，异常" + ex.ToString());
            }
            return isFlag;
        }
        /// <summary>
        /// 设置黑白名单模式
        /// </summary>
        /// <param name="isUseWhiteList"></param>
        /// <param name="ChannelID"></param>
        public bool SetWhiteBlackMode(int cameraID, bool isUseWhiteList)
        {
            bool isFlag = false;
            try
            {
                int loginID = CameraList[cameraID.ToString()].loginid;
                if (loginID >= 0)
                {
                    CameraE_SDK.T_WhiteListMode tMode = new CameraE_SDK.T_WhiteListMode();
                    // White-list use sends mode 2 and otherwise mode 3; true only when the SDK
                    // returns 0.
                    tMode.ucMode = (isUseWhiteList) ? (byte)2 : (byte)3;
                    isFlag = CameraE_SDK.Net_SetWhiteListMode(loginID, ref tMode) == 0;
                }
            }
            catch (Exception ex)
            {
                isFlag = false;
                LogFile.WriteErrorLogMessage("RV140E设置黑白名单模式异常！" + ex.ToString());
            }
            return isFlag;
        }
        #endregion

        #region 断网重连

        /// <summary>
        /// 轮询线程主体
        /// </summary>
        /// <param name="CameraPollTime"></param>
        public void WhileRealLoadPicture(object CameraPollTime)
        {
            // A zero or negative interval returns at once, so no retrying happens. Otherwise the
            // loop never ends and runs until the process exits, since the thread is a background
            // thread.
            if ((int)CameraPollTime > 0)
            {
                while (true)
                {
                    try
                    {
                        // Sleeps before each pass, so the first retry comes one interval after
                        // Camera_Init; with 5 the wait is 5000 ms.
                        Thread.Sleep((int)CameraPollTime * 1000);
                                                                 //连续订阅
                        AutoReconnectCamera();
                    }
                    catch (Exception ex)
                    {
                        LogFile.WriteLogMessage("RV140E轮询重新订阅,登录事件失败," + ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// 自动重连相机
        /// </summary>
        private void AutoReconnectCamera()
        {
            // Holding this lock for the whole pass keeps ConnectCamera from adding a camera while
            // the queue is being walked and pruned.
            lock (dic_notconnectcamera)
            {
                try
                {
                    if (dic_notconnectcamera != null && dic_notconnectcamera.Count > 0)
                    {
                        List<string> connectedCameraIDList = new List<string>();//连接成功相机列表
                        // Each retry goes through ConnectCamera(string, int), which reloads the
                        // camera record by ID and uses mode 1, so a failed retry does not queue
                        // the camera again.
                        foreach (var item in dic_notconnectcamera.Values)
                        {
                            //连接
                            if (ConnectCamera(item.carmeraId, 1))
                            {
                                connectedCameraIDList.Add(item.carmeraId);
                                LogFile.WriteLogMessage("相机：" + item.ip + ",重连登录成功...");
                            }
                        }
                        // For example, 4 queued cameras with 1 success log 1 reconnected and 3
                        // still failing.
                        int connectFailCount = dic_notconnectcamera.Count - connectedCameraIDList.Count;
                        LogFile.WriteLogMessage("重连登录成功相机数量：" + connectedCameraIDList.Count + ",未成功连接数量:" + connectFailCount);
                        //移除成功相机
                        for (int i = 0; i < connectedCameraIDList.Count; i++)
                        {
                            // Successful IDs are removed only after the loop, not while the values
                            // are being enumerated.
                            CameraItem cameraItem = null;
                            dic_notconnectcamera.TryRemove(connectedCameraIDList[i], out cameraItem);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogFile.WriteLogMessage("重新连接识别相机失败," + ex.ToString());
                }
            }
        }

        #endregion

        /// <summary>
        /// 车牌颜色
        /// </summary>
        /// <param name="colorValue"></param>
        /// <returns></returns>
        private static string GetColor(int colorValue)
        {
            // Code 4 and any code not listed give 未知.
            string value = "未知";
            switch (colorValue)
            {
                //0蓝底白字 1黄底黑字 2白字黑牌 3黑白黑牌 5绿色 6黄绿双拼
                case 0: value = "蓝色"; break;
                case 1: value = "黄色"; break;
                case 2: value = "白色"; break;
                case 3: value = "黑色"; break;
                case 5: value = "绿色"; break;
                case 6: value = "黄绿"; break;
                default: value = "未知"; break;
            }
            return value;
        }
        /// <summary>
        /// 车辆品牌
        /// </summary>
        /// <param name="carBrandValue"></param>
        /// <returns></returns>
        private static string GetCarBrand(int carBrandValue)
        {
            // Code 4 and any code above 23 give 未知.
            string value = "未知";
            switch (carBrandValue)
            {
                //1丰田 2大众 3本田 5标致 6现代 7别克 8奥迪 9起亚 10吉普 11福特 12奔驰 13宝马 14马自达15铃木 16雪铁龙 17尼桑 18三菱 19雷克萨斯20沃尔沃 21菲亚特 22比亚迪 23奇瑞
                case 1: value = "丰田"; break;
                case 2: value = "大众"; break;
                case 3: value = "本田"; break;
                case 5: value = "标致"; break;
                case 6: value = "现代"; break;
                case 7: value = "别克"; break;
                case 8: value = "奥迪"; break;
                case 9: value = "起亚"; break;
                case 10: value = "吉普"; break;
                case 11: value = "福特"; break;
                case 12: value = "奔驰"; break;
                case 13: value = "宝马"; break;
                case 14: value = "马自达"; break;
                case 15: value = "铃木"; break;
                case 16: value = "雪铁龙"; break;
                case 17: value = "尼桑"; break;
                case 18: value = "三菱"; break;
                case 19: value = "雷克萨斯"; break;
                case 20: value = "沃尔沃"; break;
                case 21: value = "菲亚特"; break;
                case 22: value = "比亚迪"; break;
                case 23: value = "奇瑞"; break;
                default: value = "未知"; break;
            }
            return value;
        }
    }
}
