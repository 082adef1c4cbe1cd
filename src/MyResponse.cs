// Message class for MyResponse, the one message of the descriptor embedded in ProtoMyResponse.cs
// (ACS_Parking.Commons.MyResponse), written from that descriptor: one property for each field its
// accessor table names, typed and defaulted as the descriptor says, and a Builder. Nothing
// serialises it, so no serialisation code is written.
namespace DormeVo.Commons {
  public sealed class MyResponse {
    public static Google.ProtocolBuffers.Descriptors.MessageDescriptor Descriptor {
      get { return ProtoMyResponse.internal__static_DormeVo_Commons_MyResponse__Descriptor; }
    }

    public static Builder CreateBuilder() {
      return new Builder();
    }

    private string strType_ = "";
    public string StrType { get { return strType_; } }
    private string queryTime_ = "";
    public string QueryTime { get { return queryTime_; } }
    private string stationNo_ = "";
    public string StationNo { get { return stationNo_; } }
    private string isSuccess_ = "1";
    public string IsSuccess { get { return isSuccess_; } }
    private string registeredUsersCount_ = "";
    public string RegisteredUsersCount { get { return registeredUsersCount_; } }
    private string channelState_ = "";
    public string ChannelState { get { return channelState_; } }
    private string iChannelID_ = "";
    public string IChannelID { get { return iChannelID_; } }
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
    private string isIn_ = "";
    public string IsIn { get { return isIn_; } }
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
    private bool onLine_ = false;
    public bool OnLine { get { return onLine_; } }
    private bool checkRepeat_ = false;
    public bool CheckRepeat { get { return checkRepeat_; } }
    private int chargeType_ = 0;
    public int ChargeType { get { return chargeType_; } }
    private int freeMinutes_ = 0;
    public int FreeMinutes { get { return freeMinutes_; } }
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
    private string serviceTime_ = "";
    public string ServiceTime { get { return serviceTime_; } }
    private int controlCount_ = 0;
    public int ControlCount { get { return controlCount_; } }
    private int manualCount_ = 0;
    public int ManualCount { get { return manualCount_; } }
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
    private string endFlag_ = "<EOF>";
    public string EndFlag { get { return endFlag_; } }

    public sealed class Builder {
      private MyResponse result = new MyResponse();

