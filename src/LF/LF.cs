/*
 * Drives a networked camera through a native SDK to manage its plate list, which is read,
 * inserted, updated and removed as marshalled structures. GetLoginID must run first: it logs in,
 * or reuses a cached connection from the shared camera dictionary, and leaves the handle in the
 * static nLoginID that every other call uses. SetTrafficList turns list enforcement on or off in
 * the device's global traffic config. The record operations build nested native structures in
 * unmanaged memory and free them after each call. Because the handle and record type are static,
 * only one camera is addressed at a time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DormeVo.Commons.VideoRecognition;
using System.Runtime.InteropServices;

namespace LF
{
    public class LF
    {
        /// <summary>
        /// Session handle shared by every SDK call in this class, where 0 means not logged in. Only
        /// SetTrafficList checks it; the record functions pass it through as is.
        /// </summary>
        public static int nLoginID = 0;
        /// <summary>
        /// Selects which device list all find, insert, remove and update calls work on, so they
        /// stay consistent with each other.
        /// </summary>
        private static DAHUASDK.EM_NET_RECORD_TYPE _type = DAHUASDK.EM_NET_RECORD_TYPE.NET_RECORD_TRAFFICREDLIST;
        /// <summary>
        /// Reuses the cached login handle when the camera is already connected, otherwise logs in
        /// and fills the shared camera entry. Only brand type 1 is handled; any other brand returns
        /// and leaves nLoginID unchanged. Every exception is swallowed and sets nLoginID to 0, so
        /// callers must check nLoginID rather than expect an error.
        /// </summary>
        public static void GetLoginID(string CameraID)
        {
            try
            {
                DormeVo.BLL.tc_recognitioncamera bll = new DormeVo.BLL.tc_recognitioncamera();
                // A non-numeric CameraID makes Convert.ToInt32 throw. A null model makes the next
                // member access throw. In both cases the catch below leaves nLoginID at 0.
                DormeVo.Model.tc_recognitioncamera item = bll.GetModel(Convert.ToInt32(CameraID)); 
                if (item.CameraBrandType != (int)DormeVo.Commons.CameraTypeEnum.Dahua)
                    return;
                if (DormeVo.Commons.VideoRecognition.Dahua_Camera.DaHuaCameraList == null) DormeVo.Commons.VideoRecognition.Dahua_Camera.DaHuaCameraList = new Dictionary<string, DormeVo.Commons.VideoRecognition.CameraItem>();
                // A fresh login happens only when the camera has no cached entry or its entry is
                // marked disconnected. Otherwise the stored loginid is reused without contacting
                // the device.
                if (!DormeVo.Commons.VideoRecognition.Dahua_Camera.DaHuaCameraList.ContainsKey(CameraID) || !DormeVo.Commons.VideoRecognition.Dahua_Camera.DaHuaCameraList[CameraID].connect)
                {
                    NET_DEVICEINFO stDevInfo = new NET_DEVICEINFO();
                    int nError = 0;

                    nLoginID = Dahua_SDK.DHLogin(item.CameraIP, (ushort)item.CameraPort, item.CameraUserName, item.CameraUserPwd, out stDevInfo, out nError);
                    if (nLoginID > 0)
                    {
                        DormeVo.Commons.VideoRecognition.Dahua_Camera DahuaC = new DormeVo.Commons.VideoRecognition.Dahua_Camera();
                        DahuaC.Initialization(CameraID);
                        // The indexer throws if Initialization left no entry for CameraID, and the
                        // catch then resets nLoginID to 0.
                        CameraItem MyItem = DormeVo.Commons.VideoRecognition.Dahua_Camera.DaHuaCameraList[CameraID];
                        MyItem.connect = true;
                        MyItem.ip = item.CameraIP;
                        MyItem.port = item.CameraPort.ToString();
                        MyItem.name = item.CameraUserName;
                        MyItem.password = item.CameraUserPwd;
                        MyItem.carmeraType = item.CameraType;
                        MyItem.loginid = nLoginID;
                        // The serial arrives in a fixed-size byte buffer padded with NULs. It is
                        // decoded with the system default code page and the padding is stripped.
                        MyItem.Serial = System.Text.Encoding.Default.GetString(stDevInfo.sSerialNumber).Replace("\0", "");
                    }
                }
                else
                {
                    nLoginID = DormeVo.Commons.VideoRecognition.Dahua_Camera.DaHuaCameraList[CameraID].loginid;
                }
            }
            catch
            {
                nLoginID = 0;
            }
        }

        /// <summary>
        /// Fills fields that are fixed for every record this class writes, plus the owner, plate
        /// and validity window. Only the first of the 16 authority slots is set, and nAuthrityNum
        /// says so. Times are copied field by field to the second, with no time-zone conversion.
        /// Insert and Update allocate the 16-byte owner and 32-byte plate buffers before calling
        /// this.
        /// </summary>
        private static void InitTrafficListRecord(ref DAHUASDK.NET_TRAFFIC_LIST_RECORD listRecord, string szMasterOfCar, string szPlateNumber, DateTime startDate, DateTime endDate)
        {
            listRecord.emPlateColor = DAHUASDK.EM_NET_PLATE_COLOR_TYPE.NET_PLATE_COLOR_BLUE;
            listRecord.emPlateType = DAHUASDK.EM_NET_PLATE_TYPE.NET_PLATE_TYPE_YELLOW;
            listRecord.emVehicleType = DAHUASDK.EM_NET_VEHICLE_TYPE.NET_VEHICLE_TYPE_BUS;
            listRecord.emVehicleColor = DAHUASDK.EM_NET_VEHICLE_COLOR_TYPE.NET_VEHICLE_COLOR_GRAY;
            listRecord.nAuthrityNum = 1;
            listRecord.stAuthrityTypes = new DAHUASDK.NET_AUTHORITY_TYPE[16];
            listRecord.stAuthrityTypes[0].dwSize = (uint)Marshal.SizeOf(typeof(DAHUASDK.NET_AUTHORITY_TYPE));
            listRecord.stAuthrityTypes[0].emAuthorityType = DAHUASDK.EM_NET_AUTHORITY_TYPE.NET_AUTHORITY_OPEN_GATE;
            listRecord.stAuthrityTypes[0].bAuthorityEnable = true;
            listRecord.emControlType = DAHUASDK.EM_NET_TRAFFIC_CAR_CONTROL_TYPE.NET_CAR_CONTROL_BREAKING;
            DAHUASDK.DHClient.DHStringToByteArry(szMasterOfCar, ref listRecord.szMasterOfCar);
            DAHUASDK.DHClient.DHStringToByteArry(szPlateNumber, ref listRecord.szPlateNumber);
            listRecord.stBeginTime.dwYear = startDate.Year;
            listRecord.stBeginTime.dwMonth = startDate.Month;
            listRecord.stBeginTime.dwDay = startDate.Day;
            listRecord.stBeginTime.dwHour = startDate.Hour;
            listRecord.stBeginTime.dwMinute = startDate.Minute;
            listRecord.stBeginTime.dwSecond = startDate.Second;
            listRecord.stCancelTime.dwYear = endDate.Year;
            listRecord.stCancelTime.dwMonth = endDate.Month;
            listRecord.stCancelTime.dwDay = endDate.Day;
            listRecord.stCancelTime.dwHour = endDate.Hour;
            listRecord.stCancelTime.dwMinute = endDate.Minute;
            listRecord.stCancelTime.dwSecond = endDate.Second;
        }

        /// <summary>
        /// Returns false without contacting the device when no login has succeeded.
        /// </summary>
        public static bool SetTrafficList(bool OkorCencel)
        {
            bool r = false;
            if (nLoginID != 0)
            { r = SetTrafficListEnable(OkorCencel); }
            return r;
        }

        /// <summary>
        /// Reads the whole global traffic config, changes only bEnableRedList and writes it back,
        /// so the other settings are preserved. Each step waits up to 3000 ms. Returns true only
        /// when both the get and the set succeed.
        /// </summary>
        private static bool SetTrafficListEnable(bool OkorCencel)
        {
            object objCfgTraffic = new object();
            bool r = false;
            r = DAHUASDK.DHClient.DHGetNewDevConfig(nLoginID, 0, DAHUASDK.DHClient.CFG_CMD_TRAFFICGLOBAL,
                            ref objCfgTraffic, typeof(DAHUASDK.CFG_TRAFFICGLOBAL_INFO), 0, 3000);
            if (r)
            {
                DAHUASDK.CFG_TRAFFICGLOBAL_INFO stTrafficGlobalCfg = (DAHUASDK.CFG_TRAFFICGLOBAL_INFO)objCfgTraffic;
                stTrafficGlobalCfg.bEnableRedList = OkorCencel;
                objCfgTraffic = stTrafficGlobalCfg;

                r = DAHUASDK.DHClient.DHSetNewDevConfig(nLoginID, 0, DAHUASDK.DHClient.CFG_CMD_TRAFFICGLOBAL,
                    objCfgTraffic, typeof(DAHUASDK.CFG_TRAFFICGLOBAL_INFO), 3000);
                if (r == false)
                {
                    return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        public static void EndTest()
        {
            // Releases the SDK, but nLoginID and the cached camera entries keep their old values.
            DAHUASDK.DHClient.DHCleanup();
        }

        /// <summary>
        /// Returns all matching records as a list, which is empty if the search cannot be opened.
        /// searchType true fills the exact plate field and false fills the vague one. Results are
        /// paged ten at a time until a page comes back short or the call returns 0. For example, 23
        /// matches arrive as 10, 10 and 3, and the third page ends the loop.
        /// </summary>
        public static List<DAHUASDK.NET_TRAFFIC_LIST_RECORD> FindRecordFunc(string strInputPlateNumber, bool searchType)
        {
            bool r = false;
            List<DAHUASDK.NET_TRAFFIC_LIST_RECORD> result = new List<DAHUASDK.NET_TRAFFIC_LIST_RECORD>();

            DAHUASDK.FIND_RECORD_TRAFFICREDLIST_CONDITION queryCondition = new DAHUASDK.FIND_RECORD_TRAFFICREDLIST_CONDITION();
            queryCondition.dwSize = (uint)Marshal.SizeOf(queryCondition);
            queryCondition.szPlateNumber = new byte[32];
            queryCondition.szPlateNumberVague = new byte[32];
            if (searchType)
            {
                DAHUASDK.DHClient.DHStringToByteArry(strInputPlateNumber, ref queryCondition.szPlateNumber);
            }
            else
            {
                DAHUASDK.DHClient.DHStringToByteArry(strInputPlateNumber, ref queryCondition.szPlateNumberVague);
            }

            DAHUASDK.NET_IN_FIND_RECORD_PARAM inFind = new DAHUASDK.NET_IN_FIND_RECORD_PARAM();
            inFind.dwSize = (uint)Marshal.SizeOf(inFind);
            inFind.emType = _type;
            // The SDK takes the condition by pointer, so it is copied to unmanaged memory. The
            // copy is freed at the end whether or not the search opened.
            inFind.pQueryCondition = Marshal.AllocHGlobal(Marshal.SizeOf(queryCondition));
            Marshal.StructureToPtr(queryCondition, inFind.pQueryCondition, true);

            DAHUASDK.NET_OUT_FIND_RECORD_PARAM outFind = new DAHUASDK.NET_OUT_FIND_RECORD_PARAM();
            outFind.dwSize = (uint)Marshal.SizeOf(outFind);

            r = DAHUASDK.DHClient.DHFindRecord(nLoginID, ref inFind, ref outFind, 2000);
            if (r)
            {
                while (true)
                {
                    int nFileCount = 10;//将要查询的条数
                    // Each page gets a fresh array whose records have their dwSize and
                    // fixed-length byte and authority arrays preset. StructureToPtr needs arrays
                    // of the declared length to marshal the layout the SDK expects.
                    DAHUASDK.NET_TRAFFIC_LIST_RECORD[] record
                        = new DAHUASDK.NET_TRAFFIC_LIST_RECORD[nFileCount];
                    int record_size = Marshal.SizeOf(typeof(DAHUASDK.NET_TRAFFIC_LIST_RECORD));
                    for (int i = 0; i < nFileCount; i++)
                    {
                        record[i].dwSize = (uint)Marshal.SizeOf(typeof(DAHUASDK.NET_TRAFFIC_LIST_RECORD));
                        record[i].szMasterOfCar = new byte[16];
                        record[i].szPlateNumber = new byte[32];
                        record[i].stAuthrityTypes = new DAHUASDK.NET_AUTHORITY_TYPE[16];
                        int authrity_size = Marshal.SizeOf(typeof(DAHUASDK.NET_AUTHORITY_TYPE));
                        for (int j = 0; j < 16; j++)
                        {
                            record[i].stAuthrityTypes[j].dwSize = (uint)authrity_size;
                        }
                    }
                    DAHUASDK.NET_IN_FIND_NEXT_RECORD_PARAM inNext = new DAHUASDK.NET_IN_FIND_NEXT_RECORD_PARAM();
                    inNext.dwSize = (uint)Marshal.SizeOf(typeof(DAHUASDK.NET_IN_FIND_NEXT_RECORD_PARAM));
                    inNext.lFindeHandle = outFind.lFindeHandle;
                    inNext.nFileCount = nFileCount;

                    DAHUASDK.NET_OUT_FIND_NEXT_RECORD_PARAM outNext = new DAHUASDK.NET_OUT_FIND_NEXT_RECORD_PARAM();
                    outNext.dwSize = (uint)Marshal.SizeOf(typeof(DAHUASDK.NET_OUT_FIND_NEXT_RECORD_PARAM));
                    outNext.nMaxRecordNum = nFileCount;
                    // One unmanaged block holds nFileCount records back to back at record_size
                    // strides. It is freed on both branches below.
                    outNext.pRecordList = Marshal.AllocHGlobal(nFileCount * record_size);
                    for (int i = 0; i < nFileCount; i++)
                    {
                        // Record offsets are computed with ToInt64, so the pointer arithmetic
                        // works in a 64-bit process too.
                        Marshal.StructureToPtr(record[i], (IntPtr)(outNext.pRecordList.ToInt64() + i * record_size), true);
                    }

                    uint dwRetNum = 0;
                    dwRetNum = DAHUASDK.DHClient.DHFindNextRecord(ref inNext, ref outNext, 2000);
                    if (dwRetNum != 0)
                    {
                        // All ten slots are read back, but only the first nRetRecordNum hold
                        // results, so only those are added.
                        for (int i = 0; i < nFileCount; i++)
                        {
                            record[i] = (DAHUASDK.NET_TRAFFIC_LIST_RECORD)Marshal.PtrToStructure(
                                (IntPtr)(outNext.pRecordList.ToInt64() + i * record_size),
                                typeof(DAHUASDK.NET_TRAFFIC_LIST_RECORD));
                        }
                        for (int j = 0; j < outNext.nRetRecordNum; j++)
                        {
                            result.Add(record[j]);
                        }
                        Marshal.FreeHGlobal(outNext.pRecordList);
                        if (outNext.nRetRecordNum < nFileCount)
                        {
                            break;
                        }
                    }
                    else
                    {
                        Marshal.FreeHGlobal(outNext.pRecordList);
                        break;
                    }
                }
                // The find handle is closed only when DHFindRecord succeeded, because only then
                // does outFind hold a valid handle.
                DAHUASDK.DHClient.DHFindRecordClose(outFind.lFindeHandle);
            }
            Marshal.FreeHGlobal(inFind.pQueryCondition);
            return result;
        }

        /// <summary>
        /// Builds a record with the fixed fields from InitTrafficListRecord and nests it by pointer
        /// inside insert info, which in turn sits inside the operate request. The date strings go
        /// through DateTime.Parse, and a parse exception propagates to the caller. Returns true
        /// when the device accepts the insert within 1000 ms. The record number the device writes
        /// into the output is not returned.
        /// </summary>
        public static bool InsertRecordFunc(string szMasterOfCar, string PlateNumber, string startDate, string endDate)
        {
            bool r = false;
            DAHUASDK.NET_TRAFFIC_LIST_RECORD trafficListRecord = new DAHUASDK.NET_TRAFFIC_LIST_RECORD();
            trafficListRecord.dwSize = (uint)Marshal.SizeOf(trafficListRecord);
            trafficListRecord.szMasterOfCar = new byte[16];
            trafficListRecord.szPlateNumber = new byte[32];
            InitTrafficListRecord(ref trafficListRecord, szMasterOfCar, PlateNumber, DateTime.Parse(startDate), DateTime.Parse(endDate));

            DAHUASDK.NET_INSERT_RECORD_INFO insertRecordInfo = new DAHUASDK.NET_INSERT_RECORD_INFO();
            insertRecordInfo.dwSize = (uint)Marshal.SizeOf(insertRecordInfo);
            insertRecordInfo.pRecordInfo = Marshal.AllocHGlobal(Marshal.SizeOf(trafficListRecord));
            Marshal.StructureToPtr(trafficListRecord, insertRecordInfo.pRecordInfo, true);

            DAHUASDK.NET_IN_OPERATE_TRAFFIC_LIST_RECORD inOperateTrafficListRecord = new DAHUASDK.NET_IN_OPERATE_TRAFFIC_LIST_RECORD();
            inOperateTrafficListRecord.dwSize = (uint)Marshal.SizeOf(inOperateTrafficListRecord);
            inOperateTrafficListRecord.emOperateType = DAHUASDK.EM_RECORD_OPERATE_TYPE.NET_TRAFFIC_LIST_INSERT;
            inOperateTrafficListRecord.emRecordType = _type;
            inOperateTrafficListRecord.pstOpreateInfo = Marshal.AllocHGlobal(Marshal.SizeOf(inOperateTrafficListRecord));
            Marshal.StructureToPtr(insertRecordInfo, inOperateTrafficListRecord.pstOpreateInfo, true);

            DAHUASDK.NET_OUT_OPERATE_TRAFFIC_LIST_RECORD outOperateTrafficListRecord = new DAHUASDK.NET_OUT_OPERATE_TRAFFIC_LIST_RECORD();
            outOperateTrafficListRecord.dwSize = (uint)Marshal.SizeOf(outOperateTrafficListRecord);
            // The output record number is preset to -1 before the call. The same holds in Remove
            // and Update.
            outOperateTrafficListRecord.nRecordNo = -1;

            if (DAHUASDK.DHClient.DHOperateTrafficList(nLoginID,
                    ref inOperateTrafficListRecord,
                    ref outOperateTrafficListRecord,
                    1000))
            { r = true; }

            // Both unmanaged blocks are freed after the call, whether it succeeded or not.
            Marshal.FreeHGlobal(insertRecordInfo.pRecordInfo);
            Marshal.FreeHGlobal(inOperateTrafficListRecord.pstOpreateInfo);
            return r;
        }
        /// <summary>
        /// Deletes the record with this number, for example the nRecordNo of a record returned by
        /// FindRecordFunc. Returns true when the device accepts the request within 1000 ms.
        /// </summary>
        public static bool RemoveRecordFunc(int nRecordNo)
        {
            bool r = false;
            DAHUASDK.NET_REMOVE_RECORD_INFO trafficListRemove = new DAHUASDK.NET_REMOVE_RECORD_INFO();
            trafficListRemove.dwSize = (uint)Marshal.SizeOf(trafficListRemove);
            trafficListRemove.nRecordNo = nRecordNo;

            DAHUASDK.NET_IN_OPERATE_TRAFFIC_LIST_RECORD inOperateTrafficListRecord = new DAHUASDK.NET_IN_OPERATE_TRAFFIC_LIST_RECORD();
            inOperateTrafficListRecord.dwSize = (uint)Marshal.SizeOf(inOperateTrafficListRecord);
            inOperateTrafficListRecord.emOperateType = DAHUASDK.EM_RECORD_OPERATE_TYPE.NET_TRAFFIC_LIST_REMOVE;
            inOperateTrafficListRecord.emRecordType = _type;
            inOperateTrafficListRecord.pstOpreateInfo = Marshal.AllocHGlobal(Marshal.SizeOf(trafficListRemove));
            Marshal.StructureToPtr(trafficListRemove, inOperateTrafficListRecord.pstOpreateInfo, true);

            DAHUASDK.NET_OUT_OPERATE_TRAFFIC_LIST_RECORD outOperateTrafficListRecord = new DAHUASDK.NET_OUT_OPERATE_TRAFFIC_LIST_RECORD();
            outOperateTrafficListRecord.dwSize = (uint)Marshal.SizeOf(outOperateTrafficListRecord);
            outOperateTrafficListRecord.nRecordNo = -1;

            if (DAHUASDK.DHClient.DHOperateTrafficList(nLoginID,
                    ref inOperateTrafficListRecord,
                    ref outOperateTrafficListRecord,
                    1000))
            { r = true; }

            Marshal.FreeHGlobal(inOperateTrafficListRecord.pstOpreateInfo);
            return r;
        }
        /// <summary>
        /// Rewrites the record numbered nRecordNo with a full record built like an insert. Fields
        /// such as plate colour and vehicle type are reset to the fixed values from
        /// InitTrafficListRecord rather than kept.
        /// </summary>
        public static bool UpdateRecordFunc(string szMasterOfCar, string PlateNumber, string startDate, string endDate, int nRecordNo)
        {
            bool r = false;
            DAHUASDK.NET_TRAFFIC_LIST_RECORD trafficListRecord = new DAHUASDK.NET_TRAFFIC_LIST_RECORD();
            trafficListRecord.dwSize = (uint)Marshal.SizeOf(trafficListRecord);
            trafficListRecord.szMasterOfCar = new byte[16];
            trafficListRecord.szPlateNumber = new byte[32];
            InitTrafficListRecord(ref trafficListRecord, szMasterOfCar, PlateNumber, DateTime.Parse(startDate), DateTime.Parse(endDate));
            // The record number tells the device which existing entry to replace, and it is set
            // after InitTrafficListRecord because that helper does not touch it.
            trafficListRecord.nRecordNo = nRecordNo;

            DAHUASDK.NET_UPDATE_RECORD_INFO updateRecordInfo = new DAHUASDK.NET_UPDATE_RECORD_INFO();
            updateRecordInfo.dwSize = (uint)Marshal.SizeOf(updateRecordInfo);
            updateRecordInfo.pRecordInfo = Marshal.AllocHGlobal(Marshal.SizeOf(trafficListRecord)); ;
            Marshal.StructureToPtr(trafficListRecord, updateRecordInfo.pRecordInfo, true);

            DAHUASDK.NET_IN_OPERATE_TRAFFIC_LIST_RECORD inOperateTrafficListRecord = new DAHUASDK.NET_IN_OPERATE_TRAFFIC_LIST_RECORD();
            inOperateTrafficListRecord.dwSize = (uint)Marshal.SizeOf(inOperateTrafficListRecord);
            inOperateTrafficListRecord.emOperateType = DAHUASDK.EM_RECORD_OPERATE_TYPE.NET_TRAFFIC_LIST_UPDATE;
            inOperateTrafficListRecord.emRecordType = _type;
            inOperateTrafficListRecord.pstOpreateInfo = Marshal.AllocHGlobal(Marshal.SizeOf(updateRecordInfo));
            Marshal.StructureToPtr(updateRecordInfo, inOperateTrafficListRecord.pstOpreateInfo, true);

            DAHUASDK.NET_OUT_OPERATE_TRAFFIC_LIST_RECORD outOperateTrafficListRecord = new DAHUASDK.NET_OUT_OPERATE_TRAFFIC_LIST_RECORD();
            outOperateTrafficListRecord.dwSize = (uint)Marshal.SizeOf(outOperateTrafficListRecord);
            outOperateTrafficListRecord.nRecordNo = -1;

            if (DAHUASDK.DHClient.DHOperateTrafficList(nLoginID,
                    ref inOperateTrafficListRecord,
                    ref outOperateTrafficListRecord,
                    1000))
            { r = true; }

            // Both unmanaged blocks are released after the device call, whether it succeeded or
            // not.
            Marshal.FreeHGlobal(updateRecordInfo.pRecordInfo);
            Marshal.FreeHGlobal(inOperateTrafficListRecord.pstOpreateInfo);
            return r;
        }
    }
}
