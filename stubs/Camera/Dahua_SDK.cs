// Stand-in for the vendor's Dahua NetSDK (dhnetsdk.dll and its C# wrapper Dahua_SDK); not the real device.
// 一张设备表同时供 Dahua_SDK 与 DAHUASDK.DHClient 使用（两者共用登录句柄）。
// 测试用的调用：AddDevice 声明一台相机；DeliverPlate 让相机送出一次识别/抓拍事件；DropConnection 让相机断线。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Stubs.Camera;

namespace DormeVo.Commons.VideoRecognition
{
    public class Dahua_SDK
    {
        public delegate int fAnalyzerDataCallBack(int lAnalyzerHandle, uint dwAlarmType, IntPtr pAlarmInfo, IntPtr pBuffer, uint dwBufSize, uint dwUser, int nSequence, IntPtr reserved);
        public delegate void fDisConnect(int lLoginID, StringBuilder pchDVRIP, int nDVRPort, IntPtr dwUser);
        public delegate void fSetAutoReconnect(int lLoginID, StringBuilder pchDVRIP, int nDVRPort, IntPtr dwUser);
        public enum LANGUAGE_ENCODING { gb2312 }

        // 本替身认得的事件类型（大华的事件码）
        private const uint EVENT_IVS_ALL = 1, EVENT_IVS_TRAFFICJUNCTION = 23, EVENT_IVS_TRAFFICGATE = 24, EVENT_IVS_TRAFFIC_MANUALSNAP = 0x118;

        /// <summary>
        /// 一台相机：地址、序列号和它的句柄由测试声明，其余是 SDK 调用交给它的设置与状态。
        /// </summary>
        public class Device
        {
            public string Ip;
            public int Port;
            public string SerialNumber;
            public int LoginId;        //登录成功时返回的句柄
            public int SubscribeId;    //订阅智能事件时返回的句柄
            public bool LoggedIn;
            public string MachineName = "";   //通用配置(General)里的机器名，即相机里存的用户数据；测试不设则为空
            public byte[] Frame;              //相机当前画面(JPEG)，CLIENT_CapturePicture 存下的就是它
            public int[] AlarmOut = new int[4];   //报警输出 0..3 的状态
            public int ManualSnaps;           //收到的手动抓拍命令次数
            public DAHUASDK.CFG_TRAFFICGLOBAL_INFO TrafficGlobal;   //交通全局配置
            public List<DAHUASDK.NET_TRAFFIC_LIST_RECORD> TrafficList = new List<DAHUASDK.NET_TRAFFIC_LIST_RECORD>();  //白名单
            internal int NextRecordNo = 1;
            internal fAnalyzerDataCallBack Analyzer;
            internal uint AnalyzerType, AnalyzerUser;
            internal int PreviewHandle;
            internal IntPtr PreviewWnd;
        }

        private static readonly List<Device> devices = new List<Device>();
        private static fDisConnect disConnect;
        private static IntPtr disConnectUser;
        internal static fSetAutoReconnect autoReconnect;
        internal static LANGUAGE_ENCODING encoding;
        private static int nextPreview = 1;

        internal static Device ByLogin(int loginId)
        {
            lock (devices) return devices.FirstOrDefault(d => d.LoggedIn && d.LoginId == loginId);
        }

        #region 测试用
        /// <summary>
        /// 声明 ip:port 上的一台相机（替换同地址的旧声明）。loginId/subscribeId 为 0 时从 1001/5001 起顺序分配。
        /// </summary>
        public static Device AddDevice(string ip, int port, string serialNumber, int loginId = 0, int subscribeId = 0)
        {
            lock (devices)
            {
                devices.RemoveAll(d => d.Ip == ip && d.Port == port);
                Device dev = new Device { Ip = ip, Port = port, SerialNumber = serialNumber };
                dev.LoginId = loginId > 0 ? loginId : devices.Select(d => d.LoginId).DefaultIfEmpty(1000).Max() + 1;
                dev.SubscribeId = subscribeId > 0 ? subscribeId : devices.Select(d => d.SubscribeId).DefaultIfEmpty(5000).Max() + 1;
                devices.Add(dev);
                return dev;
            }
        }

