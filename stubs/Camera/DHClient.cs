// Stand-in for the vendor's Dahua NetSDK C# wrapper DAHUASDK.DHClient (traffic white list and config calls); not the real device.
// 与 Dahua_SDK 共用一张设备表和登录句柄：白名单记录与交通全局配置存在 Dahua_SDK.Device 上。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using DormeVo.Commons.VideoRecognition;
using Stubs.Camera;

namespace DAHUASDK
{
    public class DHClient
    {
        public const string CFG_CMD_TRAFFICGLOBAL = "TrafficGlobal";

        private static readonly Dictionary<long, Queue<NET_TRAFFIC_LIST_RECORD>> finds = new Dictionary<long, Queue<NET_TRAFFIC_LIST_RECORD>>();
        private static long nextFind = 1;

        /// <summary>文本按系统编码写进已定长的 dest（至少留一个 0 结尾）</summary>
        public static void DHStringToByteArry(string src, ref byte[] dest)
        {
            dest = SdkText.Bytes(src, dest.Length);
        }

        public static void DHCleanup()
        {
            lock (finds) finds.Clear();
            Dahua_SDK.CLIENT_Cleanup();
        }

        /// <summary>
        /// This stub ignores lChannel, nBufLen and waittime and answers only the TrafficGlobal
        /// command, returning the value kept on the device entry. The real SDK sends the request to
        /// the device for any command it supports and waits up to waittime for the reply.
        /// </summary>
        public static bool DHGetNewDevConfig(int lLoginID, int lChannel, string strCommand, ref object obj, Type typeName, int nBufLen, int waittime)
        {
            Dahua_SDK.Device dev = Dahua_SDK.ByLogin(lLoginID);
            if (dev == null || strCommand != CFG_CMD_TRAFFICGLOBAL || typeName != typeof(CFG_TRAFFICGLOBAL_INFO)) return false;
            obj = dev.TrafficGlobal;
            return true;
        }

        public static bool DHSetNewDevConfig(int lLoginID, int lChannel, string strCommand, object obj, Type typeName, int waittime)
        {
            Dahua_SDK.Device dev = Dahua_SDK.ByLogin(lLoginID);
            if (dev == null || strCommand != CFG_CMD_TRAFFICGLOBAL || !(obj is CFG_TRAFFICGLOBAL_INFO)) return false;
            dev.TrafficGlobal = (CFG_TRAFFICGLOBAL_INFO)obj;
            return true;
        }

        /// <summary>白名单增、改、删；pstOpreateInfo 按操作类型指向 NET_INSERT/UPDATE/REMOVE_RECORD_INFO，其 dwSize 未填(0)时同 SDK 拒绝</summary>
        public static bool DHOperateTrafficList(int lLoginID, ref NET_IN_OPERATE_TRAFFIC_LIST_RECORD pstInParam, ref NET_OUT_OPERATE_TRAFFIC_LIST_RECORD pstOutParam, int waittime)
        {
            Dahua_SDK.Device dev = Dahua_SDK.ByLogin(lLoginID);
            if (dev == null || pstInParam.emRecordType != EM_NET_RECORD_TYPE.NET_RECORD_TRAFFICREDLIST || pstInParam.pstOpreateInfo == IntPtr.Zero
                || Marshal.ReadInt32(pstInParam.pstOpreateInfo) == 0) return false;
            lock (dev.TrafficList)
            {
                NET_TRAFFIC_LIST_RECORD rec;
                switch (pstInParam.emOperateType)
                {
                    case EM_RECORD_OPERATE_TYPE.NET_TRAFFIC_LIST_INSERT:
                        rec = Marshal.PtrToStructure<NET_TRAFFIC_LIST_RECORD>(Marshal.PtrToStructure<NET_INSERT_RECORD_INFO>(pstInParam.pstOpreateInfo).pRecordInfo);
                        rec.nRecordNo = dev.NextRecordNo++;
                        dev.TrafficList.Add(rec);
                        pstOutParam.nRecordNo = rec.nRecordNo;
                        return true;
                    case EM_RECORD_OPERATE_TYPE.NET_TRAFFIC_LIST_UPDATE:
                        rec = Marshal.PtrToStructure<NET_TRAFFIC_LIST_RECORD>(Marshal.PtrToStructure<NET_UPDATE_RECORD_INFO>(pstInParam.pstOpreateInfo).pRecordInfo);
                        int i = dev.TrafficList.FindIndex(r => r.nRecordNo == rec.nRecordNo);
                        if (i < 0) return false;
                        dev.TrafficList[i] = rec;
                        pstOutParam.nRecordNo = rec.nRecordNo;
                        return true;
                    case EM_RECORD_OPERATE_TYPE.NET_TRAFFIC_LIST_REMOVE:
                        int no = Marshal.PtrToStructure<NET_REMOVE_RECORD_INFO>(pstInParam.pstOpreateInfo).nRecordNo;
                        pstOutParam.nRecordNo = no;
                        return dev.TrafficList.RemoveAll(r => r.nRecordNo == no) > 0;
                }
            }
            return false;
        }

