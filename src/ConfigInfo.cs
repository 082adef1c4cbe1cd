/*
 * Holds the parking program's shared settings as static members of ConfigInfo. Fixed constants
 * cover operators, amount types, charge types and sources, station types, relief kinds and change
 * states, and mutable fields are filled in by the load methods. Get_ConfigInfo is the main loader:
 * it initializes publicParam, registers the BLL controller factory, reads every pb_sysparam row
 * and routes each one by RecordId and again by ParamName into a field. It then pulls the web
 * service address, the YouCai dictionary rows and the app config keys. Get_ConfigInfoAgain,
 * GetFilePathConfigInfo and GetVersion refresh narrower slices later, while a few properties read
 * the database lazily and cache what they find, one of them for five minutes.
 */
using DormeVo.BLL;
using DormeVo.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Configuration;
using Util;
using System.ServiceModel.Configuration;
using System.Drawing.Printing;
using System.Drawing;

namespace DormeVo.Commons
{
    /// <summary>
    /// Every member is static, so all callers in the process share one copy. A value stays at its
    /// initializer until Get_ConfigInfo or another loader overwrites it. A later load overwrites it
    /// again but never clears a field whose row has since disappeared, so such a field keeps its
    /// last loaded value.
    /// </summary>
    public class ConfigInfo : Util.Config
    {
        public const string TCQKey = "tcqreformer";
        #region 操作员Id常量
        /// <summary>
        /// 自助机
        /// </summary>
        public const int OperatorId_sfj = 999998;
        /// <summary>
        /// 二次接口操作员Id
        /// </summary>
        public const int OperatorId_Interface = 999997;
        /// <summary>
        /// 简易入口
        /// </summary>
        public const int OperatorId_JQRX = 999996;
        /// <summary>
        /// saas
        /// </summary>
        public const int OperatorId_SAAS = 999995;
        /// <summary>
        /// 鸿图
        /// </summary>
        public const int OperatorId_xb = 999994;
        #endregion
        #region 交易类型常量
        /// <summary>
        /// 停车金额
        /// </summary>
        public const int AmountType_ParkFee = 0;
        /// <summary>
        /// 月租金额
        /// </summary>
        public const int AmountType_LongUserRent = 1;
        /// <summary>
        /// 工本费
        /// </summary>
        public const int AmountType_CardCost = 2;
        /// <summary>
        /// 余额消费
        /// </summary>
        public const int AmountType_Consume = 3;
        /// <summary>
        /// 余额充值
        /// </summary>
        public const int AmountType_Recharge = 4;
        /// <summary>
        /// 找零预收
        /// </summary>
        public const int AmountType_Change_Pre = 1001;
        /// <summary>
        /// 找零完成
        /// </summary>
        public const int AmountType_Change_Done = 1002;
        /// <summary>
        /// 找零失败退回
        /// </summary>
        public const int AmountType_Change_Refund = 1003;
        #endregion
        #region 缴费方式
        /// <summary>
        /// 人工
        /// </summary>
        public const int ChargeType_Man = 0;
        /// <summary>
        /// 智能岗亭
        /// </summary>
        public const int ChargeType_Box = 1;
        /// <summary>
        /// ATM
        /// </summary>
        public const int ChargeType_ATM = 2;
        /// <summary>
        /// 手持设备
        /// </summary>
        public const int ChargeType_HandDevice = 3;
        /// <summary>
        /// 掌上结算APP
        /// </summary>
        public const int ChargeType_App = 4;
        #endregion
        #region 缴费方式
        /// <summary>
        /// 简易入口
        /// </summary>
        public const int ChargeType_JQRX = 1007;
        /// <summary>
        /// 二次接口
        /// </summary>
        public const int ChargeType_Interface = 11;
        /// <summary>
        /// 代扣
        /// </summary>
        public const int ChargeType_WithHold = 105;
        /// <summary>
        /// 中央收费
        /// </summary>
        public const int ChargeType_CentreCharge = 1000;
        /// <summary>
        /// 优财收费
        /// </summary>
        public const int ChargeType_YouCaiCharge = 101;
        /// <summary>
        /// ETC
        /// </summary>
        public const int ChargeType_ETC = 5007;
        /// <summary>
        /// 远程开闸收费
        /// </summary>
        public const int ChargeType_RemoteOpenCharge = 99;

        #endregion
        #region 收费来源
        /// <summary>
        /// 现金
        /// </summary>
        public const string ChargeSource_Cash = "0";//现金
        /// <summary>
        /// 电子支付
        /// </summary>
        public const string ChargeSource_ElectronicPay = "1";
        /// <summary>
        /// 支付宝
        /// </summary>
        public const string ChargeSource_AliPay = "2";
        /// <summary>
        /// 微信
        /// </summary>
        public const string ChargeSource_WeChat = "3";
        /// <summary>
        /// 其他
        /// </summary>
        public const string ChargeSource_Other = "4";
        /// <summary>
        /// 喵街
        /// </summary>
        public const string ChargeSource_MeowStreet = "5";
        /// <summary>
        /// 饭卡储值支付
        /// </summary>
        public const string ChargeSource_Flashcard = "6";
        /// <summary>
        /// 支付宝 推送车牌推送到账金额缴费
        /// </summary>
        public const string ChargeSource_AliPayPush = "7";
        /// <summary>
        /// 微信 推送车牌推送到账金额缴费
        /// </summary>
        public const string ChargeSource_WeChatPush = "8";
        /// <summary>
        /// 中行直付通 银联二维码
        /// </summary>
        public const string ChargeSource_BankOnline = "9";
        /// <summary>
        /// 华夏 银联二维码
        /// </summary>
        public const string ChargeSource_ApplePay = "10";
        /// <summary>
        /// 城通卡 
        /// </summary>
        public const string ChargeSource_TrafficCard = "100";
        /// <summary>
        /// 城通卡 未结算
        /// </summary>
        public const string ChargeSource_NotSettled = "200";
        /// <summary>
        /// 优财VRP
        /// </summary>
        public const string ChargeSource_YouCai = "101";
        /// <summary>
        /// ETC
        /// </summary>
        public const string ChargeSource_ETC = "6003";
        /// <summary>
        /// 银商支付宝/微信
        /// </summary>
        public const string ChargeSource_YinShangPush = "111";
        #endregion
        #region 收费类型
        /// <summary>
        ///  人工
        /// </summary>
        public const string ItemTypeName_JM = "减免类型";
        /// <summary>
        /// 机器人提示类型
        /// </summary>
        public const string ItemTypeName_JQRX_Tips = "机器人提示类型";
        /// <summary>
        /// 收费类型
        /// </summary>
        public const string ItemTypeName_ChargeType = "收费类型";
        /// <summary>
        /// 收费来源
        /// </summary>
        public const string ItemTypeName_ChargeSource = "收费来源";
        #endregion
        #region 道闸类型
        /// <summary>
        /// 简易入口
        /// </summary>
        public const string StationType_JQRX = "R";
        /// <summary>
        /// 入岗亭类型
        /// </summary>
        public const string StationType_Ticket_In = "B";
        /// <summary>
        /// 出岗亭类型
        /// </summary>
        public const string StationType_Ticket_Out = "E";
        /// <summary>
        /// 入出一体岗亭类型
        /// </summary>
        public const string StationType_Ticket_General = "D";
        /// <summary>
        /// ETC
        /// </summary>
        public const string StationType_ETCDevice = "Y";
        /// <summary>
        /// 付款码设备
        /// </summary>
        public const string StationType_PayCodeDevice = "Z";
        #endregion
        #region 减免类型
        /// <summary>
        /// 全免
        /// </summary>
        public const int JMKind_All = 1;
        /// <summary>
        /// 时间差
        /// </summary>
        public const int JMKind_Time = 2;
        /// <summary>
        /// 折扣
        /// </summary>
        public const int JMKind_discount = 3;
        /// <summary>
        /// 金额差
        /// </summary>
        public const int JMKind_Money = 4;
        /// <summary>
        /// 残免
        /// </summary>
        public const int JMKind_Disability = 5;
        /// <summary>
        /// 白名单
        /// </summary>
        public const int JMKind_White = 6;
        /// <summary>
        /// 优惠名单
        /// </summary>
        public const int JMKind_Violence = 7;
        /// <summary>
        /// 减免方式-在册残废军官证优惠券
        /// </summary>
        public const int JMKind_ReformerTicket = 203;
        #endregion
        #region 找零状态
        /// <summary>
        /// 找零-未操作
        /// </summary>
        public const int ChangeStatus_None = 0;
        /// <summary>
        /// 找零-接单中
        /// </summary>
        public const int ChangeStatus_Receiving = 1;
        /// <summary>
        /// 找零-接单完成
        /// </summary>
        public const int ChangeStatus_Received = 2;
        /// <summary>
        /// 找零-退款
        /// </summary>
        public const int ChangeStatus_Refunded = 3;
        #endregion

