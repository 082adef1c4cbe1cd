/*
 * Manages networked plate-recognition cameras through the Dahua_SDK wrapper: it logs them in,
 * subscribes to their recognition events, shows live video, takes snapshots and drives their alarm
 * outputs, which open and close a barrier gate. Every camera lives in the static DaHuaCameraList,
 * keyed by camera ID, so all instances of the class share one state, and native SDK callbacks
 * reach that list from SDK threads. Video_Init must run first: it initializes the SDK with the
 * disconnect callback and starts a background loop. Every five seconds that loop retries the
 * logins queued in dic_notconnectcamera and resubscribes connected cameras whose subscription
 * handle is still zero. Recognition events arrive in AnalyzerDataCallBack, which decodes the
 * plate, time, confidence and colour, finds the camera by its subscription handle, and passes a
 * CameraResult on, plus an image-saving thread when picture bytes came with the event.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.IO;
using DormeVo.BLL;
using DormeVo.Model;
using Util;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Runtime.InteropServices;

namespace DormeVo.Commons.VideoRecognition
{
    /// <summary>
    /// Camera driver for one brand. All state is static, so a fresh instance, such as the ones
    /// created inside the callbacks, acts on the same cameras as any other instance.
    /// </summary>
    public class Dahua_Camera:AbstractCamera
    {
        /// <summary>
        /// 设备断线事件
        /// </summary>
        /// <param name="cameraIP">相机ip</param>
        public delegate void DisConnectHandler(string cameraIP);
        /// <summary>
        /// Raised by DisConnectEvent with the device IP text, after the camera has been logged out
        /// and queued for reconnection. It is not raised when no channel or list entry matches the
        /// IP.
        /// </summary>
        public static event DisConnectHandler EventDisConnect;

        /// <summary>
        /// 设备开启自动重连的事件
        /// </summary>
        /// <param name="cameraIP"></param>
        public delegate void AutoConnectHandler(string cameraIP);
        public static event AutoConnectHandler EventAutoConnect;
        /// <summary>
        /// Camera ID string to CameraItem. It is created lazily by Initialization and the Connect
        /// overloads, and Disconnect() sets it back to null. Several methods lock on it while the
        /// poll thread and SDK callbacks also read it.
        /// </summary>
        public static Dictionary<string, CameraItem> DaHuaCameraList;
        /// <summary>
        /// One shared ImageInfo, used both for resizing snapshots and as the target of the
        /// image-saving threads started by AnalyzerDataCallBack.
        /// </summary>
        public static ImageInfo imgInfo = new ImageInfo();
        /// <summary>
        /// Data access for camera rows. Connect(string) and Connect_CameraAll read the IP, port,
        /// credentials and type from it.
        /// </summary>
        static BLL.tc_recognitioncamera bll_camera = new DormeVo.BLL.tc_recognitioncamera();
        /// <summary>
        /// 大华相机断线订阅
        /// </summary>
        public static Dahua_SDK.fDisConnect disConnect;
        /// <summary>
        /// 大华相机重连订阅
        /// </summary>
        public static Dahua_SDK.fSetAutoReconnect setAutoReconnect;

        /// <summary>
        /// 视频触发事件委托
        /// </summary>
        public static Dahua_SDK.fAnalyzerDataCallBack fAnalyzerData = new Dahua_SDK.fAnalyzerDataCallBack(AnalyzerDataCallBack);

        /// <summary>
        /// 视频触发后重连的相机
        /// </summary>
        public static ConcurrentDictionary<string, CameraItem> dic_notconnectcamera = new ConcurrentDictionary<string, CameraItem>();

        /// <summary>
        /// 初始化视频
        /// </summary>
        public void Video_Init()
        {
            /* SDK初始化 */
            disConnect = DisConnectEvent;
            // These delegates are stored in static fields, so they stay referenced for as long as
            // native code may call them back.
            setAutoReconnect = AutoReconnect;
            // The returned flag is not checked. Later SDK calls run whether or not initialization
            // succeeded.
            bool m_bInit = Dahua_SDK.DHInit(disConnect, IntPtr.Zero);
            // AutoReconnect is registered here but has an empty body. Reconnection is done instead
            // by the poll thread started below.
            Dahua_SDK.CLIENT_SetAutoReconnect(setAutoReconnect, IntPtr.Zero);            //设置断线自动重连回调接口
            // Sets the SDK text encoding, which the SDK uses for device strings such as plate
            // numbers and serials that come back as byte arrays.
            Dahua_SDK.DHSetEncoding(Dahua_SDK.LANGUAGE_ENCODING.gb2312);
            // The poll thread is a background thread, so it does not keep the process alive.
            Thread threadPollIsSubed = new Thread(WhileRealLoadPicture);                //启动线程定时轮训
            threadPollIsSubed.IsBackground = true;
            // The argument is the poll period in seconds. WhileRealLoadPicture multiplies it by
            // 1000, so each cycle sleeps 5000 ms.
            threadPollIsSubed.Start(5);
        }
        /// <summary>
        /// 识别相机初始化
        /// </summary>
        /// <param name="CameraID">识别相机ID号</param>
        public void Initialization(string CameraID)
        {
            // Creates the shared list on first use. Both Connect overloads that take a camera ID
            // also do this before calling here.
            if (DaHuaCameraList == null)
            {
                DaHuaCameraList = new Dictionary<string, CameraItem>();
            }
            // A camera ID already present is left untouched, so calling this twice keeps the first
            // item and its login state.
            if (!DaHuaCameraList.ContainsKey(CameraID))
            {
                // init is set and carmeraId equals the dictionary key. DisconnectAllCamera depends
                // on that equality when it indexes by item.carmeraId.
                CameraItem item = new CameraItem();
                item.init = true;
                item.carmeraId = CameraID;
                DaHuaCameraList.Add(CameraID, item);
            }
        }
        /// <summary>
        /// 识别相机断线事件
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <param name="pchDVRIP"></param>
        /// <param name="nDVRPort"></param>
        /// <param name="dwUser"></param>
        private static void DisConnectEvent(int lLoginID, StringBuilder pchDVRIP, Int32 nDVRPort, IntPtr dwUser)
        {
            // Runs on an SDK thread when a logged-in device drops. pchDVRIP holds the device IP,
            // which is used below to find the camera through its channel view.
            LogFile.WriteLogMessage("设备：" + pchDVRIP + "识别相机掉线");
            //闪断的情况下大华会自动登出，这种情况下取channel会出错，先加一个相同的Add_AlarmRecord方法
            Add_AlarmRecord(pchDVRIP);
            // The camera ID is not available from the callback, so it is resolved from the IP
            // through the channel view before the shared list is touched.
            DormeVo.BLL.view_camerabychannel bll = new DormeVo.BLL.view_camerabychannel();
            DormeVo.Model.view_camerabychannel channel = bll.GetModelByCameraIP(pchDVRIP.ToString());
            // Needs both a channel row for the IP and an entry in the shared list. Otherwise the
            // drop is only logged, after the alarm record above.
            if (channel != null && DaHuaCameraList.ContainsKey(channel.CameraID.ToString()))
            {
                // A throwaway instance is enough, because Disconnect(string) works only on the
                // static list.
                Dahua_Camera cam = new Dahua_Camera();
                // Stops preview and event loading and logs out, setting connect and preview to
                // false. previewHandle and frmHandle are left as they are, so AutoReconnectCamera
                // can restart the preview later.
                bool b = cam.Disconnect(channel.CameraID.ToString());
                LogFile.WriteLogMessage("相机断后，放到dic_notconnectcamera集合中轮询，pchDVRIP：" + pchDVRIP.ToString() + "释放当前用户，返回disconnect：" + b.ToString());
                // The same CameraItem object is queued, so when AutoReconnectCamera succeeds, its
                // changes also appear in DaHuaCameraList.
                CameraItem item = DaHuaCameraList[channel.CameraID.ToString()];
                // This is the same lock AutoReconnectCamera holds while it walks and drains the
                // queue, so a camera cannot be queued in the middle of a retry pass.
                lock (dic_notconnectcamera)
                {
                    dic_notconnectcamera[channel.CameraID.ToString()] = item;// 断线相机重连轮训
                }
                // The event is raised only after the camera has been queued, so a handler sees it
                // already waiting for reconnection.
                if (EventDisConnect != null)
                {
                    EventDisConnect(pchDVRIP.ToString());
                }
            }
            else
            {
                LogFile.WriteLogMessage("识别相机没有找到对应的通道，IP：" + pchDVRIP);
            }
        }
        /// <summary>
        /// 自动重连
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <param name="pchDVRIP"></param>
        /// <param name="nDVRPort"></param>
        /// <param name="dwUser"></param>
        private static void AutoReconnect(int lLoginID, StringBuilder pchDVRIP, Int32 nDVRPort, IntPtr dwUser)
        {
        }

        ///  <summary>
        ///  启用所有相机
        /// <returns></returns>
        ///  </summary>
        public bool Connect_CameraAll()
        {
            // Returns true when at least one matching row exists, even if every login fails. Each
            // failure is queued by Connect(string) instead.
            bool blResult = false;
            // The filter picks cameras with type 0 and brand type 1 from the camera table.
            List<DormeVo.Model.tc_recognitioncamera> models = bll_camera.GetModelList("CameraType=0 and CameraBrandType=1");
            if (models != null && models.Count > 0)
            {
                foreach (DormeVo.Model.tc_recognitioncamera model in models)
                {
                    // Each camera is connected one after another on the calling thread. A slow or
                    // unreachable device delays the ones after it.
                    Connect(model.CameraID.ToString());
                }
                // The result only reports that rows were found. It says nothing about connection
                // success.
                blResult = true;
            }
            return blResult;
        }

        /// <summary>
        /// 连接识别器
        /// </summary>
        /// <param name="CameraID">相机ID号</param>
        /// <returns></returns>
        public bool Connect(string CameraID)
        {
            // Connects by database ID: it loads the row, logs in with its settings, and on success
            // subscribes to recognition events. On failure it queues the camera for the poll
            // thread.
            bool bolResult = false;
            // int.Parse throws for a non-numeric ID, and this method does not catch it.
            DormeVo.Model.tc_recognitioncamera model = bll_camera.GetModel(int.Parse(CameraID));
            if (model != null)
            {
                // The shared list may not exist yet, or may have been nulled by Disconnect(), so
                // it is recreated here.
                if (DaHuaCameraList == null) DaHuaCameraList = new Dictionary<string, CameraItem>();
                if (!DaHuaCameraList.ContainsKey(CameraID))
                {
                    Initialization(CameraID);
                }
                // An existing session is logged out first, so the camera never holds two login
                // handles.
                if (DaHuaCameraList[CameraID].connect)
                {
                    // The logout result is ignored, and the old loginid stays in the item until it
                    // is overwritten below.
                    Dahua_SDK.CLIENT_Logout(DaHuaCameraList[CameraID].loginid);  //断开连接重新连接
                }
                NET_DEVICEINFO deviceInfo = new NET_DEVICEINFO();
                int nError = 0;
                // The port is cast to ushort, so values above 65535 wrap around. For example,
                // 65536 becomes 0.
                int loginID = Dahua_SDK.DHLogin(model.CameraIP, (ushort)model.CameraPort, model.CameraUserName, model.CameraUserPwd, out deviceInfo, out nError);
                // Settings are copied before the result is checked. A failed camera keeps its IP,
                // port and credentials, which AutoReconnectCamera needs to retry the login.
                CameraItem item = DaHuaCameraList[CameraID];
                item.ip = model.CameraIP;
                item.port = model.CameraPort.ToString();
                item.name = model.CameraUserName;
                item.password = model.CameraUserPwd;
                item.carmeraType = model.CameraType;
                // Only a positive handle counts as success. Zero or a negative value takes the
                // failure branch.
                if (loginID > 0)
                {
                    LogFile.WriteLogMessage("识别器：" + model.CameraIP + "连接成功。");
                    item.connect = true;
                    item.loginid = loginID;  //返回登录句柄
                    // The serial bytes are decoded with the system default encoding, and embedded
                    // NULs from the fixed-size buffer are removed.
                    item.Serial = Encoding.Default.GetString(deviceInfo.sSerialNumber).Replace("\0", "");
                    // Subscription comes after the item holds the new login handle, because
                    // Wait_VideoTrigger reads loginid from the list.
                    Wait_VideoTrigger(CameraID);   //连接成功时订阅图片视频流上传
                    bolResult = true;
                }
                else
                {
                    // The ID is set again here because this item may have been created outside
                    // Initialization.
                    item.carmeraId = model.CameraID.ToString();
                    item.connect = false;
                    // This is written without the lock DisConnectEvent takes. The dictionary is
                    // concurrent, so the single write is atomic.
                    dic_notconnectcamera[model.CameraID.ToString()] = item;// 断线相机重连轮训
                    LogFile.WriteLogMessage("识别器：" + model.CameraIP + "连接失败，返回值：" + loginID + ",错误内容：" + nError);
                }
            }
            else
            {
                LogFile.WriteLogMessage("没有找到识别相机信息");
            }
            return bolResult;
        }

        /// <summary>
        /// Raw login that does not touch the camera list. It returns the SDK login handle, where a
        /// value above zero means success elsewhere in this class, and the caller owns the session.
        /// </summary>
        public int Connect(string CameraIP, int CameraPort, string CameraUserName, string CameraUserPwd)
        {
            int loginid = 0;
            NET_DEVICEINFO deviceInfo = new NET_DEVICEINFO();
            int nError = 0;
            loginid = Dahua_SDK.DHLogin(CameraIP, (ushort)CameraPort, CameraUserName, CameraUserPwd, out deviceInfo, out nError);
            return loginid;
        }

        /// <summary>
        /// 连接识别器
        /// </summary>
        /// <param name="str_ip"></param>
        /// <param name="port"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public bool Connect(string CameraID, int CameraType, string str_ip, int port, string userName, string password)
        {
            bool bolResult = false;
            // An unreachable host returns false right away. The list is not touched, and the
            // camera is not queued for reconnection.
            if (Host.PingIP(str_ip))
            {
                if (DaHuaCameraList == null) DaHuaCameraList = new Dictionary<string, CameraItem>();
                if (!DaHuaCameraList.ContainsKey(CameraID))
                {
                    Initialization(CameraID);
                }
                if (DaHuaCameraList[CameraID].connect)
                {
                    Dahua_SDK.CLIENT_Logout(DaHuaCameraList[CameraID].loginid);  //断开连接重新连接
                }
                NET_DEVICEINFO deviceInfo = new NET_DEVICEINFO();
                int nError = 0;
                int loginID = Dahua_SDK.DHLogin(str_ip, (ushort)port, userName, password, out deviceInfo, out nError);
                // Unlike Connect(string), the item is updated only on success. A failed attempt
                // leaves the old settings and flags in place and queues nothing.
                if (loginID > 0)
                {
                    LogFile.WriteLogMessage("识别器：" + str_ip + "连接成功。");
                    CameraItem item = DaHuaCameraList[CameraID];
                    item.connect = true;
                    item.ip = str_ip;
                    item.port = port.ToString();
                    item.name = userName;
                    item.password = password;
                    item.carmeraType = CameraType;
                    item.loginid = loginID;  //返回登录句柄
                    item.Serial = Encoding.Default.GetString(deviceInfo.sSerialNumber).Replace("\0", "");
                    Wait_VideoTrigger(CameraID);   //连接成功时订阅图片视频流上传
                    bolResult = true;
                }
                else
                {
                    LogFile.WriteLogMessage("识别器：" + str_ip + "连接失败，返回值：" + loginID);
                }
            }
            return bolResult;
        }
        /// <summary>
        /// 预览相机视频
        /// </summary>
        /// <param name="CameraID"></param>
        /// <param name="frm"></param>
        /// <returns></returns>
        public bool Preview(string CameraID, Form frm)
        {
            // Starts live video for a camera into the given form's window. It returns false when
            // the list is missing, the ID is unknown or the SDK refuses.
            bool bolResult = false;
            try
            {
                // Returns false at once when no camera has ever been connected, or when the list
                // was cleared by Disconnect().
                if (DaHuaCameraList == null) return false;
                // Always channel 0.
                int channelid = 0;
                // An unknown CameraID makes the dictionary indexer throw KeyNotFoundException. The
                // catch below logs it and the method returns false.
                int real = Dahua_SDK.CLIENT_RealPlay(DaHuaCameraList[CameraID].loginid, channelid, frm.Handle);
                // The window handle is stored with the play handle. AutoReconnectCamera reuses
                // both to restart the preview after a reconnect.
                if (real > 0)
                {
                    DaHuaCameraList[CameraID].preview = true;
                    DaHuaCameraList[CameraID].previewHandle = real;
                    DaHuaCameraList[CameraID].frmHandle = frm.Handle;
                    bolResult = true;
                }
                else
                {
                    LogFile.WriteLogMessage("识别器：" + DaHuaCameraList[CameraID].ip + "预览失败，返回值：" + real);
                    bolResult = false;
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("预览失败，" + ex.ToString());
            }
            return bolResult;
        }
        /// <summary>
        /// Starts a preview from a bare login handle. Nothing is recorded in the camera list, so
        /// the stream is not restored after a reconnect.
        /// </summary>
        public bool Preview(int LoginID, Form frm)
        {
            bool bolResult = false;
            try
            {
                int channelid = 0;
                int real = Dahua_SDK.CLIENT_RealPlay(LoginID, channelid, frm.Handle);
                if (real > 0)
                    bolResult = true;
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("预览失败，" + ex.ToString());
            }
            return bolResult;
        }
        /// <summary>
        /// 断线
        /// </summary>
        /// <param name="LoginID"></param>
        /// <returns></returns>
        public bool Disconnect(int LoginID)
        {
            // Logs out one session by handle. The camera list and its flags are not updated.
            bool bolResult = Dahua_SDK.CLIENT_Logout(LoginID);    //断开连接
            return bolResult;
        }
        /// <summary>
        /// Tears down one camera in order: preview, event subscription, then login. It returns the
        /// logout result, or false when the list is empty or an exception was caught.
        /// </summary>
        public bool Disconnect(string CameraID)
        {
            bool bolResult = false;
            try
            {
                // An unknown ID with a non-empty list throws from the indexer, and the catch below
                // logs it and returns false.
                if (DaHuaCameraList != null && DaHuaCameraList.Count > 0)
                {
                    //大华预览需要断开预览连接
                    Dahua_SDK.CLIENT_StopRealPlay(DaHuaCameraList[CameraID].previewHandle);
                    // lRet is not cleared, so SubCameraEvent will not resubscribe this item until
                    // it is connected and its lRet is zero.
                    Dahua_SDK.CLIENT_StopLoadPic(DaHuaCameraList[CameraID].lRet);
                    // The result reflects only the logout. The preview and subscription stop
                    // results are not checked.
                    bolResult = Dahua_SDK.CLIENT_Logout(DaHuaCameraList[CameraID].loginid);  //断开连接
                    DaHuaCameraList[CameraID].connect = false;
                    DaHuaCameraList[CameraID].preview = false;
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("断开识别器连接错误，" + ex.ToString());
            }
            return bolResult;
        }
        /// <summary>
        /// 断开所有相机
        /// </summary>
        public bool DisconnectAllCamera()
        {
            try
            {
                // Logs out every connected camera but keeps the list and the SDK alive, so cameras
                // can be reconnected without calling Video_Init again.
                if (DaHuaCameraList != null && DaHuaCameraList.Count > 0)
                {
                    // The keys are copied first, so that writing to the dictionary inside the loop
                    // does not invalidate the enumerator.
                    List<string> keys = new List<string>();
                    foreach (string key in DaHuaCameraList.Keys)
                    {
                        keys.Add(key);
                    }
                    // Previews and event subscriptions are not stopped here. Only the login is
                    // closed and the flags are cleared.
                    for (int i = 0; i < keys.Count; i++)
                    {
                        if (!DaHuaCameraList.ContainsKey(keys[i]))
                            continue;
                        CameraItem item = DaHuaCameraList[keys[i]];
                        if (item.connect)
                        {
                            Dahua_SDK.CLIENT_Logout(item.loginid);
                            // Indexes by carmeraId, which Initialization sets equal to the key, so
                            // this updates the same entry.
                            DaHuaCameraList[item.carmeraId].connect = false;
                            DaHuaCameraList[item.carmeraId].preview = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("断开识别器连接错误，" + ex.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// Full shutdown: it logs out every camera, connected or not, and releases the SDK. After
        /// this, Video_Init must run again before any SDK use.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (DaHuaCameraList != null && DaHuaCameraList.Count > 0)
                {
                    // Cameras that never logged in have loginid 0, and logout is still called for
                    // them. Failures are ignored.
                    foreach (CameraItem item in DaHuaCameraList.Values)
                    {
                        Dahua_SDK.CLIENT_Logout(item.loginid);    //断开连接
                    }
                    // Cleanup is called once, after every camera has logged out. Afterwards the
                    // list is set to null, so later calls rebuild it from scratch.
                    Dahua_SDK.CLIENT_Cleanup();
                    // A later Connect or Initialization rebuilds the list as empty, so every
                    // earlier camera must be connected again.
                    DaHuaCameraList = null;
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("断开识别器连接错误，" + ex.ToString());
            }
        }
        /// <summary>
        /// 抓拍图像
        /// </summary>
        /// <param name="CameraID"></param>
        /// <returns></returns>
        public string SnapShot(string CameraID)
        {
            // Takes a still frame from the camera's live preview and returns the relative image
            // path. It returns an empty string when no camera is known even after connecting all
            // cameras.
            string imagepath = string.Empty;
            // With no cameras known, all configured cameras are connected first, which can block
            // while each device logs in.
            if (DaHuaCameraList == null || DaHuaCameraList.Count == 0)
            {
                Connect_CameraAll();
            }
            if (DaHuaCameraList != null && DaHuaCameraList.Count > 0)
            {
                // The relative path has the form \Capture_Images\yyyyMMdd\yyyyMMddHHmmssfff.jpg.
                // It is returned even when the capture below fails, so callers must not assume the
                // file exists.
                string path = "\\Capture_Images\\" + DateTime.Now.ToString("yyyyMMdd");
                string imgname = DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".jpg";
                imagepath = path + "\\" + imgname;
                if (DaHuaCameraList == null || DaHuaCameraList.Count == 0)
                {
                    return imagepath;
                }
                try
                {
                    // The folder is created under TerminalInformation.PhotoPath, while only the
                    // part under it is returned.
                    string fullpath = TerminalInformation.PhotoPath + path;
                    if (!Directory.Exists(fullpath))
                    {
                        Directory.CreateDirectory(fullpath);
                    }
                    string fullimgpath = fullpath + "\\" + imgname;
                    //抓拍图像保存到文件
                    bool b = Dahua_SDK.CLIENT_CapturePicture(DaHuaCameraList[CameraID].previewHandle, fullimgpath);
                    // The capture reads the preview handle, so it succeeds only when Preview has
                    // been started for this camera.
                    if (b)
                    {
                        // Image.FromFile keeps the file open while the image lives. The image is
                        // handed to SizeImageWithOldPercent with a 1024 × 768 target.
                        Image img = Image.FromFile(fullimgpath);
                        imgInfo.SizeImageWithOldPercent(1024, 768, fullimgpath, img, CameraID);
                    }
                }
                catch (Exception ex)
                {
                    LogFile.WriteLogMessage("抓拍图像失败，" + ex.ToString());
                }
            }
            return imagepath;
        }
        /// <summary>
        /// 抓拍图像
        /// </summary>
        /// <param name="CameraID"></param>
        /// <returns></returns>
        public void SnapShot(string CameraID, bool IsOpenGate)
        {
            string path = "\\Capture_Images\\" + DateTime.Now.ToString("yyyyMMdd");
            string imgname = DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".jpg";
            string imagepath = path + "\\" + imgname;
            // Asks the camera to take a snapshot and records whether the gate should open. The
            // path strings above are not used or returned.
            if (DaHuaCameraList == null || DaHuaCameraList.Count == 0)
            {
                return;
            }
            try
            {
                // The gate flag is stored on the shared item before the command is sent, so code
                // reading IsOpenGate sees it once the snapshot comes back.
                DaHuaCameraList[CameraID].IsOpenGate = IsOpenGate;//开闸标识
                // The control command's success flag is ignored. An unknown CameraID throws from
                // the indexer and is logged by the catch.
                DHControlDevice(DaHuaCameraList[CameraID].loginid);
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("中央收费抓拍图像失败，" + ex.ToString());
            }
        }
        /// <summary>
        /// 开启视频订阅触发
        /// </summary>
        /// <param name="CameraID"></param>
        private void Wait_VideoTrigger(string CameraID)
        {

            // Subscribes the camera's current login to every recognition event type on channel 0,
            // with AnalyzerDataCallBack as the target.
            if (DaHuaCameraList != null && DaHuaCameraList.Count > 0)
            {
                try
                {
                    //实时视频订阅触发识别结果事件
                    int lRet = Dahua_SDK.CLIENT_RealLoadPictureEx(DaHuaCameraList[CameraID].loginid, 0, EventIvs.EVENT_IVS_ALL, true, fAnalyzerData, 0, IntPtr.Zero);
                    // The subscription handle is stored for two uses. AnalyzerDataCallBack matches
                    // incoming events to a camera by it, and SubCameraEvent treats zero as "not
                    // subscribed" and retries.
                    DaHuaCameraList[CameraID].lRet = lRet;
                }
                catch (Exception ex)
                {
                    LogFile.WriteLogMessage("开始相机视频触发识别失败," + ex.ToString());
                }
            }
        }
        /// <summary>
        /// 相机图片流回调函数
        /// </summary>
        /// <param name="lAnalyzerHandle"></param>
        /// <param name="dwAlarmType"></param>
        /// <param name="pAlarmInfo"></param>
        /// <param name="pBuffer"></param>
        /// <param name="dwBufSize"></param>
        /// <param name="dwUser"></param>
        /// <param name="nSequence"></param>
        /// <param name="reserved"></param>
        /// <returns></returns>
        private static int AnalyzerDataCallBack(int lAnalyzerHandle, uint dwAlarmType, IntPtr pAlarmInfo, IntPtr pBuffer, uint dwBufSize, uint dwUser, int nSequence, IntPtr reserved)
        {
            // Native callback for every recognition event from every camera, so it can run on SDK
            // threads at the same time as the poll thread. Any exception is logged, and 0 is
            // returned in every case.
            try
            {
                // Defaults for event types not handled below: a blue plate, the current time,
                // reliability "1.0000" and an empty plate, which later becomes "无车牌".
                string plateColor = "蓝色";
                string CarColor = "";
                string CarBrand = "";
                int CarType = 0;
                // Every event is treated as a recognition opening unless a manual-snap event
                // reports a manual strobe state.
                OpenGateType openGateType = OpenGateType.RecognitionOPenGate;
                string Reliability = "1.0000";
                string carNumber = string.Empty;
                DateTime time = DateTime.Now;
                byte direction = 0;
                string strtime = string.Empty;
                ProcessDeviceModel _processDeviceModel = new ProcessDeviceModel();
                // The three branches read the same facts from different native structures. The
                // plate text, the UTC fields and the confidence live at different places in each
                // structure.
                if (EventIvs.EVENT_IVS_TRAFFICGATE == dwAlarmType)
                {
                    // pAlarmInfo must point to a structure of the type that matches dwAlarmType.
                    // The branch chosen by dwAlarmType decides the layout used.
                    DEV_EVENT_TRAFFICGATE_INFO eventInfo = (DEV_EVENT_TRAFFICGATE_INFO)Marshal.PtrToStructure(pAlarmInfo, typeof(DEV_EVENT_TRAFFICGATE_INFO));
                    direction = eventInfo.byDriveDirection;
                    // The plate bytes are decoded with the system default encoding, and padding
                    // NULs and spaces are removed.
                    carNumber = Encoding.Default.GetString(eventInfo.stuObject.szText).Replace("\0", "").Trim();
                    // Builds "year-month-day hour:minute:second" with no zero padding.
                    // DateTime.Parse below accepts single-digit parts, and falls back to the local
                    // clock when the text does not parse.
                    strtime = eventInfo.UTC.dwYear.ToString() + "-" + eventInfo.UTC.dwMonth + "-" + eventInfo.UTC.dwDay + " " + eventInfo.UTC.dwHour
                        + ":" + eventInfo.UTC.dwMinute + ":" + eventInfo.UTC.dwSecond;
                    _processDeviceModel.EventType = 0; //无牌取线圈
                    //获取相似度
                    Reliability = Math.Round(Convert.ToDecimal(eventInfo.stuObject.nConfidence / 255.000), 4).ToString();
                    //获取车牌颜色,单双层
                    plateColor = GetPlateColor(eventInfo.stuObject.rgbaMainColor);
                }
                else if (EventIvs.EVENT_IVS_TRAFFICJUNCTION == dwAlarmType)
                {
                    // Junction events carry the plate in the vehicle structure, but the confidence
                    // and colour in the object structure.
                    DEV_EVENT_TRAFFICJUNCTION_INFO eventInfo = (DEV_EVENT_TRAFFICJUNCTION_INFO)Marshal.PtrToStructure(pAlarmInfo, typeof(DEV_EVENT_TRAFFICJUNCTION_INFO));

                    // Same decoding as for gate events. Only the source field differs.
                    carNumber = Encoding.Default.GetString(eventInfo.stTrafficCar.szPlateNumber).Replace("\0", "").Trim();
                    strtime = eventInfo.UTC.dwYear.ToString() + "-" + eventInfo.UTC.dwMonth + "-" + eventInfo.UTC.dwDay + " " + eventInfo.UTC.dwHour
                        + ":" + eventInfo.UTC.dwMinute + ":" + eventInfo.UTC.dwSecond;
                    _processDeviceModel.EventType = 1;
                    //获取相似度
                    Reliability = Math.Round(Convert.ToDecimal(eventInfo.stuObject.nConfidence / 255.000), 4).ToString();
                    //获取车牌颜色,单双层
                    plateColor = GetPlateColor(eventInfo.stuObject.rgbaMainColor);
                }
                else if (EventIvs.EVENT_IVS_TRAFFIC_MANUALSNAP == dwAlarmType)
                {
                    // Manual-snap events are the only type that can change the gate-opening type.
                    DEV_EVENT_TRAFFIC_MANUALSNAP_INFO eventInfo = (DEV_EVENT_TRAFFIC_MANUALSNAP_INFO)Marshal.PtrToStructure(pAlarmInfo, typeof(DEV_EVENT_TRAFFIC_MANUALSNAP_INFO));
                    carNumber = Encoding.Default.GetString(eventInfo.stTrafficCar.szPlateNumber).Replace("\0", "").Trim();
                    strtime = eventInfo.UTC.dwYear.ToString() + "-" + eventInfo.UTC.dwMonth + "-" + eventInfo.UTC.dwDay + " " + eventInfo.UTC.dwHour
                        + ":" + eventInfo.UTC.dwMinute + ":" + eventInfo.UTC.dwSecond;
                    _processDeviceModel.EventType = 2;
                    // The raw byte is cast to the strobe enum. Only MANUAL changes the outcome.
                    EM_OPEN_STROBE_STATE strobeState = (EM_OPEN_STROBE_STATE)eventInfo.byOpenStrobeState;
                    // A manual strobe marks the record as a hand-controller opening, so it is
                    // routed to OnHandControlFinishedThread instead of the recognition handler.
                    if (strobeState == EM_OPEN_STROBE_STATE.MANUAL)
                    {
                        openGateType = OpenGateType.HandControlOpenGate;
                    }
                    //获取相似度
                    Reliability = Math.Round(Convert.ToDecimal(eventInfo.stuObject.nConfidence / 255.000), 4).ToString();
                    //获取车牌颜色,单双层
                    plateColor = GetPlateColor(eventInfo.stuObject.rgbaMainColor);
                }
                // An empty or malformed time string, for example from an unhandled event type,
                // falls back to the local time.
                try
                {
                    // The device time parts are parsed with the current culture.
                    time = DateTime.Parse(strtime);
                }
                catch
                {
                    time = DateTime.Now;
                }
                // An empty plate becomes "无车牌", and the same text is used as the folder and
                // file-name prefix further down.
                if (carNumber == "") carNumber = "无车牌";
                //去除车牌中车牌的汉字
                if (ConfigInfo.IsShieldingChineseChar && System.Text.RegularExpressions.Regex.IsMatch(carNumber, @"^[一-龥]{1}[A-Z]{1}"))
                {
                    // Removes the leading character. For example, a seven-character plate made of
                    // one Chinese character, one letter and five digits becomes six characters,
                    // which the next check then treats as longer than five.
                    carNumber = carNumber.Substring(1, carNumber.Length - 1);
                }
                // This overrides the colour from GetPlateColor. Any plate longer than five
                // characters, and any "无车牌" event, is reported as blue, so only plates of five or
                // fewer characters keep their decoded colour.
                if (carNumber.Length > 5 || carNumber == "无车牌")
                {
                    plateColor = "蓝色";
                }
                //获取大华通过标准图像接口传输过来的图片流，可以对图像进行优化操作
                byte[] buffer = null;
                // A zero size means no picture came with the event. buffer stays null and no save
                // thread is started.
                if (dwBufSize != 0)
                {
                    buffer = new byte[dwBufSize];
                    LogFile.WriteLogMessage("RF-LPR20D 相机触发从非托管内存取图片流,数据流长度:" + dwBufSize);
                    try
                    {
                        // Copies the native picture into managed memory before the callback
                        // returns.
                        Marshal.Copy(pBuffer, buffer, 0, buffer.Length);//非托管内存复制到托管内存
                    }
                    catch (Exception ex)
                    {
                        LogFile.WriteLogMessage("RF-LPR20D 相机触发从非托管内存取图片流异常,数据流长度:" + dwBufSize + " 异常原因:" + ex.Message);
                    }
                }
                // Only events with sequence value 2 are passed on. Every other sequence value is
                // decoded and then dropped.
                if (nSequence == 2)
                {
                    if (DaHuaCameraList != null && DaHuaCameraList.Count > 0)
                    {
                        // Keys are copied first because other threads may add cameras while this
                        // loop runs.
                        List<string> keys = new List<string>();
                        foreach (string key in DaHuaCameraList.Keys)
                        {
                            keys.Add(key);
                        }
                        for (int i = 0; i < keys.Count; i++)
                        {
                            if (!DaHuaCameraList.ContainsKey(keys[i]))
                                continue;
                            CameraItem item = DaHuaCameraList[keys[i]];
                            // Events are tied to cameras by subscription handle, not by IP. If two
                            // items share an lRet, the first one in key order receives the event.
                            if (item.lRet == lAnalyzerHandle)
                            {
                                // File name pattern: plate_yyyyMMddHHmmssfff.jpg. For plate A12345
                                // it is saved under \Capture_Images\yyyyMMdd\A12345\.
                                string imgname = carNumber + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".jpg";
                                // The path uses the local time of the callback, not the device
                                // time in camRecod.EventDt.
                                string path = "\\Capture_Images\\" + DateTime.Now.ToString("yyyyMMdd") + "\\" + carNumber + "\\";
                                CameraResult camRecod = new CameraResult();
                                camRecod.cameraID = item.carmeraId;
                                camRecod.cameraip = item.ip;
                                camRecod.channelid = 1;
                                camRecod.pateno = carNumber;
                                camRecod.FilePath = path;
                                camRecod.imagePath = path + imgname;
                                camRecod.imgName = imgname;
                                camRecod.Direction = direction;
                                camRecod.EventDt = time;
                                // 'D' marks records from this camera class.
                                camRecod.CameraBrand = 'D';
                                camRecod.Reliability = Reliability;
                                camRecod.openGateType = openGateType;
                                camRecod.Plate_Color = plateColor;
                                camRecod.CarColor = CarColor;
                                camRecod.CarBrand = CarBrand;
                                camRecod.CarType = CarType;
                                // The record is dispatched before the image thread starts, so the
                                // handlers may run before the picture file exists.
                                if (openGateType == OpenGateType.HandControlOpenGate)
                                {
                                    OnHandControlFinishedThread(camRecod);
                                    LogFile.WriteLogMessage("ip地址：" + item.ip + "，手控盒开闸");
                                }
                                else
                                {
                                    OnTransferFinishedThread(camRecod);
                                    LogFile.WriteLogMessage("ip地址：" + item.ip + "，识别车牌：" + carNumber);
                                }
                                // Without picture bytes, the record is still dispatched but no
                                // image is saved.
                                if (buffer != null)
                                {
                                    CameraImageResult cameraImageResult = new CameraImageResult();
                                    cameraImageResult.cameraIp = item.ip;
                                    cameraImageResult.carCode = carNumber;
                                    cameraImageResult.bs_img = buffer;
                                    cameraImageResult.FilePath = path;
                                    cameraImageResult.imageName = imgname;
                                    camRecod.cameraImageResult = cameraImageResult;
                                    // Each event with a picture gets its own background thread,
                                    // and the shared imgInfo receives the whole CameraResult.
                                    Thread _thread = new Thread(imgInfo.Save_Image);
                                    _thread.IsBackground = true;
                                    _thread.Start(camRecod);
                                }
                                // Stops after the first matching camera, so one event produces at
                                // most one record.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("通道相机触发识别错误，" + ex.ToString());
            }
            // The return value is 0 for every path, including caught exceptions.
            return 0;
        }
        /// <summary>
        /// 获取车牌颜色
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static string GetPlateColor(uint color)
        {
            // Maps the SDK plate colour value to a Chinese colour name. Values that match none of
            // the PlateColorEum constants give blue, the same as an explicit blue value.
            string plateColor = "蓝色";
            try
            {
                // The checks are exact equality against the constants, so a colour value with any
                // other bits set falls through to the blue default.
                if (PlateColorEum.Red == color)
                {
                    plateColor = "红色";
                }
                else if (PlateColorEum.Green == color)
                {
                    plateColor = "绿色";
                }
                else if (PlateColorEum.Blue == color)
                {
                    plateColor = "蓝色";
                }
                else if (PlateColorEum.White == color)
                {
                    plateColor = "白色";
                }
                else if (PlateColorEum.Black == color)
                {
                    plateColor = "黑色";
                }
                else if (PlateColorEum.Yellow == color)
                {
                    plateColor = "黄色";
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("大华相机获得车牌颜色失败！" + ex.ToString());
            }
            return plateColor;
        }

        /// <summary>
        /// 获取车身颜色
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static string GetCarColor(Color color)
        {
            // Maps a System.Drawing.Color to a Chinese colour name. It returns an empty string
            // when no entry matches.
            string carColor = "";
            try
            {
                // Color's == operator also compares whether a colour is named. A value built from
                // ARGB numbers does not equal the named colour with the same components.
                if (Color.Red == color)
                {
                    carColor = "红色";
                }
                else if (Color.Green == color)
                {
                    carColor = "绿色";
                }
                else if (Color.Blue == color)
                {
                    carColor = "蓝色";
                }
                else if (Color.White == color)
                {
                    carColor = "白色";
                }
                else if (Color.Black == color)
                {
                    carColor = "黑色";
                }
                else if (Color.Yellow == color)
                {
                    carColor = "黄色";
                }
                else if (Color.Gray == color)
                {
                    carColor = "灰色";
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("RV140获得车身颜色,异常！" + ex.ToString());
            }
            return carColor;
        }

        /// <summary>
        /// 获取车辆类型
        /// </summary>
        /// <param name="strCarType"></param>
        /// <returns></returns>
        public static int GetCarType(string strCarType)
        {
            // Maps a type string to a numeric car type: Motor gives 1, Bus gives 3 and Non-Motor
            // gives 6. Any other string, null included, gives 0.
            int carType = 0;
            try
            {
                // The comparison is ordinal and case sensitive, so "motor" gives 0.
                if ("Motor" == strCarType)
                {
                    carType = 1;
                }
                else if ("Non-Motor" == strCarType)
                {
                    carType = 6;
                }
                else if ("Bus" == strCarType)
                {
                    carType = 3;
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("RV140获得车辆类型,异常！" + ex.ToString());
            }
            return carType;
        }
        /// <summary>
        /// 发送抓拍命令
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <returns></returns>
        public static bool DHControlDevice(int lLoginID)
        {
            // Sends a manual-snapshot control command for channel 0. It returns the SDK result, or
            // false if marshalling or the call throws.
            bool bSuccess = false;
            try
            {
                CtrlType emtyp = CtrlType.DH_CTRL_REBOOT;
                // The first value assigned above is replaced here, so the command sent is always
                // DH_MANUAL_SNAP.
                emtyp = CtrlType.DH_MANUAL_SNAP;
                // The SDK waits up to 1000 ms for the device to answer.
                int nWaitTime = 1000;    //等待时间
                //手动抓拍参数
                MANUAL_SNAP_PARAMETER param = new MANUAL_SNAP_PARAMETER();
                // The parameter structure is copied into unmanaged memory, because the SDK takes
                // it as a raw pointer.
                IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(param));
                param.nChannel = 0;
                Marshal.StructureToPtr(param, ptr, true);
                bSuccess = Dahua_SDK.CLIENT_ControlDevice(lLoginID, emtyp, ptr, nWaitTime);
            }
            catch
            {
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Searches by the stored carmeraId, not by key. It returns that item's connect flag, or
        /// false when the camera is unknown or the list is empty.
        /// </summary>
        public override bool IsConnect(string CameraID)
        {
            bool bolResult = false;
            if (DaHuaCameraList != null && DaHuaCameraList.Count > 0)
            {
                List<string> keys = new List<string>();
                foreach (string key in DaHuaCameraList.Keys)
                {
                    keys.Add(key);
                }
                for (int i = 0; i < keys.Count; i++)
                {
                    if (!DaHuaCameraList.ContainsKey(keys[i]))
                        continue;
                    CameraItem item = DaHuaCameraList[keys[i]];
                    // Matches on carmeraId, which equals the key for items made by Initialization
                    // and AutoReconnectCamera.
                    if (item.carmeraId == CameraID)
                    {
                        bolResult = item.connect;
                        break;
                    }
                }
            }

            return bolResult;
        }

        /// <summary>
        /// Pulses a gate output: it switches the output on, waits 300 ms, and switches it off. It
        /// returns 0 when the final switch-off call succeeded, and 1 otherwise, including when the
        /// list is empty.
        /// </summary>
        public override int RemoteOpenGate(string CameraID, OpenGateType OpenType, int ChannelID, string ImagePath, int UserID)
        {
            // bret is overwritten by the second IOControl call, so the result reports the release,
            // not the opening.
            bool bret = false;
            if (DaHuaCameraList != null && DaHuaCameraList.Count > 0)
            {
                // An unknown CameraID throws KeyNotFoundException here, and this method does not
                // catch it.
                CameraItem item = DaHuaCameraList[CameraID];
                IntPtr p = IntPtr.Zero;
                ALARM_CONTROL alarmControl = new ALARM_CONTROL();
                ALARM_CONTROL[] ary_state = new ALARM_CONTROL[4];
                // Remote and recognition openings drive output 0, and every other opening type
                // drives output 1.
                if (OpenType == OpenGateType.RemoteOpenGate || OpenType == OpenGateType.RecognitionOPenGate)
                {
                    // If output 0 or 1 already reads as on, for example held by UrgentOpenGate,
                    // the method returns 1 without pulsing.
                    ary_state = QueryQueryIOControlState(CameraID);
                    // A failed state query yields zeroed states, which read as off, so the pulse
                    // still goes ahead.
                    if (ary_state[0].state == 1 || ary_state[1].state == 1)
                        return 1;
                    alarmControl.index = 0;
                }
                else
                {
                    ary_state = QueryQueryIOControlState(CameraID);
                    if (ary_state[0].state == 1 || ary_state[1].state == 1)
                        return 1;
                    alarmControl.index = 1;
                }
                // state 1 switches the selected output on. The same structure is marshalled again
                // below with state 0 to switch it off.
                alarmControl.state = 1;
                p = Marshal.AllocHGlobal(Marshal.SizeOf(alarmControl));
                Marshal.StructureToPtr(alarmControl, p, true);
                int cbOutBuffer = Marshal.SizeOf(alarmControl);
                bret = Dahua_SDK.CLIENT_IOControl(item.loginid, IOTYPE.DH_ALARMOUTPUT, p, cbOutBuffer);
                Marshal.FreeHGlobal(p);
                // The output stays on for 300 ms. This call blocks the caller for that time.
                Thread.Sleep(300);
                alarmControl.state = 0;
                p = Marshal.AllocHGlobal(Marshal.SizeOf(alarmControl));
                Marshal.StructureToPtr(alarmControl, p, true);
                cbOutBuffer = Marshal.SizeOf(alarmControl);
                bret = Dahua_SDK.CLIENT_IOControl(item.loginid, IOTYPE.DH_ALARMOUTPUT, p, cbOutBuffer);
                Marshal.FreeHGlobal(p);
                LogFile.WriteLogMessage("发送开闸命令返回" + bret + ",相机ip：" + CameraID + ",通道号:" + ChannelID + ",准备发送落闸命令");
            }

            // 0 means success and 1 means failure, the reverse of a boolean.
            if (bret)
                return 0;
            else
                return 1;
        }
        /// <summary>
        /// Holds a gate output on without releasing it. Both outputs are first cleared through
        /// RemoveUrgentState, then the chosen one is set on, and it stays on until
        /// RemoveUrgentState runs again.
        /// </summary>
        public override int UrgentOpenGate(string CameraID, OpenGateType OpenType, int ChannelID, string ImagePath, int UserID)
        {
            bool bret = false;
            if (DaHuaCameraList != null && DaHuaCameraList.Count > 0)
            {
                // Clears outputs 0 and 1 first, so only one held output is on at a time.
                RemoveUrgentState(CameraID, OpenGateType.RemoveUrgent);
                CameraItem item = DaHuaCameraList[CameraID];
                IntPtr p = IntPtr.Zero;
                ALARM_CONTROL alarmControl = new ALARM_CONTROL();
                // An UrgentOpenGate request holds output 0, and any other type holds output 1.
                if (OpenType == OpenGateType.UrgentOpenGate)
                {
                    alarmControl.index = 0;
                }
                else
                {
                    alarmControl.index = 1;
                }
                // No off command follows, unlike RemoteOpenGate, so the output stays on.
                alarmControl.state = 1;
                p = Marshal.AllocHGlobal(Marshal.SizeOf(alarmControl));
                Marshal.StructureToPtr(alarmControl, p, true);
                int cbOutBuffer = Marshal.SizeOf(alarmControl);
                bret = Dahua_SDK.CLIENT_IOControl(item.loginid, IOTYPE.DH_ALARMOUTPUT, p, cbOutBuffer);
            }
            if (bret)
                return 0;
            else
                return 1;
        }
        /// <summary>
        /// Switches alarm outputs 0 and 1 off, one after the other. It returns 0 when the second
        /// call succeeded and 1 otherwise, including when the list is empty.
        /// </summary>
        public override int RemoveUrgentState(string CameraID, OpenGateType OpenType)
        {
            bool bret = false;
            if (DaHuaCameraList != null && DaHuaCameraList.Count > 0)
            {
                CameraItem item = DaHuaCameraList[CameraID];
                IntPtr p = IntPtr.Zero;
                ALARM_CONTROL alarmControl = new ALARM_CONTROL();
                // Output 0 is cleared first, and this call's result is overwritten by the output 1
                // call below.
                alarmControl.index = 0;
                alarmControl.state = 0;
                p = Marshal.AllocHGlobal(Marshal.SizeOf(alarmControl));
                Marshal.StructureToPtr(alarmControl, p, true);
                int cbOutBuffer = Marshal.SizeOf(alarmControl);
                bret = Dahua_SDK.CLIENT_IOControl(item.loginid, IOTYPE.DH_ALARMOUTPUT, p, cbOutBuffer);
                // A fresh structure is built for output 1, so nothing carries over from the first
                // call.
                alarmControl = new ALARM_CONTROL();
                alarmControl.index = 1;
                alarmControl.state = 0;
                p = Marshal.AllocHGlobal(Marshal.SizeOf(alarmControl));
                Marshal.StructureToPtr(alarmControl, p, true);
                cbOutBuffer = Marshal.SizeOf(alarmControl);
                bret = Dahua_SDK.CLIENT_IOControl(item.loginid, IOTYPE.DH_ALARMOUTPUT, p, cbOutBuffer);
            }
            // Only the output 1 result reaches the return value.
            if (bret)
                return 0;
            else
                return 1;
        }
        /// <summary>
        /// Reads the on/off state of the camera's alarm outputs into four ALARM_CONTROL entries.
        /// RemoteOpenGate checks entries 0 and 1 before pulsing.
        /// </summary>
        public ALARM_CONTROL[] QueryQueryIOControlState(string CameraID)
        {
            // When the list is empty or the query fails, four zeroed states are returned, and the
            // gate methods read those as "not on".
            ALARM_CONTROL[] ary_state = new ALARM_CONTROL[4];
            // An unknown CameraID with a non-empty list throws from the indexer, and this method
            // does not catch it.
            if (DaHuaCameraList != null && DaHuaCameraList.Count > 0)
            {
                CameraItem item = DaHuaCameraList[CameraID];
                int res = 0;
                // The buffer holds four ALARM_CONTROL structures, matching the array that is
                // returned.
                int length = Marshal.SizeOf(new ALARM_CONTROL()) * 4;
                IntPtr point = Marshal.AllocHGlobal(length);
                // The query waits up to 1000 ms. res receives the number of bytes the SDK returns,
                // and it is not checked.
                bool _query_states = Dahua_SDK.CLIENT_QueryIOControlState(item.loginid, IOTYPE.DH_ALARMOUTPUT, point, length, out res, 1000);
                // The entries are copied only when the query succeeded. Otherwise the array keeps
                // its zeroed entries.
                for (int i = 0; _query_states && i < 4; i++)
                {
                    IntPtr newPoint = (IntPtr)(point.ToInt64() + (i * sizeof(int)));
                    ary_state[i] = (ALARM_CONTROL)Marshal.PtrToStructure(newPoint, typeof(ALARM_CONTROL));
                }
                Marshal.FreeHGlobal(point);
            }

            return ary_state;
        }
        /// <summary>
        /// 添加相机记录
        /// *重载函数区分相同的通道
        /// </summary>
        /// <param name="CameraIP"></param>
        public static void Add_AlarmRecord(object CameraIP)
        {
            // Stores a "network lost" alarm row for a camera IP. Both DisConnectEvent and any
            // other caller can use it, and a failure is only logged.
            try
            {
                DormeVo.Model.tc_systemalarm model = new DormeVo.Model.tc_systemalarm();
                DormeVo.BLL.tc_systemalarm bll = new DormeVo.BLL.tc_systemalarm();
                DormeVo.BLL.view_camerabychannel bllview = new DormeVo.BLL.view_camerabychannel();
                // CameraIP is an object and is turned into text, which lets DisConnectEvent pass
                // its StringBuilder directly.
                DormeVo.Model.view_camerabychannel viewmodel = bllview.GetModelByCameraIP(CameraIP.ToString());
                // With no channel found, the row is still written, with ChannleID left at its
                // default.
                if (viewmodel != null)
                {
                    model.ChannleID = viewmodel.ChannelID;
                }
                // The description is the IP followed by a fixed Chinese text meaning the plate
                // reader lost its network.
                model.AlarmDesc = CameraIP + "车牌识别器断网";
                model.AlarmDate = DateTime.Now;
                bll.Add(model);
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("添加相机断网记录失败，" + ex.ToString());
            }
        }
        /// <summary>
        /// Body of the poll thread. The argument must be a boxed int of seconds, because the cast
        /// throws for any other type. A value of zero or less returns at once and no polling
        /// happens.
        /// </summary>
        public static void WhileRealLoadPicture(object CameraPollTime)
        {
            // Zero or a negative period turns polling off completely.
            if ((int)CameraPollTime > 0)
            {
                while (true)
                {
                    try
                    {
                        // Sleeps before the first pass, so the first retry happens one period
                        // after Video_Init.
                        Thread.Sleep((int)CameraPollTime * 1000);  //轮训相机有没有订阅事件、是否处于连接状态
                        // Queued logins are retried before the subscription check, so cameras
                        // restored here are seen as connected by loopNoSubed in the same pass.
                        AutoReconnectCamera();     //继续订阅
                        // Exceptions from either step are logged, and the loop goes on to the next
                        // period.
                        loopNoSubed();
                    }
                    catch (Exception ex)
                    {
                        LogFile.WriteLogMessage("轮询重新订阅,登录事件失败," + ex.ToString());
                    }
                }
            }
        }
        /// <summary>
        /// 自动重新连接
        /// </summary>
        private static void AutoReconnectCamera()
        {
            // Holds the queue lock for the whole pass. DisConnectEvent waits on the same lock
            // while logins are retried, and each login may block for a while.
            lock (dic_notconnectcamera)
            {
                try
                {
                    // An empty queue skips the pass, with no logging.
                    if (dic_notconnectcamera != null && dic_notconnectcamera.Count > 0)
                    {
                        // IDs that logged in are collected here and removed only after the loop,
                        // so the queue is not changed while it is being enumerated.
                        List<string> connectedCameraIDList = new List<string>();
                        foreach (CameraItem item in dic_notconnectcamera.Values)
                        {
                            NET_DEVICEINFO deviceInfo = new NET_DEVICEINFO();
                            int nError = 0;
                            //重新登录
                            int loginID = Dahua_SDK.DHLogin(item.ip, (ushort)int.Parse(item.port), item.name, item.password, out deviceInfo, out nError);
                            // Any nonzero handle counts as success here, where the Connect
                            // overloads need a value above zero.
                            if (loginID != 0)
                            {
                                connectedCameraIDList.Add(item.carmeraId);//队列值无法被删除还在处理，这里先保存后再删除
                                LogFile.WriteLogMessage("相机：" + item.ip + ",返回值：" + loginID + ",重连登录成功...");

                                // The shared list lock keeps loopNoSubed from walking the list
                                // while the item is replaced or updated.
                                lock (DaHuaCameraList)
                                {
                                    //登录成功再次订阅事件
                                    if (!DaHuaCameraList.ContainsKey(item.carmeraId))
                                    {
                                        // A camera missing from the list gets a new item copied
                                        // from the queued one. Its preview fields are not copied,
                                        // so only the queued item's handles are used below.
                                        CameraItem itemNew = new CameraItem();
                                        itemNew.carmeraId = item.carmeraId;
                                        itemNew.ip = item.ip;
                                        itemNew.loginid = loginID;//返回登录句柄
                                        itemNew.carmeraType = item.carmeraType;
                                        itemNew.port = item.port;
                                        itemNew.name = item.name;
                                        itemNew.password = item.password;
                                        itemNew.connect = true;
                                        DaHuaCameraList.Add(item.carmeraId, itemNew);
                                    }
                                    else
                                    {
                                        // For an existing entry only the handle and flag change,
                                        // and the old subscription handle is replaced a few lines
                                        // below.
                                        DaHuaCameraList[item.carmeraId].loginid = loginID;
                                        DaHuaCameraList[item.carmeraId].connect = true;
                                    }
                                    //大华订阅事件
                                    int lRet = Dahua_SDK.CLIENT_RealLoadPictureEx(loginID, 0, EventIvs.EVENT_IVS_ALL, true, fAnalyzerData, 0, IntPtr.Zero);
                                    // The new subscription handle replaces the old one, so events
                                    // from this login match this camera in AnalyzerDataCallBack. A
                                    // zero result leaves it for SubCameraEvent to retry.
                                    DaHuaCameraList[item.carmeraId].lRet = lRet;
                                    //是否处于预览状态
                                    if (item.previewHandle > 0)
                                    {
                                        // A preview that existed before the drop is restarted on
                                        // the same form handle with the new login, on channel 0.
                                        int channelid = 0;
                                        int real = Dahua_SDK.CLIENT_RealPlay(loginID, channelid, item.frmHandle);
                                        if (real > 0)
                                        {
                                            DaHuaCameraList[item.carmeraId].preview = true;
                                            DaHuaCameraList[item.carmeraId].previewHandle = real;
                                        }
                                    }
                                    LogFile.WriteLogMessage("相机：" + item.ip + ",返回值：" + lRet + ";重连等待视频触发识别...");
                                }
                            }
                        }
                        // Logged once per pass. The failed count is the number of cameras that
                        // remain queued for the next period.
                        LogFile.WriteLogMessage("重连登录成功相机数量：" + connectedCameraIDList.Count + ",未成功连接数量:" + (dic_notconnectcamera.Count - connectedCameraIDList.Count));
                        // Only the cameras that logged in leave the queue. Failed ones are retried
                        // on every later pass, with no limit.
                        for (var i = 0; i < connectedCameraIDList.Count; i++)
                        {
                            CameraItem value = null;
                            dic_notconnectcamera.TryRemove(connectedCameraIDList[i], out value);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogFile.WriteLogMessage("重新连接识别相机失败," + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Walks every camera and asks SubCameraEvent to resubscribe any that is connected but has
        /// no subscription handle.
        /// </summary>
        private static void loopNoSubed()
        {
            try
            {
                // Skips the pass when the list is null, for example after Disconnect(), or when it
                // is empty.
                if (DaHuaCameraList != null && DaHuaCameraList.Count > 0)
                {
                    // The list lock is held while SubCameraEvent logs in again. Connect takes the
                    // same lock on the same thread, which Monitor allows.
                    lock (DaHuaCameraList)
                    {
                        List<string> keys = new List<string>();
                        foreach (string key in DaHuaCameraList.Keys)
                        {
                            keys.Add(key);
                        }
                        for (int j = 0; j < keys.Count; j++)
                        {
                            // Keys come from the copy made above under the lock, so each key is
                            // still present.
                            CameraItem item = DaHuaCameraList[keys[j]];
                            SubCameraEvent(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("检测相机未订阅成功事件失败，" + ex.ToString());
            }
        }

        /// <summary>
        /// 二次订阅功能
        /// </summary>
        /// <param name="item"></param>
        private static void SubCameraEvent(CameraItem item)
        {
            // Cameras marked disconnected are left to the reconnect queue instead.
            if (!item.connect)
            {
                return;
            }
            // lRet zero means the event subscription never returned a handle, so the camera is
            // connected but receives no events.
            if (item.lRet == 0)
            {
                Dahua_Camera cameraInstance = new Dahua_Camera();
                // Goes through the ping-first Connect. It logs out the old session, logs in again
                // and subscribes, and does nothing if the host does not answer the ping.
                bool result = cameraInstance.Connect(item.carmeraId, item.carmeraType, item.ip, int.Parse(item.port), item.name, item.password);
                if (result)
                {
                    LogFile.WriteLogMessage("相机IP:" + item.ip + "二次订阅成功");
                }
            }
        }

        /// <summary>
        /// Returns true only when the camera is known, the device-state query succeeds, and the
        /// first alarm output reads 1.
        /// </summary>
        public bool QueryIOControlState(string CameraID)
        {
            bool bResult = false;
            if (DaHuaCameraList != null && DaHuaCameraList.Count > 0)
            {
                if (DaHuaCameraList.ContainsKey(CameraID))
                {
                    CameraItem item = DaHuaCameraList[CameraID];
                    int res = 0;
                    // The buffer is sized for one NET_CLIENT_ALARM_STATE, which is read back in
                    // full on success.
                    int length = Marshal.SizeOf(new NET_CLIENT_ALARM_STATE());
                    IntPtr point = Marshal.AllocHGlobal(length);
                    //主板的通道号默认 0
                    bool _query_states = Dahua_SDK.CLIENT_QueryDevState(item.loginid, (int)DH_DEVSTATE_TYPE.DH_DEVSTATE_ALARMOUT, point, length, out res, 1000);
                    // A failed query, or one that times out after 1000 ms, leaves the result
                    // false.
                    if (_query_states)
                    {
                        NET_CLIENT_ALARM_STATE state = (NET_CLIENT_ALARM_STATE)Marshal.PtrToStructure(point, typeof(NET_CLIENT_ALARM_STATE));
                        // Only the first entry of dwAlarmState is checked. The other outputs do
                        // not affect the result.
                        if (state.dwAlarmState[0] == 1)
                            bResult = true;
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Returns true only when the lookup below returns a non-null list with at least one entry.
        /// Any exception is logged and gives false.
        /// </summary>
        public override bool FindWhiteItem(string CarCode, int CameraID)
        {
            try
            {
                // The camera ID is passed as text, and the return value of this call is not used.
                LF.LF.GetLoginID(CameraID.ToString());
                // Only whether the returned list has entries matters here, not what the entries
                // contain.
                var ls_findItem = LF.LF.FindRecordFunc(CarCode, true);
                //避免为null或者没拿到相关值
                if (ls_findItem != null && ls_findItem.Count > 0)
                { return true; }
                else { return false; }

            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("RV140查找" + CarCode + ";CameraID:" + CameraID + "相机白名单,异常" + ex);
                return false;
            }
        }
    }
}