        /// <summary>按车牌查白名单：szPlateNumber 非空时精确匹配，否则按 szPlateNumberVague 包含匹配；结果由 DHFindNextRecord 分页取</summary>
        public static bool DHFindRecord(int lLoginID, ref NET_IN_FIND_RECORD_PARAM pInParam, ref NET_OUT_FIND_RECORD_PARAM pOutParam, int waittime)
        {
            Dahua_SDK.Device dev = Dahua_SDK.ByLogin(lLoginID);
            if (dev == null || pInParam.emType != EM_NET_RECORD_TYPE.NET_RECORD_TRAFFICREDLIST || pInParam.pQueryCondition == IntPtr.Zero) return false;
            FIND_RECORD_TRAFFICREDLIST_CONDITION cond = Marshal.PtrToStructure<FIND_RECORD_TRAFFICREDLIST_CONDITION>(pInParam.pQueryCondition);
            string exact = SdkText.Text(cond.szPlateNumber), vague = SdkText.Text(cond.szPlateNumberVague);
            List<NET_TRAFFIC_LIST_RECORD> found;
            lock (dev.TrafficList)
            {
                found = dev.TrafficList.Where(r => exact != "" ? SdkText.Text(r.szPlateNumber) == exact : SdkText.Text(r.szPlateNumber).Contains(vague)).ToList();
            }
            lock (finds)
            {
                pOutParam.lFindeHandle = new IntPtr(nextFind);
                finds[nextFind++] = new Queue<NET_TRAFFIC_LIST_RECORD>(found);
            }
            return true;
        }

        /// <summary>取下一页记录写入 pRecordList；取到记录返回 1，已取完返回 0</summary>
        public static uint DHFindNextRecord(ref NET_IN_FIND_NEXT_RECORD_PARAM pInParam, ref NET_OUT_FIND_NEXT_RECORD_PARAM pOutParam, int waittime)
        {
            Queue<NET_TRAFFIC_LIST_RECORD> q;
            lock (finds)
            {
                if (!finds.TryGetValue(pInParam.lFindeHandle.ToInt64(), out q)) return 0;
            }
            int size = Marshal.SizeOf(typeof(NET_TRAFFIC_LIST_RECORD)), n = 0;
            for (; n < Math.Min(pInParam.nFileCount, pOutParam.nMaxRecordNum) && q.Count > 0; n++)
            {
                Marshal.StructureToPtr(q.Dequeue(), new IntPtr(pOutParam.pRecordList.ToInt64() + n * size), false);
            }
            pOutParam.nRetRecordNum = n;
            return n > 0 ? 1u : 0u;
        }

        public static void DHFindRecordClose(IntPtr lFindHandle)
        {
            lock (finds) finds.Remove(lFindHandle.ToInt64());
        }
    }

    /// <summary>
    /// These enums hold only the members that this code uses, while the real SDK enums list many
    /// more values. The numbers given here need not match the SDK.
    /// </summary>
    public enum EM_NET_RECORD_TYPE { NET_RECORD_TRAFFICREDLIST = 1 }

    public enum EM_RECORD_OPERATE_TYPE { NET_TRAFFIC_LIST_INSERT, NET_TRAFFIC_LIST_UPDATE, NET_TRAFFIC_LIST_REMOVE }

    public enum EM_NET_AUTHORITY_TYPE { NET_AUTHORITY_OPEN_GATE = 1 }

    public enum EM_NET_PLATE_COLOR_TYPE { NET_PLATE_COLOR_BLUE = 1 }

    public enum EM_NET_PLATE_TYPE { NET_PLATE_TYPE_YELLOW = 1 }

