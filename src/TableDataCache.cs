/*
 * Keeps static in-memory copies of parking configuration tables, each loaded through its
 * business-layer object. Each list has a backing field filled by a Get… loader. Until IsLoad
 * becomes true, every property read runs that loader and queries the database; after that, reads
 * return the cached list. LoadTableCacle starts a background thread that loads every list once,
 * sets IsLoad only for client or server configurations, and then loops forever refreshing charge
 * rules and holidays every UpdateCacheTime seconds. UpdateTableCacle reloads a single list by
 * table name. A loader that fails logs the error and leaves the previous list in place, which is
 * null before any load succeeds.
 */
using DormeVo.Model;
using Commons.Forms;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace DormeVo.Commons
{
    /// <summary>
    /// 表缓存操作
    /// </summary>
    public static class TableDataCache
    {
        /// <summary>
        /// There is one business-layer object per cached table, shared by the static loaders and
        /// the refresh thread.
        /// </summary>
        private static BLL.tc_parkinglotinfo parkingLotInfoBll = new BLL.tc_parkinglotinfo();
        private static BLL.tc_usercrdtm_in bll_crdtmIn = new BLL.tc_usercrdtm_in();
        private static BLL.tc_channel bll_channel = new BLL.tc_channel();
        private static BLL.tc_chargerule bll_chargerule = new BLL.tc_chargerule();
        private static BLL.tc_channelcontrol channelControlBll = new BLL.tc_channelcontrol();
        private static BLL.view_camerabychannel bllview_camerabychannel = new BLL.view_camerabychannel();
        private static BLL.tc_userinfo bll_user = new BLL.tc_userinfo();
        private static BLL.tc_tempcarwaitinfo bll_tempcarwaitinfo = new BLL.tc_tempcarwaitinfo();
        private static BLL.tc_recognitioncamera bll_camera = new BLL.tc_recognitioncamera();
        private static BLL.tc_usercrdtm tc_usercrdtmBll = new BLL.tc_usercrdtm();
        private static BLL.pb_station stationBll = new BLL.pb_station();
        private static BLL.pb_holidayinfo bll_holidayinfo = new BLL.pb_holidayinfo();
        private static BLL.tc_ledinfo bll_ledinfo = new BLL.tc_ledinfo();
        private static BLL.pb_dictype bllDic_Type = new BLL.pb_dictype();
        private static BLL.tc_publicsecurity bll_publicsecurity = new BLL.tc_publicsecurity();
        private static BLL.pb_similarcarcode bll_similarcarcode = new BLL.pb_similarcarcode();
        /// <summary>
        /// A ConcurrentDictionary lets callers on different threads add and remove entries without
        /// their own locks. Nothing in this class fills or clears it.
        /// </summary>
        public static ConcurrentDictionary<string, List<tc_usercrdtm>> AllUsercrdtmList = new ConcurrentDictionary<string, List<tc_usercrdtm>>();//客户端缓存，临牌ID，需要定期清理
        /// <summary>
        /// 缓存是否已加载
        /// </summary>
        public static bool IsLoad;
        private static List<view_camerabychannel> _AllModelCameraList;
        /// <summary>
        /// Every property below follows this pattern. Before IsLoad is set, each get reruns its
        /// loader before returning. After that, it returns the stored list object itself, so
        /// callers that change it change the cache. The setter replaces the list without touching
        /// the database.
        /// </summary>
        public static List<view_camerabychannel> AllModelCameraList
        {
            set { _AllModelCameraList = value; }
            get { if (!IsLoad) { GetAllModelCameraList(); } return _AllModelCameraList; }
        }
        private static List<tc_channel> _AllChannelList;
        public static List<tc_channel> AllChannelList
        {
            set { _AllChannelList = value; }
            get { if (!IsLoad) { GetAllChannelList(); } return _AllChannelList; }
        }
        private static List<tc_parkinglotinfo> _AllParkinglotinfoList;
        public static List<tc_parkinglotinfo> AllParkinglotinfoList
        {
            set { _AllParkinglotinfoList = value; }
            get { if (!IsLoad) { GetAllParkinglotinfoList(); } return _AllParkinglotinfoList; }
        }
        private static List<tc_chargerule> _AllChargeruleList;
        public static List<tc_chargerule> AllChargeruleList
        {
            set { _AllChargeruleList = value; }
            get { if (!IsLoad) { GetAllChargeruleList(); } return _AllChargeruleList; }
        }
        private static List<tc_channelcontrol> _AllChannelcontrol;
        public static List<tc_channelcontrol> AllChannelcontrol
        {
            set { _AllChannelcontrol = value; }
            get { if (!IsLoad) { GetAllChannelcontrol(); } return _AllChannelcontrol; }
        }
        private static List<tc_tempcarwaitinfo> _AllTempcarwaitinfoList;
        public static List<tc_tempcarwaitinfo> AllTempcarwaitinfoList
        {
            set { _AllTempcarwaitinfoList = value; }
            get { if (!IsLoad) { GetAllTempcarwaitinfoList(); } return _AllTempcarwaitinfoList; }
        }
        private static List<tc_recognitioncamera> _RecognitioncameraList;
        public static List<tc_recognitioncamera> RecognitioncameraList
        {
            set { _RecognitioncameraList = value; }
            get { if (!IsLoad) { GetRecognitioncameraList(); } return _RecognitioncameraList; }
        }
        private static List<pb_station> _AllStationInfoList;
        public static List<pb_station> AllStationInfoList
        {
            set { _AllStationInfoList = value; }
            get { if (!IsLoad) { GetAllStationInfoList(); } return _AllStationInfoList; }
        }
        private static List<pb_holidayinfo> _AllHolidayinfoList;
        public static List<pb_holidayinfo> AllHolidayinfoList
        {
            set { _AllHolidayinfoList = value; }
            get { if (!IsLoad) { GetAllHolidayinfoList(); } return _AllHolidayinfoList; }
        }
        private static List<tc_ledinfo> _AllLedinfo;
        public static List<tc_ledinfo> AllLedinfo
        {
            set { _AllLedinfo = value; }
            get { if (!IsLoad) { GetAllLedinfoList(); } return _AllLedinfo; }
        }
        //数据字典
        private static List<pb_dictype> _AllDictype;
        public static List<pb_dictype> AllDictypeList
        {
            set { _AllDictype = value; }
            get { if (!IsLoad) { GetAllDictypeList(); } return _AllDictype; }
        }
        //场内车辆
        private static List<tc_publicsecurity> _AllPublicsecurity;
        /// <summary>
        /// This list and ALLControlVehicle are filled by the same loader, so a reload always
        /// refreshes both.
        /// </summary>
        public static List<tc_publicsecurity> AllPublicsecurity
        {
            set { _AllPublicsecurity = value; }
            get { if (!IsLoad) { GetAllPublicsecurityList(); } return _AllPublicsecurity; }
        }
        //管控车辆
        private static List<tc_publicsecurity> _AllControlVehicle;
        /// <summary>
        /// 管控车辆
        /// </summary>
        public static List<tc_publicsecurity> ALLControlVehicle
        {
            // This getter calls GetAllPublicsecurityList because that loader is the one that fills
            // _AllControlVehicle.
            get { if (!IsLoad) GetAllPublicsecurityList(); return _AllControlVehicle; }
            set { _AllControlVehicle = value; }
        }

        /// <summary>
        /// 相似车牌
        /// </summary>
        private static List<pb_similarcarcode> _AllSimilarcarcode;
        public static List<pb_similarcarcode> AllSimilarcarcode
        {
            set { _AllSimilarcarcode = value; }
            get { if (!IsLoad) { GetAllSimilarcarcodeList(); } return _AllSimilarcarcode; }
        }

        /// <summary>
        /// 刷新表缓存
        /// </summary>
        public static void LoadTableCacle()
        {
            // The thread is a background thread, so it does not keep the process alive. Each call
            // starts another thread running its own endless refresh loop.
            Thread t = new Thread(InitTableCacle);
            t.IsBackground = true;
            t.Start();
        }
        /// <summary>
        /// 初始化表缓存
        /// </summary>
        private static void InitTableCacle()
        {
            // Each loader catches its own exceptions, so a failing table is logged and the
            // remaining tables still load.
            GetAllModelCameraList();
            GetAllChannelList();
            GetAllChargeruleList();
            GetAllChannelcontrol();
            GetAllTempcarwaitinfoList();
            GetRecognitioncameraList();
            GetAllStationInfoList();
            GetAllParkinglotinfoList();
            GetAllHolidayinfoList();
            GetAllLedinfoList();
            GetAllDictypeList();
            GetAllPublicsecurityList();
            GetAllSimilarcarcodeList();
            // IsLoad is set even if some loaders failed, leaving those lists null until a later
            // reload. When the configuration is neither client nor server, IsLoad stays false and
            // every property read keeps querying the database.
            if (ConfigInfo.IsClient || ConfigInfo.IsServer)
                IsLoad = true;

            while (true)
            {
                try
                {
                    // UpdateCacheTime is in seconds; for example, 60 gives a 60000 ms sleep. With
                    // 0, the loop runs without pause. A negative value other than -1 makes Sleep
                    // throw, which is logged, and the loop repeats at once.
                    Thread.Sleep(ConfigInfo.UpdateCacheTime * 1000);
                    // Only charge rules and holidays are refreshed on this timer. The other lists
                    // change only through UpdateTableCacle, the setters, or property reads before
                    // IsLoad is set.
                    timer_Callback();
                }
                catch (Exception ex)
                {
                    Util.LogFile.WriteErrorLogMessage("定时更新缓存失败" + ex.ToString());
                }
            }
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        public static void GetAllModelCameraList()
        {
            try
            {
                // The field is assigned only when GetModelList returns. On an exception, the
                // earlier list stays. All the loaders below follow this pattern.
                _AllModelCameraList = bllview_camerabychannel.GetModelList("");
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("程序启动,缓存获取AllModelCameraList记录失败" + ex.ToString());
            }
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        public static void GetAllChannelList()
        {
            try
            {
                _AllChannelList = bll_channel.GetModelList("");
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("程序启动,缓存获取AllChannelList记录失败" + ex.ToString());
            }
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        public static void GetAllChargeruleList()
        {
            try
            {
                _AllChargeruleList = bll_chargerule.GetModelList("");
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("程序启动,缓存获取AllChargeruleList记录失败" + ex.ToString());
            }
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        public static void GetAllChannelcontrol()
        {
            try
            {
                _AllChannelcontrol = channelControlBll.GetModelList("");
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("程序启动,缓存获取AllChannelcontrol记录失败" + ex.ToString());
            }
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        public static void GetAllTempcarwaitinfoList()
        {
            try
            {
                // The filter runs in the database with TIMESTAMPDIFF and localtime(). It keeps
                // rows whose GetDt is null or under 10 seconds old, and whose LastOpenDt is null
                // or over 4 seconds old, ordered by EventDt. For example, GetDt 5 s ago and
                // LastOpenDt 8 s ago is included; GetDt 12 s ago is excluded. The cached result
                // ages between reloads, and the timer does not reload it.
                _AllTempcarwaitinfoList = bll_tempcarwaitinfo.GetModelList("(GetDt is null or (TIMESTAMPDIFF(SECOND,GetDt,localtime())<10)) and (LastOpenDt is null or (TIMESTAMPDIFF(SECOND,LastOpenDt,localtime())>4)) order by EventDt");
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("程序启动,缓存获取AllTempcarwaitinfoList记录失败" + ex.ToString());
            }
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        public static void GetRecognitioncameraList()
        {
            try
            {
                _RecognitioncameraList = bll_camera.GetModelList("");
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("程序启动,缓存获取RecognitioncameraList记录失败" + ex.ToString());
            }
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        public static void GetAllStationInfoList()
        {
            try
            {
                _AllStationInfoList = stationBll.GetModelList("");
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("程序启动,缓存获取AllStationInfoList记录失败" + ex.ToString());
            }
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        public static void GetAllParkinglotinfoList()
        {
            try
            {
                _AllParkinglotinfoList = parkingLotInfoBll.GetModelList("");
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("程序启动,缓存获取AllParkinglotinfoList记录失败" + ex.ToString());
            }
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        public static void GetAllHolidayinfoList()
        {
            try
            {
                _AllHolidayinfoList = bll_holidayinfo.GetModelList("");
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("程序启动,缓存获取AllStationInfoList记录失败" + ex.ToString());
            }
        }

        /// <summary>
        /// 获取LED列表
        /// </summary>
        public static void GetAllLedinfoList()
        {
            try
            {
                _AllLedinfo = bll_ledinfo.GetModelList("");
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("程序启动,缓存获取AllLedinfo记录失败" + ex.ToString());
            }
        }

        /// <summary>
        /// 数据字典
        /// </summary>
        public static void GetAllDictypeList()
        {
            try
            {
                _AllDictype = bllDic_Type.GetModelList("");
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("程序启动,缓存获取AllDictype记录失败" + ex.ToString());
            }
        }

        /// <summary>
        /// 场内车辆
        /// </summary>
        public static void GetAllPublicsecurityList()
        {
            try
            {
                // The two calls differ only in their second argument, 1 and 101. If the second
                // call throws, the first list is already replaced and the control-vehicle list
                // keeps its old value.
                _AllPublicsecurity = bll_publicsecurity.GetModelList("", 1);
                _AllControlVehicle = bll_publicsecurity.GetModelList("", 101);
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("程序启动,缓存获取AllPublicsecurity记录失败" + ex.ToString());
            }
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        public static void GetAllSimilarcarcodeList()
        {
            try
            {
                _AllSimilarcarcode = bll_similarcarcode.GetModelList("");
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("程序启动,缓存获取AllSimilarcarcode记录失败" + ex.ToString());
            }
        }

        /// <summary>
        /// Table names are matched exactly and case-sensitively. A name with no case below is
        /// ignored without a reload or a log line. Each reload runs on the caller's thread.
        /// </summary>
        public static void UpdateTableCacle(string tableName)
        {
            switch (tableName)
            {
                case "view_camerabychannel":
                    GetAllModelCameraList();
                    Util.LogFile.WriteLogMessage("view_camerabychannel表修改，【【更新缓存】】");
                    break;
                case "tc_channel":
                    GetAllChannelList();
                    Util.LogFile.WriteLogMessage("tc_channel表修改，【【更新缓存】】");
                    break;
                case "tc_chargerule":
                    GetAllChargeruleList();
                    Util.LogFile.WriteLogMessage("tc_chargerule表修改，【【更新缓存】】");
                    break;
                case "tc_channelcontrol":
                    GetAllChannelcontrol();
                    Util.LogFile.WriteLogMessage("tc_channelcontrol表修改，【【更新缓存】】");
                    break;
                case "tc_tempcarwaitinfo":
                    GetAllTempcarwaitinfoList();
                    Util.LogFile.WriteLogMessage("tc_tempcarwaitinfo表修改，【【更新缓存】】");
                    break;
                case "tc_recognitioncamera":
                    GetRecognitioncameraList();
                    Util.LogFile.WriteLogMessage("tc_recognitioncamera表修改，【【更新缓存】】");
                    break;
                case "pb_station":
                    GetAllStationInfoList();
                    Util.LogFile.WriteLogMessage("pb_station表修改，【【更新缓存】】");
                    break;
                case "tc_parkinglotinfo":
                    GetAllParkinglotinfoList();
                    Util.LogFile.WriteLogMessage("tc_parkinglotinfo表修改，【【更新缓存】】");
                    break;
                case "pb_holidayinfo":
                    GetAllHolidayinfoList();
                    Util.LogFile.WriteLogMessage("pb_holidayinfo表修改，【【更新缓存】】");
                    break;
                case "tc_ledinfo":
                    GetAllLedinfoList();
                    Util.LogFile.WriteLogMessage("tc_ledinfo表修改，【【更新缓存】】");
                    break;
                case "tc_publicsecurity":
                    GetAllPublicsecurityList();
                    Util.LogFile.WriteLogMessage("tc_publicsecurity表修改，【【更新缓存】】");
                    break;
                case "pb_similarcarcode":
                    GetAllSimilarcarcodeList();
                    Util.LogFile.WriteLogMessage("pb_similarcarcode表修改，【【更新缓存】】");
                    break;
            }
        }


        /// <summary>
        /// This is public and is also called by the refresh loop in InitTableCacle. A direct call
        /// reloads the same two lists immediately.
        /// </summary>
        public static void timer_Callback()
        {
            GetAllChargeruleList();
            GetAllHolidayinfoList();
        }
    }
}