        /// <summary>
        /// 车辆欠费提示
        /// </summary>
        public const string Alert_CarArrear = "车辆欠费提示";
        /// <summary>
        /// 识别间隔
        /// </summary>
        public static int CarCodeMatchingNumber = 0;
        /// <summary>
        /// 在场时长
        /// </summary>
        public static int LeaveTime = 0;
        /// <summary>
        /// 是否显示Led信息
        /// </summary>
        public static bool IsShowLedCharge = false;
        /// <summary>
        /// 是否打印收费信息
        /// </summary>
        public static bool IsPrintCharge = false;
        /// <summary>
        /// 是否播放收费报读
        /// </summary>
        public static bool IsPlayChargeVoice = false;
        /// <summary>
        /// 是否上传图象
        /// </summary>
        public static bool IsUpLoadImage = false;
        /// <summary>
        /// 是否屏蔽汉字
        /// </summary>
        public static bool IsShieldingChineseChar = false;
        /// <summary>
        /// 是否启用车牌匹配
        /// </summary>
        public static bool IsEnabledCarCodeMatch = false;
        /// <summary>
        /// 是否一进一出
        /// </summary>
        public static bool IsOneInOneOut = false;
        /// <summary>
        /// 是否临时车图片超时替换
        /// </summary>
        public static bool IsTempUserIn = false;
        /// <summary>
        /// Filled near the end of Get_ConfigInfo from Get_WebServiceAddress, so after a load it
        /// holds either the host part of a matching client endpoint or that method's fixed default,
        /// and never null.
        /// </summary>
        public static string UpLoadImageWebServiceIP;//上传图片WebService地址
        /// <summary>
        /// Set from the pb_sysparam row with RecordId 19; only an IntParam of exactly 1 turns it
        /// on, and any other number turns it off.
        /// </summary>
        public static bool IsUpLoadMobilceService = false; //是否上传图片至移动服务
        /// <summary>
        /// 超时替换
        /// </summary>
        public static bool IsTempUserInAlter = false;
        /// <summary>
        /// 无牌车超时替换
        /// </summary>
        public static bool IsNoCarCodeUserInAlter = false;
        /// <summary>
        /// 无牌车超时出场
        /// </summary>
        public static bool IsNoCarCodeUserInAlter_Service = false;

        /// <summary>
        /// 无进场记录超时替换
        /// </summary>
        public static bool IsNoChargeUserAlter = false;
        /// <summary>
        /// 模糊匹配
        /// </summary>
        public static bool IsFuzzyMatch = false;
        /// <summary>
        /// 选择计费规则
        /// </summary>
        public static bool ChooseChargeRules = false;
        /// <summary>
        /// 长期车无进场记录超时替换
        /// </summary>
        public static bool IsNoChargeLongUserAlter = false;
        /// <summary>
        /// 采集不入记录
        /// </summary>
        public static bool IsCarInRecord = false;

        /// <summary>
        /// 分天数的周收费模式
        /// </summary>
        public static bool IsWeeksCharge = false;
        /// <summary>
        /// 周收费规则
        /// </summary>
        public static int WeeksChargeRule = 0;

        /// <summary>
        /// 分天数的周收费模式--临时车
        /// </summary>
        public static bool IsTempWeeksCharge = false;
        /// <summary>
        /// 周收费规则--临时车
        /// </summary>
        public static int TempWeeksChargeRule = 0;

        /// <summary>
        /// 摄像机黑白名单
        /// </summary>
        public static bool IsCameraWhiteList = false;

        /// <summary>
        /// 超时替换和记录本车辆过期的离场车辆减免
        /// </summary>
        public static bool IsWebRelief = false;
        /// <summary>
        /// 是否急放
        /// </summary>
        public static bool IsRelease = false;
        /// <summary>
        /// 是否直接代扣收费
        /// </summary>
        public static bool DeductMoneyByAccount = false;
        /// <summary>
        /// 是否截止时间
        /// </summary>
        public static bool IsEndTime = false;
        /// <summary>
        /// 是否整天收费
        /// </summary>
        public static bool IsAll = false;
        /// <summary>
        /// 是否晚上收费
        /// </summary>
        public static bool IsPliceCharge = false;
        /// <summary>
        /// 是否领事收费
        /// </summary>
        public static bool IsConsulateCharge = false;
        /// <summary>
        /// 是否更换车辆进场
        /// </summary>
        public static bool IsChangeInCar = false;
        /// <summary>
        /// 免费时长
        /// </summary>
        public static int FreeTime = 0;
        #region 托盘图标信令常量
        /// <summary>
        /// 驶离超1元
        /// </summary>
        public const int ChargeMoney_Val = 100;
        /// <summary>
        /// 0:统计表;1:驶离分类表;2在场分类表;
        /// </summary>
        public const int NotifyIconStyle_StatisticsRookery = 0;
        /// <summary>
        /// 0:统计表;1:驶离分类表;2在场分类表;
        /// </summary>
        public const int NotifyIconStyle_StatisticsLeaveRookery = 1;
        /// <summary>
        /// 0:统计表;1:驶离分类表;2在场分类表;
        /// </summary>
        public const int NotifyIconStyle_StatisticsInStockRookery = 2;
        #endregion

        #region 主窗体右下角图标文字信息
        /// <summary>
        /// Captions for the tray icon's context menu items, kept as constants alongside the other
        /// display texts in this region.
        /// </summary>
        public const string ContextMenuStrip_actionMenuItem1 = "操作1";
        public const string ContextMenuStrip_actionMenuItem2 = "操作2";
        public const string ContextMenuStrip_quitMenuItem3 = "退出";
        #endregion

        #region 临时用户超时替换提示语
        /// <summary>
        /// Raw comma-separated list from RecordId 62. Get_ConfigInfo substitutes "1,2,3,4,5" when
        /// the row's text is empty and splits the result into lst_JMKindVisiable, so the two agree
        /// only after that load has run.
        /// </summary>
        public static string JMParamVisible;
        /// <summary>
        /// 记录信息里面是否显示Zero
        /// </summary>
        public static bool ChargeRecordsIsShowZero = false;

        #endregion
        /// <summary>
        /// YouCaiParkID and YouCaiParkName come from RecordIds 64 and 65 as text, with null or
        /// empty text stored as an empty string.
        /// </summary>
        public static string YouCaiParkID;
        public static string YouCaiParkName;
        /// <summary>
        /// These three switches come from RecordIds 66, 67 and 68; each is true only when the row's
        /// IntParam equals 1.
        /// </summary>
        public static bool IsYouCaiService = false;
        public static bool IsYouCaiQueryCharge = false;
        public static bool IsYouCaiUploudFile = false;
        /// <summary>
        /// 回传二次识别数据
        /// </summary>
        public static bool IsUpLoadSHData = false;

        /// <summary>
        /// 防重复入账时间
        /// </summary>
        public static int RepeatRecordTime;
        //临时车到期前自动转为长期车天数
        public static int LongUserValidReminder = 0;

        #region 服务
        /// <summary>
        /// 是否启动账务服务
        /// </summary>
        public static bool IsBillingService = false;
        /// <summary>
        /// 账务服务地址
        /// </summary>
        public static string ParkingPayServiceUrl;
        /// <summary>
        /// Led警服务地址
        /// </summary>
        public static string ParkingLedServiceUrl; 
        #endregion

        /// <summary>
        /// 启动平板模式，并显示对应IP的平板信息
        /// </summary>
        public static string PadShowIp;

        //门岗扫码设备对应的道闸编号
        public static string PayCodeDeviceStationNo;

        /// <summary>
        /// 临时用户报警开关
        /// </summary>
        public static string TempUserInAlter;
        /// <summary>
        /// 车满超时替换
        /// </summary>
        public static string FullComeInAlter;
        /// <summary>
        /// 无牌车超时替换
        /// </summary>
        public static string NoCarCodeAlter;
        /// <summary>
        /// 黑名单报警
        /// </summary>
        public static string BlackCarcodeAlter;
        /// <summary>
        /// 长期车过期超时替换
        /// </summary>
        public static string LongUserExpiredAlter;

        /// <summary>
        ///  车场级别
        /// </summary>
        public static int AlarmTime { get; set; }
        /// <summary>
        /// 每页显示多少条
        /// </summary>
        public static int PageSize { get; set; }

        /// <summary>
        /// 更新缓存时间
        /// </summary>
        public static int UpdateCacheTime;

        #region 车场车道二维码地址

        /// <summary>
        /// Time of the last refresh or set of _boxQRCodeAddress; null means it was never loaded,
        /// which forces the getter to query on first use.
        /// </summary>
        private static DateTime? _boxQRCodeAddressUpdateTime = null;
        /// <summary>
        /// Cached address text; it can stay null if the first lookup finds no row and nothing has
        /// set it.
        /// </summary>
        private static string _boxQRCodeAddress;
        /// <summary>
        /// 车场车道二维码地址
        /// </summary>
        public static string BoxQRCodeAddress
        {
            // The getter serves a five-minute cache. It re-reads the database only when no
            // timestamp exists yet or more than 300 seconds (5 * 60) have passed since the last
            // refresh or set; otherwise it returns the cached text without a query.
            get
            {
                if (
                    (!_boxQRCodeAddressUpdateTime.HasValue) 
                    || 
                    (DateTime.Now - _boxQRCodeAddressUpdateTime.Value).TotalSeconds > 5 * 60
                )
                {
                    pb_sysParam bll = new pb_sysParam();
                    // Reads the single pb_sysparam row with RecordId 231, the same row
                    // Get_ConfigInfo routes into the setter during a full load.
                    pb_sysparam info = bll.GetModel(231);//获取车场车道二维码地址
                    // When the row is missing the cached value is kept rather than cleared, so an
                    // address loaded earlier survives a lookup that finds nothing.
                    if (info != null)
                    {
                        _boxQRCodeAddress = info.VarCharParam;
                    }
                    // The timestamp advances even when nothing was found, so a missing row is
                    // retried at most once every five minutes rather than on every read.
                    _boxQRCodeAddressUpdateTime = DateTime.Now;
                }
                return _boxQRCodeAddress;
            }
            // Setting the value also restarts the five-minute window. For example, Get_ConfigInfo
            // writing it at startup means the getter returns that value without a query for the
            // next 300 seconds.
            set
            {
                _boxQRCodeAddress = value;
                _boxQRCodeAddressUpdateTime = DateTime.Now;
            }
        }
        #endregion

