/*
 * Numeric codes for intelligent video analysis event types, kept as public static uint fields of a
 * sealed class rather than an enum. There are two blocks: small sequential codes from 1 to 27, and
 * hexadecimal codes from 0x100 upward for traffic rules and later events, with every value in the
 * class distinct. Because the fields are static and not const, they are read at run time, can be
 * reassigned by any code, and cannot be used as case labels in a switch.
 */
namespace DormeVo.Commons.VideoRecognition
{
    /// <summary>
    /// Sealed, but with no constructor declared the compiler supplies a public one, so instances
    /// can still be created even though every member is static.
    /// </summary>
    public sealed class EventIvs
    {
        /**
         * @struct 事件类型 
         * @brief 智能分析事件类型
         */
        public static uint EVENT_IVS_ALL = 1;							//!< 所有事件类型
        /// <summary>
        /// The first block runs in steps of one up to 27, each field following the previous one.
        /// </summary>
        public static uint EVENT_IVS_CROSSLINEDETECTION = 2;						//!< 警戒线事件
        public static uint EVENT_IVS_CROSSREGIONDETECTION = 3;				//!< 警戒区事件
        public static uint EVENT_IVS_PASTEDETECTION = 4;							//!< 贴条事件
        public static uint EVENT_IVS_LEFTDETECTION = 5;							//!< 物品遗留事件
        public static uint EVENT_IVS_STAYDETECTION = 6;							//!< 停留事件
        public static uint EVENT_IVS_WANDERDETECTION = 7;							//!< 游荡事件
        public static uint EVENT_IVS_PRESERVATION =8;							//!< 文物保护事件
        public static uint EVENT_IVS_MOVEDETECTION =9;							//!< 移动侦测
        public static uint EVENT_IVS_TAILDETECTION = 10;							//!< 尾随事件
        public static uint EVENT_IVS_RIOTERDETECTION = 11;						//!< 暴动事件
        public static uint EVENT_IVS_FIREDETECTION =12;							//!< 火焰检测
        public static uint EVENT_IVS_SMOKEDETECTION = 13;							//!< 烟雾检测
        public static uint EVENT_IVS_FIGHTDETECTION = 14;							//!< 斗殴检测
        public static uint EVENT_IVS_FLOWSTAT = 15;								//!< 人流量统计事件
        public static uint EVENT_IVS_NUMBERSTAT = 16;								//!< 数量统计事件
        public static uint EVENT_IVS_CAMERACOVERDDETECTION = 17;		//!< 视频遮挡事件
        public static uint EVENT_IVS_CAMERAMOVEDDETECTION = 18;			//!< 视频移动事件
        public static uint EVENT_IVS_VIDEOABNORMALDETECTION =19 ;		//!< 视频异常事件
        public static uint EVENT_IVS_VIDEOBADDETECTION = 20;						//!< 视频坏点事件
        public static uint EVENT_IVS_TRAFFICCONTROL =21 ;						//!< 交通管制事件
        public static uint EVENT_IVS_TRAFFICACCIDENT =22 ;						//!< 交通事故事件
        public static uint EVENT_IVS_TRAFFICJUNCTION = 23;						//!< 交通路口统计事件
        public static uint EVENT_IVS_TRAFFICGATE = 24;							//!< 交通卡口统计事件
        public static uint EVENT_TRAFFICSNAPSHOT = 25;							//!< 交通抓拍
        public static uint EVENT_IVS_FACEDETECT = 26;								//!< 人脸检测
        public static uint EVENT_IVS_TRAFFICJAM = 27;		                    //!< 交通拥堵
        /// <summary>
        /// The second block starts at 0x100, which is 256, so it stays clear of the first block's 1
        /// to 27.
        /// </summary>
        public static uint EVENT_IVS_TRAFFIC_RUNREDLIGHT = 0x00000100; ///< 交通灯（闯交通灯的规则事件）
        public static uint EVENT_IVS_TRAFFIC_OVERLINE = 0x00000101; ///< 占道
        public static uint EVENT_IVS_TRAFFIC_RETROGRADE = 0x00000102; ///< 逆行
        public static uint EVENT_IVS_TRAFFIC_TURNLEFT = 0x00000103; ///< 违章左转
        public static uint EVENT_IVS_TRAFFIC_TURNRIGHT = 0x00000104; ///< 违章右转
        public static uint EVENT_IVS_TRAFFIC_UTURN = 0x00000105; ///< 违章调头
        public static uint EVENT_IVS_TRAFFIC_OVERSPEED = 0x00000106; ///< 超速
        public static uint EVENT_IVS_TRAFFIC_UNDERSPEED = 0x00000107; ///< 低速
        public static uint EVENT_IVS_TRAFFIC_PARKING = 0x00000108; ///< 停车(闯禁令事件)
        public static uint EVENT_IVS_TRAFFIC_WRONGROUTE = 0x00000109; ///< 不按车道行驶(不按导向行驶)
        public static uint EVENT_IVS_TRAFFIC_CROSSLANE = 0x0000010A; ///< 违章变道
        public static uint EVENT_IVS_TRAFFIC_OVERYELLOWLINE = 0x0000010B; ///< 压黄线
        public static uint EVENT_IVS_TRAFFIC_DRIVINGONSHOULDER = 0x0000010C; ///< 违章占用应急车道(不按规定使用专用车道)
        /// <summary>
        /// 0x10E follows 0x10C directly; no field in the class uses 0x10D.
        /// </summary>
        public static uint EVENT_IVS_TRAFFIC_YELLOWPLATEINLANE = 0x0000010E; ///< 黄牌车占用普通车道
        public static uint EVENT_IVS_TRAFFIC_PEDESTRAINPRIORITY = 0x0000010F; ///< 不礼让行人
        /// <summary>
        /// Listed out of numeric order: 0x11F comes here, while the next field returns to 0x110 and
        /// the sequence continues up to 0x11E.
        /// </summary>
        public static uint EVENT_IVS_CROSSFENCEDETECTION = 0x0000011F; ///< 翻越围栏
        public static uint EVENT_IVS_ELECTROSPARKDETECTION = 0x00000110; ///< 检测到车辆出现带电起火特征
        public static uint EVENT_IVS_TRAFFIC_NOPASSING = 0x00000111; ///< 禁止通行（不按指示标志行驶）
        public static uint EVENT_IVS_ABNORMALRUNDETECTION = 0x00000112; ///< 交通异常行驶事件
        public static uint EVENT_IVS_RETROGRADEDETECTION = 0x00000113; ///< 逆行事件
        public static uint EVENT_IVS_INREGIONDETECTION = 0x00000114; ///< 进入区域事件
        public static uint EVENT_IVS_TAKENAWAYDETECTION = 0x00000115; ///< 被拿取事件
        public static uint EVENT_IVS_PARKINGDETECTION = 0x00000116; ///< 停车检测事件
        public static uint EVENT_IVS_FACERECOGNITION = 0x00000117; ///< 人脸识别事件
        public static uint EVENT_IVS_TRAFFIC_MANUALSNAP = 0x00000118; ///< 交通手动抓拍事件（手动抓拍使用）
        public static uint EVENT_IVS_TRAFFIC_FLOWSTATE = 0x00000119; ///< 交通流量统计事件
        public static uint EVENT_IVS_TRAFFIC_STAY = 0x0000011A; ///< 驻留事件
        public static uint EVENT_IVS_TRAFFIC_VEHICLEINROUTE = 0x0000011B; ///< 交通实线变道事件
        public static uint EVENT_ALARM_MOTIONDETECT = 0x0000011C; ///< 动态检测默认报警事件
        public static uint EVENT_ALARM_LOCALALARM = 0x0000011D; ///< 本地报警事件
        public static uint EVENT_IVS_PRISONERRISEDETECTION = 0x0000011E; ///< 囚犯起身事件
        public static uint EVENT_IVS_TRAFFIC_TOLLGATE = 0x00000120; ///< 交通卡口事件(上报所有车辆信息, 不带事件规则)
        public static uint EVENT_IVS_DENSITYDETECTION = 0x00000121; ///< 交通人员密度异常检测事件
        public static uint EVENT_IVS_VIDEODIAGNOSIS = 0x00000122; ///< 视频诊断事件
        /// <summary>
        /// 0x1FF, which is 511, is the largest value in the class, above every other traffic code.
        /// </summary>
        public static uint EVENT_IVS_TRAFFIC_ALL = 0x000001FF;	//智能交通事件
        /// <summary>
        /// These two follow TRAFFIC_ALL in the source, but their values, 0x12B and 0x12C, are below
        /// it and above 0x122, the previous highest.
        /// </summary>
        public static uint EVENT_IVS_TRAFFIC_PARKINGSPACEPARKING = 0x0000012B; ///< 车位有车
        public static uint EVENT_IVS_TRAFFIC_PARKINGSPACENOPARKING = 0x0000012C; ///< 车位无车
    }
}
