// Stand-in for the vendor's RV140E camera SDK (the CameraE_SDK wrapper of its Net_* DLL); not the real device.
// 测试用的调用：AddDevice 声明一台相机；DeliverPlate 让相机送出一次识别结果；DeliverIOReport 让相机上报一次手控盒 IO。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Stubs.Camera;

namespace DormeVo.Commons.VideoRecognition
{
    public class CameraE_SDK
    {
        public delegate int FGetImageCB2(int tHandle, uint uiImageId, ref T_ImageUserInfo2 tImageInfo, ref T_PicInfo tPicInfo);
        public delegate int FGetReportCBEx(int tHandle, byte ucType, IntPtr ptMessage, IntPtr pUserData);

        private const byte REPORT_IO = 7;   //上报类型：IO 状态（控制端）
        private const string TIME = "yyyyMMddHHmmss";

        /// <summary>
        /// 一台相机：地址和序列号由测试声明，其余是 SDK 调用交给它的设置与状态。
        /// </summary>
        public class Device
        {
            public string Ip;
            public int Port;
            public string SerialNumber;
            public byte[] UserData = new byte[0];   //二次加密区里存的数据；测试不写则为空
            public Dictionary<string, DateTime[]> WhiteList = new Dictionary<string, DateTime[]>();   //车牌 → {开始, 结束}
            public byte WhiteListMode;
            public byte GateState;                  //最近一次道闸命令(1 开, 2 关)
            public int[] GPIO = new int[2];         //IO 输出 0、1 的电平
            public IntPtr VideoWnd;                 //预览窗口
        }

        private class Session
        {
            public string Ip;
            public Device Dev;                      //连上后才有
            public FGetReportCBEx Report;
            public IntPtr ReportUser;
        }

        private static readonly List<Device> devices = new List<Device>();
        private static readonly Dictionary<int, Session> sessions = new Dictionary<int, Session>();
        private static FGetImageCB2 imageCB;
        private static uint imageId;

        private static Device Dev(int tHandle)
        {
            lock (sessions)
            {
                Session s;
                return sessions.TryGetValue(tHandle, out s) ? s.Dev : null;
            }
        }

        private static int HandleOf(string ip)
        {
            lock (sessions) return sessions.Where(s => s.Value.Dev != null && s.Value.Dev.Ip == ip).Select(s => s.Key).DefaultIfEmpty(-1).First();
        }

        #region 测试用
        /// <summary>声明 ip:port 上的一台相机（替换同地址的旧声明）</summary>
        public static Device AddDevice(string ip, int port, string serialNumber)
        {
            lock (sessions)
            {
                devices.RemoveAll(d => d.Ip == ip && d.Port == port);
                Device dev = new Device { Ip = ip, Port = port, SerialNumber = serialNumber };
                devices.Add(dev);
                return dev;
            }
        }

        /// <summary>
        /// 相机识别到一辆车：车牌、分数(0..100)、车牌颜色码和全景 JPEG 交给 Net_RegImageRecv2 登记的回调。
        /// 返回回调的返回值；相机未连接或没有回调时返回 -1。
        /// </summary>
        public static int DeliverPlate(string ip, string plate, byte score, byte plateColor, byte[] jpeg)
        {
            // The vendor SDK has no such call, because there the camera itself fires the image
            // callback after a recognition. Here a test fires it, and the JPEG sits in unmanaged
            // memory only while the callback runs.
            int h = HandleOf(ip);
            FGetImageCB2 cb = imageCB;
            if (h < 0 || cb == null) return -1;
            T_ImageUserInfo2 info = new T_ImageUserInfo2 { szLprResult = SdkText.Bytes(plate, 16), strVehicleBrand = new byte[32], ucScore = score, ucPlateColor = plateColor };
            T_PicInfo pic = new T_PicInfo();
            if (jpeg != null && jpeg.Length > 0)
            {
                pic.ptPanoramaPicBuff = Marshal.AllocHGlobal(jpeg.Length);
                pic.uiPanoramaPicLen = (uint)jpeg.Length;
                Marshal.Copy(jpeg, 0, pic.ptPanoramaPicBuff, jpeg.Length);
            }
            try
            {
                return cb(h, ++imageId, ref info, ref pic);
            }
            finally
            {
                if (pic.ptPanoramaPicBuff != IntPtr.Zero) Marshal.FreeHGlobal(pic.ptPanoramaPicBuff);
            }
        }