    public enum EM_NET_VEHICLE_TYPE { NET_VEHICLE_TYPE_BUS = 1 }

    public enum EM_NET_VEHICLE_COLOR_TYPE { NET_VEHICLE_COLOR_GRAY = 1 }

    public enum EM_NET_TRAFFIC_CAR_CONTROL_TYPE { NET_CAR_CONTROL_BREAKING = 1 }

    [StructLayout(LayoutKind.Sequential)]
    public struct NET_TIME
    {
        public int dwYear, dwMonth, dwDay, dwHour, dwMinute, dwSecond;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NET_AUTHORITY_TYPE
    {
        public uint dwSize;
        public EM_NET_AUTHORITY_TYPE emAuthorityType;
        public bool bAuthorityEnable;
    }

    /// <summary>白名单记录：车主 16 字节，车牌 32 字节，权限 16 项</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NET_TRAFFIC_LIST_RECORD
    {
        public uint dwSize;
        public int nRecordNo;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] szMasterOfCar;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] szPlateNumber;
        public EM_NET_PLATE_TYPE emPlateType;
        public EM_NET_PLATE_COLOR_TYPE emPlateColor;
        public EM_NET_VEHICLE_TYPE emVehicleType;
        public EM_NET_VEHICLE_COLOR_TYPE emVehicleColor;
        public NET_TIME stBeginTime;
        public NET_TIME stCancelTime;
        public int nAuthrityNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public NET_AUTHORITY_TYPE[] stAuthrityTypes;
        public EM_NET_TRAFFIC_CAR_CONTROL_TYPE emControlType;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct FIND_RECORD_TRAFFICREDLIST_CONDITION
    {
        public uint dwSize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] szPlateNumber;        //精确匹配
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] szPlateNumberVague;   //模糊匹配
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NET_IN_FIND_RECORD_PARAM
    {
        public uint dwSize;
        public EM_NET_RECORD_TYPE emType;
        public IntPtr pQueryCondition;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NET_OUT_FIND_RECORD_PARAM
    {
        public uint dwSize;
        public IntPtr lFindeHandle;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NET_IN_FIND_NEXT_RECORD_PARAM
    {
        public uint dwSize;
        public IntPtr lFindeHandle;
        public int nFileCount;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NET_OUT_FIND_NEXT_RECORD_PARAM
    {
        public uint dwSize;
        public IntPtr pRecordList;
        public int nMaxRecordNum;
        public int nRetRecordNum;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NET_IN_OPERATE_TRAFFIC_LIST_RECORD
    {
        public uint dwSize;
        public EM_RECORD_OPERATE_TYPE emOperateType;
        public EM_NET_RECORD_TYPE emRecordType;
        public IntPtr pstOpreateInfo;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NET_OUT_OPERATE_TRAFFIC_LIST_RECORD
    {
        public uint dwSize;
        public int nRecordNo;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NET_INSERT_RECORD_INFO
    {
        public uint dwSize;
        public IntPtr pRecordInfo;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NET_UPDATE_RECORD_INFO
    {
        public uint dwSize;
        public IntPtr pRecordInfo;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NET_REMOVE_RECORD_INFO
    {
        public uint dwSize;
        public int nRecordNo;
    }

    public struct CFG_TRAFFICGLOBAL_INFO
    {
        public bool bEnableRedList;   //白名单使能
    }

    public struct DH_VERSION_INFO { }

    public struct DH_DSP_ENCODECAP { }

    public struct DH_ETHERNET { }

    public struct DH_REMOTE_HOST { }

    /// <summary>设备类型码（与 byDevType 比较），按大华设备类型表的顺序</summary>
    public enum EdevtypeImpl
    {
        DHWERTYPE_UNKNOWN,
        DHWERTYPE_PC_NVR_H,
        DHWERTYPE_PC_NVR,
        DHWERTYPE_VS,
        DHWERTYPE_NVD,
        DHWERTYPE_NVS_H,
        DHWERTYPE_NVR,
        DHWERTYPE_NVS_B,
        DHWERTYPE_MPEG4_SX,
        DHWERTYPE_NVS_S,
        DHWERTYPE_MPEG4_SDIP,
        DHWERTYPE_NVS_SDII,
        DHWERTYPE_NVS_C,
        DHWERTYPE_STDCFG,
        DHWERTYPE_DDNS
    }
}
