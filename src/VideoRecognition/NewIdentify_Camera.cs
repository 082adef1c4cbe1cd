/*
 * Keeps one CameraItem per camera ID in a static table and opens each camera through ipcsdk using
 * the IP from its tc_recognitioncamera record. One shared static plate callback is registered for
 * every camera. On each plate event, OnPlate finds the connected entry by IP and normalises the
 * plate text. It then builds a CameraResult with a per-day, per-plate folder and a
 * millisecond-stamped file name, and hands it on. If a picture came with the event, it copies the
 * bytes and saves them on a background thread. Disconnecting only resets an entry's handle and
 * flags, so entries stay in the table.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using Util;

namespace DormeVo.Commons.VideoRecognition
{
    /// <summary>
    /// BJ(RV140B)识别相机：经 ipcsdk 打开、接收车牌结果、关闭
    /// </summary>
    public class NewIdentify_Camera
    {
        private static BLL.tc_recognitioncamera bll_camera = new BLL.tc_recognitioncamera();

        /// <summary>
        /// 车牌回调放在静态字段里，SDK 持有期间不被回收；所有相机共用，按 IP 找回相机
        /// </summary>
        private static ipcsdk.ICE_IPCSDK_OnPlate fOnPlate = new ipcsdk.ICE_IPCSDK_OnPlate(OnPlate);

        /// <summary>
        /// 以相机ID为键；loginPtr 为 SDK 句柄，IntPtr.Zero 表示未连接
        /// </summary>
        public static Dictionary<string, CameraItem> NEWIdCameraList { get; set; } = new Dictionary<string, CameraItem>();

        /// <summary>
        /// Shared by all save threads; each thread receives its own CameraResult as the start
        /// argument.
        /// </summary>
        public static ImageInfo imgInfo = new ImageInfo();

        /// <summary>
        /// 连接相机
        /// </summary>
        /// <param name="CameraID"></param>
        /// <param name="IsExeOrService"></param>
        /// <returns></returns>
        public bool ConnectCamera(string CameraID, int IsExeOrService)
        {
            bool bResult = false;
            try
            {
                // int.Parse throws on a non-numeric ID; the catch below logs it and the method
                // returns false.
                Model.tc_recognitioncamera model = bll_camera.GetModel(int.Parse(CameraID));
                if (model == null)
                {
                    LogFile.WriteLogMessage("没有找到识别相机信息");
                    return false;
                }
                // The entry is created on first use and reused on every reconnect, keeping its
                // carmeraId and init.
                if (!NEWIdCameraList.ContainsKey(CameraID))
                {
                    NEWIdCameraList[CameraID] = new CameraItem { init = true, carmeraId = CameraID };
                }
                CameraItem item = NEWIdCameraList[CameraID];
                // 已连接的先关闭，免得同一相机开着两个连接
                Disconnect(CameraID);
                item.ip = model.CameraIP;
                item.port = model.CameraPort.ToString();
                item.name = model.CameraUserName;
                item.password = model.CameraUserPwd;
                item.carmeraType = model.CameraType;
                item.IsExeOrService = IsExeOrService;
                item.loginPtr = ipcsdk.ICE_IPCSDK_Open(model.CameraIP, 1, 554, 8117, 8080, 1, 0, IntPtr.Zero, 0, IntPtr.Zero);
                // A zero handle means Open failed; both connect and the method's return value
                // follow from it.
                item.connect = item.loginPtr != IntPtr.Zero;
                if (item.connect)
                {
                    ipcsdk.ICE_IPCSDK_SetPlateCallback(item.loginPtr, fOnPlate, IntPtr.Zero);
                    LogFile.WriteLogMessage("连接相机BJ:" + model.CameraIP + "成功");
                }
                bResult = item.connect;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("连接相机BJ,异常,CameraID:" + CameraID + ";" + ex.ToString());
            }
            return bResult;
        }

        public void Disconnect(IntPtr pUid)
        {
            if (pUid != IntPtr.Zero)
            {
                ipcsdk.ICE_IPCSDK_Close(pUid);
            }
        }

        /// <summary>
        /// 按相机ID关闭连接；只改条目的字段，不增删列表，遍历列表时也可调用
        /// </summary>
        public void Disconnect(string CameraID)
        {
            // Acts only on entries marked connected, so an unknown or already closed ID does
            // nothing; ConnectCamera relies on this before reopening.
            if (NEWIdCameraList != null && NEWIdCameraList.ContainsKey(CameraID) && NEWIdCameraList[CameraID].connect)
            {
                CameraItem item = NEWIdCameraList[CameraID];
                Disconnect(item.loginPtr);
                // Reset after Close, so OnPlate skips the entry and a second Disconnect does
                // nothing.
                item.loginPtr = IntPtr.Zero;
                item.connect = false;
                item.preview = false;
            }
        }

        /// <summary>
        /// 断开所有BJ相机
        /// </summary>
        public void NEWDisconnect()
        {
            if (NEWIdCameraList != null)
            {
                foreach (string key in new List<string>(NEWIdCameraList.Keys))
                {
                    Disconnect(key);
                }
            }
        }

        /// <summary>
        /// 车牌回调：结果交给 TransferFinished，图片另起线程保存（同 CameraE）
        /// </summary>
        private static void OnPlate(IntPtr pvParam, string pcIP, string pcNumber, string pcColor, IntPtr pcPicData, uint u32PicLen, float fPlateConfidence)
        {
            try
            {
                // Walks a copy of the values, so entries added meanwhile do not break the loop.
                // The first connected item whose IP equals pcIP takes the result, and the break
                // below ends the search.
                foreach (CameraItem camItem in new List<CameraItem>(NEWIdCameraList.Values))
                {
                    if (!camItem.connect || camItem.ip != pcIP) continue;
                    DateTime nowTime = DateTime.Now;
                    string carCode = pcNumber;
                    // Empty text and both no-plate markers from the camera collapse into one
                    // value, which then also names the folder and the file.
                    if (string.IsNullOrEmpty(carCode) || carCode.Equals("未识别") || carCode.Equals("无牌车"))
                    {
                        carCode = "无车牌";
                    }
                    // With shielding on, a leading Chinese character followed by a capital letter
                    // is dropped: 粤B12345 becomes B12345. 无车牌 does not match, because its second
                    // character is not A–Z.
                    if (ConfigInfo.IsShieldingChineseChar && Regex.IsMatch(carCode, "^[一-龥]{1}[A-Z]{1}"))
                    {
                        carCode = carCode.Substring(1, carCode.Length - 1);
                    }
                    // The name carries the time to the millisecond, so two reads of one plate
                    // within the same second still get different files; the folder groups images
                    // by day and then by plate.
                    string imageName = carCode + "_" + nowTime.ToString("yyyyMMddHHmmssfff") + ".jpg";
                    string filepath = "\\Capture_Images\\" + nowTime.ToString("yyyyMMdd") + "\\" + carCode + "\\";

                    CameraResult CR = new CameraResult();
                    CR.cameraID = camItem.carmeraId;
                    CR.cameraip = camItem.ip;
                    CR.channelid = 1;
                    CR.pateno = carCode;
                    CR.FilePath = filepath;
                    CR.imagePath = filepath + imageName;
                    CR.imgName = imageName;
                    CR.EventDt = nowTime;
                    CR.CameraBrand = 'B';
                    // The SDK confidence is divided by 100 and printed with two decimals, e.g. 92
                    // becomes "0.92".
                    CR.Reliability = (fPlateConfidence / 100).ToString("f2");
                    CR.Plate_Color = pcColor;
                    // Handed over before the image fields exist; cameraImageResult is attached to
                    // this same CR object only afterwards, and only when picture data is present.
                    AbstractCamera.OnTransferFinishedThread(CR);
                    LogFile.WriteLogMessage("[BJ]ip地址：" + camItem.ip + "，识别车牌：" + carCode);
                    if (pcPicData != IntPtr.Zero && u32PicLen != 0)
                    {
                        byte[] bs_img = new byte[u32PicLen];
                        Marshal.Copy(pcPicData, bs_img, 0, (int)u32PicLen);
                        CameraImageResult cameraImageResult = new CameraImageResult();
                        cameraImageResult.cameraIp = camItem.ip;
                        cameraImageResult.carCode = carCode;
                        cameraImageResult.bs_img = bs_img;
                        cameraImageResult.FilePath = filepath;
                        cameraImageResult.imageName = imageName;
                        CR.cameraImageResult = cameraImageResult;
                        // One background thread per picture, so saving does not block the callback
                        // or keep the process alive at exit; Save_Image gets CR as its object
                        // argument.
                        Thread saveSmallImgThread = new Thread(imgInfo.Save_Image);
                        saveSmallImgThread.IsBackground = true;
                        saveSmallImgThread.Start(CR);
                    }
                    break;
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("BJ相机触发识别错误，" + ex.ToString());
            }
        }
    }
}