        /// <summary>
        /// Backing store for ParkUniqueID; unlike the QR code address it has no expiry time.
        /// </summary>
        static string _ParkUniqueID;
        public static string ParkUniqueID
        {
            get
            {
                // Only a non-empty result is cached. While the lookup keeps returning no rows or
                // empty text, each read runs the query again; once a value is found it is kept for
                // the life of the process.
                if (string.IsNullOrEmpty(_ParkUniqueID))
                {
                    pb_sysParam bll = new pb_sysParam();
                    // Filter text passed straight to GetModelList; it matches the row by ParamName
                    // instead of RecordId.
                    string sqlWhere = " ParamName='车场唯一标志'";
                    List<pb_sysparam> list = bll.GetModelList(sqlWhere);
                    if (list != null && list.Count > 0)
                    {
                        // If several rows share that name, the first one in the returned list
                        // wins.
                        _ParkUniqueID = list[0].VarCharParam;
                    }
                }
                return _ParkUniqueID;
            }
        }
        /// <summary>
        /// 数据传输开关
        /// </summary>
        public static bool DataTransfer = false;
        /// <summary>
        /// 军车免费，(军车及警车)重写
        /// </summary>
        public static bool IsMilitaryCharge = false;
        /// <summary>
        /// Created near the end of Get_ConfigInfo. If construction throws, the exception is
        /// swallowed and the field keeps its previous value, which is null on the first load.
        /// </summary>
        public static XmlSerializerWrapper<LocalSql> LocalSqlInfo;

        /// <summary>
        /// Set from RecordId 1401 and true only when that row's IntParam is 1.
        /// </summary>
        public static bool IsUsePursue = false;

        /// <summary>
        /// Text from RecordId 1402; RecordIds 1403 and 1404 fill LocalParkingID and
        /// LocalParkingName the same way, with an empty string stored when the row's text is null
        /// or empty.
        /// </summary>
        public static string StaticTrafficParkingID;

        public static string LocalParkingID;
        public static string LocalParkingName;

        /// <summary>
        /// Plain wrapper over _discountLockTime, which Get_ConfigInfo sets from RecordId 214
        /// through this property.
        /// </summary>
        public static int DiscountLockTime
        {
            get => _discountLockTime;
            set => _discountLockTime = value;
        }

