/*
 * Declares the entry points of TWParkingLot.dll; most calls take an ipInfo string naming the
 * target and return a Boolean success flag.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DormeVo.Commons
{
    /// <summary>
    /// 微笑客户端SDK
    /// </summary>
    public class TWClientsSDK
    {
        //当前SDK的DLL的名称地址
        private const string dllAddr = "TWParkingLot.dll";
        /// <summary>
        /// Delegates passed to IF_InitEnvironment must stay referenced while the library may call
        /// back, or the garbage collector can reclaim them.
        /// </summary>
        public delegate void TH_COMMON_SCAN_INFO_CALLBACK(int option, StringBuilder code);
        [DllImport(dllAddr)]
        public static extern Boolean IF_InitEnvironment(String ipInfo, TH_COMMON_SCAN_INFO_CALLBACK func);
        [DllImport(dllAddr)]
        public static extern Boolean IF_Destroy();
        /// <summary>
        /// The text belongs to the library: read it with Marshal.PtrToStringAnsi and free nothing.
        /// </summary>
        [DllImport(dllAddr)]
        public static extern IntPtr IF_GetLastErrorDesc();
        [DllImport(dllAddr)]
        public static extern Boolean IF_StartScan(String szParamContext, int iParamSize, int iFormatType, String ipInfo);
        [DllImport(dllAddr)]
        public static extern Boolean IF_GetComponentStatus(ref int status, String ipInfo);
        /// <summary>
        /// size is passed by reference, letting the library both read and update it.
        /// </summary>
        [DllImport(dllAddr)]
        public static extern Boolean IF_GetSerialNum(StringBuilder czSerialNum, ref int size, String ipInfo);
        [DllImport(dllAddr)]
        public static extern Boolean IF_StopScan(String ipInfo);
        [DllImport(dllAddr)]
        public static extern Boolean IF_SetMMI(StringBuilder voiseText, int vtlen, StringBuilder showText, int stlen, String ipInfo);

    }
}
