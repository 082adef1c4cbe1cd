/*
 * Holds numeric event type codes for intelligent video analysis events as public static uint
 * fields of a sealed class. General detection events use 1 to 27, traffic and other events start
 * at 256, and 511 stands for all traffic events. Because these are static fields and not const,
 * they can't be used as case labels in a switch statement, are read at run time, and can be
 * reassigned by any code.
 */
namespace DAHUASDK
{
    ///<summary>智能事件类型</summary>
    public sealed class EventIvs
    {
        /// <summary>智能全部事件</summary>
        public static uint EVENT_IVS_ALL = 1;
        /// <summary>警戒线事件说明</summary>
        public static uint EVENT_IVS_CROSSLINEDETECTION = 2;
        /// <summary>警戒区事件说明</summary>
        public static uint EVENT_IVS_CROSSREGIONDETECTION = 3;
        /// <summary>
        /// Code 4, inside the general block, which runs without gaps from 1 to 27.
        /// </summary>
        public static uint EVENT_IVS_PASTEDETECTION = 4;
        /// <summary>遗留事件说明</summary>
        public static uint EVENT_IVS_LEFTDETECTION = 5;
        /// <summary>逗留事件说明</summary>
        public static uint EVENT_IVS_STAYDETECTION = 6;
        /// <summary>徘徊事件说明</summary>
        public static uint EVENT_IVS_WANDERDETECTION = 7;
        /// <summary>
        /// Code 8, also in the general block; its number is set explicitly like every other field
        /// here, so moving or adding declarations changes no value.
        /// </summary>
        public static uint EVENT_IVS_PRESERVATION = 8;
        /// <summary>快速移动事件</summary>
        public static uint EVENT_IVS_MOVEDETECTION = 9;
        /// <summary>尾随检测</summary>
        public static uint EVENT_IVS_TAILDETECTION = 10;
        /// <summary>骚乱检测</summary>
        public static uint EVENT_IVS_RIOTERDETECTION = 11;
        /// <summary>火警检测</summary>
        public static uint EVENT_IVS_FIREDETECTION = 12;
        /// <summary>烟雾检测</summary>
        public static uint EVENT_IVS_SMOKEDETECTION = 13;
        /// <summary>斗殴检测</summary>
        public static uint EVENT_IVS_FIGHTDETECTION = 14;
        /// <summary>流量统计</summary>
        public static uint EVENT_IVS_FLOWSTAT = 15;
        /// <summary>数量统计</summary>
        public static uint EVENT_IVS_NUMBERSTAT = 16;
        /// <summary>图像遮挡</summary>
        public static uint EVENT_IVS_CAMERACOVERDDETECTION = 17;
        /// <summary>场景变化</summary>
        public static uint EVENT_IVS_CAMERAMOVEDDETECTION = 18;
        /// <summary>视频异常</summary>
        public static uint EVENT_IVS_VIDEOABNORMALDETECTION = 19;
        /// <summary>视频信号丢失</summary>
        public static uint EVENT_IVS_VIDEOBADDETECTION = 20;
        /// <summary>交通管制检测</summary>
        public static uint EVENT_IVS_TRAFFICCONTROL = 21;
        /// <summary>交通管交通事故检测</summary>
        public static uint EVENT_IVS_TRAFFICACCIDENT = 22;
        /// <summary>交通路口事件</summary>
        public static uint EVENT_IVS_TRAFFICJUNCTION = 23;
        /// <summary>
        /// Code 24. The general block ends at 27 with the traffic jam event, and the traffic rule
        /// events start over at 256 instead of continuing from 28.
        /// </summary>
        public static uint EVENT_IVS_TRAFFICGATE = 24;
        /// <summary>交通抓拍</summary>
        public static uint EVENT_TRAFFICSNAPSHOT = 25;
        /// <summary>人脸侦测</summary>
        public static uint EVENT_IVS_FACEDETECT = 26;
        /// <summary>交通拥堵</summary>
        public static uint EVENT_IVS_TRAFFICJAM = 27;
        /// <summary>交通闯红灯</summary>
        public static uint EVENT_IVS_TRAFFIC_RUNREDLIGHT = 256;
        /// <summary>交通压线</summary>
        public static uint EVENT_IVS_TRAFFIC_OVERLINE = 257;
        /// <summary>交通逆行</summary>
        public static uint EVENT_IVS_TRAFFIC_RETROGRADE = 258;
        /// <summary>路口左转弯</summary>
        public static uint EVENT_IVS_TRAFFIC_TURNLEFT = 259;
        /// <summary>路口右转弯</summary>
        public static uint EVENT_IVS_TRAFFIC_TURNRIGHT = 260;
        /// <summary>交通掉头</summary>
        public static uint EVENT_IVS_TRAFFIC_UTURN = 261;
        /// <summary>交通超速</summary>
        public static uint EVENT_IVS_TRAFFIC_OVERSPEED = 262;
        /// <summary>交通低速</summary>
        public static uint EVENT_IVS_TRAFFIC_UNDERSPEED = 263;
        /// <summary>交通禁停</summary>
        public static uint EVENT_IVS_TRAFFIC_PARKING = 264;
        /// <summary>交通不按车道行驶</summary>
        public static uint EVENT_IVS_TRAFFIC_WRONGROUTE = 265;
        /// <summary>交通越线</summary>
        public static uint EVENT_IVS_TRAFFIC_CROSSLANE = 266;
        /// <summary>交通压黄线</summary>
        public static uint EVENT_IVS_TRAFFIC_OVERYELLOWLINE = 267;
        /// <summary>交通路肩行驶</summary>
        public static uint EVENT_IVS_TRAFFIC_DRIVINGONSHOULDER = 268;
        /// <summary>交通黄牌车处理</summary>
        public static uint EVENT_IVS_TRAFFIC_YELLOWPLATEINLANE = 270;
        /// <summary>交通行人优先</summary>
        public static uint EVENT_IVS_TRAFFIC_PEDESTRAINPRIORITY = 271;
        /// <summary>周界围墙告警</summary>
        public static uint EVENT_IVS_CROSSFENCEDETECTION = 287;
        /// <summary>
        /// Code 272 is declared after the perimeter fence code 287, so declaration order here
        /// doesn't follow the numbers. No field uses 269 or 291 to 298, and 299 and 300 come after
        /// the all-traffic code 511.
        /// </summary>
        public static uint EVENT_IVS_ELECTROSPARKDETECTION = 272;
        /// <summary>交通禁止超车</summary>
        public static uint EVENT_IVS_TRAFFIC_NOPASSING = 273;
        /// <summary>人员奔跑检测</summary>
        public static uint EVENT_IVS_ABNORMALRUNDETECTION = 274;
        /// <summary>人员逆行检测</summary>
        public static uint EVENT_IVS_RETROGRADEDETECTION = 275;
        /// <summary>进入区域检测</summary>
        public static uint EVENT_IVS_INREGIONDETECTION = 276;
        /// <summary>物品搬移检测</summary>
        public static uint EVENT_IVS_TAKENAWAYDETECTION = 277;
        /// <summary>停车检测</summary>
        public static uint EVENT_IVS_PARKINGDETECTION = 278;
        /// <summary>人脸识别</summary>
        public static uint EVENT_IVS_FACERECOGNITION = 279;
        /// <summary>交通手工抓拍</summary>
        public static uint EVENT_IVS_TRAFFIC_MANUALSNAP = 280;
        /// <summary>交通流量事件</summary>
        public static uint EVENT_IVS_TRAFFIC_FLOWSTATE = 281;
        /// <summary>交通滞留事件</summary>
        public static uint EVENT_IVS_TRAFFIC_STAY = 282;
        /// <summary>行驶路线事件</summary>
        public static uint EVENT_IVS_TRAFFIC_VEHICLEINROUTE = 283;
        /// <summary>动环移动侦测 所有类别</summary>
        public static uint EVENT_ALARM_MOTIONDETECT = 284;
        /// <summary>动环本地报警 所有类别</summary>
        public static uint EVENT_ALARM_LOCALALARM = 285;
        /// <summary>人员起身检测</summary>
        public static uint EVENT_IVS_PRISONERRISEDETECTION = 286;
        /// <summary>交通卡口</summary>
        public static uint EVENT_IVS_TRAFFIC_TOLLGATE = 288;
        /// <summary>密度图事件</summary>
        public static uint EVENT_IVS_DENSITYDETECTION = 289;
        /// <summary>视频诊断事件</summary>
        public static uint EVENT_IVS_VIDEODIAGNOSIS = 290;
        /// <summary>全部交通事件</summary>
        public static uint EVENT_IVS_TRAFFIC_ALL = 511;
        /// <summary>交通车位有车事件</summary>
        public static uint EVENT_IVS_TRAFFIC_PARKINGSPACEPARKING = 299;
        /// <summary>交通车位无车事件</summary>
        public static uint EVENT_IVS_TRAFFIC_PARKINGSPACENOPARKING = 300;
    }
}
