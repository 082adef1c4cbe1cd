// Message class for MyRequest, the one message of the descriptor embedded in ProtoMyRequest.cs
// (ACS_Parking.Commons.MyRequest), written from that descriptor: one property for each field its
// accessor table names, typed and defaulted as the descriptor says, and a Builder. Nothing
// serialises it, so no serialisation code is written.
namespace DormeVo.Commons {
  /// <summary>
  /// Holds one request as a flat set of values, each kept in a private field and exposed through a
  /// get-only property, so code holding a MyRequest can read it but not change it. The nested
  /// Builder creates a single MyRequest when it is constructed. Its read/write properties store
  /// straight into that instance's private fields, which C# lets a nested type reach, so a Builder
  /// getter always returns what the message itself now holds. Every field starts from an
  /// initializer (empty string, false or 0, with EndFlag set to "&lt;EOF&gt;"), so a property
  /// nobody set reads that value rather than null. No setter checks, converts or links values, and
  /// setting a property twice keeps the last value.
  /// </summary>
  public sealed class MyRequest {
    /// <summary>
    /// String fields start as "" rather than null, but only until a Builder setter runs. The
    /// setters store whatever they are given, so assigning null makes the matching property return
    /// null, and code that reads builder-filled messages should not assume every string is
    /// non-null.
    /// </summary>
    private string strType_ = "";
    /// <summary>
    /// Like every property on MyRequest, StrType has only a getter. Values can change only through
    /// a Builder whose result is this instance, and such a Builder keeps writing into the same
    /// object for as long as it is used.
    /// </summary>
    public string StrType { get { return strType_; } }
    private string commandType_ = "";
    public string CommandType { get { return commandType_; } }
    private string deviceSysId_ = "";
    public string DeviceSysId { get { return deviceSysId_; } }
    /// <summary>
    /// IChannelID is kept as a string, while InChannel and InChannelCode further down are ints.
    /// Nothing here parses or compares them, so "01" and "1" stay different values, and a mismatch
    /// between the string and int forms goes unnoticed.
    /// </summary>
    private string iChannelID_ = "";
    public string IChannelID { get { return iChannelID_; } }
    private string stationNo_ = "";
    public string StationNo { get { return stationNo_; } }
    /// <summary>
    /// Spelled Isin here but IsIn on MyResponse, both strings; code that copies between the two
    /// types has to map this pair by hand, because a name-based match would miss it.
    /// </summary>
    private string isin_ = "";
    public string Isin { get { return isin_; } }
    private string userSerial_ = "";
    public string UserSerial { get { return userSerial_; } }
    /// <summary>
    /// CarInTime and CurrentTime are strings, not DateTime values; nothing parses, orders or
    /// compares them, so a malformed or differently formatted time is stored and returned exactly
    /// as given.
    /// </summary>
    private string carInTime_ = "";
    public string CarInTime { get { return carInTime_; } }
    private string operatorId_ = "";
    public string OperatorId { get { return operatorId_; } }
    private string currentTime_ = "";
    public string CurrentTime { get { return currentTime_; } }
    /// <summary>
    /// ILedid and INewLedid are two independent strings; setting INewLedid neither moves its value
    /// into ILedid nor clears either one, so any swap of old and new values is up to the caller.
    /// </summary>
    private string iLedid_ = "";
    public string ILedid { get { return iLedid_; } }
    private string iNewLedid_ = "";
    public string INewLedid { get { return iNewLedid_; } }
    /// <summary>
    /// ISector is a string and Sector, further down, is an int. They are separate fields, so
    /// setting Builder.ISector = "3" leaves Sector at 0 until Sector is set on its own.
    /// </summary>
    private string iSector_ = "";
    public string ISector { get { return iSector_; } }
    private string iInMode_ = "";
    public string IInMode { get { return iInMode_; } }
    private string iStayMode_ = "";
    public string IStayMode { get { return iStayMode_; } }
    private string iStayTm_ = "";
    public string IStayTm { get { return iStayTm_; } }
    private string iExitMode_ = "";
    public string IExitMode { get { return iExitMode_; } }
    private string strLedText_ = "";
    public string StrLedText { get { return strLedText_; } }
    /// <summary>
    /// The four b-prefixed flags default to false, which is also what an explicitly set false looks
    /// like; with no per-field set marker, a reader cannot tell an unset flag from one set to
    /// false. BReSetValid, BFollowValid and BCheckMode have the same names and bool type on
    /// MyResponse.
    /// </summary>
    private bool bUpdateLed_ = false;
    public bool BUpdateLed { get { return bUpdateLed_; } }
    private bool bReSetValid_ = false;
    public bool BReSetValid { get { return bReSetValid_; } }
    private bool bFollowValid_ = false;
    public bool BFollowValid { get { return bFollowValid_; } }
    private bool bCheckMode_ = false;
    public bool BCheckMode { get { return bCheckMode_; } }
    private string channelMode_ = "";
    public string ChannelMode { get { return channelMode_; } }
    private string iReaderID_ = "";
    public string IReaderID { get { return iReaderID_; } }
    private string readerType_ = "";
    public string ReaderType { get { return readerType_; } }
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
    /// <summary>
    /// SysKey is stored like every other string; nothing here masks, hashes or clears it, so it
    /// stays readable through the SysKey property for the life of the instance.
    /// </summary>
    private string sysKey_ = "";
    public string SysKey { get { return sysKey_; } }
    private string proxyDevNo_ = "";
    public string ProxyDevNo { get { return proxyDevNo_; } }
    private string devNo_ = "";
    public string DevNo { get { return devNo_; } }
    private string serial_ = "";
    public string Serial { get { return serial_; } }
    /// <summary>
    /// OutputNo, IFunc and IDelay are strings, so IDelay carries no unit or numeric type; a value
    /// like "abc" is stored as readily as "500".
    /// </summary>
    private string outputNo_ = "";
    public string OutputNo { get { return outputNo_; } }
    private string iFunc_ = "";
    public string IFunc { get { return iFunc_; } }
    private string iDelay_ = "";
    public string IDelay { get { return iDelay_; } }
    private string stationType_ = "";
    public string StationType { get { return stationType_; } }
    private string showMode_ = "";
    public string ShowMode { get { return showMode_; } }
    private string arrow_ = "";
    public string Arrow { get { return arrow_; } }
    private string showLedNumber_ = "";
    public string ShowLedNumber { get { return showLedNumber_; } }
    private string arrowFlash_ = "";
    public string ArrowFlash { get { return arrowFlash_; } }
    private string numberFlash_ = "";
    public string NumberFlash { get { return numberFlash_; } }
    private string outPort_ = "";
    public string OutPort { get { return outPort_; } }
    /// <summary>
    /// The ticket-box text is held as an order field plus two Display/Text pairs. The pairs are
    /// independent, so filling TicketBoxLedText2 without TicketBoxLedDisplay2 leaves the display
    /// field at "" and nothing reports the gap.
    /// </summary>
    private string ticketBoxLedOrder_ = "";
    public string TicketBoxLedOrder { get { return ticketBoxLedOrder_; } }
    private string ticketBoxLedDisplay1_ = "";
    public string TicketBoxLedDisplay1 { get { return ticketBoxLedDisplay1_; } }
    private string ticketBoxLedText1_ = "";
    public string TicketBoxLedText1 { get { return ticketBoxLedText1_; } }
    private string ticketBoxLedDisplay2_ = "";
    public string TicketBoxLedDisplay2 { get { return ticketBoxLedDisplay2_; } }
    private string ticketBoxLedText2_ = "";
    public string TicketBoxLedText2 { get { return ticketBoxLedText2_; } }
    private string ticketBoxMode_ = "";
    public string TicketBoxMode { get { return ticketBoxMode_; } }
    private string ticketBoxWav_ = "";
    public string TicketBoxWav { get { return ticketBoxWav_; } }
    /// <summary>
    /// ReceivableAmount is a string while every tariff price below is an int, so a caller moving an
    /// amount between them must parse or format it; the string "12.50", for example, has no direct
    /// int counterpart.
    /// </summary>
    private string receivableAmount_ = "";
    public string ReceivableAmount { get { return receivableAmount_; } }
    /// <summary>
    /// IsRemoteCard (bool) and RemoteCard (int, further down) are distinct fields that are never
    /// synchronised; setting Builder.RemoteCard = 1 leaves IsRemoteCard false. MyResponse carries
    /// the same pair with the same types.
    /// </summary>
    private bool isRemoteCard_ = false;
    public bool IsRemoteCard { get { return isRemoteCard_; } }
    private string parkingStopNumber_ = "";
    public string ParkingStopNumber { get { return parkingStopNumber_; } }
    /// <summary>
    /// Int fields default to 0 and have no set marker, so an unset ChargeType and one explicitly
    /// set to 0 read the same. They accept any int, negatives included, from -2147483648 to
    /// 2147483647.
    /// </summary>
    private int chargeType_ = 0;
    public int ChargeType { get { return chargeType_; } }
    private int freeMinutes_ = 0;
    public int FreeMinutes { get { return freeMinutes_; } }
    /// <summary>
    /// The tariff is five groups of SegTime, Unit, UnitPrice and MaxPrice, with the digit naming
    /// the group. Each field is stored on its own: setting Builder.Unit1 = 30 and
    /// Builder.UnitPrice1 = 200 only makes Unit1 read 30 and UnitPrice1 read 200, and no price is
    /// worked out or capped here.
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
    /// <summary>
    /// MaxDayPrice is not checked against MaxPrice1 to MaxPrice5 or any other field; a day maximum
    /// lower than a segment maximum is stored as given.
    /// </summary>
    private int maxDayPrice_ = 0;
    public int MaxDayPrice { get { return maxDayPrice_; } }
    private int fullCharge_ = 0;
    public int FullCharge { get { return fullCharge_; } }
    private int antiFollow_ = 0;
    public int AntiFollow { get { return antiFollow_; } }
    private int carCount_ = 0;
    public int CarCount { get { return carCount_; } }
    private bool isHaveDog_ = false;
    public bool IsHaveDog { get { return isHaveDog_; } }
    /// <summary>
    /// Online is an int here, but OnLine, cased differently, is a bool on MyResponse. CheckRepeat
    /// just below is likewise an int here and a bool there, so copying either value across needs an
    /// explicit conversion, which this code does not supply.
    /// </summary>
    private int online_ = 0;
    public int Online { get { return online_; } }
    private int checkRepeat_ = 0;
    public int CheckRepeat { get { return checkRepeat_; } }
    private string keyParam_ = "";
    public string KeyParam { get { return keyParam_; } }
    private int sector_ = 0;
    public int Sector { get { return sector_; } }
    private string cardType_ = "";
    public string CardType { get { return cardType_; } }
    private string pcSysno_ = "";
    public string PcSysno { get { return pcSysno_; } }
    private string invalid_ = "";
    public string Invalid { get { return invalid_; } }
    /// <summary>
    /// M1Card, RemoteCard and RuleId are ints while CardType and PcSysno are strings; the code
    /// keeps no link between CardType and the two card ints.
    /// </summary>
    private int m1Card_ = 0;
    public int M1Card { get { return m1Card_; } }
    private int remoteCard_ = 0;
    public int RemoteCard { get { return remoteCard_; } }
    private int ruleId_ = 0;
    public int RuleId { get { return ruleId_; } }
    private string chargeSerial_ = "";
    public string ChargeSerial { get { return chargeSerial_; } }
    private int consume_ = 0;
    public int Consume { get { return consume_; } }
    private string alarmDesc_ = "";
    public string AlarmDesc { get { return alarmDesc_; } }
    private string parkingTotalNumber_ = "";
    public string ParkingTotalNumber { get { return parkingTotalNumber_; } }
    /// <summary>
    /// IsDogValidity, DogPreDays, DogPreCount and DogType match MyResponse in name and type, so
    /// these four copy across without conversion.
    /// </summary>
    private bool isDogValidity_ = false;
    public bool IsDogValidity { get { return isDogValidity_; } }
    private int dogPreDays_ = 0;
    public int DogPreDays { get { return dogPreDays_; } }
    private int dogPreCount_ = 0;
    public int DogPreCount { get { return dogPreCount_; } }
    private string mode_ = "";
    public string Mode { get { return mode_; } }
    private string imageDirPath_ = "";
    public string ImageDirPath { get { return imageDirPath_; } }
    private string imageName_ = "";
    public string ImageName { get { return imageName_; } }
    /// <summary>
    /// ImageData is a string, so any encoding a caller applies is kept unchanged; nothing here
    /// decodes it, joins it to ImageDirPath or ImageName, or checks its length.
    /// </summary>
    private string imageData_ = "";
    public string ImageData { get { return imageData_; } }
    private int freeMinuteCharge_ = 0;
    public int FreeMinuteCharge { get { return freeMinuteCharge_; } }
    private string registerCode_ = "";
    public string RegisterCode { get { return registerCode_; } }
    private int dogType_ = 0;
    public int DogType { get { return dogType_; } }
    private int waitTime_ = 0;
    public int WaitTime { get { return waitTime_; } }
    private int triggerMode_ = 0;
    public int TriggerMode { get { return triggerMode_; } }
    private string carCode_ = "";
    public string CarCode { get { return carCode_; } }
    private string devPort_ = "";
    public string DevPort { get { return devPort_; } }
    private string hostPort_ = "";
    public string HostPort { get { return hostPort_; } }
    /// <summary>
    /// LedType is a string, while ControlCount, ManualCount, Interval and InRecordID below are ints
    /// stored with no range checks or relation to one another.
    /// </summary>
    private string ledType_ = "";
    public string LedType { get { return ledType_; } }
    private int controlCount_ = 0;
    public int ControlCount { get { return controlCount_; } }
    private int manualCount_ = 0;
    public int ManualCount { get { return manualCount_; } }
    private int interval_ = 0;
    public int Interval { get { return interval_; } }
    private int inRecordID_ = 0;
    public int InRecordID { get { return inRecordID_; } }
    /// <summary>
    /// Seg1 to Seg5 are ints kept apart from SegTime1 to SegTime5 and the per-group Unit and price
    /// fields, so setting Seg2 changes none of them. MyResponse has no Seg fields, so these values
    /// do not carry over to a reply.
    /// </summary>
    private int seg1_ = 0;
    public int Seg1 { get { return seg1_; } }
    private int seg2_ = 0;
    public int Seg2 { get { return seg2_; } }
    private int seg3_ = 0;
    public int Seg3 { get { return seg3_; } }
    private int seg4_ = 0;
    public int Seg4 { get { return seg4_; } }
    private int seg5_ = 0;
    public int Seg5 { get { return seg5_; } }
    /// <summary>
    /// ParkingID through InChannelCode have the same names and types on MyResponse, so a reply can
    /// echo them one-for-one.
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
    /// EndFlag is the only string here that starts non-empty. The Builder can overwrite it like any
    /// other field, including with "" or null, and nothing restores "&lt;EOF&gt;" afterwards.
    /// </summary>
    private string endFlag_ = "<EOF>";
    public string EndFlag { get { return endFlag_; } }