        private static int _discountLockTime;
        /// <summary>
        /// Read lazily from pb_local_info under the key "PublicSecurity_key". As with ParkUniqueID,
        /// only a non-empty value is cached, so an empty lookup is repeated on every access until a
        /// value appears.
        /// </summary>
        public static string PublicSecurity_key { 
            get {
                if (string.IsNullOrEmpty(_PublicSecurity_key))
                {
                    _PublicSecurity_key = new pb_local_info().GetItemValueByKey("PublicSecurity_key");
                }
                return _PublicSecurity_key;
            } 
        }
        static string _PublicSecurity_key;
        /// <summary>
        /// 获取文件路径
        /// </summary>
        public static bool GetFilePathConfigInfo()
        {
            // Loads the eight path settings stored under RecordIds 110 to 117. It returns true
            // only when the query returned at least one row and nothing threw; a partial set still
            // returns true and leaves the paths whose rows are absent as they were.
            bool b = true;
            try
            {
                pb_sysParam bll = new pb_sysParam();
                string varwhere = " RecordId in (110,111,112,113,114,115,116,117) ";
                List<pb_sysparam> list = bll.GetModelList(varwhere);
                if (list != null && list.Count > 0)
                {
                    foreach (var item in list)
                    {
                        switch (item.RecordId)
                        {
                            // Each case stores null or empty text as an empty string, so a path
                            // whose row was read is never null afterwards.
                            case 110: ClientPhotoPath = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;
                            case 111: ServerPhotoPath = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;
                            case 112: CentrePhotoPath = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;
                            case 113: ClientLogPath = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;
                            case 114: ServerLogPath = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;
                            case 115: CentreLogPath = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;
                            case 116: InterFaceLogPath = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;
                            case 117: PlugLogPath = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;
                        }
                    }
                }
                else
                {
                    // No rows is reported as failure, but the path fields keep whatever values
                    // they already had.
                    b = false;
                }
            }
            catch (Exception)
            {
                // Any exception from the query is swallowed and shows only as the false result;
                // paths assigned before the failure keep their new values.
                b = false;
            }
            return b;
        }
        /// <summary>
        /// 初始化配置信息
        /// </summary>
        public static bool Get_ConfigInfo(bool isPublicParamUpdateSource = false)
        {
            // The result is true when the pb_sysparam query returned rows. Even when it is false,
            // the later steps still run: the web service address, the YouCai rows, the app config
            // keys, the cache time, the transfer switch and the local SQL wrapper.
            bool b = true;
            // publicParam is initialized first on every call. The timed initialization runs only
            // on a normal load, so a call with isPublicParamUpdateSource set to true reinitializes
            // publicParam and skips TimingInit.
            publicParam.Init();
            if (!isPublicParamUpdateSource)
            {
                //定时
                publicParam.TimingInit();
            }
            // The controller factory is registered for the DormeVo.BLL assembly before the
            // first BLL object is created below.
            Ioc.RegisterCustomControllerFactory(new List<string>() { "DormeVo.BLL" });
            pb_sysParam bll = new pb_sysParam();
            // An empty filter asks for every pb_sysparam row, so this single query feeds both
            // switches below.
            List<pb_sysparam> list = bll.GetModelList("");
            if (list != null && list.Count > 0)
            {
                foreach (var item in list)
                {
                    #region 系统级参数
                    // Each row passes through this RecordId switch and then the ParamName switch,
                    // so a row that matches a case in each sets two fields, and a row matching
                    // neither is ignored. Cases that read IntParam.Value need a non-null IntParam.
                    // A null there throws, and with no catch around the loop the exception leaves
                    // Get_ConfigInfo before the remaining rows and steps run.
                    switch (item.RecordId)
                    {
                        #region
                        case 3: PageSize = item.IntParam.Value; break;
                        case 4: CarCodeMatchingNumber = item.IntParam.Value; break;
                        case 5: AlarmTime = item.IntParam.Value; break;
                        case 6: LeaveTime = item.IntParam.Value; break;
                        #endregion
                        // The flag cases all keep one rule: exactly 1 yields true, and any other
                        // number, including 0 or 2, yields false.
                        case 7: if (item.IntParam.Value == 1) { IsShowLedCharge = true; } else { IsShowLedCharge = false; } break;
                        case 8: if (item.IntParam.Value == 1) { IsPrintCharge = true; } else { IsPrintCharge = false; } break;
                        case 9: if (item.IntParam.Value == 1) { IsPlayChargeVoice = true; } else { IsPlayChargeVoice = false; } break;
                        case 10: if (item.IntParam.Value == 1) { IsUpLoadImage = true; } else { IsUpLoadImage = false; } break;
                        case 11: if (item.IntParam.Value == 1) { IsShieldingChineseChar = true; } else { IsShieldingChineseChar = false; } break;
                        case 12: if (item.IntParam.Value == 1) { IsEnabledCarCodeMatch = true; } else { IsEnabledCarCodeMatch = false; } break;
                        case 13: if (item.IntParam.Value == 1) { IsOneInOneOut = true; } else { IsOneInOneOut = false; } break;
                        case 14: if (item.IntParam.Value == 1) { IsTempUserIn = true; } else { IsTempUserIn = false; } break;
                        // The port number is taken as stored, with no range check.
                        case 15: SerciceTcpPort = item.IntParam.Value; break;
                        case 16: if (item.IntParam.Value == 1) { IsFullComeIn = true; } else { IsFullComeIn = false; } break;
                        case 17: if (item.IntParam.Value == 1) { IsRiefInTime = true; } else { IsRiefInTime = false; } break;
                        case 18: if (item.IntParam.Value == 1) { IsLongUserChargeByTemp = true; } else { IsLongUserChargeByTemp = false; } break;
                        case 19: IsUpLoadMobilceService = item.IntParam.Value == 1; break;
                        case 21: if (item.IntParam.Value == 1) { IsTempUserInAlter = true; } else { IsTempUserInAlter = false; } break;
                        case 27: if (item.IntParam.Value == 1) { IsNoCarCodeUserInAlter = true; } else { IsNoCarCodeUserInAlter = false; } break;
                        case 28: if (item.IntParam.Value == 1) { IsNoChargeUserAlter = true; } else { IsNoChargeUserAlter = false; } break;
                        case 29: if (item.IntParam.Value == 1) { IsFuzzyMatch = true; } else { IsFuzzyMatch = false; } break;
                        case 30: if (item.IntParam.Value == 1) { ChooseChargeRules = true; } else { ChooseChargeRules = false; } break;
                        case 31: if (item.IntParam.Value == 1) { IsUpLoadSHData = true; } else { IsUpLoadSHData = false; } break;
                        case 32: if (item.IntParam.Value == 1) { IsNoChargeLongUserAlter = true; } else { IsNoChargeLongUserAlter = false; } break;
                        case 36: if (item.IntParam.Value == 1) { IsCarInRecord = true; } else { IsCarInRecord = false; } break;
                        case 37: if (item.IntParam.Value == 1) { IsWeeksCharge = true; } else { IsWeeksCharge = false; } break;
                        case 38: WeeksChargeRule = item.IntParam.Value; break;
                        case 39: if (item.IntParam.Value == 1) { IsTempWeeksCharge = true; } else { IsTempWeeksCharge = false; } break;
                        case 40: TempWeeksChargeRule = item.IntParam.Value; break;
                        case 41: if (item.IntParam.Value == 1) { IsCameraWhiteList = true; } else { IsCameraWhiteList = false; } break;
                        case 42: IsWebRelief = item.IntParam.Value == 1 ? true : false; break;
                        case 43: IsRelease = item.IntParam.Value == 1 ? true : false; break;
                        case 44: DeductMoneyByAccount = item.IntParam.Value == 1 ? true : false; break;
                        case 45: IsEndTime = item.IntParam.Value == 1 ? true : false; break;
                        case 46: IsAll = item.IntParam.Value == 1 ? true : false; break;
                        case 47: IsNoFreeTime = item.IntParam.Value == 1 ? true : false; break;
                        case 48: IsFieldCharge = item.IntParam.Value == 1 ? true : false; break;
                        case 49: IsLongUserCarCodeAlter = item.IntParam.Value == 1 ? true : false; break;
                        case 51: IsLongUserToTemp = item.IntParam.Value == 1 ? true : false; break;
                        case 50: IsDef = item.IntParam.Value == 1 ? true : false; break;
                        case 100: IsPliceCharge = item.IntParam.Value == 1 ? true : false; break;
                        case 101: IsConsulateCharge = item.IntParam.Value == 1 ? true : false; break;
                        case 103: IsChangeInCar = item.IntParam.Value == 1 ? true : false; break;
                        case 102: chkIssuedData = item.IntParam.Value == 1 ? true : false; break;
                        case 104: IsUserPromit = item.IntParam.Value == 1 ? true : false; break;
                        case 105: FreeTime = item.IntParam.Value; break;
                        case 60: ChaeckAuxiliaryUser = item.IntParam.Value == 1 ? true : false; break;
                        case 61: ReductionMaxTime = item.IntParam.Value; break;
                        // Empty text falls back to "1,2,3,4,5"; otherwise the text is split on
                        // commas as-is. For example, "1,3,5" becomes ["1","3","5"], and "1, 3"
                        // keeps the leading space in " 3".
                        case 62: JMParamVisible = string.IsNullOrEmpty(item.VarCharParam) ? "1,2,3,4,5" : item.VarCharParam;
                            // If the split throws, the list reverts to the same five defaults the
                            // field starts with.
                            try { lst_JMKindVisiable = JMParamVisible.Split(',').ToList(); } catch { lst_JMKindVisiable = new List<string>() { "1", "2", "3", "4", "5" }; }
                            break;
                        case 63: ChargeRecordsIsShowZero = item.IntParam.Value == 1 ? true : false; break;
                        case 64: YouCaiParkID = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;
                        case 65: YouCaiParkName = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;
                        case 66: IsYouCaiService = item.IntParam.Value == 1 ? true : false; break;
                        case 67: IsYouCaiQueryCharge = item.IntParam.Value == 1 ? true : false; break;
                        case 68: IsYouCaiUploudFile = item.IntParam.Value == 1 ? true : false; break;
                        case 69: IsAutoComeIn = item.IntParam.Value == 1 ? true : false; break;
                        case 70: IsLongToTempUserStayIn = item.IntParam.Value == 1 ? true : false; break;
                        case 71: IsNoCarCodeUserInAlter_Service = item.IntParam.Value == 1 ? true : false; break;
                        case 74: IsRV150PlayVoideType = item.IntParam.Value == 1 ? true : false; break;
                        case 75: IsOneDayCharge = item.IntParam.Value == 1 ? true : false; break;
                        case 205: IsPreNumByRecord = item.IntParam.Value == 1 ? true : false; break;
                        // The five alert texts from RecordIds 206 to 210 store an empty string
                        // when the row's text is null or empty.
                        case 206: TempUserInAlter = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;
                        case 207: FullComeInAlter = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;
                        case 208: NoCarCodeAlter = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;
                        case 209: BlackCarcodeAlter = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;
                        case 210: LongUserExpiredAlter = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;
                        case 211: AuxiliaryOutJugeCarcode = item.IntParam.Value == 1 ? true : false; break;
                        case 212: FieldHaveFree = item.IntParam.Value == 1 ? true : false; break;
                        case 213: IsDefultInvoice = item.IntParam.Value == 1 ? true : false; break;
                        case 214://内部有效期锁定时间
                            // Routed through the DiscountLockTime property into _discountLockTime.
                            DiscountLockTime = item.IntParam.Value;
                            break;
                        case 231:
                            // Writes through the BoxQRCodeAddress setter, which also stamps the
                            // cache time, so the property's getter skips its own query for the
                            // next five minutes.
                            BoxQRCodeAddress = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;

                        // The plate-colour switch and the per-colour rule numbers come from
                        // RecordIds 90 to 96; the rule numbers are stored exactly as given.
                        case 90: IsPlateColorCharge = item.IntParam.Value == 1 ? true : false; break;
                        case 91: RedChargeRule = item.IntParam.Value; break;
                        case 92: BlueChargeRule = item.IntParam.Value; break;
                        case 93: YellowChargeRule = item.IntParam.Value; break;
                        case 94: WhiteChargeRule = item.IntParam.Value; break;
                        case 95: GreenChargeRule = item.IntParam.Value; break;
                        case 96: BlackChargeRule = item.IntParam.Value; break;
                        case 1401: IsUsePursue = item.IntParam.Value == 1 ? true : false; break;
                        case 1402: StaticTrafficParkingID = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;
                        case 1403: LocalParkingID = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;
                        case 1404: LocalParkingName = string.IsNullOrEmpty(item.VarCharParam) ? "" : item.VarCharParam; break;
                        case 1405:
                            // The print font is replaced only when a positive size and a non-empty
                            // family name are both present. Otherwise the Tahoma 8 default, or the
                            // font from an earlier load, stays in place.
                            if (item.IntParam != null && item.IntParam > 0 && !string.IsNullOrEmpty(item.VarCharParam))
                            {
                                // The size is taken in points from IntParam; for example, IntParam
                                // 10 gives a 10-point font in the family named by VarCharParam.
                                PrintFont = new Font(item.VarCharParam, item.IntParam.Value);
                            }
                            break;
                        #region LED屏
                        case 1501:
                            // Colour codes are left-padded to two characters, so "5" becomes "05"
                            // and "12" is unchanged; a null VarCharParam throws here.
                            LedFristColor = item.VarCharParam.PadLeft(2, '0'); break;
                        case 1502:
                            LedTwoColor = item.VarCharParam.PadLeft(2, '0'); break;
                        case 1503:
                            LedThreeColor = item.VarCharParam.PadLeft(2, '0'); break;
                        case 1504:
                            LedFourColor = item.VarCharParam.PadLeft(2, '0'); break;
                        case 1505:
                            LedPepColor = item.VarCharParam.PadLeft(2, '0'); break;
                        case 1506:
                            // Parsed with int.Parse, so the text must be a plain integer, or the
                            // load stops with an exception.
                            LedPepSleepTime = int.Parse(item.VarCharParam); break;
                        case 1507:
                            LedInShowMessage = item.VarCharParam; break;
                        case 1508:
                            LedOutShowMessage = item.VarCharParam; break;
                        case 76:
                            // The same value is written to ModelInfo.LongUserValidReminder and to
                            // this class's LongUserValidReminder, so both copies agree after each
                            // load.
                            ModelInfo.LongUserValidReminder = item.IntParam.Value;
                            LongUserValidReminder = item.IntParam.Value; break;
                        case 77:
                            ModelInfo.CarCodeLedShowTime = item.IntParam.Value; break;
                        case 1509:
                            // Empty text falls back to 30, the field's own default; non-empty text
                            // must parse as an integer.
                            if (!string.IsNullOrEmpty(item.VarCharParam))
                                LedRollingSpeed = int.Parse(item.VarCharParam);
                            else
                                LedRollingSpeed = 30;
                            break;
                        #endregion
                        default:
                            break;
                    }
                    #endregion
                    // The second dispatch is keyed on the row's ParamName text and runs for every
                    // row after the RecordId switch.
                    switch (item.ParamName)
                    {
                        // One row supplies two settings: IntParam becomes Sector and VarCharParam
                        // becomes KeyParam.
                        case "票箱秘钥": Sector = item.IntParam.Value; KeyParam = item.VarCharParam; break;
                        case "票箱连服务": if (item.IntParam.Value == 1) { IsTickBoxServiceUseableByServer = true; } else { IsTickBoxServiceUseableByServer = false; } break;
                        case "无牌车进场取卡或条码": if (item.IntParam.Value == 1) { IsNoCarCodeReadSerial = true; } else { IsNoCarCodeReadSerial = false; } break;
                        case "取卡间隔时间": GetCardInterval = item.IntParam.Value; break;
                        case "允许超期长期车进场": if (item.IntParam.Value == 1) { LongUserExpiredComeIn = true; } else { LongUserExpiredComeIn = false; } break;
                        case "允许超期长期车进内场": if (item.IntParam.Value == 1) { LongUserExpiredComeInInner = true; } else { LongUserExpiredComeInInner = false; } break;
                        case "显示车辆额外信息": if (item.IntParam.Value == 1) { IsShowCarOtherInfo = true; } else { IsShowCarOtherInfo = false; } break;
                        case "启用银商支付": if (item.IntParam.Value == 1) { UseYinShangPay = true; } else { UseYinShangPay = false; } break;
                        case "启用LF相机": UseLFCamera = item.IntParam.Value; break;
                        case "军车不允许直接进场": IsMilitaryCharge = item.IntParam.Value == 1 ? true : false; break;
                        case "启用辅通道宽出": IsAuxiliaryOutAirectly = item.IntParam.Value == 1 ? true : false; break;
                        case "收费报表显示收费终端": ChargeRecordShowChargeTypeNew = item.IntParam.Value == 1 ? true : false; break;
                        case "启用免密无感支付":
                            // Here a missing IntParam counts as 1, so the feature is on unless the
                            // row explicitly stores another number. VarCharParam carries the URI
                            // and is copied even when null.
                            EnableNonSecretPay = (item.IntParam ?? 1) == 1 ? true : false;
                            NonSecretPayUri = item.VarCharParam;
                            break;
                        // The ?? fallbacks differ by row. This one and the next treat a null
                        // IntParam as enabled, while the ETC switch below treats a null as
                        // disabled.
                        case "启用代扣车辆余额判断": EnableJudgeWithholdAmount = (item.IntParam ?? 1) == 1 ? true : false; break;
                        case "长期车出口识别放行": IsLongUserAutoOpen = (item.IntParam ?? 1) == 1 ? true : false; break;
                        case "启用ETC支付": EnableETCPay = (item.IntParam ?? 0) == 1 ? true : false; break;
                        case "ETC类型": ETCType = item.IntParam ?? 0; break;
                        // A null IntParam leaves the limit at 200, matching the field default;
                        // ETCType falls back to 0 the same way.
                        case "ETC扣费最大金额": ETCMaxMoney = item.IntParam ?? 200; break;
                        case "ETC优先扣款": ETCChargeFirst = (item.IntParam ?? 1) == 1 ? true : false; break;
                        case "区分蓝黄车牌": IsDiscriminatePlateColor = (item.IntParam ?? 1) == 1 ? true : false; break;
                        // Unlike its neighbours, this row uses IntParam.Value with no fallback, so
                        // it must carry a stored number.
                        case "新能源": NewEnergyChargeRule = item.IntParam.Value; break;
                        case "启用新能源车牌算费": IsNewEnergyCharge = (item.IntParam ?? 1) == 1 ? true : false; break;
                        case "找零打印模板":
                            // The built-in change template is replaced only by non-empty text, so
                            // clearing the row keeps the default rather than blanking the
                            // printout.
                            if (!string.IsNullOrEmpty(item.VarCharParam))
                            {
                                ChangeQRCodeTemplate = item.VarCharParam;
                            }
                            break;
                        // This RV150 display text and those that follow are copied as stored, null
                        // included, with no default substituted.
                        case "自定义RV150长期车显示": Led_CustomLongUserShowInfo = item.VarCharParam; break;
                        case "自定义RV150超期用户显示": Led_OverdueShowInfo = item.VarCharParam; break;
                        case "自定义RV150储值用户显示": Led_CustomStoredValueUsersShowInfo = item.VarCharParam; break;
                        case "自定义RV150超停车辆显示": Led_CustomOverStopShowInfo = item.VarCharParam; break;
                        case "自定义RV150代扣车辆显示": Led_CustomWithholdShowInfo = item.VarCharParam; break;
                        case "自定义RV150临时车显示": Led_CustomTempUserShowInfo = item.VarCharParam; break;
                        case "自定义RV150通道管制显示": Led_CustomChannelControlShowInfo = item.VarCharParam; break;
                        case "自定义RV150通道管制2显示": Led_CustomChannelControl2ShowInfo = item.VarCharParam; break;
                        case "启用登陆前检测设备状态": IsTestDeviceBeforeLogin = (item.IntParam ?? 0) == 1; break;
                        // The text lands in NoPlateOutAlert and overwrites its built-in default
                        // even when the stored text is null.
                        case "自定义RV150无牌车出场显示": NoPlateOutAlert = item.VarCharParam; break;
                        case "自定义RV150离场停车时长显示": Led_CustomOutStopTimeShowInfo = item.VarCharParam; break;
                        case "自定义RV150离场费用显示": Led_CustomOutCostShowInfo = item.VarCharParam; break;
                        case "自定义RV150超期车辆费用显示": Led_CustomOverdueCostShowInfo = item.VarCharParam; break;
                        case "自定义RV150超期车辆停车时长显示": Led_CustomOverdueStopTimeShowInfo = item.VarCharParam; break;
                        case "自定义RV150储值车辆费用显示": Led_CustomStoredValueCostShowInfo = item.VarCharParam; break;
                        case "自定义RV150储值车辆停车时长显示": Led_CustomStoredValueStopTimeShowInfo = item.VarCharParam; break;
                        case "自定义RV150超停车辆费用显示": Led_CustomOverStopCostShowInfo = item.VarCharParam; break;
                        case "自定义RV150超停车辆停车时长显示": Led_CustomOverStopStopTimeShowInfo = item.VarCharParam; break;
                        case "自定义RV150代扣车辆费用显示": Led_CustomWithholdCostShowInfo = item.VarCharParam; break;
                        case "自定义RV150代扣车辆停车时长显示": Led_CustomWithholdStopTimeShowInfo = item.VarCharParam; break;
                        case "自定义RV150ETC车辆费用显示": Led_CustomETCCostShowInfo = item.VarCharParam; break;
                        case "自定义RV150ETC车辆停车时长显示": Led_CustomETCStopTimeShowInfo = item.VarCharParam; break;
                        case "自定义RV150长期车无场内记录自动放行显示": Led_CustomLongUserAutoDepartureShowInfo = item.VarCharParam; break;
                        case "自定义RV150储值用户离场余额充足显示": Led_CustomStoredBalanceSufficientShowInfo = item.VarCharParam; break;
                        case "自定义RV150储值用户离场余额不足显示": Led_CustomStoredBalanceInsufficientShowInfo = item.VarCharParam; break;
                        case "自定义RV150长期用户有效期显示": Led_CustomLongUserValidShowInfo = item.VarCharParam; break;
                        case "自定义车牌屏长期用户余额显示": Led_CustomCarCodeLedLongUserBalanceShowInfo = item.VarCharParam; break;
                        case "可见收费来源":
                            {
                                // Empty text falls back to "0,2,3,7,8,9", the codes of
                                // ChargeSource_Cash, ChargeSource_AliPay, ChargeSource_WeChat,
                                // ChargeSource_AliPayPush, ChargeSource_WeChatPush and
                                // ChargeSource_BankOnline; non-empty text is split on commas
                                // as-is.
                                string vs = (string.IsNullOrEmpty(item.VarCharParam) ? "0,2,3,7,8,9" : item.VarCharParam);
                                try { lst_ChargeSourceVisible = vs.Split(',').ToList(); } catch { lst_ChargeSourceVisible = new List<string>() { "0", "2", "3", "7", "8", "9" }; }
                            }
                            break;
                        default: break;
                    }
                }
            }
            else
            {
                // No rows means failure, yet the method keeps going and fills the remaining
                // settings from other sources.
                b = false;
            }
            // Runs on every load, so the upload address always comes from the executable's config
            // file and never from the database.
            UpLoadImageWebServiceIP = Get_WebServiceAddress();
            #region 优财参数
            // YouCai values come from pb_dictype rather than pb_sysparam. Errors there are logged
            // inside GetYouCaiParamer and do not change this method's result.
            GetYouCaiParamer();
            #endregion
            #region 获取车牌屏更新时间
            // Reads the app config keys handled by Get_ConfigValueByName; each key has its own
            // fallback, so this step does not fail the load.
            Get_ConfigValueByName();
            #endregion
            #region 更新缓存时间
            try
            {
                // Missing or non-numeric config text falls back to 60.
                UpdateCacheTime = int.Parse(Config.Get_ConfigValue("UpdateCacheTime"));
            }
            catch
            {
                UpdateCacheTime = 60;
            }
            #endregion
            #region 转储开关
            try
            {
                // bool.Parse accepts only "true" or "false" in any letter case, so any other text,
                // such as "1", leaves transfer off.
                DataTransfer = bool.Parse(Config.Get_ConfigValue("DataTransfer"));
            }
            catch
            {
                DataTransfer = false;
            }
            #endregion
            #region 启动时加载一次本地备用查询账户
            try
            {
                // Construction failures are swallowed, so LocalSqlInfo can stay null after the
                // first load.
                LocalSqlInfo = new XmlSerializerWrapper<LocalSql>();
            }
            catch { }
            #endregion

            return b;
        }
        /// <summary>
        /// 重新获取部分配置文件信息
        /// </summary>
        public static void Get_ConfigInfoAgain()
        {
            // Refreshes just two switches, RecordId 102 into chkIssuedData and RecordId 104 into
            // IsUserPromit, and leaves every other field untouched. A missing row keeps the old
            // value, and any error is logged instead of thrown.
            try
            {
                pb_sysParam bll = new pb_sysParam();
                pb_sysparam model = bll.GetModel(102);
                if (model != null) { chkIssuedData = model.IntParam.Value == 1 ? true : false; }
                pb_sysparam model_104 = bll.GetModel(104);
                if (model_104 != null) { IsUserPromit = model_104.IntParam.Value == 1 ? true : false; }
            }
            catch (Exception e)
            {
                LogFile.WriteErrorLogMessage("重新获取配置文件出错:" + e.Message.ToString());
            }
        }
        /// <summary>
        /// 获取WebService地址
        /// </summary>
        private static string Get_WebServiceAddress()
        {
            // Returns the host part of the last client endpoint in the executable's
            // system.serviceModel section whose address contains "8888" after its first character.
            // When no endpoint matches, or the section cannot be read, the fixed default below is
            // returned.
            string _result = "203.0.113.10";
            try
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
                ConfigurationSectionGroup csg = config.SectionGroups["system.serviceModel"];
                // If the group is not a ServiceModelSectionGroup, the cast yields null, the next
                // line throws, and the empty catch returns the default.
                ServiceModelSectionGroup serviceModelGroup = csg as ServiceModelSectionGroup;
                ClientSection client = serviceModelGroup.Client;
                foreach (ChannelEndpointElement element in client.Endpoints)
                {
                    // The test is LastIndexOf > 0 rather than >= 0, so a match at index 0 does not
                    // count; a later matching endpoint overwrites an earlier one.
                    if (element.Address.ToString().LastIndexOf("8888") > 0)
                    {
                        _result = element.Address.ToString();
                        int regIndex = _result.LastIndexOf(":");
                        _result = _result.Substring(0, regIndex).Replace("http://", "");
                    }
                }
            }
            catch
            {

            }

