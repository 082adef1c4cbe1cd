/*
 * Turns card-reader reply frames, given as arrays of two-digit hex strings, into structs for
 * reader information, card reads, card operations, travel records, transaction record lists, card
 * locks and re-authorisation data. Each To* method starts at an index (13 by default) and reads
 * fixed-width fields in order through GetDatacontent, which moves a shared ref cursor forward, so
 * the order of the assignments is the frame layout and reordering one shifts every later field.
 * Multi-element fields are normally joined as unbroken hex. Balances are reversed byte by byte and
 * divided by 100 instead, and ToCardOperation also turns each field's bytes into characters.
 * GetAnswerValue and GetCardType map two-character codes to Chinese descriptions.
 */
using System;
using System.Collections.Generic;

namespace DormeVo.Commons
{
    /// <summary>
    /// 上海公交卡作业类
    /// </summary>
    public class ShangHaiCard
    {
        /// <summary>
        /// 充值类型
        /// </summary>
        public static int ChargeType = 10;
        #region 公共结构
        /// <summary>
        /// 基本信息
        /// </summary>
        public struct _init
        {
            /// <summary>
            /// 命令字 01
            /// </summary>
            public string CommandCode;
            /// <summary>
            /// 应答码 00
            /// </summary>
            public string AnswerCode;
            /// <summary>
            /// 厂商代码
            /// 业主：0x20
            /// 朗捷科：0x4C
            /// 上德华通：0x56
            /// 东软：0x45
            /// 宇中：0x5A
            /// 工控机（沈阳）：0x47
            /// </summary>
            public string FactoryCode;
            /// <summary>
            /// 读写器型号
            /// 内置式读卡器：0x30
            /// 点阵式读卡器（通用专用）：0x31
            /// 单色液晶读卡器 ：0x32
            /// 汇算机（交通专用）  ：0x33
            /// 彩色液晶读卡器：0x36
            /// </summary>
            public string ReaderType;
            /// <summary>
            /// 读写器版本信息
            /// </summary>
            public string ReaderVersion;
            /// <summary>
            /// 交通卡底层系统与SAM卡版本信息
            /// 版本格式为：(产品代码)(SAM卡产品代码)(产品版本)(产品子版本)。
            /// 产品代码：SH01
            /// SAM卡产品代码：SAMA
            /// 平板读写器产品代码：00
            /// 平板读写器产品子版本号：01及以后（01、02、03……ZZ）
            /// </summary>
            public string TrafficcardSAM;
            /// <summary>
            /// 参数版本
            /// </summary>
            public string ParametricVersion;
        }
        /// <summary>
        /// 读卡信息
        /// </summary>
        public struct ReadCard
        {
            /// <summary>
            /// 命令字
            /// </summary>
            public string CommandCode;
            /// <summary>
            /// 应答码
            /// </summary>
            public string AnswerCode;
            /// <summary>
            /// 卡内文件夹系统类型 01
            /// </summary>
            public string CardType;
            /// <summary>
            /// 交通卡
            /// </summary>
            public Trafficcard Trafficcard;
            /// <summary>
            /// ETC
            /// </summary>
            public ETCcard ETCcard;
            /// <summary>
            /// 金融
            /// </summary>
            public PBOCcard PBOCcard;
            /// <summary>
            /// 停车场
            /// </summary>
            public Parkingcard Parkingcard;
        }
        #endregion
        #region 卡结构
        /// <summary>
        /// 交通卡结构
        /// </summary>
        public struct Trafficcard
        {
            /// <summary>
            /// 卡号
            /// </summary>
            public string CardNo;
            /// <summary>
            /// 卡交易类型
            /// </summary>
            public string TrafficType;
            /// <summary>
            /// 卡有效期
            /// </summary>
            public string ValidityPeriod;
            /// <summary>
            ///  卡内余额	
            /// </summary>
            public string CardBalance;
            /// <summary>
            /// 卡锁定标志
            /// 见十七、卡状态定义
            /// </summary>
            public string Status;
            /// <summary>
            /// 卡出行状态
            /// 00:进站 01：出站  
            /// </summary>
            public string OutOfState;
            /// <summary>
            /// 进站记录
            /// </summary>
            public string InRecord;
            /// <summary>
            /// 出站记录
            /// </summary>
            public string OutRecord;
            /// <summary>
            /// 预留
            /// </summary>
            public string RFU;
        }
        /// <summary>
        /// ETC卡结构
        /// </summary>
        public struct ETCcard
        {
            /// <summary>
            /// 卡号
            /// </summary>
            public string CardNo;
            /// <summary>
            /// 交易类型	  
            /// 07 允许消费		     
            /// 00~06禁止消费  
            /// </summary>
            public string TrafficType;
            /// <summary>
            /// 卡有效期	  
            /// </summary>
            public string ValidityPeriod;
            /// <summary>
            /// 卡内余额
            /// </summary>
            public string CardBalance;
            /// <summary>
            /// 透支额度	  
            /// </summary>
            public string OverdraftLimit;
            /// <summary>
            /// 卡出行状态	  
            /// </summary>
            public string OutOfState;
            /// <summary>
            /// 进站记录	  
            /// </summary>
            public string InRecord;
            /// <summary>
            /// 出站记录	  
            /// </summary>
            public string OutRecord;
            /// <summary>
            /// 预留
            /// </summary>
            public string RFU;
        }
        /// <summary>
        /// 金融卡结构
        /// </summary>
        public struct PBOCcard
        {
            /// <summary>
            /// 卡号  
            /// </summary>
            public string CardNo;
            /// <summary>
            /// 卡有效期  
            /// </summary>
            public string ValidityPeriod;
            /// <summary>
            /// 卡内余额	  
            /// </summary>
            public string CardBalance;
            /// <summary>
            /// 预留
            /// </summary>
            public string RFU;
        }
        /// <summary>
        /// 停车场卡结构
        /// </summary>
        public struct Parkingcard
        {
            /// <summary>
            /// 卡号
            /// </summary>
            public string CardNo;
            /// <summary>
            ///交易类型
            /// 00：消费禁止	     	
            /// 01：建卡	     	
            /// 02：修改参数	     	
            /// 03：读记录，并清记录(保留)	     	
            /// 04：锁卡	     	
            /// 05：解卡	
            /// 06：重新启用补助卡
            /// 07：允许消费
            /// 80：读卡
            /// </summary>
            public string TrafficType;
            /// <summary>
            /// 卡有效期	     	
            /// </summary>
            public string ValidityPeriod;
            /// <summary>
            /// 卡标识	     	
            /// </summary>
            public string CardIdentification;
            /// <summary>
            /// 卡网络号	     	
            /// </summary>
            public string CardNetworkNumber;
            /// <summary>
            /// 卡片编号	     	
            /// </summary>
            public string CardNumber;
            /// <summary>
            /// 用户类型	     	
            /// </summary>
            public string UserType;
            /// <summary>
            /// 卡片颜色	     	
            /// </summary>
            public string CardColor;
            /// <summary>
            /// 卡型号
            /// 0：这是个白卡， 可以发行	     	
            /// 1：这是个典型卡， (有地区代码和网络号) 暂有以下几种卡:	     	
            /// 2：这是个测试卡， 可以发行	     	
            /// 其他：另行通知	     	
            /// </summary>
            public string CardModels;
            /// <summary>
            /// 余额	     	
            /// </summary>
            public string CardBalance;
            /// <summary>
            /// 卡透支额	     	
            /// </summary>
            public string OverdraftLimit;
            /// <summary>
            ///  卡出行状态	     	
            /// </summary>
            public string OutOfState;
            /// <summary>
            /// 进站记录	     	
            /// </summary>
            public string InRecord;
            /// <summary>
            /// 出站记录	     	
            /// </summary>
            public string OutRecord;
        }
        /// <summary>
        /// 卡操作信息
        /// </summary>
        public struct CardOperation
        {
            /// <summary>
            /// 命令字
            /// </summary>
            public string CommandCode;
            /// <summary>
            /// 应答码
            /// </summary>
            public string AnswerCode;
            /// <summary>
            /// 01互联互通卡读交易
            /// </summary>
            public TransactionInformation CardInfo;
            /// <summary>
            /// 银联CPU卡信息
            /// </summary>
            public CUPCardInfo CupCardInfo;

        }
        /// <summary>
        /// 交易信息
        /// </summary>
        public struct TransactionInformation
        {
            /// <summary>
            /// 城市交易编码
            /// </summary>
            public string CorpId;
            /// <summary>
            /// 本地流水号
            /// </summary>
            public string LocalTxnSeq;
            /// <summary>
            /// 互联互通联机标志
            /// </summary>
            public string TxnAttr;
            /// <summary>
            /// 设备编码
            /// </summary>
            public string StationId;
            /// <summary>
            /// 操作员编码
            /// </summary>
            public string PosOprId;
            /// <summary>
            /// 公司编码
            /// </summary>
            public string PosCarrId;
            /// <summary>
            /// 交易类型
            /// </summary>
            public string TxnType;
            /// <summary>
            /// 交易序列号
            /// </summary>
            public string PosSeq;
            /// <summary>
            /// 城市编码
            /// </summary>
            public string CityCode;//GB10037
            /// <summary>
            /// 卡号
            /// </summary>
            public string CardFaceNum;
            /// <summary>
            /// 卡类型
            /// </summary>
            public string CardKind;
            /// <summary>
            /// 交易前卡内余额
            /// </summary>
            public string BalBef;
            /// <summary>
            /// 交易金额
            /// </summary>
            public string TxnAmt;
            /// <summary>
            /// 交易日期
            /// </summary>
            public string TxnDate;
            /// <summary>
            /// 交易时间
            /// </summary>
            public string TxnTime;
            /// <summary>
            /// 交易计数器
            /// </summary>
            public string TxnCounter;
            /// <summary>
            /// 终端机编码终端机编码
            /// </summary>
            public string PosId;
            /// <summary>
            /// 交易验证码
            /// </summary>
            public string TAC;
            /// <summary>
            /// 卡版本
            /// </summary>
            public string CardVerNo;
        }
        /// <summary>
        /// Filled by ToCardOperation straight after the TransactionInformation fields; its nine
        /// fields take 4, 4, 1, 20, 2, 1, 12, 8 and 1 elements, 53 in all, each turned from byte
        /// values into characters, stripped of NUL characters and left-padded with '0' to its
        /// element count.
        /// </summary>
        public struct CUPCardInfo
        {
            /// <summary>
            /// 明细记录条数
            /// </summary>
            public string DtlRecNum;
            /// <summary>
            /// 明细记录类型
            /// </summary>
            public string DtlRecType;
            /// <summary>
            /// 卡片类型
            /// </summary>
            public string CardType;
            /// <summary>
            /// CPU卡ID
            /// </summary>
            public string CPUCardId;
            /// <summary>
            /// 交易类型
            /// </summary>
            public string TxnType;
            /// <summary>
            /// 联机标志
            /// </summary>
            public string TacFlag;
            /// <summary>
            /// 终端机编号
            /// </summary>
            public string TermId;
            /// <summary>
            /// 终端流水号
            /// </summary>
            public string TermSeqId;
            /// <summary>
            /// 返回标志
            /// </summary>
            public string RtnSign;
        }


