// Stand-in for the vendor's ICE IPC SDK (ipcsdk wrapper of the BJ / RV140B camera DLL); not the real device.
// 测试用的调用：AddDevice 声明一台相机；DeliverPlate 让相机送出一次识别结果。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace DormeVo.Commons.VideoRecognition
{
    public class ipcsdk
    {
        /// <summary>车牌回调：相机 IP、车牌、车牌颜色文字、全景 JPEG、置信度(0..100)</summary>
        public delegate void ICE_IPCSDK_OnPlate(IntPtr pvParam, string pcIP, string pcNumber, string pcColor, IntPtr pcPicData, uint u32PicLen, float fPlateConfidence);

        /// <summary>一台相机：地址和设备号由测试声明</summary>
        public class Device
        {
            public string Ip;
            public string DevID;                     //设备号(MAC)
            public byte[] UserData = new byte[0];    //相机里存的用户数据；测试不写则为空
        }

        private class Session
        {
            public Device Dev;
            public ICE_IPCSDK_OnPlate OnPlate;
            public IntPtr PlateParam;
        }

        private static readonly List<Device> devices = new List<Device>();
        private static readonly Dictionary<long, Session> sessions = new Dictionary<long, Session>();
        private static long nextHandle = 1;

        private static Session Get(IntPtr hSDK)
        {
            lock (sessions)
            {
                Session s;
                return sessions.TryGetValue(hSDK.ToInt64(), out s) ? s : null;
            }
        }

        #region 测试用
        /// <summary>声明 ip 上的一台相机（替换同地址的旧声明）</summary>
        public static Device AddDevice(string ip, string devId)
        {
            lock (sessions)
            {
                devices.RemoveAll(d => d.Ip == ip);
                Device dev = new Device { Ip = ip, DevID = devId };
                devices.Add(dev);
                return dev;
            }
        }

        /// <summary>
        /// 相机识别到一辆车：交给该相机每个已打开连接上登记的车牌回调，返回调用的回调个数。
        /// </summary>
        public static int DeliverPlate(string ip, string plate, string color, float confidence, byte[] jpeg)
        {
            List<Session> targets;
            lock (sessions) targets = sessions.Values.Where(s => s.Dev.Ip == ip && s.OnPlate != null).ToList();
            int len = jpeg == null ? 0 : jpeg.Length;
            IntPtr pic = len == 0 ? IntPtr.Zero : Marshal.AllocHGlobal(len);
            try
            {
                if (len > 0) Marshal.Copy(jpeg, 0, pic, len);
                foreach (Session s in targets) s.OnPlate(s.PlateParam, ip, plate, color, pic, (uint)len, confidence);
            }
            finally
            {
                if (pic != IntPtr.Zero) Marshal.FreeHGlobal(pic);
            }
            return targets.Count;
        }
        #endregion

        /// <summary>
        /// 打开相机连接；该 IP 上没有相机时返回 IntPtr.Zero。pfOnPlate/pfOnFrame 不在此传回调（传 0），
        /// 车牌回调用 ICE_IPCSDK_SetPlateCallback 登记。
        /// </summary>
        public static IntPtr ICE_IPCSDK_Open(string pcIP, int u32OverTCP, int u16RTSPPort, int u16ICEPort, int u16OnvifPort, int u32EncType,
            int pfOnPlate, IntPtr pvPlateParam, int pfOnFrame, IntPtr pvFrameParam)
        {
            lock (sessions)
            {
                Device dev = devices.FirstOrDefault(d => d.Ip == pcIP);
                if (dev == null) return IntPtr.Zero;
                sessions[nextHandle] = new Session { Dev = dev };
                return new IntPtr(nextHandle++);
            }
        }

        public static void ICE_IPCSDK_Close(IntPtr hSDK)
        {
            lock (sessions) sessions.Remove(hSDK.ToInt64());
        }

        public static void ICE_IPCSDK_SetPlateCallback(IntPtr hSDK, ICE_IPCSDK_OnPlate pfOnPlate, IntPtr pvParam)
        {
            Session s = Get(hSDK);
            if (s == null) return;
            s.OnPlate = pfOnPlate;
            s.PlateParam = pvParam;
        }

        public static void ICE_IPCSDK_GetDevID(IntPtr hSDK, StringBuilder szDevID)
        {
            Session s = Get(hSDK);
            if (s != null) szDevID.Clear().Append(s.Dev.DevID);
        }

        /// <summary>读相机里存的用户数据（没写过的部分为 0）</summary>
        public static void ICE_IPCSDK_ReadUserData(IntPtr hSDK, byte[] pcData, int nSize)
        {
            Session s = Get(hSDK);
            if (s == null) return;
            Array.Clear(pcData, 0, Math.Min(nSize, pcData.Length));
            Array.Copy(s.Dev.UserData, pcData, Math.Min(s.Dev.UserData.Length, Math.Min(nSize, pcData.Length)));
        }
    }
}