        /// <summary>
        /// 相机识别到一辆车：按事件类型(23 路口, 24 卡口, 0x118 手动抓拍)组成事件结构，连同 JPEG 交给订阅的回调。
        /// 返回回调的返回值；相机未登录、未订阅或不认得该类型时返回 -1。
        /// </summary>
        public static int DeliverPlate(string ip, uint eventType, string plate, int confidence, uint plateColor, DateTime time, byte[] jpeg,
            int nSequence = 2, byte direction = 0, byte openStrobeState = 0)
        {
            Device dev;
            lock (devices) dev = devices.FirstOrDefault(d => d.Ip == ip && d.LoggedIn && d.Analyzer != null);
            if (dev == null || (dev.AnalyzerType != EVENT_IVS_ALL && dev.AnalyzerType != eventType)) return -1;
            DH_MSG_OBJECT obj = new DH_MSG_OBJECT { nConfidence = confidence, rgbaMainColor = plateColor, szText = SdkText.Bytes(plate, 128) };
            NET_TIME_EX utc = new NET_TIME_EX { dwYear = (uint)time.Year, dwMonth = (uint)time.Month, dwDay = (uint)time.Day, dwHour = (uint)time.Hour, dwMinute = (uint)time.Minute, dwSecond = (uint)time.Second };
            DEV_EVENT_TRAFFIC_TRAFFICCAR_INFO car = new DEV_EVENT_TRAFFIC_TRAFFICCAR_INFO { szPlateNumber = SdkText.Bytes(plate, 32) };
            object info;
            if (eventType == EVENT_IVS_TRAFFICGATE) info = new DEV_EVENT_TRAFFICGATE_INFO { UTC = utc, byDriveDirection = direction, stuObject = obj };
            else if (eventType == EVENT_IVS_TRAFFICJUNCTION) info = new DEV_EVENT_TRAFFICJUNCTION_INFO { UTC = utc, stuObject = obj, stTrafficCar = car };
            else if (eventType == EVENT_IVS_TRAFFIC_MANUALSNAP) info = new DEV_EVENT_TRAFFIC_MANUALSNAP_INFO { UTC = utc, stuObject = obj, stTrafficCar = car, byOpenStrobeState = openStrobeState };
            else return -1;
            int len = jpeg == null ? 0 : jpeg.Length;
            IntPtr pInfo = Marshal.AllocHGlobal(Marshal.SizeOf(info)), pBuf = len == 0 ? IntPtr.Zero : Marshal.AllocHGlobal(len);
            try
            {
                Marshal.StructureToPtr(info, pInfo, false);
                if (len > 0) Marshal.Copy(jpeg, 0, pBuf, len);
                return dev.Analyzer(dev.SubscribeId, eventType, pInfo, pBuf, (uint)len, dev.AnalyzerUser, nSequence, IntPtr.Zero);
            }
            finally
            {
                Marshal.FreeHGlobal(pInfo);
                if (pBuf != IntPtr.Zero) Marshal.FreeHGlobal(pBuf);
            }
        }

        /// <summary>
        /// 相机断线：登录、订阅、预览都失效，SDK 调用 DHInit 登记的断线回调。相机随后仍可再登录。
        /// </summary>
        public static void DropConnection(string ip)
        {
            Device dev;
            lock (devices)
            {
                dev = devices.FirstOrDefault(d => d.Ip == ip && d.LoggedIn);
                if (dev == null) return;
                dev.LoggedIn = false;
                dev.Analyzer = null;
                dev.PreviewHandle = 0;
            }
            fDisConnect cb = disConnect;
            if (cb != null) cb(dev.LoginId, new StringBuilder(dev.Ip), dev.Port, disConnectUser);
        }
        #endregion

        /// <summary>
        /// This stub only stores the disconnect callback and its user value for DropConnection to
        /// use. The real SDK initialises its network library here.
        /// </summary>
        public static bool DHInit(fDisConnect disConnect, IntPtr dwUser)
        {
            Dahua_SDK.disConnect = disConnect;
            disConnectUser = dwUser;
            return true;
        }