        /// <summary>
        /// 交易记录（8条）
        /// </summary>
        public struct TransactionRecords
        {
            /// <summary>
            /// 命令字
            /// </summary>
            public string CommandCode;
            /// <summary>
            /// 应答码
            /// </summary>
            public string AnswerCode;
            /// <summary>
            /// 记录
            /// </summary>
            public List<string> records;
        }
        /// <summary>
        /// 交易记录(交通卡/停车场卡)
        /// </summary>
        public struct TrafficInformation
        {
            /// <summary>
            /// 命令字
            /// </summary>
            public string CommandCode;
            /// <summary>
            /// 应答码
            /// </summary>
            public string AnswerCode;
            /// <summary>
            /// 进站记录
            /// </summary>
            public string InRecord;
            /// <summary>
            /// 出站记录
            /// </summary>
            public string OutRecord;

        }
        /// <summary>
        /// 卡锁死
        /// </summary>
        public struct CardLock
        {
            /// <summary>
            /// 命令字
            /// </summary>
            public string CommandCode;
            /// <summary>
            /// 操作日期时间
            /// </summary>
            public string OperationTime;
            /// <summary>
            /// 交易流水
            /// </summary>
            public string TransactionSerial;
            /// <summary>
            /// 黑名单等级
            /// </summary>
            public string BlackLevel;
            /// <summary>
            /// 预留 4
            /// </summary>
            public string RFU;
        }
        /// <summary>
        /// 重授权码
        /// </summary>
        public struct ReAuthenticationCode
        {
            /// <summary>
            /// 命令字
            /// </summary>
            public string CommandCode;
            /// <summary>
            /// 应答码
            /// </summary>
            public string AnswerCode;
            /// <summary>
            /// 卡信息
            /// </summary>
            public string CardInfo;
        }
        #endregion
        /// <summary>
        /// 转换
        /// </summary>
        public class ToObject
        {
            /// <summary>
            /// 响应码描述
            /// </summary>
            /// <param name="code"></param>
            /// <returns></returns>
            public static string GetAnswerValue(string code)
            {
                // Starts empty, but every branch of the switch below assigns it, so the method
                // never returns an empty string.
                string Desc = string.Empty;
                // Matching is exact and case-sensitive, so "1b" or " 1B" falls to the default
                // text; a null code also reaches the default, because a switch on a null string
                // matches no case label.
                switch (code)
                {
                    case "00":
                        Desc = "命令成功完成"; break;
                    case "01":
                        Desc = "校验和错误"; break;
                    case "02":
                        Desc = "无效命令"; break;
                    case "03":
                        Desc = "输入参数错"; break;
                    case "10":
                        Desc = "认证失败"; break;
                    case "11":
                        Desc = "读卡故障"; break;
                    case "12":
                        Desc = "写卡故障"; break;
                    case "13":
                        Desc = "操作过程中卡移动"; break;
                    case "14":
                        Desc = "无效卡"; break;
                    case "16":
                        Desc = "无交易记录"; break;
                    case "17":
                        Desc = "交易中断，必须重新读卡"; break;
                    case "1B":
                        Desc = "PSAM卡故障"; break;
                    case "70":
                        Desc = "读写器故障"; break;
                    // "7F" and an unlisted code give different texts, the default one ending in
                    // dots, so the two cases stay distinguishable in the returned description.
                    case "7F":
                        Desc = "未知错误"; break;
                    default:
                        Desc = "未知错误..."; break;
                }
                // The description is returned for any input and never throws, so it can be called
                // directly with an AnswerCode field, even one left empty by a short frame.
                return Desc;
            }
            /// <summary>
            /// 卡类型描述
            /// </summary>
            /// <param name="code"></param>
            /// <returns></returns>
            public static string GetCardType(string code)
            {
                // Starts empty, but each path through the switch assigns a description before it
                // is returned.
                string Desc = string.Empty;
                // The four codes are the same card-type values ToReadCard branches on; any other
                // value, including null or an empty string from a short frame, yields the
                // unknown-card text.
                switch (code)
                {
                    case "01":
                        Desc = "交通卡"; break;
                    case "02":
                        Desc = "ETC卡"; break;
                    case "03":
                        Desc = "PBOC卡"; break;
                    case "04":
                        Desc = "停车场专用卡"; break;
                    default:
                        Desc = "未知卡"; break;
                }
                return Desc;
            }
            /// <summary>
            /// 获取具体作业结果
            /// </summary>
            /// <param name="content">串</param>
            /// <param name="start">开始下标</param>
            /// <param name="len">长度</param>
            /// <param name="splitString">分割字符串</param>
            /// <returns></returns>
            static string GetDatacontent(string[] content, ref int start, int len, string splitString = "")
            {
                // Each selected element is appended followed by splitString; with the default
                // empty separator the hex bytes run together, so "12","AB" becomes "12AB".
                string dataContent = string.Empty;
                // Clamps the end at the array length, so a request running past the data returns
                // only the elements that exist, or an empty string, instead of throwing; e.g.
                // length 20, start 18, len 4 gives end 20 and two elements, and a negative len
                // gives an end below start and reads nothing.
                int end = (content.Length > start + len ? start + len : content.Length);
                for (int i = start; i < end; i++)
                {
                    // With a " " separator this leaves one trailing space, which the final Trim
                    // removes, so "10 27 00 00" comes back with no space at either end.
                    dataContent += content[i] + splitString;
                }
                // Moves the caller's cursor to the end of what was read, which is how consecutive
                // calls in the To* methods step through the frame; once the array is used up,
                // later fields come back empty.
                start = end;
                return dataContent.Trim();
            }
            /// <summary>
            /// 余额格式化
            /// </summary>
            /// <param name="Balance"></param>
            /// <param name="splitchar"></param>
            /// <returns></returns>
            static string getBalance(string Balance, char splitchar)
            {
                // Expects the space-joined text from GetDatacontent; each piece is one byte in
                // hex, stored least significant first.
                var hexBytes = Balance.Split(splitchar);
                Balance = string.Empty;
                // Joining the pieces in reverse builds a big-endian hex number; e.g. "10 27 00 00"
                // becomes "00002710", which is 10000, and divided by 100 gives "100".
                for (int i = hexBytes.Length - 1; i >= 0; i--)
                {
                    Balance += hexBytes[i];
                }
                // An empty string, as from a frame that ends before the balance, makes int.Parse
                // throw FormatException. Hex parsing fills the 32 bits directly, so a top byte of
                // 80 or more gives a negative value; e.g. "FFFFFFFF" is -1 and yields "-0.01". The
                // double result is printed with the current culture and no fixed decimals, so
                // 10050 becomes "100.5".
                return (int.Parse(Balance, System.Globalization.NumberStyles.HexNumber) / 100.00).ToString();
            }
            /// <summary>
            /// 返回报文转换为对象
            /// </summary>
            /// <param name="arraList"></param>
            /// <param name="start"></param>
            /// <returns></returns>
            public static _init To_init(string[] arraList, int start = 13)
            {
                // Reads 18 consecutive elements: four single-element codes, then 4, 6 and 4
                // elements for the version fields. Initializer assignments run in written order,
                // so the cursor walks the frame left to right; with the default start the command
                // code is element 13 and the parameter version ends at element 30.
                return new _init
                {
                    CommandCode = GetDatacontent(arraList, ref start, 1),
                    AnswerCode = GetDatacontent(arraList, ref start, 1),
                    FactoryCode = GetDatacontent(arraList, ref start, 1),
                    ReaderType = GetDatacontent(arraList, ref start, 1),
                    ReaderVersion = GetDatacontent(arraList, ref start, 4),
                    TrafficcardSAM = GetDatacontent(arraList, ref start, 6),
                    ParametricVersion = GetDatacontent(arraList, ref start, 4)
                };
            }
            /// <summary>
            /// 返回报文转换为对象
            /// </summary>
            /// <param name="arraList"></param>
            /// <param name="start"></param>
            /// <returns></returns>
            public static ReadCard ToReadCard(string[] arraList, int start = 13)
            {
                // All nested card structs start with null strings; only the one chosen by CardType
                // gets filled, so callers must check CardType before reading a sub-struct.
                ReadCard readCard = new ReadCard();
                readCard.CommandCode = GetDatacontent(arraList, ref start, 1);
                readCard.AnswerCode = GetDatacontent(arraList, ref start, 1);
                // With the default start the command, answer and card type are elements 13, 14 and
                // 15, and card data begins at element 16.
                readCard.CardType = GetDatacontent(arraList, ref start, 1);
                // An unknown card type, including an empty string from a too-short frame, matches
                // no case, so the result carries only the three header codes; the answer code is
                // not checked before the card data is parsed.
                switch (readCard.CardType)
                {
                    case "01":
                        // The traffic card layout takes 63 elements: 8 number, 1 type, 4 validity,
                        // 4 balance, 1 status, 1 travel state, 16 each for the in and out records
                        // and 12 reserved.
                        readCard.Trafficcard.CardNo = GetDatacontent(arraList, ref start, 8);
                        readCard.Trafficcard.TrafficType = GetDatacontent(arraList, ref start, 1);
                        readCard.Trafficcard.ValidityPeriod = GetDatacontent(arraList, ref start, 4);
                        // Only the balance is read with a space separator, because getBalance
                        // splits on spaces to reverse the byte order; the other fields stay
                        // unbroken hex.
                        readCard.Trafficcard.CardBalance = getBalance(GetDatacontent(arraList, ref start, 4, " "), ' ');
                        readCard.Trafficcard.Status = GetDatacontent(arraList, ref start, 1);
                        readCard.Trafficcard.OutOfState = GetDatacontent(arraList, ref start, 1);
                        readCard.Trafficcard.InRecord = GetDatacontent(arraList, ref start, 16);
                        readCard.Trafficcard.OutRecord = GetDatacontent(arraList, ref start, 16, "");
                        readCard.Trafficcard.RFU = GetDatacontent(arraList, ref start, 12, "");
                        break;
                    case "02":
                        // The ETC layout differs from the traffic layout by a 10-element number
                        // and a 3-element overdraft limit after the balance, 67 elements in all;
                        // the overdraft stays raw hex, unlike the balance.
                        readCard.ETCcard.CardNo = GetDatacontent(arraList, ref start, 10);
                        readCard.ETCcard.TrafficType = GetDatacontent(arraList, ref start, 1);
                        readCard.ETCcard.ValidityPeriod = GetDatacontent(arraList, ref start, 4);
                        readCard.ETCcard.CardBalance = getBalance(GetDatacontent(arraList, ref start, 4, " "), ' ');
                        readCard.ETCcard.OverdraftLimit = GetDatacontent(arraList, ref start, 3);
                        readCard.ETCcard.OutOfState = GetDatacontent(arraList, ref start, 1);
                        readCard.ETCcard.InRecord = GetDatacontent(arraList, ref start, 16);
                        readCard.ETCcard.OutRecord = GetDatacontent(arraList, ref start, 16);
                        readCard.ETCcard.RFU = GetDatacontent(arraList, ref start, 12);
                        break;
                    case "03":
                        // The PBOC layout is 8 + 4 + 4 + 48 = 64 elements, the last 48 kept as one
                        // reserved hex string.
                        readCard.PBOCcard.CardNo = GetDatacontent(arraList, ref start, 8);
                        readCard.PBOCcard.ValidityPeriod = GetDatacontent(arraList, ref start, 4);
                        readCard.PBOCcard.CardBalance = getBalance(GetDatacontent(arraList, ref start, 4, " "), ' ');
                        readCard.PBOCcard.RFU = GetDatacontent(arraList, ref start, 48);
                        break;
                    case "04":
                        // The parking layout takes 80 elements with no reserved tail: 10 number, 1
                        // type, 4 validity, 8 identifier, 2 network number, 12 card number, three
                        // 1-element codes, 4 balance, 3 overdraft, 1 travel state and two
                        // 16-element records.
                        readCard.Parkingcard.CardNo = GetDatacontent(arraList, ref start, 10);
                        readCard.Parkingcard.TrafficType = GetDatacontent(arraList, ref start, 1);
                        readCard.Parkingcard.ValidityPeriod = GetDatacontent(arraList, ref start, 4);
                        readCard.Parkingcard.CardIdentification = GetDatacontent(arraList, ref start, 8);
                        readCard.Parkingcard.CardNetworkNumber = GetDatacontent(arraList, ref start, 2);
                        readCard.Parkingcard.CardNumber = GetDatacontent(arraList, ref start, 12);
                        readCard.Parkingcard.UserType = GetDatacontent(arraList, ref start, 1);
                        readCard.Parkingcard.CardColor = GetDatacontent(arraList, ref start, 1);
                        readCard.Parkingcard.CardModels = GetDatacontent(arraList, ref start, 1);
                        readCard.Parkingcard.CardBalance = getBalance(GetDatacontent(arraList, ref start, 4, " "), ' ');
                        readCard.Parkingcard.OverdraftLimit = GetDatacontent(arraList, ref start, 3);
                        readCard.Parkingcard.OutOfState = GetDatacontent(arraList, ref start, 1);
                        readCard.Parkingcard.InRecord = GetDatacontent(arraList, ref start, 16);
                        readCard.Parkingcard.OutRecord = GetDatacontent(arraList, ref start, 16, "");
                        break;
                }
                return readCard;
            }
            /// <summary>
            /// 返回报文转换为对象
            /// </summary>
            /// <param name="arraList"></param>
            /// <param name="start"></param>
            /// <returns></returns>
            public static CardOperation ToCardOperation(string[] arraList, int start = 13)
            {
                // Unlike the other To* methods, every field here holds character codes. Each run
                // of hex elements is decoded to bytes and each byte becomes one char. NUL
                // characters are then trimmed from both ends, and the text is left-padded with '0'
                // to the field's element count.
                CardOperation cardOperation = new CardOperation();
                cardOperation.CommandCode = GetDatacontent(arraList, ref start, 1);
                cardOperation.AnswerCode = GetDatacontent(arraList, ref start, 1);
                // Skips one element after the answer code without storing it, so with the default
                // start the first field begins at element 16; removing this step would shift every
                // later field by one.
                start++;
                // Example for a 2-wide field: "31","32" join to "3132", decode to bytes 0x31 0x32
                // and become the text "12"; an all-"00" field trims to empty and pads back to
                // "00". PadLeft never truncates, and the text can't be longer than the width
                // anyway.
                cardOperation.CardInfo.CorpId = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 11))).Trim('\0').PadLeft(11, '0');
                cardOperation.CardInfo.LocalTxnSeq = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 8))).Trim('\0').PadLeft(8, '0');
                cardOperation.CardInfo.TxnAttr = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 2))).Trim('\0').PadLeft(2, '0');
                cardOperation.CardInfo.StationId = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 6))).Trim('\0').PadLeft(6, '0');
                cardOperation.CardInfo.PosOprId = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 16))).Trim('\0').PadLeft(16, '0');
                cardOperation.CardInfo.PosCarrId = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 6))).Trim('\0').PadLeft(6, '0');
                cardOperation.CardInfo.TxnType = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 2))).Trim('\0').PadLeft(2, '0');
                cardOperation.CardInfo.PosSeq = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 12))).Trim('\0').PadLeft(12, '0');
                cardOperation.CardInfo.CityCode = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 4))).Trim('\0').PadLeft(4, '0');
                cardOperation.CardInfo.CardFaceNum = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 12))).Trim('\0').PadLeft(12, '0');
                cardOperation.CardInfo.CardKind = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 2))).Trim('\0').PadLeft(2, '0');
                cardOperation.CardInfo.BalBef = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 8))).Trim('\0').PadLeft(8, '0');
                cardOperation.CardInfo.TxnAmt = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 8))).Trim('\0').PadLeft(8, '0');
                cardOperation.CardInfo.TxnDate = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 8))).Trim('\0').PadLeft(8, '0');
                cardOperation.CardInfo.TxnTime = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 6))).Trim('\0').PadLeft(6, '0');
                cardOperation.CardInfo.TxnCounter = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 6))).Trim('\0').PadLeft(6, '0');
                cardOperation.CardInfo.PosId = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 8))).Trim('\0').PadLeft(8, '0');
                cardOperation.CardInfo.TAC = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 8))).Trim('\0').PadLeft(8, '0');
                // The transaction block ends here after 135 elements; the bank-card block follows
                // at once, so with the default start its first field is element 151.
                cardOperation.CardInfo.CardVerNo = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 2))).Trim('\0').PadLeft(2, '0');
                cardOperation.CupCardInfo.DtlRecNum = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 4))).Trim('\0').PadLeft(4, '0');
                cardOperation.CupCardInfo.DtlRecType = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 4))).Trim('\0').PadLeft(4, '0');
                cardOperation.CupCardInfo.CardType = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 1))).Trim('\0').PadLeft(1, '0');
                cardOperation.CupCardInfo.CPUCardId = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 20))).Trim('\0').PadLeft(20, '0');
                cardOperation.CupCardInfo.TxnType = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 2))).Trim('\0').PadLeft(2, '0');
                cardOperation.CupCardInfo.TacFlag = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 1))).Trim('\0').PadLeft(1, '0');
                cardOperation.CupCardInfo.TermId = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 12))).Trim('\0').PadLeft(12, '0');
                cardOperation.CupCardInfo.TermSeqId = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 8))).Trim('\0').PadLeft(8, '0');
                // The last field ends 188 elements after the skipped one, at element 203 with the
                // default start; a shorter frame makes trailing fields empty text, which comes
                // back as all '0' padding.
                cardOperation.CupCardInfo.RtnSign = byteTostring(HexToByte(GetDatacontent(arraList, ref start, 1))).Trim('\0').PadLeft(1, '0');
                return cardOperation;
            }
            /// <summary>
            /// byte转string
            /// </summary>
            /// <param name="bytes"></param>
            /// <returns></returns>
            static string byteTostring(byte[] bytes)
            {
                // Maps each byte straight to the char with the same code, 0 to 255, with no text
                // encoding, so bytes above 7F become Latin-1 range characters instead of decoded
                // UTF-8; an empty array gives an empty string.
                string res = string.Empty;
                for (int i = 0; i < bytes.Length; i++)
                {
                    char chr = (char)bytes[i];
                    res += chr.ToString();
                }
                return res;
            }
            /// <summary>
            /// 字符串->Byte
            /// </summary>
            /// <param name="msg"></param>
            /// <returns></returns>
            public static Byte[] HexToByte(string msg)
            {
                // Spaces are stripped first, so "12 AB" and "12AB" give the same two bytes.
                msg = msg.Replace(" ", "");//移除空格
                // The buffer length is half the digit count; with an odd count it rounds down, and
                // the last Substring(i, 2) runs past the end and throws
                // ArgumentOutOfRangeException.
                byte[] comBuffer = new byte[msg.Length / 2];
                for (int i = 0; i < msg.Length; i += 2)
                {
                    // Each pair of digits is parsed in base 16; a non-hex character makes
                    // Convert.ToByte throw FormatException.
                    comBuffer[i / 2] = Convert.ToByte(msg.Substring(i, 2), 16);
                }
                return comBuffer;
            }

            /// <summary>
            /// 交通卡、停车场卡读写交易记录(1)
            /// </summary>
            /// <param name="arraList"></param>
            /// <param name="start"></param>
            /// <returns></returns>
            public static TrafficInformation ToTrafficInformation(string[] arraList, int start = 13)
            {
                // Reads the command and answer codes, then two 16-element records joined as hex;
                // with the default start the in record covers elements 15 to 30 and the out record
                // 31 to 46.
                return new TrafficInformation
                {
                    CommandCode = GetDatacontent(arraList, ref start, 1),
                    AnswerCode = GetDatacontent(arraList, ref start, 1),
                    InRecord = GetDatacontent(arraList, ref start, 16),
                    OutRecord = GetDatacontent(arraList, ref start, 16),
                };
            }
            /// <summary>
            /// 获取交易记录(8)
            /// </summary>
            /// <param name="arraList"></param>
            /// <param name="start"></param>
            /// <returns></returns>
            public static TransactionRecords ToTransactionRecords(string[] arraList, int start = 13)
            {
                // Unlike the other reply structs, this one holds a list, which is assigned below
                // before any record is added.
                TransactionRecords transactionRecords = new TransactionRecords();
                transactionRecords.CommandCode = GetDatacontent(arraList, ref start, 1);
                transactionRecords.AnswerCode = GetDatacontent(arraList, ref start, 1);

                // Created even when no full record fits, so callers get an empty list, never null.
                transactionRecords.records = new List<string>();
                // i and start move together, because each full read advances start by 16, and i
                // serves only the bounds test; e.g. with the default start and 55 elements,
                // records are read at 15 and 31, and the 8 elements from 47 are ignored.
                for (int i = start; i < arraList.Length; i += 16)
                {
                    // Stops when fewer than 16 bytes remain from i, so only full records are
                    // added.
                    if ((i + 16> arraList.Length)) break;
                    // Reads at start, not i; the two stay equal only because both begin at the
                    // same value and move by 16.
                    transactionRecords.records.Add(GetDatacontent(arraList, ref start, 16));

                }
                return transactionRecords;
            }
            /// <summary>
            /// 获取卡锁死
            /// </summary>
            /// <param name="arraList"></param>
            /// <param name="start"></param>
            /// <returns></returns>
            public static CardLock ToCardLock(string[] arraList, int start = 13)
            {
                // This reply has no answer code: the command code is followed by 7 elements of
                // time, 4 of serial, 1 level and 4 reserved, 17 in all, spanning elements 13 to 29
                // with the default start.
                return new CardLock
                {
                    CommandCode = GetDatacontent(arraList, ref start, 1),
                    OperationTime = GetDatacontent(arraList, ref start, 7),
                    TransactionSerial = GetDatacontent(arraList, ref start, 4),
                    BlackLevel = GetDatacontent(arraList, ref start, 1),
                    RFU = GetDatacontent(arraList, ref start, 4),
                };
            }

            /// <summary>
            /// 重新授权码
            /// </summary>
            /// <param name="arraList"></param>
            /// <param name="start"></param>
            /// <returns></returns>
            public static ReAuthenticationCode ToReAuthenticationCode(string[] arraList, int start = 13)
            {
                // The card info length is computed after the two codes have moved start, since
                // initializer expressions run in order, so it takes all but the last 3 elements;
                // e.g. 100 elements, start 15, gives 82 elements (15 to 96) joined as hex.
                // Right-padding to 240 with '0' does not truncate longer data, and with fewer than
                // three elements left nothing is read and the field is 240 zeros.
                return new ReAuthenticationCode
                {
                    CommandCode = GetDatacontent(arraList, ref start, 1),
                    AnswerCode = GetDatacontent(arraList, ref start, 1),
                    CardInfo = GetDatacontent(arraList, ref start, arraList.Length - 3 - start).PadRight(240, '0'),
                };
            }
        }
    }
}