        /// <summary>
        /// 相机上报 IO 口 index 的状态变化（手控盒）给 Net_RegReportMessEx 登记的回调。返回回调的返回值；没有回调时返回 -1。
        /// </summary>
        public static int DeliverIOReport(string ip, byte index)
        {
            int h = HandleOf(ip);
            Session s;
            lock (sessions) s = h < 0 ? null : sessions[h];
            if (s == null || s.Report == null) return -1;
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T_IOStateRsp)));
            try
            {
                Marshal.StructureToPtr(new T_IOStateRsp { ucIndex = index }, p, false);
                return s.Report(h, REPORT_IO, p, s.ReportUser);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }
        #endregion

        public static void Net_Init()
        {
        }

        public static void Net_UNinit()
        {
            lock (sessions) sessions.Clear();
            imageCB = null;
        }

        public static void Net_RegImageRecv2(FGetImageCB2 fGetImageCB2)
        {
            imageCB = fGetImageCB2;
        }

        /// <summary>登记一台相机，返回最小的空闲句柄（从 0 起）</summary>
        public static int Net_AddCamera(string ip)
        {
            lock (sessions)
            {
                int h = 0;
                while (sessions.ContainsKey(h)) h++;
                sessions[h] = new Session { Ip = ip };
                return h;
            }
        }

        /// <summary>连接：该地址上有相机返回 0，否则 -1</summary>
        public static int Net_ConnCamera(int tHandle, ushort usPort, int timeout)
        {
            // No network connection is made and the timeout is ignored. Success only means
            // AddDevice declared a device at this IP and port, whereas the real SDK connects to
            // the camera itself.
            lock (sessions)
            {
                Session s;
                if (!sessions.TryGetValue(tHandle, out s)) return -1;
                s.Dev = devices.FirstOrDefault(d => d.Ip == s.Ip && d.Port == usPort);
                return s.Dev == null ? -1 : 0;
            }
        }

        public static void Net_DisConnCamera(int tHandle)
        {
            lock (sessions)
            {
                Session s;
                if (sessions.TryGetValue(tHandle, out s)) s.Dev = null;
            }
        }

        public static void Net_DelCamera(int tHandle)
        {
            lock (sessions) sessions.Remove(tHandle);
        }

        public static void Net_RegReportMessEx(int tHandle, FGetReportCBEx fGetReportCBEx, IntPtr pUserData)
        {
            lock (sessions)
            {
                Session s;
                if (sessions.TryGetValue(tHandle, out s)) { s.Report = fGetReportCBEx; s.ReportUser = pUserData; }
            }
        }

        public static int Net_StartVideo(int tHandle, int niStreamType, IntPtr hWnd)
        {
            Device dev = Dev(tHandle);
            if (dev == null) return -1;
            dev.VideoWnd = hWnd;
            return 0;
        }

        public static void Net_StopVideo(int tHandle)
        {
            Device dev = Dev(tHandle);
            if (dev != null) dev.VideoWnd = IntPtr.Zero;
        }

        public static int Net_GateSetup(int tHandle, ref T_ControlGate ptControlGate)
        {
            Device dev = Dev(tHandle);
            if (dev == null) return -1;
            // Only records the command in the Device object; no gate output is driven, unlike a
            // real camera, which acts on the barrier.
            dev.GateState = ptControlGate.ucState;
            return 0;
        }

        public static int Net_WriteGPIOState(int tHandle, int ucIndex, int ucValue)
        {
            Device dev = Dev(tHandle);
            if (dev == null || ucIndex < 0 || ucIndex >= dev.GPIO.Length) return -1;
            dev.GPIO[ucIndex] = ucValue;
            return 0;
        }

        /// <summary>查询 IO 输出口：ucState 0 表示查到，ucValue 为其电平</summary>
        public static int Net_QueryIOState(int tHandle, ref T_QueryIOState ptIOState)
        {
            Device dev = Dev(tHandle);
            if (dev == null || ptIOState.ucIndex >= dev.GPIO.Length) return -1;
            ptIOState.ucState = 0;
            ptIOState.ucValue = (byte)dev.GPIO[ptIOState.ucIndex];
            return 0;
        }

        public static int Net_QuerySysVersion(int tHandle, ref T_QueVersionRsp ptQueVersionRsp)
        {
            Device dev = Dev(tHandle);
            if (dev == null) return -1;
            ptQueVersionRsp.szSerialNum = SdkText.Bytes(dev.SerialNumber, 32);
            return 0;
        }

        /// <summary>读二次加密区：拷出相机里存的数据，返回字节数（没写过则为 0）</summary>
        public static int Net_ReadTwoEncpyption(int tHandle, byte[] pBuff, int uiSizeBuf)
        {
            Device dev = Dev(tHandle);
            if (dev == null) return -1;
            int n = Math.Min(dev.UserData.Length, Math.Min(uiSizeBuf, pBuff.Length));
            Array.Copy(dev.UserData, pBuff, n);
            return n;
        }

        public static int Net_SetWhiteListMode(int tHandle, ref T_WhiteListMode ptWhiteListMode)
        {
            Device dev = Dev(tHandle);
            if (dev == null) return -1;
            dev.WhiteListMode = ptWhiteListMode.ucMode;
            return 0;
        }

        /// <summary>把一条名单(车牌,开始,结束)写进 aucLplPath 指定的任务文件，供 Net_BlackWhiteListSend 发送</summary>
        public static int Net_BlackWhiteListSetup(ref T_LprResult ptLprResult, ref T_BlackWhiteListCount ptCount)
        {
            string path = SdkText.Text(ptCount.aucLplPath);
            if (path == "" || ptCount.uiCount == 0) return -1;
            File.WriteAllText(path, SdkText.Text(ptLprResult.LprResult) + "," + SdkText.Text(ptLprResult.StartTime) + "," + SdkText.Text(ptLprResult.EndTime) + "\r\n", Encoding.Default);
            return 0;
        }

        /// <summary>把任务文件里的名单发给相机：Lprnew 1 添加(同车牌覆盖)，2 删除</summary>
        public static int Net_BlackWhiteListSend(int tHandle, ref T_BlackWhiteList ptBlackWhiteList)
        {
            Device dev = Dev(tHandle);
            string path = SdkText.Text(ptBlackWhiteList.aucLplPath);
            if (dev == null || !File.Exists(path) || (ptBlackWhiteList.Lprnew != 1 && ptBlackWhiteList.Lprnew != 2)) return -1;
            // The list lives only in this Device object's memory and is gone when the process
            // ends, unlike a real camera, which keeps its own list.
            lock (dev.WhiteList)
            {
                foreach (string line in File.ReadAllLines(path, Encoding.Default).Where(l => l.Trim() != ""))
                {
                    string[] f = line.Split(',');
                    DateTime start, end;
                    if (f.Length < 3 || !DateTime.TryParseExact(f[1], TIME, CultureInfo.InvariantCulture, DateTimeStyles.None, out start)
                        || !DateTime.TryParseExact(f[2], TIME, CultureInfo.InvariantCulture, DateTimeStyles.None, out end)) return -1;
                    if (ptBlackWhiteList.Lprnew == 1) dev.WhiteList[f[0]] = new[] { start, end };
                    else dev.WhiteList.Remove(f[0]);
                }
            }
            return 0;
        }

        /// <summary>把相机里的名单导出为 CSV：表头一行，之后每行 车牌,yyyyMMdd_HH:mm:ss,yyyyMMdd_HH:mm:ss</summary>
        public static int Net_GetBlackWhiteListAsCSV(int tHandle, ref T_GetBlackWhiteList ptGetList)
        {
            Device dev = Dev(tHandle);
            string path = SdkText.Text(ptGetList.aucLplPath);
            if (dev == null || path == "") return -1;
            List<string> lines = new List<string> { "车牌号码,开始时间,结束时间" };
            lock (dev.WhiteList)
            {
                lines.AddRange(dev.WhiteList.Select(w => w.Key + "," + w.Value[0].ToString("yyyyMMdd_HH:mm:ss", CultureInfo.InvariantCulture)
                    + "," + w.Value[1].ToString("yyyyMMdd_HH:mm:ss", CultureInfo.InvariantCulture)));
            }
            File.WriteAllLines(path, lines, Encoding.Default);
            return 0;
        }

        /// <summary>按车牌查名单：ucResult 1 查到(时间为 yyyyMMddHHmmss)，0 没有</summary>
        public static int Net_QueryWhiteListByPlate(int tHandle, byte[] pucPlate, ref T_RspLprResult ptRsp)
        {
            Device dev = Dev(tHandle);
            if (dev == null) return -1;
            string plate = SdkText.Text(pucPlate);
            DateTime[] w;
            lock (dev.WhiteList)
            {
                ptRsp.ucResult = dev.WhiteList.TryGetValue(plate, out w) ? (byte)1 : (byte)0;
            }
            if (w != null)
            {
                ptRsp.tLprResult = new T_LprResult { LprResult = SdkText.Bytes(plate, 16), StartTime = SdkText.Bytes(w[0].ToString(TIME, CultureInfo.InvariantCulture), 16), EndTime = SdkText.Bytes(w[1].ToString(TIME, CultureInfo.InvariantCulture), 16) };
            }
            return 0;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct T_ImageUserInfo2
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] szLprResult;       //车牌
            public byte ucPlateColor;
            public byte ucScore;             //可信度 0..100
            public byte ucVehicleColor;
            public byte ucVehicleBrand;
            public byte ucVehicleSize;
            public byte ucViolateCode;       //0 正常识别
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] strVehicleBrand;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct T_PicInfo
        {
            public uint uiPanoramaPicLen;
            public IntPtr ptPanoramaPicBuff;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct T_IOStateRsp
        {
            public byte ucIndex;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct T_ControlGate
        {
            public byte ucState;             //1 开闸, 2 关闸
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public byte[] ucReserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct T_QueryIOState
        {
            public byte ucIndex;
            public byte ucIOType;
            public byte ucState;
            public byte ucValue;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct T_QueVersionRsp
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] szSerialNum;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct T_LprResult
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] LprResult;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] StartTime;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] EndTime;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct T_RspLprResult
        {
            public byte ucResult;
            public T_LprResult tLprResult;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct T_BlackWhiteListCount
        {
            public uint uiCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public byte[] aucLplPath;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct T_BlackWhiteList
        {
            public byte LprMode;
            public byte Lprnew;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public byte[] aucLplPath;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct T_GetBlackWhiteList
        {
            public byte LprMode;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public byte[] aucLplPath;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct T_WhiteListMode
        {
            public byte ucMode;
        }
    }
}