        /// <summary>
        /// The stub only stores the callback and ignores dwUser. The real SDK calls this callback
        /// after it restores a dropped connection.
        /// </summary>
        public static void CLIENT_SetAutoReconnect(fSetAutoReconnect setAutoReconnect, IntPtr dwUser)
        {
            autoReconnect = setAutoReconnect;
        }

        /// <summary>
        /// The setting is only stored. SdkText converts all text with Encoding.Default whatever
        /// encoding is chosen here, while the real SDK converts device strings by this setting.
        /// </summary>
        public static void DHSetEncoding(LANGUAGE_ENCODING emType)
        {
            encoding = emType;
        }

        public static void CLIENT_Cleanup()
        {
            lock (devices)
            {
                foreach (Device d in devices) { d.LoggedIn = false; d.Analyzer = null; d.PreviewHandle = 0; }
            }
            disConnect = null;
            autoReconnect = null;
        }

        /// <summary>ip:port 上没有相机时返回 0，nError = 9（连接失败）</summary>
        public static int DHLogin(string pchDVRIP, ushort wDVRPort, string pchUserName, string pchPassword, out NET_DEVICEINFO lpDeviceInfo, out int error)
        {
            lpDeviceInfo = new NET_DEVICEINFO();
            lock (devices)
            {
                Device dev = devices.FirstOrDefault(d => d.Ip == pchDVRIP && d.Port == wDVRPort);
                if (dev == null)
                {
                    lpDeviceInfo.sSerialNumber = new byte[48];
                    error = 9;
                    return 0;
                }
                lpDeviceInfo.sSerialNumber = SdkText.Bytes(dev.SerialNumber, 48);
                dev.LoggedIn = true;
                error = 0;
                return dev.LoginId;
            }
        }

        public static bool CLIENT_Logout(int lLoginID)
        {
            Device dev = ByLogin(lLoginID);
            if (dev == null) return false;
            lock (devices) { dev.LoggedIn = false; dev.Analyzer = null; dev.PreviewHandle = 0; }
            return true;
        }

        /// <summary>
        /// This stub ignores nChannelID, bNeedPicFile and reserved and keeps one subscription per
        /// device. Subscribing again replaces the callback and returns the same SubscribeId.
        /// </summary>
        public static int CLIENT_RealLoadPictureEx(int lLoginID, int nChannelID, uint dwAlarmType, bool bNeedPicFile, fAnalyzerDataCallBack cbAnalyzerData, int dwUser, IntPtr reserved)
        {
            Device dev = ByLogin(lLoginID);
            if (dev == null) return 0;
            dev.AnalyzerType = dwAlarmType;
            dev.AnalyzerUser = (uint)dwUser;
            dev.Analyzer = cbAnalyzerData;
            return dev.SubscribeId;
        }

        public static bool CLIENT_StopLoadPic(int lAnalyzerHandle)
        {
            lock (devices)
            {
                Device dev = devices.FirstOrDefault(d => d.Analyzer != null && d.SubscribeId == lAnalyzerHandle);
                if (dev == null) return false;
                dev.Analyzer = null;
                return true;
            }
        }

        /// <summary>
        /// No video is decoded or drawn into hWnd, and nChannelID is ignored; only a new handle is
        /// issued and the window is recorded. The real SDK renders the live stream into that
        /// window.
        /// </summary>
        public static int CLIENT_RealPlay(int lLoginID, int nChannelID, IntPtr hWnd)
        {
            Device dev = ByLogin(lLoginID);
            if (dev == null) return 0;
            lock (devices)
            {
                dev.PreviewHandle = nextPreview++;
                dev.PreviewWnd = hWnd;
                return dev.PreviewHandle;
            }
        }

        public static bool CLIENT_StopRealPlay(int lRealHandle)
        {
            lock (devices)
            {
                Device dev = devices.FirstOrDefault(d => lRealHandle > 0 && d.PreviewHandle == lRealHandle);
                if (dev == null) return false;
                dev.PreviewHandle = 0;
                dev.PreviewWnd = IntPtr.Zero;
                return true;
            }
        }

