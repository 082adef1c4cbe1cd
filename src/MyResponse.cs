// Message class for MyResponse, the one message of the descriptor embedded in ProtoMyResponse.cs
// (ACS_Parking.Commons.MyResponse), written from that descriptor: one property for each field its
// accessor table names, typed and defaulted as the descriptor says, and a Builder. Nothing
// serialises it, so no serialisation code is written.
namespace DormeVo.Commons {
  /// <summary>
  /// Holds one reply in the same shape as MyRequest: private fields behind get-only properties,
  /// plus a nested Builder that creates one MyResponse and writes its fields through read/write
  /// properties. Fields start as an empty string, false or 0, except IsSuccess, which starts as
  /// "1", and EndFlag, which starts as "&lt;EOF&gt;". Many fields share a name and type with
  /// MyRequest and can be copied across directly. Isin/IsIn, Online/OnLine and CheckRepeat differ
  /// in spelling or type and need mapping. As in MyRequest, setters neither check nor convert
  /// values, and null passes straight through.
  /// </summary>
  public sealed class MyResponse {
    /// <summary>
    /// StrType and StationNo match MyRequest exactly. QueryTime has no request counterpart and is a
    /// string, so no time format is imposed on it.
    /// </summary>
    private string strType_ = "";
    public string StrType { get { return strType_; } }
    private string queryTime_ = "";
    public string QueryTime { get { return queryTime_; } }
    private string stationNo_ = "";
    public string StationNo { get { return stationNo_; } }
    /// <summary>
    /// IsSuccess starts as "1", so a reply built without touching IsSuccess reads "1", not "". Code
    /// that fills a reply must set it explicitly to report anything else, because nothing derives
    /// it from Warn or any other field.
    /// </summary>
    private string isSuccess_ = "1";
    public string IsSuccess { get { return isSuccess_; } }
    /// <summary>
    /// RegisteredUsersCount is a string although RecordCount further down is an int; the two are
    /// unrelated in this code, and a count held here is not parsed.
    /// </summary>
    private string registeredUsersCount_ = "";
    public string RegisteredUsersCount { get { return registeredUsersCount_; } }
    private string channelState_ = "";
    public string ChannelState { get { return channelState_; } }
    private string iChannelID_ = "";
    public string IChannelID { get { return iChannelID_; } }
    /// <summary>
    /// BSingleChannel and the other b-prefixed flags default to false, the same as an explicit
    /// false, since there is no set marker.
    /// </summary>
    private bool bSingleChannel_ = false;
    public bool BSingleChannel { get { return bSingleChannel_; } }
    private bool bReSetValid_ = false;
    public bool BReSetValid { get { return bReSetValid_; } }
    private bool bFollowValid_ = false;
    public bool BFollowValid { get { return bFollowValid_; } }
    private bool bCheckMode_ = false;
    public bool BCheckMode { get { return bCheckMode_; } }
    private string readerType_ = "";
    public string ReaderType { get { return readerType_; } }
    /// <summary>
    /// Spelled IsIn here and Isin on MyRequest; both are strings, so only the name differs when
    /// copying.
    /// </summary>
    private string isIn_ = "";
    public string IsIn { get { return isIn_; } }
    /// <summary>
    /// BIsOnline and OnLine, further down, are two separate bools. Setting one leaves the other
    /// unchanged, so the two can disagree, and a reader checking only one of them may not see what
    /// the other reports.
    /// </summary>
    private bool bIsOnline_ = false;
    public bool BIsOnline { get { return bIsOnline_; } }
    private string readerSerialNo_ = "";
    public string ReaderSerialNo { get { return readerSerialNo_; } }
    private string mAC_ = "";
    public string MAC { get { return mAC_; } }
    private string iP_ = "";
    public string IP { get { return iP_; } }
    private string hostIP_ = "";
    public string HostIP { get { return hostIP_; } }
    private string submask_ = "";
    public string Submask { get { return submask_; } }
    private string gateway_ = "";
    public string Gateway { get { return gateway_; } }
    private string pDNS_ = "";
    public string PDNS { get { return pDNS_; } }
    private string bDNS_ = "";
    public string BDNS { get { return bDNS_; } }
    private string sysKey_ = "";
    public string SysKey { get { return sysKey_; } }
    private string proxyDevNo_ = "";
    public string ProxyDevNo { get { return proxyDevNo_; } }
    private string devNo_ = "";
    public string DevNo { get { return devNo_; } }
    private string serial_ = "";
    public string Serial { get { return serial_; } }
    /// <summary>
    /// IType, Ver, DeviceImg, Description and IsUdpDevice are response-only strings with no checks.
    /// IsUdpDevice is a string, not a bool, so "true", "1" and "" are all distinct values.
    /// </summary>
    private string iType_ = "";
    public string IType { get { return iType_; } }
    private string ver_ = "";
    public string Ver { get { return ver_; } }
    private string deviceImg_ = "";
    public string DeviceImg { get { return deviceImg_; } }
    private string description_ = "";
    public string Description { get { return description_; } }
    private string isUdpDevice_ = "";
    public string IsUdpDevice { get { return isUdpDevice_; } }
    private string stationType_ = "";
    public string StationType { get { return stationType_; } }
    private string iFunc_ = "";
    public string IFunc { get { return iFunc_; } }
    private string iDelay_ = "";
    public string IDelay { get { return iDelay_; } }
    /// <summary>
    /// IsRemoteCard, M1Card, RemoteCard, KeyParam and Sector match MyRequest in name and type; the
    /// bool IsRemoteCard and the int RemoteCard are not kept in step.
    /// </summary>
    private bool isRemoteCard_ = false;
    public bool IsRemoteCard { get { return isRemoteCard_; } }
    private int m1Card_ = 0;
    public int M1Card { get { return m1Card_; } }
    private int remoteCard_ = 0;
    public int RemoteCard { get { return remoteCard_; } }
    private string keyParam_ = "";
    public string KeyParam { get { return keyParam_; } }
    private int sector_ = 0;
    public int Sector { get { return sector_; } }
    private int antiFollow_ = 0;
    public int AntiFollow { get { return antiFollow_; } }
    private int carCount_ = 0;
    public int CarCount { get { return carCount_; } }
    /// <summary>
    /// OnLine is a bool here but Online, an int, on MyRequest. CheckRepeat just below is likewise a
    /// bool here and an int there, so copying either way needs a conversion this code does not
    /// provide.
    /// </summary>
    private bool onLine_ = false;
    public bool OnLine { get { return onLine_; } }
    private bool checkRepeat_ = false;
    public bool CheckRepeat { get { return checkRepeat_; } }
    private int chargeType_ = 0;
    public int ChargeType { get { return chargeType_; } }
    private int freeMinutes_ = 0;
    public int FreeMinutes { get { return freeMinutes_; } }
    /// <summary>
    /// The five tariff groups have the same names and int/string types as in MyRequest, so they
    /// copy one-for-one. As there, each value is stored alone, and nothing is computed from Unit,
    /// UnitPrice or MaxPrice.
    /// </summary>
    private string segTime1_ = "";
    public string SegTime1 { get { return segTime1_; } }
    private int unit1_ = 0;
    public int Unit1 { get { return unit1_; } }
    private int unitPrice1_ = 0;
    public int UnitPrice1 { get { return unitPrice1_; } }
    private int maxPrice1_ = 0;
    public int MaxPrice1 { get { return maxPrice1_; } }
    private string segTime2_ = "";
    public string SegTime2 { get { return segTime2_; } }
    private int unit2_ = 0;
    public int Unit2 { get { return unit2_; } }
    private int unitPrice2_ = 0;
    public int UnitPrice2 { get { return unitPrice2_; } }
    private int maxPrice2_ = 0;
    public int MaxPrice2 { get { return maxPrice2_; } }
    private string segTime3_ = "";
    public string SegTime3 { get { return segTime3_; } }
    private int unit3_ = 0;
    public int Unit3 { get { return unit3_; } }
    private int unitPrice3_ = 0;
    public int UnitPrice3 { get { return unitPrice3_; } }
    private int maxPrice3_ = 0;
    public int MaxPrice3 { get { return maxPrice3_; } }
    private string segTime4_ = "";
    public string SegTime4 { get { return segTime4_; } }
    private int unit4_ = 0;
    public int Unit4 { get { return unit4_; } }
    private int unitPrice4_ = 0;
    public int UnitPrice4 { get { return unitPrice4_; } }
    private int maxPrice4_ = 0;
    public int MaxPrice4 { get { return maxPrice4_; } }
    private string segTime5_ = "";
    public string SegTime5 { get { return segTime5_; } }
    private int unit5_ = 0;
    public int Unit5 { get { return unit5_; } }
    private int unitPrice5_ = 0;
    public int UnitPrice5 { get { return unitPrice5_; } }
    private int maxPrice5_ = 0;
    public int MaxPrice5 { get { return maxPrice5_; } }
    private int maxDayPrice_ = 0;
    public int MaxDayPrice { get { return maxDayPrice_; } }
    private int fullCharge_ = 0;
    public int FullCharge { get { return fullCharge_; } }
    private int ruleId_ = 0;
    public int RuleId { get { return ruleId_; } }
    /// <summary>
    /// Warn is a free string with no fixed values; nothing here sets it when IsSuccess changes.
    /// </summary>
    private string warn_ = "";
    public string Warn { get { return warn_; } }
    private bool isDogValidity_ = false;
    public bool IsDogValidity { get { return isDogValidity_; } }
    private int dogPreDays_ = 0;
    public int DogPreDays { get { return dogPreDays_; } }
    private int dogPreCount_ = 0;
    public int DogPreCount { get { return dogPreCount_; } }
    private int dogType_ = 0;
    public int DogType { get { return dogType_; } }
    /// <summary>
    /// RecordCount is an int with no range check; a negative count such as -1 is stored as given.
    /// </summary>
    private int recordCount_ = 0;
    public int RecordCount { get { return recordCount_; } }
    private string mode_ = "";
    public string Mode { get { return mode_; } }
    private int freeMinuteCharge_ = 0;
    public int FreeMinuteCharge { get { return freeMinuteCharge_; } }
    private int waitTime_ = 0;
    public int WaitTime { get { return waitTime_; } }
    private string carCode_ = "";
    public string CarCode { get { return carCode_; } }
    private string devPort_ = "";
    public string DevPort { get { return devPort_; } }
    private string hostPort_ = "";
    public string HostPort { get { return hostPort_; } }
    /// <summary>
    /// ServiceTime is a response-only string; it is not parsed or compared with QueryTime.
    /// </summary>
    private string serviceTime_ = "";
    public string ServiceTime { get { return serviceTime_; } }
    private int controlCount_ = 0;
    public int ControlCount { get { return controlCount_; } }
    private int manualCount_ = 0;
    public int ManualCount { get { return manualCount_; } }
    /// <summary>
    /// ParkingID through InChannelCode match MyRequest in name and type, so a reply can echo the
    /// request's values directly.
    /// </summary>
    private string parkingID_ = "";
    public string ParkingID { get { return parkingID_; } }
    private string corpID_ = "";
    public string CorpID { get { return corpID_; } }
    private string inCode_ = "";
    public string InCode { get { return inCode_; } }
    private string inStationCode_ = "";
    public string InStationCode { get { return inStationCode_; } }
    private int inChannel_ = 0;
    public int InChannel { get { return inChannel_; } }
    private int inChannelCode_ = 0;
    public int InChannelCode { get { return inChannelCode_; } }
    /// <summary>
    /// As in MyRequest, EndFlag starts as "&lt;EOF&gt;" and stays so unless the Builder overwrites
    /// it.
    /// </summary>
    private string endFlag_ = "<EOF>";
    public string EndFlag { get { return endFlag_; } }