            return _result;
        }
        /// <summary>
        /// 获取Guid
        /// </summary>
        /// <returns></returns>
        public static string GetGUID()
        {
            // The "N" format yields 32 hex digits with no hyphens or braces.
            return Guid.NewGuid().ToString("N");
        }
        /// <summary>
        /// 保存软件版本号
        /// </summary>
        /// <param name="Type">1客户端，2服务端，3外挂端</param>
        public static void SaveVersion(int Type)
        {
            // Upserts the running executable's Application.ProductVersion into pb_dictype under
            // type "版本号", keyed by an item name chosen from Type, then reloads all three version
            // fields through GetVersion. A failed add or update is logged, and an exception is
            // logged as an error instead of being thrown.
            try
            {
                DormeVo.BLL.pb_dictype bll = new DormeVo.BLL.pb_dictype();
                DormeVo.Model.pb_dictype model = new DormeVo.Model.pb_dictype();
                string version = Application.ProductVersion.ToString();
                if (!string.IsNullOrEmpty(version))
                {
                    model.ItemTypeName = "版本号";
                    // Type values other than 1, 2 or 3 leave ItemName unset, so the lookup and any
                    // insert run with no item name.
                    switch (Type)
                    {
                        case 1:
                            model.ItemName = "客户端版本";
                            break;
                        case 2:
                            model.ItemName = "服务端版本";
                            break;
                        case 3:
                            model.ItemName = "外挂端版本";
                            break;
                    }
                    // The existing row is looked up by type and item name. When one is found only
                    // its ItemValue changes, so its CreateDate is kept and the new model is not
                    // stored.
                    DormeVo.Model.pb_dictype result = bll.GetDicTypeModelByItemTypeName(model.ItemTypeName, model.ItemName);
                    model.CreateDate = DateTime.Now;
                    model.ItemValue = version;
                    if (result == null)
                    {
                        // The add counts as failed unless it returns a positive number.
                        if (!(bll.Add(model) > 0)) LogFile.WriteLogMessage("添加版本号信息失败");
                    }
                    else
                    {
                        result.ItemValue = version;
                        if (!bll.Update(result)) LogFile.WriteLogMessage("修改版本号信息失败");
                    }
                    // The refresh runs after either branch, even when Add or Update reported
                    // failure, so the static fields reflect whatever the table now holds.
                    GetVersion();
                }
            }
            catch (Exception e)
            {
                LogFile.WriteErrorLogMessage("保存软件版本号失败" + e.ToString());
            }
        }
        /// <summary>
        /// 获取软件版本号
        /// </summary>
        public static void GetVersion()
        {
            // Reads every pb_dictype row of type "版本号" and copies the three known item names into
            // ClientVersion, ServiceVersion and PluginVersion. Other names are ignored, and a
            // missing row leaves its field unchanged.
            try
            {
                DormeVo.BLL.pb_dictype bll = new DormeVo.BLL.pb_dictype();
                List<DormeVo.Model.pb_dictype> result = bll.GetModelListByItemTypeName("版本号");
                if (result != null && result.Count > 0)
                {
                    foreach (var item in result)
                    {
                        switch (item.ItemName)
                        {
                            case "客户端版本": ClientVersion = item.ItemValue; break;
                            case "服务端版本": ServiceVersion = item.ItemValue; break;
                            case "外挂端版本": PluginVersion = item.ItemValue; break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogFile.WriteErrorLogMessage("获取版本号信息失败" + e.ToString());
            }
        }
        /// <summary>
        /// 获取优财配置信息
        /// </summary>
        public static void GetYouCaiParamer()
        {
            // Rows of type "优财参数" are keyed the other way round: ItemValue holds the slot number
            // "1" to "6" and ItemName holds the setting. For example, a row with ItemValue "3" and
            // ItemName "9000" sets SendServicePort to 9000.
            try
            {
                DormeVo.BLL.pb_dictype bll = new DormeVo.BLL.pb_dictype();
                List<DormeVo.Model.pb_dictype> result = bll.GetModelListByItemTypeName("优财参数");
                if (result != null && result.Count > 0)
                {
                    foreach (var item in result)
                    {
                        switch (item.ItemValue)
                        {
                            case "1": ParkingAddress = item.ItemName; break;
                            case "2": SendServiceIP = item.ItemName; break;
                            // The port text goes through int.Parse. A non-number throws, the catch
                            // below logs it, and any rows the loop has not yet reached are
                            // skipped.
                            case "3": SendServicePort = int.Parse(item.ItemName); break;
                            case "4": SendImagePath = item.ItemName; break;
                            case "5": RecquestServicePort = int.Parse(item.ItemName); break;
                            case "6": ShowMessageInfo = item.ItemName; break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogFile.WriteErrorLogMessage("获取优财参数失败" + e.ToString());
            }
        }
        /// <summary>
        /// 获取配置文件值通过配置文件键名
        /// </summary>
        public static void Get_ConfigValueByName()
        {
            #region 平板模式相关参数
            // Each key sits in its own try, so one bad or missing value resets only that setting.
            // The fallbacks differ per key and are not always the field's initializer: CardType
            // falls back to 3 while iCardType starts at 0.
            try
            {
                PadShowIp = Get_ConfigValue("PadShowIp");
            }
            catch
            {
                PadShowIp = "";
            }

            #endregion

            try
            {
                PayCodeDeviceStationNo = Get_ConfigValue("PayCodeDeviceStationNo");
            }
            catch
            {
                PayCodeDeviceStationNo = "0";
            }
            #region 启动计时账务服务

            try
            {
                // Only the exact text "1" enables the billing service.
                IsBillingService = Get_ConfigValue("BillingService") == "1" ? true : false;
            }
            catch
            {
                IsBillingService = false;
            }

            try
            {
                ParkingPayServiceUrl = Get_ConfigValue("ParkingPayServiceUrl");
            }
            catch
            {
                ParkingPayServiceUrl = "";
            }

            try
            {
                ParkingLedServiceUrl = Get_ConfigValue("ParkingLedServiceUrl");
            }
            catch
            {
                ParkingLedServiceUrl = "";
            }

            #endregion

            #region 读卡及本地参数
            try
            {
                iReader_Com = int.Parse(Get_ConfigValue("Reader_Com"));
            }
            catch (Exception)
            {
                iReader_Com = 0;
            }
            try
            {
                // There is no fallback here: on failure iRemoteReader_Com keeps its previous
                // value, which is 0 on the first load.
                iRemoteReader_Com = int.Parse(Get_ConfigValue("RemoteReader_Com"));
            }
            catch
            {

            }
            try
            {
                RemoteCardType = Get_ConfigValue("Remote_CardType");
                // Remote_CardType receives any value other than "T" or "R" unchanged, and "T" for
                // either of those two, while RemoteCardType keeps the raw text. For example, "R"
                // leaves RemoteCardType as "R" and sets Remote_CardType to "T".
                if (RemoteCardType != "T" && RemoteCardType != "R")
                {
                    Remote_CardType = RemoteCardType;
                }
                else
                {
                    Remote_CardType = "T";
                }

            }
            catch
            {
                // On failure both fields are reset to "T".
                Remote_CardType = "T";
                RemoteCardType = "T";
            }
            try
            {
                iCardType = int.Parse(Get_ConfigValue("CardType"));
            }
            catch
            {
                iCardType = 3;
            }
            try
            {
                // Falls back to 60 when the key is missing or not an integer.
                RepeatRecordTime = int.Parse(Get_ConfigValue("RepeatRecordTime"));
            }
            catch
            {
                RepeatRecordTime = 60;
            }

            try
            {
                // The same bool.Parse rule applies here and to the next three switches; WatchHouse
                // alone falls back to true, and the others fall back to false.
                IsPrintXp = bool.Parse(Get_ConfigValue("IsPrintXp"));
            }
            catch
            {
                IsPrintXp = false;
            }
            try
            {
                IsShowJmInfo = bool.Parse(Get_ConfigValue("IsShowJmInfo"));
            }
            catch
            {
                IsShowJmInfo = false;
            }
            try
            {
                WatchHouse = bool.Parse(Get_ConfigValue("WatchHouse"));
            }
            catch
            {
                WatchHouse = true;
            }

            try
            {
                // The config key is "DBLocalConfig", which differs from the field name.
                LoadLocalUploadConfigFromDatabase = bool.Parse(Get_ConfigValue("DBLocalConfig"));
            }
            catch
            {
                LoadLocalUploadConfigFromDatabase = false;
            }

            #endregion
        }

        #region 普通类赋值属性
        /// <summary>
        /// 服务类型
        /// </summary>
        public static int RALNONOType = 1;
        /// <summary>
        /// 二次service服务器开放端口
        /// </summary>
        public static int SerciceTcpPort = 8000;
        /// <summary>
        /// Defaults to true until RecordId 16 overwrites it on load.
        /// </summary>
        public static bool IsFullComeIn = true;//是否中心收费
        /// <summary>
        /// Set from RecordId 17; it is separate from IsRelease, which comes from RecordId 43.
        /// </summary>
        public static bool IsRiefInTime = false;//是否急放
        /// <summary>
        /// Set from RecordId 18, true only when that row's IntParam is 1.
        /// </summary>
        public static bool IsLongUserChargeByTemp = false;//是否长期车出场超时替换为临时车收费
        public static int ClientTcpPort = 8001;  //客户端连接端口 暂时弃用
        /// <summary>
        /// 黑名单报警密钥
        /// </summary>
        public static string KeyParam = string.Empty;
        /// <summary>
        /// 黑名单扇区
        /// </summary>
        public static int Sector = 6;
        /// <summary>
        /// 入口处理是否一维码加二维码打印
        /// </summary>
        public static bool Is_TwoBarCode = false;
        /// <summary>
        /// 入口是否送上下班【ACS类型是简易入口的时生效】
        /// </summary>
        public static bool IsSetChargeRuleID = false;
        /// <summary>
        ///  出场必须有计费时长
        /// </summary>
        public static bool IsNoFreeTime = false;
        /// <summary>
        ///  出场现场计费开关
        /// </summary>
        public static bool IsFieldCharge = false;
        /// <summary>
        /// 长期车超时替换为无牌车按照临时车收费
        /// </summary>
        public static bool IsLongUserCarCodeAlter = false;
        /// <summary>
        /// 实体无牌车优先车牌收费
        /// </summary>
        public static bool IsLongUserToTemp = false;
        /// <summary>
        /// 使用默认车牌
        /// </summary>
        public static bool IsDef = false;
        /// <summary>
        /// 发开给智慧停车的数据
        /// </summary>
        public static bool chkIssuedData = false;
        /// <summary>
        /// 弹出提示信息开关
        /// </summary>
        public static bool IsUserPromit = false;
        /// <summary>
        /// 临时用户超时替换提示语
        /// </summary>
        public static bool ChaeckAuxiliaryUser = false;

        #region 缴费模块参数信息
        /// <summary>
        /// 减免金额减去最大天数的差额
        /// </summary>
        public static int ReductionMaxTime = 0;
        /// <summary>
        /// 配置可见减免类型
        /// </summary>
        public static List<string> lst_JMKindVisiable = new List<string>() { "1", "2", "3", "4", "5" };
        /// <summary>
        /// 配置可见收费来源
        /// </summary>
        public static List<string> lst_ChargeSourceVisible = new List<string>() { "0", "2", "3", "7", "8", "9" };
        #endregion
        /// <summary>
        /// 客户端版本号
        /// </summary>
        public static string ClientVersion = string.Empty;
        /// <summary>
        /// 服务端版本号
        /// </summary>
        public static string ServiceVersion = string.Empty;
        /// <summary>
        /// 外挂端版本号
        /// </summary>
        public static string PluginVersion = string.Empty;
        /// <summary>
        /// 计段计时功能临时车进场前车牌匹配成功 时间控笨是否自动进场
        /// </summary>
        public static bool IsAutoComeIn = false;
        /// <summary>
        /// 是否超时替换为临时出场停留
        /// </summary>
        public static bool IsLongToTempUserStayIn = false;
        /// <summary>
        /// 读卡对象
        /// </summary>
        public static PublicParam publicParam = new PublicParam();
        /// <summary>
        /// 上海数据
        /// </summary>
        public static ShCommonData shCommonData = new ShCommonData();
        /// <summary>
        /// 内场读卡口
        /// WSN1510116 
        /// </summary>
        public static int iReader_Com = 0;
        /// <summary>
        /// 外场读卡口
        /// WSN1510116 
        /// </summary>
        public static int iRemoteReader_Com = 0;
        /// <summary>
        /// WSN1510116 
        /// 远程卡仓默认制式
        /// </summary>
        public static string Remote_CardType = "T";
        /// <summary>
        /// 卡仓制式(1-ISO14443A,2-ISO14443B,3-ISO15693)
        /// </summary>
        public static int iCardType = 0;
        /// <summary>
        /// 外场卡仓默认制式
        /// </summary>
        public static string RemoteCardType = "T";
        /// <summary>
        /// 语音播报防止播放不全
        /// </summary>
        public static bool isPlaying = false;
        /// <summary>
        /// 车辆在场是否允许重复进场，车牌和二维码同一张卡进场 默认允许
        /// </summary>
        public static bool CarCodeOrSerialIsRepeatParking = false;
        /// <summary>
        ///  票箱是否为三代
        /// </summary>
        public static bool IsThreeVersionTicketBox = false;
        /// <summary>
        /// 票箱是否启用连服务器
        /// </summary>
        public static bool IsTickBoxServiceUseableByServer = false;
        /// <summary>
        /// 取卡间隔时间
        /// </summary>
        public static int GetCardInterval = 15;
        /// <summary>
        /// 计费单位
        /// </summary>
        public static string ChargesUnit = "分";
        /// <summary>
        /// 无牌车入场 使用二维码卡
        /// </summary>
        public static bool IsNoCarCodeReadSerial = false;
        /// <summary>
        /// 是否联机(判断是否连接服务器使用)
        /// </summary>
        public static bool IsOnline = false;
        /// <summary>
        /// 是否客户端
        /// </summary>
        public static bool IsClient = false;
        /// <summary>
        /// 是否服务端
        /// </summary>
        public static bool IsServer = false;
        /// <summary>
        /// 包月金额按照预收金额获取 3050为true
        /// </summary>
        public static bool IsPreNumByRecord = false;
        /// <summary>
        /// 无进场记录离场停车场繁忙提示
        /// </summary>
        public static string NoPlateOutAlert = "请稍候";
        /// <summary>
        /// 自动小票打印
        /// </summary>
        public static bool IsPrintXp = false;
        /// <summary>
        /// 是否自动补录减免信息
        /// </summary>
        public static bool IsShowJmInfo = false;
        /// <summary>
        /// 是否监视房运行
        /// -WSN2308248基于私有制式并口卡仓协议(蝴蝶卡)的(物业)远程应用支持
        /// </summary>
        public static bool WatchHouse = true;
        /// <summary>
        /// 辅通道出场是否判断车牌
        /// </summary>
        public static bool AuxiliaryOutJugeCarcode = false;
        /// <summary>
        /// 邵阳现场判费，是否允许车辆免费
        /// </summary>
        public static bool FieldHaveFree = false;
        /// <summary>
        /// 邵阳是否显示发票选择窗口
        /// </summary>
        public static bool IsDefultInvoice = false;
        /// <summary>
        /// RV150 离场系统无完成订单紫离场特殊处理
        /// </summary>
        public static bool IsRV150PlayVoideType = false;
        /// <summary>
        /// 长期车超期后能否进场
        /// </summary>
        public static bool LongUserExpiredComeIn = false;
        /// <summary>
        /// 长期车超期后能否进内场
        /// </summary>
        public static bool LongUserExpiredComeInInner = false;
        /// <summary>
        /// 是否不足一天按一天收费
        /// </summary>
        public static bool IsOneDayCharge = false;
        /// <summary>
        /// 是否显示车辆额外信息
        /// </summary>
        public static bool IsShowCarOtherInfo = false;
        /// <summary>
        /// 红牌计费规则 RecordId 91
        /// </summary>
        public static int RedChargeRule = 0;
        /// <summary>
        /// 黑牌计费规则 RecordId 96
        /// </summary>
        public static int BlackChargeRule = 0;
        /// <summary>
        /// 蓝牌计费规则
        /// </summary>
        public static int BlueChargeRule = 0;
        /// <summary>
        /// 黄牌计费规则 RecordId 93
        /// </summary>
        public static int YellowChargeRule = 0;
        /// <summary>
        /// 白牌计费规则 RecordId 94
        /// </summary>
        public static int WhiteChargeRule = 0;
        /// <summary>
        /// 绿牌计费规则 RecordId 95
        /// </summary>
        public static int GreenChargeRule = 0;
        /// <summary>
        /// 新能源计费规则
        /// </summary>
        public static int NewEnergyChargeRule = 0;
        /// <summary>
        /// 区分整牌计费
        /// </summary>
        public static bool IsPlateColorCharge = false;
        /// <summary>
        /// 区分新能源和蓝牌计费
        /// </summary>
        public static bool IsNewEnergyCharge = false;
        /// <summary>
        /// LED相关参数
        /// </summary>
        public static string LedFristColor = "";
        /// <summary>
        /// LedTwoColor through LedPepColor come from RecordIds 1502 to 1505 and are stored as
        /// two-character codes after left padding.
        /// </summary>
        public static string LedTwoColor = "";
        public static string LedThreeColor = "";
        public static string LedFourColor = "";
        public static string LedPepColor = "";
        /// <summary>
        /// Parsed from the text of RecordId 1506; 10 stays only until a load reads that row.
        /// </summary>
        public static int LedPepSleepTime = 10;
        /// <summary>
        /// Raw text from RecordIds 1507 and 1508, copied without a default, so it becomes null if
        /// the row's text is null.
        /// </summary>
        public static string LedInShowMessage = "";
        public static string LedOutShowMessage = "";
        /// <summary>
        /// 亿铂鑫Led滚动速度参数 范围10-200 需由UI类进行制定转化
        /// </summary>
        public static int LedRollingSpeed = 30;
        /// <summary>
        /// 启用银商支付
        /// </summary>
        public static bool UseYinShangPay = false;
        /// <summary>
        /// 启用LF相机
        /// 
        /// 0=未启用
        /// 1=高扬多头LF相机
        /// </summary>
        public static int UseLFCamera = 0;
        /// <summary>
        /// 启用辅通道宽出
        /// </summary>
        public static bool IsAuxiliaryOutAirectly = true;
        /// <summary>
        /// 2024-02-03 收费报表显示收费终端
        /// </summary>
        public static bool ChargeRecordShowChargeTypeNew = false;
        /// <summary>
        /// WSN202211116 启用长期车出口识别放行
        /// </summary>
        public static bool IsLongUserAutoOpen = false;
        /// <summary>
        /// WSN20221117
        /// 小票打印机字体及大小
        /// </summary>
        public static Font PrintFont = new Font("Tahoma", 8);
        /// <summary>
        /// 启用区分蓝黄车牌
        /// </summary>
        public static bool IsDiscriminatePlateColor = false;
        /// <summary>
        /// 找零小票打印模板
        /// </summary>
        public static string ChangeQRCodeTemplate = @"找零小票
车牌号码:${CarCode}
进场时间:${InTime}
支付时间:${AddTime}
找零金额:${ChangeMoney}元
===========================
请使用微信扫码找零
找零步骤:
1.打开微信扫一扫纸票上的二维码
2.点击""申领红包""
3.在公众号或服务通知中提取红包
===========================
";

        /// <summary>
        /// WSN202403299-控制是否启动登陆前检测硬件设备
        /// </summary>
        public static bool IsTestDeviceBeforeLogin = false;


        /// <summary>
        /// 加载本地标志
        /// </summary>
        public static bool LoadLocalUploadConfigFromDatabase = false;

        /// <summary>
        /// 是否存在授权加密锁设备,并通过授权
        /// </summary>
        public static bool IsCheckDogOk = false;
        /// <summary>
        /// 加密信息--过期天数
        /// </summary>
        public static int days = -1;
        /// <summary>
        /// 加密信息--加锁台数
        /// </summary>
        public static int count = -1;

        #region 车牌屏幕显示信息自定义
        /// <summary>
        /// 自定义RV150长期车显示
        /// </summary>
        public static string Led_CustomLongUserShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150超期用户显示
        /// </summary>
        public static string Led_OverdueShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150储值用户显示
        /// </summary>
        public static string Led_CustomStoredValueUsersShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150超停车辆显示
        /// </summary>
        public static string Led_CustomOverStopShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150代扣车辆显示
        /// </summary>
        public static string Led_CustomWithholdShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150临时车显示
        /// </summary>
        public static string Led_CustomTempUserShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150通道管制显示
        /// </summary>
        public static string Led_CustomChannelControlShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150通道管制2显示
        /// </summary>
        public static string Led_CustomChannelControl2ShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150离场停车时长显示
        /// </summary>
        public static string Led_CustomOutStopTimeShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150离场费用显示
        /// </summary>
        public static string Led_CustomOutCostShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150超期车辆费用显示
        /// </summary>
        public static string Led_CustomOverdueCostShowInfo = string.Empty;

        /// <summary>
        /// 自定义RV150超期车辆停车时长显示
        /// </summary>
        public static string Led_CustomOverdueStopTimeShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150储值车辆费用显示
        /// </summary>
        public static string Led_CustomStoredValueCostShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150储值车辆停车时长显示
        /// </summary>
        public static string Led_CustomStoredValueStopTimeShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150超停车辆费用显示
        /// </summary>
        public static string Led_CustomOverStopCostShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150超停车辆停车时长显示
        /// </summary>
        public static string Led_CustomOverStopStopTimeShowInfo = string.Empty;

        /// <summary>
        /// 自定义RV150代扣车辆费用显示
        /// </summary>
        public static string Led_CustomWithholdCostShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150代扣车辆停车时长显示
        /// </summary>
        public static string Led_CustomWithholdStopTimeShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150ETC车辆费用显示
        /// </summary>
        public static string Led_CustomETCCostShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150ETC车辆停车时长显示
        /// </summary>
        public static string Led_CustomETCStopTimeShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150长期车无场内记录自动放行显示
        /// </summary>
        public static string Led_CustomLongUserAutoDepartureShowInfo = string.Empty;

        /// <summary>
        /// 自定义RV150储值用户离场余额充足显示
        /// </summary>
        public static string Led_CustomStoredBalanceSufficientShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150储值用户离场余额不足显示
        /// </summary>
        public static string Led_CustomStoredBalanceInsufficientShowInfo = string.Empty;
        /// <summary>
        /// 自定义RV150长期用户有效期显示
        /// </summary>
        public static string Led_CustomLongUserValidShowInfo = string.Empty;
        /// <summary>
        /// 自定义车牌屏长期用户余额显示
        /// </summary>
        public static string Led_CustomCarCodeLedLongUserBalanceShowInfo = string.Empty;
        #endregion

        /// <summary>
        /// 优财车场ID
        /// </summary>
        public static string ParkingAddress = string.Empty;
        /// <summary>
        /// 优财主机地址
        /// </summary>
        public static string SendServiceIP = string.Empty;
        /// <summary>
        /// 优财端口
        /// </summary>
        public static int SendServicePort = 1000;
        /// <summary>
        /// 优财图片存取路径
        /// </summary>
        public static string SendImagePath = string.Empty;
        /// <summary>
        /// 优财端口
        /// </summary>
        public static int RecquestServicePort = 2000;
        /// <summary>
        /// 次岗亭警示语
        /// </summary>
        public static string ShowMessageInfo = "";

        #region 支付模块参数信息
        /// <summary>
        /// 启用免密无感支付
        /// </summary>
        public static bool EnableNonSecretPay = true;
        /// <summary>
        /// The URI is read from the same ParamName row as EnableNonSecretPay and stored as-is, so
        /// it can be null after a load.
        /// </summary>
        public static string NonSecretPayUri = "";
        /// <summary>
        /// 启用代扣金额
        /// </summary>
        public static bool EnableJudgeWithholdAmount = true;
        /// <summary>
        /// 启用ETC支付
        /// </summary>
        public static bool EnableETCPay = false;
        /// <summary>
        /// ETC支付类型，0-截取车牌后4位，1-截取车牌前4位
        /// </summary>
        public static int ETCType = 0;
        /// <summary>
        /// ETC支付收费窗口最大金额
        /// </summary>
        public static int ETCMaxMoney = 200;
        /// <summary>
        /// ETC支付优先扣款
        /// </summary>
        public static bool ETCChargeFirst = true;
        #endregion
        #endregion
    }
}