        /// <summary>把预览中的当前画面存成文件；没有预览或没有画面时返回 false</summary>
        public static bool CLIENT_CapturePicture(int hPlayHandle, string pchPicFileName)
        {
            Device dev;
            lock (devices) dev = devices.FirstOrDefault(d => hPlayHandle > 0 && d.PreviewHandle == hPlayHandle);
            if (dev == null || dev.Frame == null) return false;
            File.WriteAllBytes(pchPicFileName, dev.Frame);
            return true;
        }

        /// <summary>只认手动抓拍命令：记下次数，抓拍结果由相机稍后作为事件送出(DeliverPlate)</summary>
        public static bool CLIENT_ControlDevice(int lLoginID, CtrlType type, IntPtr param, int waittime)
        {
            Device dev = ByLogin(lLoginID);
            if (dev == null || type != CtrlType.DH_MANUAL_SNAP || param == IntPtr.Zero) return false;
            MANUAL_SNAP_PARAMETER snap = (MANUAL_SNAP_PARAMETER)Marshal.PtrToStructure(param, typeof(MANUAL_SNAP_PARAMETER));
            if (snap.nChannel != 0) return false;
            dev.ManualSnaps++;
            return true;
        }

        public static bool CLIENT_IOControl(int lLoginID, IOTYPE emType, IntPtr pState, int nStateLen)
        {
            Device dev = ByLogin(lLoginID);
            if (dev == null || emType != IOTYPE.DH_ALARMOUTPUT || nStateLen < Marshal.SizeOf(typeof(ALARM_CONTROL))) return false;
            ALARM_CONTROL ctl = (ALARM_CONTROL)Marshal.PtrToStructure(pState, typeof(ALARM_CONTROL));
            if (ctl.index >= dev.AlarmOut.Length) return false;
            dev.AlarmOut[ctl.index] = ctl.state;
            return true;
        }

        /// <summary>按报警输出顺序写 ALARM_CONTROL 数组，nIOCount 为写入个数</summary>
        public static bool CLIENT_QueryIOControlState(int lLoginID, IOTYPE emType, IntPtr pState, int maxlen, out int nIOCount, int waittime)
        {
            nIOCount = 0;
            Device dev = ByLogin(lLoginID);
            if (dev == null || emType != IOTYPE.DH_ALARMOUTPUT) return false;
            int size = Marshal.SizeOf(typeof(ALARM_CONTROL));
            for (; nIOCount < dev.AlarmOut.Length && (nIOCount + 1) * size <= maxlen; nIOCount++)
            {
                ALARM_CONTROL ctl = new ALARM_CONTROL { index = (ushort)nIOCount, state = (ushort)dev.AlarmOut[nIOCount] };
                Marshal.StructureToPtr(ctl, new IntPtr(pState.ToInt64() + nIOCount * size), false);
            }
            return true;
        }

        /// <summary>只认报警输出状态：dwAlarmState 按位表示各输出（第 i 路在 dwAlarmState[i/32] 的第 i%32 位）</summary>
        public static bool CLIENT_QueryDevState(int lLoginID, int nType, IntPtr pBuf, int nBufLen, out int pRetLen, int waittime)
        {
            pRetLen = 0;
            Device dev = ByLogin(lLoginID);
            int size = Marshal.SizeOf(typeof(NET_CLIENT_ALARM_STATE));
            if (dev == null || nType != (int)DH_DEVSTATE_TYPE.DH_DEVSTATE_ALARMOUT || nBufLen < size) return false;
            NET_CLIENT_ALARM_STATE state = new NET_CLIENT_ALARM_STATE { dwAlarmState = new int[8] };
            for (int i = 0; i < dev.AlarmOut.Length; i++)
            {
                if (dev.AlarmOut[i] != 0) state.dwAlarmState[i / 32] |= 1 << (i % 32);
            }
            Marshal.StructureToPtr(state, pBuf, false);
            pRetLen = size;
            return true;
        }