    /// <summary>
    /// Each Builder owns exactly one MyResponse, created when the Builder is constructed; separate
    /// Builders do not share state.
    /// </summary>
    public sealed class Builder {
      /// <summary>
      /// Never reassigned after the initializer, so every setter of one Builder writes into the
      /// same MyResponse.
      /// </summary>
      private MyResponse result = new MyResponse();

      /// <summary>
      /// Builder properties read and write result's private fields directly; after StrType = "R",
      /// both the Builder getter and result.StrType return "R".
      /// </summary>
      public string StrType { get { return result.strType_; } set { result.strType_ = value; } }
      public string QueryTime { get { return result.queryTime_; } set { result.queryTime_ = value; } }
      public string StationNo { get { return result.stationNo_; } set { result.stationNo_ = value; } }
      /// <summary>
      /// Setting IsSuccess replaces the "1" default; assigning "" or null stores exactly that, and
      /// nothing restores "1".
      /// </summary>
      public string IsSuccess { get { return result.isSuccess_; } set { result.isSuccess_ = value; } }
      public string RegisteredUsersCount { get { return result.registeredUsersCount_; } set { result.registeredUsersCount_ = value; } }
      public string ChannelState { get { return result.channelState_; } set { result.channelState_ = value; } }
      public string IChannelID { get { return result.iChannelID_; } set { result.iChannelID_ = value; } }
      public bool BSingleChannel { get { return result.bSingleChannel_; } set { result.bSingleChannel_ = value; } }
      public bool BReSetValid { get { return result.bReSetValid_; } set { result.bReSetValid_ = value; } }
      public bool BFollowValid { get { return result.bFollowValid_; } set { result.bFollowValid_ = value; } }
      public bool BCheckMode { get { return result.bCheckMode_; } set { result.bCheckMode_ = value; } }
      public string ReaderType { get { return result.readerType_; } set { result.readerType_ = value; } }
      public string IsIn { get { return result.isIn_; } set { result.isIn_ = value; } }
      public bool BIsOnline { get { return result.bIsOnline_; } set { result.bIsOnline_ = value; } }
      public string ReaderSerialNo { get { return result.readerSerialNo_; } set { result.readerSerialNo_ = value; } }
      public string MAC { get { return result.mAC_; } set { result.mAC_ = value; } }
      public string IP { get { return result.iP_; } set { result.iP_ = value; } }
      public string HostIP { get { return result.hostIP_; } set { result.hostIP_ = value; } }
      public string Submask { get { return result.submask_; } set { result.submask_ = value; } }
      public string Gateway { get { return result.gateway_; } set { result.gateway_ = value; } }
      public string PDNS { get { return result.pDNS_; } set { result.pDNS_ = value; } }
      public string BDNS { get { return result.bDNS_; } set { result.bDNS_ = value; } }
      public string SysKey { get { return result.sysKey_; } set { result.sysKey_ = value; } }
      public string ProxyDevNo { get { return result.proxyDevNo_; } set { result.proxyDevNo_ = value; } }
      public string DevNo { get { return result.devNo_; } set { result.devNo_ = value; } }
      public string Serial { get { return result.serial_; } set { result.serial_ = value; } }
      public string IType { get { return result.iType_; } set { result.iType_ = value; } }
      public string Ver { get { return result.ver_; } set { result.ver_ = value; } }
      public string DeviceImg { get { return result.deviceImg_; } set { result.deviceImg_ = value; } }
      public string Description { get { return result.description_; } set { result.description_ = value; } }
      public string IsUdpDevice { get { return result.isUdpDevice_; } set { result.isUdpDevice_ = value; } }
      public string StationType { get { return result.stationType_; } set { result.stationType_ = value; } }
      public string IFunc { get { return result.iFunc_; } set { result.iFunc_ = value; } }
      public string IDelay { get { return result.iDelay_; } set { result.iDelay_ = value; } }
      public bool IsRemoteCard { get { return result.isRemoteCard_; } set { result.isRemoteCard_ = value; } }
      public int M1Card { get { return result.m1Card_; } set { result.m1Card_ = value; } }
      public int RemoteCard { get { return result.remoteCard_; } set { result.remoteCard_ = value; } }
      public string KeyParam { get { return result.keyParam_; } set { result.keyParam_ = value; } }
      public int Sector { get { return result.sector_; } set { result.sector_ = value; } }
      public int AntiFollow { get { return result.antiFollow_; } set { result.antiFollow_ = value; } }
      public int CarCount { get { return result.carCount_; } set { result.carCount_ = value; } }
      /// <summary>
      /// OnLine takes a bool, so code filling it from MyRequest.Online has to turn that int into
      /// true or false itself.
      /// </summary>
      public bool OnLine { get { return result.onLine_; } set { result.onLine_ = value; } }
      public bool CheckRepeat { get { return result.checkRepeat_; } set { result.checkRepeat_ = value; } }
      public int ChargeType { get { return result.chargeType_; } set { result.chargeType_ = value; } }
      public int FreeMinutes { get { return result.freeMinutes_; } set { result.freeMinutes_ = value; } }
      public string SegTime1 { get { return result.segTime1_; } set { result.segTime1_ = value; } }
      public int Unit1 { get { return result.unit1_; } set { result.unit1_ = value; } }
      public int UnitPrice1 { get { return result.unitPrice1_; } set { result.unitPrice1_ = value; } }
      public int MaxPrice1 { get { return result.maxPrice1_; } set { result.maxPrice1_ = value; } }
      public string SegTime2 { get { return result.segTime2_; } set { result.segTime2_ = value; } }
      public int Unit2 { get { return result.unit2_; } set { result.unit2_ = value; } }
      public int UnitPrice2 { get { return result.unitPrice2_; } set { result.unitPrice2_ = value; } }
      public int MaxPrice2 { get { return result.maxPrice2_; } set { result.maxPrice2_ = value; } }
      public string SegTime3 { get { return result.segTime3_; } set { result.segTime3_ = value; } }
      public int Unit3 { get { return result.unit3_; } set { result.unit3_ = value; } }
      public int UnitPrice3 { get { return result.unitPrice3_; } set { result.unitPrice3_ = value; } }
      public int MaxPrice3 { get { return result.maxPrice3_; } set { result.maxPrice3_ = value; } }
      public string SegTime4 { get { return result.segTime4_; } set { result.segTime4_ = value; } }
      public int Unit4 { get { return result.unit4_; } set { result.unit4_ = value; } }
      public int UnitPrice4 { get { return result.unitPrice4_; } set { result.unitPrice4_ = value; } }
      public int MaxPrice4 { get { return result.maxPrice4_; } set { result.maxPrice4_ = value; } }
      public string SegTime5 { get { return result.segTime5_; } set { result.segTime5_ = value; } }
      public int Unit5 { get { return result.unit5_; } set { result.unit5_ = value; } }
      public int UnitPrice5 { get { return result.unitPrice5_; } set { result.unitPrice5_ = value; } }
      public int MaxPrice5 { get { return result.maxPrice5_; } set { result.maxPrice5_ = value; } }
      public int MaxDayPrice { get { return result.maxDayPrice_; } set { result.maxDayPrice_ = value; } }
      public int FullCharge { get { return result.fullCharge_; } set { result.fullCharge_ = value; } }
      public int RuleId { get { return result.ruleId_; } set { result.ruleId_ = value; } }
      public string Warn { get { return result.warn_; } set { result.warn_ = value; } }
      public bool IsDogValidity { get { return result.isDogValidity_; } set { result.isDogValidity_ = value; } }
      public int DogPreDays { get { return result.dogPreDays_; } set { result.dogPreDays_ = value; } }
      public int DogPreCount { get { return result.dogPreCount_; } set { result.dogPreCount_ = value; } }
      public int DogType { get { return result.dogType_; } set { result.dogType_ = value; } }
      public int RecordCount { get { return result.recordCount_; } set { result.recordCount_ = value; } }
      public string Mode { get { return result.mode_; } set { result.mode_ = value; } }
      public int FreeMinuteCharge { get { return result.freeMinuteCharge_; } set { result.freeMinuteCharge_ = value; } }
      public int WaitTime { get { return result.waitTime_; } set { result.waitTime_ = value; } }
      public string CarCode { get { return result.carCode_; } set { result.carCode_ = value; } }
      public string DevPort { get { return result.devPort_; } set { result.devPort_ = value; } }
      public string HostPort { get { return result.hostPort_; } set { result.hostPort_ = value; } }
      public string ServiceTime { get { return result.serviceTime_; } set { result.serviceTime_ = value; } }
      public int ControlCount { get { return result.controlCount_; } set { result.controlCount_ = value; } }
      public int ManualCount { get { return result.manualCount_; } set { result.manualCount_ = value; } }
      public string ParkingID { get { return result.parkingID_; } set { result.parkingID_ = value; } }
      public string CorpID { get { return result.corpID_; } set { result.corpID_ = value; } }
      public string InCode { get { return result.inCode_; } set { result.inCode_ = value; } }
      public string InStationCode { get { return result.inStationCode_; } set { result.inStationCode_ = value; } }
      public int InChannel { get { return result.inChannel_; } set { result.inChannel_ = value; } }
      public int InChannelCode { get { return result.inChannelCode_; } set { result.inChannelCode_ = value; } }
      /// <summary>
      /// Setting EndFlag replaces "&lt;EOF&gt;" on result; nothing resets it later.
      /// </summary>
      public string EndFlag { get { return result.endFlag_; } set { result.endFlag_ = value; } }
    }
  }
}
