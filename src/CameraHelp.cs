/*
 * Connects, disconnects and lists recognition cameras of three brands: Dahua, BJ and RV140e. The
 * brand is chosen by the model's CameraBrandType. Each connect path opens the camera and verifies
 * it with CheckCamera. It then writes the camera ID to CameraConfigInfo.ini under an entry or exit
 * key chosen by InOrOut, and raises ShowCaremaVideoEvent so subscribers can show the video. The BJ
 * and RV140e paths verify on a temporary session that they close before reconnecting by camera ID;
 * the Dahua path verifies on the live connection. The static dictionaries DaHuaCameraList,
 * NEWIdCameraList and CameraE.CameraList, keyed by the camera ID as a string, are read by the
 * listing and pruning methods and updated by the disconnect methods, which raise
 * ClearCaremaVideoEvent first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Commons.Forms;
using DormeVo.Commons.VideoRecognition;
using Util;
using DormeVo.Model;

namespace DormeVo.Commons
{
    public class CameraHelp
    {
        /// <summary>
        /// Native handles for BJ cameras. Only index 0 is written in this class, by
        /// NewConnectCamrea, while the whole array is passed to CheckBJID. Being static, it keeps
        /// the handle of the latest BJ probe across calls.
        /// </summary>
        private static IntPtr[] pUid = new IntPtr[] { IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero };
        /// <summary>
        /// These three shared instances are used only by the parameterless DisAllConnect. The
        /// connect and disconnect methods create their own local instances instead.
        /// </summary>
        private static Dahua_Camera Camera_dah = new Dahua_Camera();
        private static NewIdentify_Camera new_camera = new NewIdentify_Camera();
 
        private static CameraE cameraE = new CameraE();
        /// <summary>
        /// 显示相机视频的事件
        /// </summary>
       public static event ShowCaremaVideodelegate ShowCaremaVideoEvent;
        /// <summary>
       /// 清除相机视频事件
        /// </summary>
       public static event ClearCaremaVideodelegate ClearCaremaVideoEvent;
       /// <summary>
       /// 根据传入相机的的类型调用不同相机的连接
       /// </summary>
       public static bool  ConnectCamera(view_camerabychannel model_viewcamera)
       {
           // Callers must pass a non-null model here, because the brand is read before any
           // per-brand null check runs.
           switch (model_viewcamera.CameraBrandType)
            {
                case (int)CameraTypeEnum.Dahua:
                    // The callee overwrites this out value and it is then discarded. Callers that
                    // need to know whether the identifier check failed must call the two-argument
                    // overload directly.
                    bool IsExistIdentifier = true;
                    return ConnectCamera(model_viewcamera, out IsExistIdentifier);                
                case (int)CameraTypeEnum.BJ:
                    return  NewConnectCamrea(model_viewcamera);
               case (int)CameraTypeEnum.RV140e:
                   return ConnectCameraE(model_viewcamera);
                // Any brand value other than the three known ones counts as a failed connect, with
                // no message and no log entry.
                default:
                    return false;
            }
       }
        /// <summary>
        /// 连接大华相机
        /// </summary>
        /// <param name="model_viewcamera"></param>
        /// <returns></returns>
        public static bool ConnectCamera(view_camerabychannel model_viewcamera, out bool IsExistIdentifier)
        {
            // This is set before the null check so the out parameter is assigned on every return.
            // Only a failed CheckCustomData turns it false, so a false result with this still true
            // means either a null model or a failed Connect.
            IsExistIdentifier = true;
            if (model_viewcamera == null)
            {
                DevMessageBox.Info("识别相机没有找到对应的通道");
                return false;
            }


            // A new local instance, separate from the static field of the same name, performs the
            // connect.
            Dahua_Camera Camera_dah = new Dahua_Camera();

            bool IsConnect = Camera_dah.Connect(model_viewcamera.CameraID.ToString());
            if (IsConnect)
            {
                Commons.VideoRecognition.CheckCamera checkobj = new Commons.VideoRecognition.CheckCamera();
                // The custom-data check runs on the live connection. If it fails, the camera is
                // disconnected, the error is logged and shown, and the method returns false
                // without writing the ini file or raising the show event.
                if (!checkobj.CheckCustomData(model_viewcamera.CameraID.ToString()))
                {
                    IsExistIdentifier = false;
                    Camera_dah.Disconnect(model_viewcamera.CameraID.ToString());
                    string sErr = model_viewcamera.CameraIP + "识别相机没有初始化，无法正常使用。";
                    Util.LogFile.WriteLogMessage(sErr);
                    DevMessageBox.Info(sErr);
                  
                    return false;
                }




                // The ini file sits next to the executable. InOrOut 0 writes the camera ID to the
                // 进口摄像机 key, and any other value writes it to 出口摄像机, both in section 摄像机.
                string Camera_config = Application.StartupPath + "\\CameraConfigInfo.ini";
                if (model_viewcamera.InOrOut == 0)
                {
                    Util.FileClass.WritePrivateProfileString("摄像机", "进口摄像机", model_viewcamera.CameraID.ToString(),Camera_config);
                }
                else
                {
                    Util.FileClass.WritePrivateProfileString("摄像机", "出口摄像机", model_viewcamera.CameraID.ToString(), Camera_config);
                }

                // The show event is raised only after the ini write, so subscribers only see
                // cameras that passed the check.
                CaremaVideo(model_viewcamera);

            }
            return IsConnect;
        }
        
        /// <summary>
        /// 查看相机对应的通道关注的相机
        /// </summary>
        public static void CaremaVideo(view_camerabychannel model_viewcamera)
        {
            // With no subscriber the event is null, and this check turns the call into a no-op
            // instead of a NullReferenceException.
            if (ShowCaremaVideoEvent != null)
            {
                    ShowCaremaVideoEvent(model_viewcamera);
            }
        }
       
       
        /// <summary>
        /// 连接BJ相机
        /// </summary>
        /// <param name="model_viewcamera"></param>
        /// <returns></returns>
        public static bool NewConnectCamrea(view_camerabychannel model_viewcamera)
        {
            // Starts true, so only a zero handle from the SDK open or an exception marks failure
            // before the brand connect sets it again.
            bool isconnect = true;
            try
            {
                if (model_viewcamera == null)
                {
                    DevMessageBox.Info("识别相机没有找到对应的通道");
                    return false;
                }


                NewIdentify_Camera new_camera = new NewIdentify_Camera();

                // Opens a direct SDK session by IP with fixed arguments, used only to probe the
                // camera. A zero handle means the open failed; every later step is then skipped
                // and false is returned without a message box.
                pUid[0] = ipcsdk.ICE_IPCSDK_Open(model_viewcamera.CameraIP, 1, 554, 8117, 8080, 1, 0, IntPtr.Zero, 0, IntPtr.Zero);

                if (pUid[0] == IntPtr.Zero)
                {
                    isconnect = false;
                }

                if (isconnect)
                {
                    Commons.VideoRecognition.CheckCamera checkobj = new Commons.VideoRecognition.CheckCamera();
                    Commons.VideoRecognition.NewIdentify_Camera camera = new Commons.VideoRecognition.NewIdentify_Camera();
                   
                    // The probe handle is closed on both branches before the real connect, so the
                    // identifier check and the working connection use separate sessions.
                    if (!checkobj.CheckBJID(pUid))
                    {
                        camera.Disconnect(pUid[0]);
                        string sErr = model_viewcamera.CameraIP + "识别相机没有初始化，无法正常使用。";
                        Util.LogFile.WriteLogMessage(sErr);
                        DevMessageBox.Info(sErr);
                        return false;
                    }
                    camera.Disconnect(pUid[0]);

                    // Recognition-type cameras connect with mode 2 and every other type with mode
                    // 1. The result replaces isconnect, so a failed reconnect also returns false,
                    // with no ini write and no show event.
                    if (model_viewcamera.CameraType == (int)CameraTypeEnum.Recognition)
                        isconnect = camera.ConnectCamera(model_viewcamera.CameraID.ToString(), 2);
                    else
                        isconnect = camera.ConnectCamera(model_viewcamera.CameraID.ToString(), 1);

                    if (isconnect)
                    {
                        string Camera_config = Application.StartupPath + "\\CameraConfigInfo.ini";
                        if (model_viewcamera.InOrOut == 0)
                        {
                            Util.FileClass.WritePrivateProfileString("摄像机", "进口摄像机", model_viewcamera.CameraID.ToString(), Camera_config);
                        }
                        else
                        {
                            Util.FileClass.WritePrivateProfileString("摄像机", "出口摄像机", model_viewcamera.CameraID.ToString(), Camera_config);
                        }

                        CaremaVideo(model_viewcamera);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, and the connect counts as failed.
                isconnect = false;
                LogFile.WriteLogMessage("连接BJ的相机失败！" + ex);
            }
            return isconnect;
        }
        /// <summary>
        /// RV140E相机连接
        /// </summary>
        /// <param name="model_viewcamera"></param>
        /// <returns></returns>
        public static bool ConnectCameraE(view_camerabychannel model_viewcamera)
        {
            bool isconnect = true;
            try
            {
                if (model_viewcamera == null)
                {
                    DevMessageBox.Info("识别相机没有找到对应的通道");
                    return false;
                }


              
                
               CameraE camera = new CameraE();
               int loginId = camera.ConnectCamera_SDK(model_viewcamera.CameraIP, model_viewcamera.CameraPort);
               // ConnectCamera_SDK returns a login ID, and a negative value means the login
               // failed. In that case the method returns false without any message.
               if (loginId < 0)
               {
                   isconnect = false;
               }
                if (isconnect)
                {
                    Commons.VideoRecognition.CheckCamera checkobj = new Commons.VideoRecognition.CheckCamera();

                    // As in the BJ path, the check runs on a temporary login that is closed before
                    // ConnectCamera reconnects by camera ID. The reconnect uses mode 2 for
                    // Recognition type and 1 otherwise.
                    if (!checkobj.CheckCameraE(loginId))
                    {
                        camera.Disconnect(loginId);
                        string sErr = model_viewcamera.CameraIP + "识别相机没有初始化，无法正常使用。";
                        Util.LogFile.WriteLogMessage(sErr);
                        DevMessageBox.Info(sErr);
                        return false;
                    }
                    camera.Disconnect(loginId);


                    if (model_viewcamera.CameraType == (int)CameraTypeEnum.Recognition)
                        isconnect = camera.ConnectCamera(model_viewcamera.CameraID.ToString(), 2);
                    else
                        isconnect = camera.ConnectCamera(model_viewcamera.CameraID.ToString(), 1);

                    if (isconnect)
                    {
                        string Camera_config = Application.StartupPath + "\\CameraConfigInfo.ini";
                        if (model_viewcamera.InOrOut == 0)
                        {
                            Util.FileClass.WritePrivateProfileString("摄像机", "进口摄像机", model_viewcamera.CameraID.ToString(), Camera_config);
                        }
                        else
                        {
                            Util.FileClass.WritePrivateProfileString("摄像机", "出口摄像机", model_viewcamera.CameraID.ToString(), Camera_config);
                        }

                        CaremaVideo(model_viewcamera);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into a false result, including one from the
                // ini write or from an event subscriber inside the try.
                isconnect = false;
                LogFile.WriteLogMessage("添加RV140E相机连接,异常" + ex);
            }
            return isconnect;
        }
        /// <summary>
        /// 断开大华相机
        /// </summary>
        /// <param name="model_viewcamera"></param>
        /// <returns></returns>
        public static bool DisConnect(view_camerabychannel model_viewcamera)
        {
            // A null model only shows the message and execution continues. Reading CameraID inside
            // the try then throws, and the catch turns that into a false result.
            if (model_viewcamera == null)
                DevMessageBox.Info("识别相机没有找到对应的通道");

            bool IsDisConnect = false;
            try
            {
                Dahua_Camera Camera_dah = new Dahua_Camera();
                IsDisConnect = Camera_dah.Disconnect(model_viewcamera.CameraID.ToString());
                // The dictionary is touched only when Disconnect reports success. Otherwise the
                // entry stays in DaHuaCameraList and false is returned.
                if (IsDisConnect)
                {
                    if (Dahua_Camera.DaHuaCameraList.ContainsKey(model_viewcamera.CameraID.ToString()))
                    {
                        // The clear event fires only when the entry has a window handle and the
                        // event has at least one subscriber, and only then is the handle reset to
                        // zero. The entry is removed from DaHuaCameraList whether or not the event
                        // fired.
                        if (Dahua_Camera.DaHuaCameraList[model_viewcamera.CameraID.ToString()].frmHandle != IntPtr.Zero)
                        {
                            //清除屏幕相机视频显示数据
                            if (ClearCaremaVideoEvent != null)
                            {
                                ClearCaremaVideoEvent(model_viewcamera);
                                Dahua_Camera.DaHuaCameraList[model_viewcamera.CameraID.ToString()].frmHandle = IntPtr.Zero;
                            }
                        }

                        Dahua_Camera.DaHuaCameraList.Remove(model_viewcamera.CameraID.ToString());
                    }
                }
            }
            catch (Exception)
            {
                IsDisConnect = false;
            }
            return IsDisConnect;

        }

        /// <summary>
        /// 断开BJ相机
        /// </summary>
        /// <param name="model_viewcamera"></param>
        /// <returns></returns>
        public static bool NewDisConnect(view_camerabychannel model_viewcamera)
        {

            bool IsDisConnect = false;
            try
            {
                NewIdentify_Camera new_camera = new NewIdentify_Camera();
                // The Disconnect result is not checked. Unless something throws, the method
                // returns true even when the camera is not in NEWIdCameraList.
                new_camera.Disconnect(model_viewcamera.CameraID.ToString());

                if (NewIdentify_Camera.NEWIdCameraList.ContainsKey(model_viewcamera.CameraID.ToString()))
                {
                    // Unlike the Dahua path, the entry stays in NEWIdCameraList. Only its window
                    // handle is reset, and only when the clear event has a subscriber.
                    if (NewIdentify_Camera.NEWIdCameraList[model_viewcamera.CameraID.ToString()].frmHandle != IntPtr.Zero && ClearCaremaVideoEvent != null)
                    {
                        ClearCaremaVideoEvent(model_viewcamera);
                        NewIdentify_Camera.NEWIdCameraList[model_viewcamera.CameraID.ToString()].frmHandle = IntPtr.Zero;
                    }
                }
                
                IsDisConnect = true;
            }
            catch (Exception)
            {
                IsDisConnect = false;
            }
            return IsDisConnect;

        }
        /// <summary>
        /// RV140E相机
        /// </summary>
        /// <param name="model_viewcamera"></param>
        /// <returns></returns>
        public static bool DisConnectCameraE(view_camerabychannel model_viewcamera)
        {

            bool IsDisConnect = false;
            try
            {
                CameraE camera = new CameraE();
                camera.Disconnect(model_viewcamera.CameraID.ToString());

                if (CameraE.CameraList.ContainsKey(model_viewcamera.CameraID.ToString()))
                {
                    if (CameraE.CameraList[model_viewcamera.CameraID.ToString()].frmHandle != IntPtr.Zero && ClearCaremaVideoEvent != null)
                    {
                        ClearCaremaVideoEvent(model_viewcamera);
                        // Here the entry's login ID is set to -1 instead of resetting frmHandle,
                        // and the entry stays in CameraE.CameraList.
                        CameraE.CameraList[model_viewcamera.CameraID.ToString()].loginid = -1;
                    }
                }

                IsDisConnect = true;
            }
            catch (Exception)
            {
                IsDisConnect = false;
            }
            return IsDisConnect;

        }
        /// <summary>
        /// 断开所有连接
        /// </summary>
        public static void DisAllConnect()
        {
            // Uses the static shared instances and tears down each brand in the order Dahua, BJ,
            // RV140e. It does not raise ClearCaremaVideoEvent.
            Camera_dah.DisconnectAllCamera();//断开大华相机
            new_camera.NEWDisconnect();//断开BJ相机
            cameraE.DisconnectAll();//断开RV140
        }
        /// <summary>
        /// 断开所有连接
        /// </summary>
        public static void DisAllConnect(List<view_camerabychannel> lstcamerabychannel)
        {
            // A null or empty list does nothing. Items of any other brand are skipped, and each
            // per-camera result is ignored.
            if (lstcamerabychannel!=null&&lstcamerabychannel.Count!=0)
            {
                foreach (var item in lstcamerabychannel)
                {
                    if (item.CameraBrandType == (int)Commons.CameraTypeEnum.Dahua)
                    {
                        DisConnect(item);
                    }
                    else if (item.CameraBrandType == (int)Commons.CameraTypeEnum.BJ)
                    {
                        NewDisConnect(item);
                    }
                    else if (item.CameraBrandType==(int)Commons.CameraTypeEnum.RV140e)
                    {
                        DisConnectCameraE(item);
                    }
                }
            }
        }

     /// <summary>
     /// 获得已经连接的相机列表
     /// </summary>
     /// <returns></returns>
        public static List<int> GetConnectedCameraList()
        {
            // Collects the IDs whose CameraItem has connect set, from the BJ, Dahua and RV140e
            // dictionaries in that order. Every key must parse as an int or int.Parse throws, and
            // an ID present in more than one dictionary appears more than once. Example: BJ {"3":
            // connected, "5": not} plus Dahua {"7": connected} gives [3, 7].
            List<int> connectList = new List<int>();
          
            //已经连接的相机，将实时重新核对连接的相机
            if (NewIdentify_Camera.NEWIdCameraList != null)
            {
                foreach (KeyValuePair<string, CameraItem> item in NewIdentify_Camera.NEWIdCameraList)
                {
                    if (item.Value.connect)
                    {
                        connectList.Add(int.Parse(item.Key));
                        LogFile.WriteLogMessage("记录已连接的相机：Id为 " + item.Key );
                    }
                }
            }
            if (Dahua_Camera.DaHuaCameraList != null)
            {
                foreach (KeyValuePair<string, CameraItem> item in Dahua_Camera.DaHuaCameraList)
                {
                    if (item.Value.connect)
                    {
                        connectList.Add(int.Parse(item.Key));
                        LogFile.WriteLogMessage("记录已连接的相机：Id为 " + item.Key );
                    }
                }
            }
            if (CameraE.CameraList != null)
            {
                foreach (KeyValuePair<string, CameraItem> item in CameraE.CameraList)
                {
                    if (item.Value.connect)
                    {
                        connectList.Add(int.Parse(item.Key));
                        LogFile.WriteLogMessage("记录已连接的相机：Id为 " + item.Key );
                    }
                }
            }

            return connectList;
        }


        /// <summary>
        /// 删除不在当前配置中的相机
        /// </summary>
        /// <param name="HasConnectList"></param>
        public static void DeleteNotInCameraList(List<int> HasConnectList)
        {

          
            // A null or empty list disconnects every camera through DisAllConnect. Otherwise, each
            // dictionary entry whose ID is not in the list is disconnected, and listed IDs with no
            // entry are ignored. Example: list [3] with BJ keys "3" and "5" disconnects only "5".
            if (HasConnectList != null && HasConnectList.Count > 0)
            {
                if (NewIdentify_Camera.NEWIdCameraList != null)
                {
                    NewIdentify_Camera camera_new = new NewIdentify_Camera();   
                    foreach (KeyValuePair<string, CameraItem> item in NewIdentify_Camera.NEWIdCameraList)
                    {
                        if (!HasConnectList.Contains(int.Parse(item.Key)))
                        {
                            LogFile.WriteLogMessage("相机Id：" + item.Key + " 之前没有连接，现在断开连接！");
                            camera_new.Disconnect(item.Key);
                        }

                    }
                }
                if (Dahua_Camera.DaHuaCameraList != null)
                {
                    Dahua_Camera camera_dah = new Dahua_Camera();
                    foreach (KeyValuePair<string, CameraItem> item in Dahua_Camera.DaHuaCameraList)
                    {
                        if (!HasConnectList.Contains(int.Parse(item.Key)))
                        {
                            LogFile.WriteLogMessage("相机Id：" + item.Key + " 之前没有连接，现在断开连接！");
                            camera_dah.Disconnect(item.Key);
                        }

                    }
                }
                if (CameraE.CameraList != null)
                {
                    CameraE camera_RV140E = new CameraE();
                    foreach (KeyValuePair<string, CameraItem> item in CameraE.CameraList)
                    {
                        if (!HasConnectList.Contains(int.Parse(item.Key)))
                        {
                            LogFile.WriteLogMessage("相机Id：" + item.Key + " 之前没有连接，现在断开连接！");
                            camera_RV140E.Disconnect(item.Key);
                        }
                    }
                }
            }
            else
            {
                CameraHelp.DisAllConnect();
            }
        }
        /// <summary>
        /// 清除视频显示数据
        /// </summary>
        /// <param name="model_viewcamera"></param>
        public delegate void ClearCaremaVideodelegate(DormeVo.Model.view_camerabychannel model_viewcamera);
        /// <summary>
        /// 查看相机通道视频
        /// </summary>
        /// <param name="model_viewcamera"></param>
        public delegate void ShowCaremaVideodelegate(DormeVo.Model.view_camerabychannel model_viewcamera);

    }
}