        /// <summary>取配置文本；本替身只认 "General"，其文本就是相机里存的机器名（以 0 结尾）</summary>
        public static bool CLIENT_GetNewDevConfig(int lLoginID, string szCommand, int nChannelID, IntPtr szOutBuffer, uint dwOutBufferSize, ref uint dwRetLen, int waittime)
        {
            Device dev = ByLogin(lLoginID);
            if (dev == null || szCommand != "General") return false;
            byte[] text = Encoding.Default.GetBytes(dev.MachineName ?? "");
            if (text.Length + 1 > dwOutBufferSize) return false;
            Marshal.Copy(text, 0, szOutBuffer, text.Length);
            Marshal.WriteByte(szOutBuffer, text.Length, 0);
            dwRetLen = (uint)text.Length + 1;
            return true;
        }

        /// <summary>把 "General" 配置文本解析进 CFG_CMD_DEV_GENERRAL</summary>
        public static bool CLIENT_ParseData(string szCommand, IntPtr szInBuffer, IntPtr lpOutBuffer, uint dwOutBufferSize, IntPtr pReserved)
        {
            if (szCommand != "General" || dwOutBufferSize < Marshal.SizeOf(typeof(CFG_CMD_DEV_GENERRAL))) return false;
            List<byte> text = new List<byte>();
            for (int i = 0; text.Count < 255; i++)
            {
                byte b = Marshal.ReadByte(szInBuffer, i);
                if (b == 0) break;
                text.Add(b);
            }
            CFG_CMD_DEV_GENERRAL cfg = new CFG_CMD_DEV_GENERRAL { szMachineName = new byte[256] };
            text.CopyTo(cfg.szMachineName);
            Marshal.StructureToPtr(cfg, lpOutBuffer, false);
            return true;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NET_DEVICEINFO
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
        public byte[] sSerialNumber;   //序列号
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NET_TIME_EX
    {
        public uint dwYear, dwMonth, dwDay, dwHour, dwMinute, dwSecond;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DH_MSG_OBJECT
    {
        public int nConfidence;      //置信度 0..255
        public uint rgbaMainColor;   //主颜色 0xRRGGBBAA
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] szText;        //车牌文字
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DEV_EVENT_TRAFFIC_TRAFFICCAR_INFO
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] szPlateNumber;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DEV_EVENT_TRAFFICGATE_INFO
    {
        public NET_TIME_EX UTC;
        public DH_MSG_OBJECT stuObject;
        public byte byDriveDirection;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DEV_EVENT_TRAFFICJUNCTION_INFO
    {
        public NET_TIME_EX UTC;
        public DH_MSG_OBJECT stuObject;
        public DEV_EVENT_TRAFFIC_TRAFFICCAR_INFO stTrafficCar;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DEV_EVENT_TRAFFIC_MANUALSNAP_INFO
    {
        public NET_TIME_EX UTC;
        public DH_MSG_OBJECT stuObject;
        public DEV_EVENT_TRAFFIC_TRAFFICCAR_INFO stTrafficCar;
        public byte byOpenStrobeState;   //见 EM_OPEN_STROBE_STATE
    }

    /// <summary>开闸状态（0 未知, 1 关闸, 2 自动开闸）</summary>
    public enum EM_OPEN_STROBE_STATE { MANUAL = 3 }

    /// <summary>一路报警输出：序号与状态（1 开, 0 关），各 2 字节</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ALARM_CONTROL
    {
        public ushort index;
        public ushort state;
    }

    public enum IOTYPE { DH_ALARMOUTPUT }

    public enum CtrlType { DH_CTRL_REBOOT, DH_MANUAL_SNAP }

    [StructLayout(LayoutKind.Sequential)]
    public struct MANUAL_SNAP_PARAMETER
    {
        public int nChannel;
    }

    public enum DH_DEVSTATE_TYPE { DH_DEVSTATE_ALARMOUT }

    [StructLayout(LayoutKind.Sequential)]
    public struct NET_CLIENT_ALARM_STATE
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] dwAlarmState;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CFG_CMD_DEV_GENERRAL
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] szMachineName;
    }
}