    /// <summary>
    /// Each Builder owns exactly one MyRequest; two Builders never share an instance, so values set
    /// on one are invisible to the other.
    /// </summary>
    public sealed class Builder {
      /// <summary>
      /// Created by the field initializer when the Builder is constructed and never reassigned, so
      /// every setter on this Builder writes into the same MyRequest for as long as the Builder
      /// lives.
      /// </summary>
      private MyRequest result = new MyRequest();

      /// <summary>
      /// Each Builder property reads and writes the matching private field of result directly. A
      /// set is visible at once through both the Builder getter and the MyRequest getter: StrType =
      /// "A" makes result.StrType return "A".
      /// </summary>
      public string StrType { get { return result.strType_; } set { result.strType_ = value; } }
      public string CommandType { get { return result.commandType_; } set { result.commandType_ = value; } }
      public string DeviceSysId { get { return result.deviceSysId_; } set { result.deviceSysId_ = value; } }
      public string IChannelID { get { return result.iChannelID_; } set { result.iChannelID_ = value; } }
      public string StationNo { get { return result.stationNo_; } set { result.stationNo_ = value; } }
      public string Isin { get { return result.isin_; } set { result.isin_ = value; } }
      public string UserSerial { get { return result.userSerial_; } set { result.userSerial_ = value; } }
      public string CarInTime { get { return result.carInTime_; } set { result.carInTime_ = value; } }
      public string OperatorId { get { return result.operatorId_; } set { result.operatorId_ = value; } }
      public string CurrentTime { get { return result.currentTime_; } set { result.currentTime_ = value; } }
      public string ILedid { get { return result.iLedid_; } set { result.iLedid_ = value; } }
      public string INewLedid { get { return result.iNewLedid_; } set { result.iNewLedid_ = value; } }
      public string ISector { get { return result.iSector_; } set { result.iSector_ = value; } }
      public string IInMode { get { return result.iInMode_; } set { result.iInMode_ = value; } }
      public string IStayMode { get { return result.iStayMode_; } set { result.iStayMode_ = value; } }
      public string IStayTm { get { return result.iStayTm_; } set { result.iStayTm_ = value; } }
      public string IExitMode { get { return result.iExitMode_; } set { result.iExitMode_ = value; } }
      public string StrLedText { get { return result.strLedText_; } set { result.strLedText_ = value; } }
      /// <summary>
      /// Bool setters take any bool; setting false gives the same state as leaving the default.
      /// </summary>
      public bool BUpdateLed { get { return result.bUpdateLed_; } set { result.bUpdateLed_ = value; } }
      public bool BReSetValid { get { return result.bReSetValid_; } set { result.bReSetValid_ = value; } }
      public bool BFollowValid { get { return result.bFollowValid_; } set { result.bFollowValid_ = value; } }
      public bool BCheckMode { get { return result.bCheckMode_; } set { result.bCheckMode_ = value; } }
      public string ChannelMode { get { return result.channelMode_; } set { result.channelMode_ = value; } }
      public string IReaderID { get { return result.iReaderID_; } set { result.iReaderID_ = value; } }
      public string ReaderType { get { return result.readerType_; } set { result.readerType_ = value; } }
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
      public string OutputNo { get { return result.outputNo_; } set { result.outputNo_ = value; } }
      public string IFunc { get { return result.iFunc_; } set { result.iFunc_ = value; } }
      public string IDelay { get { return result.iDelay_; } set { result.iDelay_ = value; } }
      public string StationType { get { return result.stationType_; } set { result.stationType_ = value; } }
      public string ShowMode { get { return result.showMode_; } set { result.showMode_ = value; } }
      public string Arrow { get { return result.arrow_; } set { result.arrow_ = value; } }
      public string ShowLedNumber { get { return result.showLedNumber_; } set { result.showLedNumber_ = value; } }
      public string ArrowFlash { get { return result.arrowFlash_; } set { result.arrowFlash_ = value; } }
      public string NumberFlash { get { return result.numberFlash_; } set { result.numberFlash_ = value; } }
      public string OutPort { get { return result.outPort_; } set { result.outPort_ = value; } }
      public string TicketBoxLedOrder { get { return result.ticketBoxLedOrder_; } set { result.ticketBoxLedOrder_ = value; } }
      public string TicketBoxLedDisplay1 { get { return result.ticketBoxLedDisplay1_; } set { result.ticketBoxLedDisplay1_ = value; } }
      public string TicketBoxLedText1 { get { return result.ticketBoxLedText1_; } set { result.ticketBoxLedText1_ = value; } }
      public string TicketBoxLedDisplay2 { get { return result.ticketBoxLedDisplay2_; } set { result.ticketBoxLedDisplay2_ = value; } }
      public string TicketBoxLedText2 { get { return result.ticketBoxLedText2_; } set { result.ticketBoxLedText2_ = value; } }
      public string TicketBoxMode { get { return result.ticketBoxMode_; } set { result.ticketBoxMode_ = value; } }
      public string TicketBoxWav { get { return result.ticketBoxWav_; } set { result.ticketBoxWav_ = value; } }
      public string ReceivableAmount { get { return result.receivableAmount_; } set { result.receivableAmount_ = value; } }
      public bool IsRemoteCard { get { return result.isRemoteCard_; } set { result.isRemoteCard_ = value; } }
      public string ParkingStopNumber { get { return result.parkingStopNumber_; } set { result.parkingStopNumber_ = value; } }
      /// <summary>
      /// Int setters store the value with no range check, so ChargeType = -1 or FreeMinutes = -5 is
      /// kept as is.
      /// </summary>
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
      public int AntiFollow { get { return result.antiFollow_; } set { result.antiFollow_ = value; } }
      public int CarCount { get { return result.carCount_; } set { result.carCount_ = value; } }
      public bool IsHaveDog { get { return result.isHaveDog_; } set { result.isHaveDog_ = value; } }
      public int Online { get { return result.online_; } set { result.online_ = value; } }
      public int CheckRepeat { get { return result.checkRepeat_; } set { result.checkRepeat_ = value; } }
      public string KeyParam { get { return result.keyParam_; } set { result.keyParam_ = value; } }
      public int Sector { get { return result.sector_; } set { result.sector_ = value; } }
      public string CardType { get { return result.cardType_; } set { result.cardType_ = value; } }
      public string PcSysno { get { return result.pcSysno_; } set { result.pcSysno_ = value; } }
      public string Invalid { get { return result.invalid_; } set { result.invalid_ = value; } }
      public int M1Card { get { return result.m1Card_; } set { result.m1Card_ = value; } }
      public int RemoteCard { get { return result.remoteCard_; } set { result.remoteCard_ = value; } }
      public int RuleId { get { return result.ruleId_; } set { result.ruleId_ = value; } }
      public string ChargeSerial { get { return result.chargeSerial_; } set { result.chargeSerial_ = value; } }
      public int Consume { get { return result.consume_; } set { result.consume_ = value; } }
      public string AlarmDesc { get { return result.alarmDesc_; } set { result.alarmDesc_ = value; } }
      public string ParkingTotalNumber { get { return result.parkingTotalNumber_; } set { result.parkingTotalNumber_ = value; } }
      public bool IsDogValidity { get { return result.isDogValidity_; } set { result.isDogValidity_ = value; } }
      public int DogPreDays { get { return result.dogPreDays_; } set { result.dogPreDays_ = value; } }
      public int DogPreCount { get { return result.dogPreCount_; } set { result.dogPreCount_ = value; } }
      public string Mode { get { return result.mode_; } set { result.mode_ = value; } }
      public string ImageDirPath { get { return result.imageDirPath_; } set { result.imageDirPath_ = value; } }
      public string ImageName { get { return result.imageName_; } set { result.imageName_ = value; } }
      public string ImageData { get { return result.imageData_; } set { result.imageData_ = value; } }
      public int FreeMinuteCharge { get { return result.freeMinuteCharge_; } set { result.freeMinuteCharge_ = value; } }
      public string RegisterCode { get { return result.registerCode_; } set { result.registerCode_ = value; } }
      public int DogType { get { return result.dogType_; } set { result.dogType_ = value; } }
      public int WaitTime { get { return result.waitTime_; } set { result.waitTime_ = value; } }
      public int TriggerMode { get { return result.triggerMode_; } set { result.triggerMode_ = value; } }
      public string CarCode { get { return result.carCode_; } set { result.carCode_ = value; } }
      public string DevPort { get { return result.devPort_; } set { result.devPort_ = value; } }
      public string HostPort { get { return result.hostPort_; } set { result.hostPort_ = value; } }
      public string LedType { get { return result.ledType_; } set { result.ledType_ = value; } }
      public int ControlCount { get { return result.controlCount_; } set { result.controlCount_ = value; } }
      public int ManualCount { get { return result.manualCount_; } set { result.manualCount_ = value; } }
      public int Interval { get { return result.interval_; } set { result.interval_ = value; } }
      public int InRecordID { get { return result.inRecordID_; } set { result.inRecordID_ = value; } }
      public int Seg1 { get { return result.seg1_; } set { result.seg1_ = value; } }
      public int Seg2 { get { return result.seg2_; } set { result.seg2_ = value; } }
      public int Seg3 { get { return result.seg3_; } set { result.seg3_ = value; } }
      public int Seg4 { get { return result.seg4_; } set { result.seg4_ = value; } }
      public int Seg5 { get { return result.seg5_; } set { result.seg5_ = value; } }
      public string ParkingID { get { return result.parkingID_; } set { result.parkingID_ = value; } }
      public string CorpID { get { return result.corpID_; } set { result.corpID_ = value; } }
      public string InCode { get { return result.inCode_; } set { result.inCode_ = value; } }
      public string InStationCode { get { return result.inStationCode_; } set { result.inStationCode_ = value; } }
      public int InChannel { get { return result.inChannel_; } set { result.inChannel_ = value; } }
      public int InChannelCode { get { return result.inChannelCode_; } set { result.inChannelCode_ = value; } }
      /// <summary>
      /// Setting EndFlag replaces the "&lt;EOF&gt;" default on result for good; nothing here resets
      /// it.
      /// </summary>
      public string EndFlag { get { return result.endFlag_; } set { result.endFlag_ = value; } }
    }
  }
}