      public string StrType { get { return result.strType_; } set { result.strType_ = value; } }
      public Builder SetStrType(string value) { result.strType_ = value; return this; }
      public string QueryTime { get { return result.queryTime_; } set { result.queryTime_ = value; } }
      public Builder SetQueryTime(string value) { result.queryTime_ = value; return this; }
      public string StationNo { get { return result.stationNo_; } set { result.stationNo_ = value; } }
      public Builder SetStationNo(string value) { result.stationNo_ = value; return this; }
      public string IsSuccess { get { return result.isSuccess_; } set { result.isSuccess_ = value; } }
      public Builder SetIsSuccess(string value) { result.isSuccess_ = value; return this; }
      public string RegisteredUsersCount { get { return result.registeredUsersCount_; } set { result.registeredUsersCount_ = value; } }
      public Builder SetRegisteredUsersCount(string value) { result.registeredUsersCount_ = value; return this; }
      public string ChannelState { get { return result.channelState_; } set { result.channelState_ = value; } }
      public Builder SetChannelState(string value) { result.channelState_ = value; return this; }
      public string IChannelID { get { return result.iChannelID_; } set { result.iChannelID_ = value; } }
      public Builder SetIChannelID(string value) { result.iChannelID_ = value; return this; }
      public bool BSingleChannel { get { return result.bSingleChannel_; } set { result.bSingleChannel_ = value; } }
      public Builder SetBSingleChannel(bool value) { result.bSingleChannel_ = value; return this; }
      public bool BReSetValid { get { return result.bReSetValid_; } set { result.bReSetValid_ = value; } }
      public Builder SetBReSetValid(bool value) { result.bReSetValid_ = value; return this; }
      public bool BFollowValid { get { return result.bFollowValid_; } set { result.bFollowValid_ = value; } }
      public Builder SetBFollowValid(bool value) { result.bFollowValid_ = value; return this; }
      public bool BCheckMode { get { return result.bCheckMode_; } set { result.bCheckMode_ = value; } }
      public Builder SetBCheckMode(bool value) { result.bCheckMode_ = value; return this; }
      public string ReaderType { get { return result.readerType_; } set { result.readerType_ = value; } }
      public Builder SetReaderType(string value) { result.readerType_ = value; return this; }
      public string IsIn { get { return result.isIn_; } set { result.isIn_ = value; } }
      public Builder SetIsIn(string value) { result.isIn_ = value; return this; }
      public bool BIsOnline { get { return result.bIsOnline_; } set { result.bIsOnline_ = value; } }
      public Builder SetBIsOnline(bool value) { result.bIsOnline_ = value; return this; }
      public string ReaderSerialNo { get { return result.readerSerialNo_; } set { result.readerSerialNo_ = value; } }
      public Builder SetReaderSerialNo(string value) { result.readerSerialNo_ = value; return this; }
      public string MAC { get { return result.mAC_; } set { result.mAC_ = value; } }
      public Builder SetMAC(string value) { result.mAC_ = value; return this; }
      public string IP { get { return result.iP_; } set { result.iP_ = value; } }
      public Builder SetIP(string value) { result.iP_ = value; return this; }
      public string HostIP { get { return result.hostIP_; } set { result.hostIP_ = value; } }
      public Builder SetHostIP(string value) { result.hostIP_ = value; return this; }
      public string Submask { get { return result.submask_; } set { result.submask_ = value; } }
      public Builder SetSubmask(string value) { result.submask_ = value; return this; }
      public string Gateway { get { return result.gateway_; } set { result.gateway_ = value; } }
      public Builder SetGateway(string value) { result.gateway_ = value; return this; }
      public string PDNS { get { return result.pDNS_; } set { result.pDNS_ = value; } }
      public Builder SetPDNS(string value) { result.pDNS_ = value; return this; }
      public string BDNS { get { return result.bDNS_; } set { result.bDNS_ = value; } }
      public Builder SetBDNS(string value) { result.bDNS_ = value; return this; }
      public string SysKey { get { return result.sysKey_; } set { result.sysKey_ = value; } }
      public Builder SetSysKey(string value) { result.sysKey_ = value; return this; }
      public string ProxyDevNo { get { return result.proxyDevNo_; } set { result.proxyDevNo_ = value; } }
      public Builder SetProxyDevNo(string value) { result.proxyDevNo_ = value; return this; }
      public string DevNo { get { return result.devNo_; } set { result.devNo_ = value; } }
      public Builder SetDevNo(string value) { result.devNo_ = value; return this; }
      public string Serial { get { return result.serial_; } set { result.serial_ = value; } }
      public Builder SetSerial(string value) { result.serial_ = value; return this; }
      public string IType { get { return result.iType_; } set { result.iType_ = value; } }
      public Builder SetIType(string value) { result.iType_ = value; return this; }
      public string Ver { get { return result.ver_; } set { result.ver_ = value; } }
      public Builder SetVer(string value) { result.ver_ = value; return this; }
      public string DeviceImg { get { return result.deviceImg_; } set { result.deviceImg_ = value; } }
      public Builder SetDeviceImg(string value) { result.deviceImg_ = value; return this; }
      public string Description { get { return result.description_; } set { result.description_ = value; } }
      public Builder SetDescription(string value) { result.description_ = value; return this; }
      public string IsUdpDevice { get { return result.isUdpDevice_; } set { result.isUdpDevice_ = value; } }
      public Builder SetIsUdpDevice(string value) { result.isUdpDevice_ = value; return this; }
      public string StationType { get { return result.stationType_; } set { result.stationType_ = value; } }
      public Builder SetStationType(string value) { result.stationType_ = value; return this; }
      public string IFunc { get { return result.iFunc_; } set { result.iFunc_ = value; } }
      public Builder SetIFunc(string value) { result.iFunc_ = value; return this; }
      public string IDelay { get { return result.iDelay_; } set { result.iDelay_ = value; } }
      public Builder SetIDelay(string value) { result.iDelay_ = value; return this; }
      public bool IsRemoteCard { get { return result.isRemoteCard_; } set { result.isRemoteCard_ = value; } }
      public Builder SetIsRemoteCard(bool value) { result.isRemoteCard_ = value; return this; }
      public int M1Card { get { return result.m1Card_; } set { result.m1Card_ = value; } }
      public Builder SetM1Card(int value) { result.m1Card_ = value; return this; }
      public int RemoteCard { get { return result.remoteCard_; } set { result.remoteCard_ = value; } }
      public Builder SetRemoteCard(int value) { result.remoteCard_ = value; return this; }
      public string KeyParam { get { return result.keyParam_; } set { result.keyParam_ = value; } }
      public Builder SetKeyParam(string value) { result.keyParam_ = value; return this; }
      public int Sector { get { return result.sector_; } set { result.sector_ = value; } }
      public Builder SetSector(int value) { result.sector_ = value; return this; }
      public int AntiFollow { get { return result.antiFollow_; } set { result.antiFollow_ = value; } }
      public Builder SetAntiFollow(int value) { result.antiFollow_ = value; return this; }
      public int CarCount { get { return result.carCount_; } set { result.carCount_ = value; } }
      public Builder SetCarCount(int value) { result.carCount_ = value; return this; }
      public bool OnLine { get { return result.onLine_; } set { result.onLine_ = value; } }
      public Builder SetOnLine(bool value) { result.onLine_ = value; return this; }
      public bool CheckRepeat { get { return result.checkRepeat_; } set { result.checkRepeat_ = value; } }
      public Builder SetCheckRepeat(bool value) { result.checkRepeat_ = value; return this; }
      public int ChargeType { get { return result.chargeType_; } set { result.chargeType_ = value; } }
      public Builder SetChargeType(int value) { result.chargeType_ = value; return this; }
      public int FreeMinutes { get { return result.freeMinutes_; } set { result.freeMinutes_ = value; } }
      public Builder SetFreeMinutes(int value) { result.freeMinutes_ = value; return this; }
      public string SegTime1 { get { return result.segTime1_; } set { result.segTime1_ = value; } }
      public Builder SetSegTime1(string value) { result.segTime1_ = value; return this; }
      public int Unit1 { get { return result.unit1_; } set { result.unit1_ = value; } }
      public Builder SetUnit1(int value) { result.unit1_ = value; return this; }
      public int UnitPrice1 { get { return result.unitPrice1_; } set { result.unitPrice1_ = value; } }
      public Builder SetUnitPrice1(int value) { result.unitPrice1_ = value; return this; }
      public int MaxPrice1 { get { return result.maxPrice1_; } set { result.maxPrice1_ = value; } }
      public Builder SetMaxPrice1(int value) { result.maxPrice1_ = value; return this; }
      public string SegTime2 { get { return result.segTime2_; } set { result.segTime2_ = value; } }
      public Builder SetSegTime2(string value) { result.segTime2_ = value; return this; }
      public int Unit2 { get { return result.unit2_; } set { result.unit2_ = value; } }
      public Builder SetUnit2(int value) { result.unit2_ = value; return this; }
      public int UnitPrice2 { get { return result.unitPrice2_; } set { result.unitPrice2_ = value; } }
      public Builder SetUnitPrice2(int value) { result.unitPrice2_ = value; return this; }
      public int MaxPrice2 { get { return result.maxPrice2_; } set { result.maxPrice2_ = value; } }
      public Builder SetMaxPrice2(int value) { result.maxPrice2_ = value; return this; }
      public string SegTime3 { get { return result.segTime3_; } set { result.segTime3_ = value; } }
      public Builder SetSegTime3(string value) { result.segTime3_ = value; return this; }
      public int Unit3 { get { return result.unit3_; } set { result.unit3_ = value; } }
      public Builder SetUnit3(int value) { result.unit3_ = value; return this; }
      public int UnitPrice3 { get { return result.unitPrice3_; } set { result.unitPrice3_ = value; } }
      public Builder SetUnitPrice3(int value) { result.unitPrice3_ = value; return this; }
      public int MaxPrice3 { get { return result.maxPrice3_; } set { result.maxPrice3_ = value; } }
      public Builder SetMaxPrice3(int value) { result.maxPrice3_ = value; return this; }
      public string SegTime4 { get { return result.segTime4_; } set { result.segTime4_ = value; } }
      public Builder SetSegTime4(string value) { result.segTime4_ = value; return this; }
      public int Unit4 { get { return result.unit4_; } set { result.unit4_ = value; } }
      public Builder SetUnit4(int value) { result.unit4_ = value; return this; }
      public int UnitPrice4 { get { return result.unitPrice4_; } set { result.unitPrice4_ = value; } }
      public Builder SetUnitPrice4(int value) { result.unitPrice4_ = value; return this; }
      public int MaxPrice4 { get { return result.maxPrice4_; } set { result.maxPrice4_ = value; } }
      public Builder SetMaxPrice4(int value) { result.maxPrice4_ = value; return this; }
      public string SegTime5 { get { return result.segTime5_; } set { result.segTime5_ = value; } }
      public Builder SetSegTime5(string value) { result.segTime5_ = value; return this; }
      public int Unit5 { get { return result.unit5_; } set { result.unit5_ = value; } }
      public Builder SetUnit5(int value) { result.unit5_ = value; return this; }
      public int UnitPrice5 { get { return result.unitPrice5_; } set { result.unitPrice5_ = value; } }
      public Builder SetUnitPrice5(int value) { result.unitPrice5_ = value; return this; }
      public int MaxPrice5 { get { return result.maxPrice5_; } set { result.maxPrice5_ = value; } }
      public Builder SetMaxPrice5(int value) { result.maxPrice5_ = value; return this; }
      public int MaxDayPrice { get { return result.maxDayPrice_; } set { result.maxDayPrice_ = value; } }
      public Builder SetMaxDayPrice(int value) { result.maxDayPrice_ = value; return this; }
      public int FullCharge { get { return result.fullCharge_; } set { result.fullCharge_ = value; } }
      public Builder SetFullCharge(int value) { result.fullCharge_ = value; return this; }
      public int RuleId { get { return result.ruleId_; } set { result.ruleId_ = value; } }
      public Builder SetRuleId(int value) { result.ruleId_ = value; return this; }
      public string Warn { get { return result.warn_; } set { result.warn_ = value; } }
      public Builder SetWarn(string value) { result.warn_ = value; return this; }
      public bool IsDogValidity { get { return result.isDogValidity_; } set { result.isDogValidity_ = value; } }
      public Builder SetIsDogValidity(bool value) { result.isDogValidity_ = value; return this; }
      public int DogPreDays { get { return result.dogPreDays_; } set { result.dogPreDays_ = value; } }
      public Builder SetDogPreDays(int value) { result.dogPreDays_ = value; return this; }
      public int DogPreCount { get { return result.dogPreCount_; } set { result.dogPreCount_ = value; } }
      public Builder SetDogPreCount(int value) { result.dogPreCount_ = value; return this; }
      public int DogType { get { return result.dogType_; } set { result.dogType_ = value; } }
      public Builder SetDogType(int value) { result.dogType_ = value; return this; }
      public int RecordCount { get { return result.recordCount_; } set { result.recordCount_ = value; } }
      public Builder SetRecordCount(int value) { result.recordCount_ = value; return this; }
      public string Mode { get { return result.mode_; } set { result.mode_ = value; } }
      public Builder SetMode(string value) { result.mode_ = value; return this; }
      public int FreeMinuteCharge { get { return result.freeMinuteCharge_; } set { result.freeMinuteCharge_ = value; } }
      public Builder SetFreeMinuteCharge(int value) { result.freeMinuteCharge_ = value; return this; }
      public int WaitTime { get { return result.waitTime_; } set { result.waitTime_ = value; } }
      public Builder SetWaitTime(int value) { result.waitTime_ = value; return this; }
      public string CarCode { get { return result.carCode_; } set { result.carCode_ = value; } }
      public Builder SetCarCode(string value) { result.carCode_ = value; return this; }
      public string DevPort { get { return result.devPort_; } set { result.devPort_ = value; } }
      public Builder SetDevPort(string value) { result.devPort_ = value; return this; }
      public string HostPort { get { return result.hostPort_; } set { result.hostPort_ = value; } }
      public Builder SetHostPort(string value) { result.hostPort_ = value; return this; }
      public string ServiceTime { get { return result.serviceTime_; } set { result.serviceTime_ = value; } }
      public Builder SetServiceTime(string value) { result.serviceTime_ = value; return this; }
      public int ControlCount { get { return result.controlCount_; } set { result.controlCount_ = value; } }
      public Builder SetControlCount(int value) { result.controlCount_ = value; return this; }
      public int ManualCount { get { return result.manualCount_; } set { result.manualCount_ = value; } }
      public Builder SetManualCount(int value) { result.manualCount_ = value; return this; }
      public string ParkingID { get { return result.parkingID_; } set { result.parkingID_ = value; } }
      public Builder SetParkingID(string value) { result.parkingID_ = value; return this; }
      public string CorpID { get { return result.corpID_; } set { result.corpID_ = value; } }
      public Builder SetCorpID(string value) { result.corpID_ = value; return this; }
      public string InCode { get { return result.inCode_; } set { result.inCode_ = value; } }
      public Builder SetInCode(string value) { result.inCode_ = value; return this; }
      public string InStationCode { get { return result.inStationCode_; } set { result.inStationCode_ = value; } }
      public Builder SetInStationCode(string value) { result.inStationCode_ = value; return this; }
      public int InChannel { get { return result.inChannel_; } set { result.inChannel_ = value; } }
      public Builder SetInChannel(int value) { result.inChannel_ = value; return this; }
      public int InChannelCode { get { return result.inChannelCode_; } set { result.inChannelCode_ = value; } }
      public Builder SetInChannelCode(int value) { result.inChannelCode_ = value; return this; }
      public string EndFlag { get { return result.endFlag_; } set { result.endFlag_ = value; } }
      public Builder SetEndFlag(string value) { result.endFlag_ = value; return this; }

      /// <summary>Each call returns a new message; the builder can go on being used.</summary>
      public MyResponse Build() {
        return (MyResponse)result.MemberwiseClone();
      }
    }
  }
}
