/*
 * Drives a serial-port card reader through a fixed chain of frames and reports each reply through
 * events. ReadCard and Charge set two flags and then send the init frame. SerialPort_DataReceived
 * dispatches replies on the byte at index 13. A successful init reply leads to the read frame when
 * NeedReadCard is set, and a successful read reply leads to the value-write frame when
 * NeedOperation is set. Each outgoing frame is a copy of a hex template built in InitParam,
 * patched by ReplaceCommandText with a record counter and per-command fields, then closed with a
 * CRC16 before it is written. One shared instance lives in a static field, and the counter,
 * templates and port settings are static as well.
 */
using System;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Util;

namespace DormeVo.Commons
{
    /// <summary>
    /// 上海交通卡处理
    /// </summary>
    public class ShangHaiCardProcess
    {
        /// <summary>
        /// 获取或操作交通卡的实例
        /// </summary>
        /// <param name="StationNo"></param>
        /// <returns></returns>
        public static ShangHaiCardProcess GetInstance(string StationNo)
        {
            // Later calls return the existing instance, so a different StationNo passed here has
            // no effect until DeleteInstance clears the field.
            if (Instance != null)
            {
                return Instance;
            }
            Instance = new ShangHaiCardProcess(StationNo);
            return Instance;
        }
        /// <summary>
        /// 删除读卡实例
        /// </summary>
        public void DeleteInstance()
        {
            // When a port exists, it is closed and disposed and all subscribers on this object are
            // dropped. Clearing the static field makes the next GetInstance read the config again
            // and build a new port.
            if (Instance != null)
            {
                if (Instance.sPort != null)
                {
                    Instance.sPort.Close();
                    Instance.sPort.Dispose();
                    this.ShangHaiCardProcessReadCardEvent = null;
                    this.ShangHaiCardProcessOperationEvent = null;
                    this.ShangHaiCardProcessInitEvent = null;
                }
                Instance = null;
            }
        }
        #region 核心数据

        /// <summary>
        /// These events are raised from SerialPort_DataReceived, which runs on the port's event
        /// thread rather than the UI thread.
        /// </summary>
        public delegate void ShangHaiCardProcessReadCard(ShangHaiCard.ReadCard ReadCardobj);
        public event ShangHaiCardProcessReadCard ShangHaiCardProcessReadCardEvent;

        public delegate void ShangHaiCardProcessOperation(ShangHaiCard.CardOperation Cardoperationobj);
        public event ShangHaiCardProcessOperation ShangHaiCardProcessOperationEvent;

        public delegate void ShangHaiCardProcessInit(ShangHaiCard._init Initobj);
        public event ShangHaiCardProcessInit ShangHaiCardProcessInitEvent;

        private delegate void Bind();

        public enum ShangHaiCardCmd
        {
            init,
            ReadCard,
            Operation
        }

        public ShangHaiCard.ReadCard ReadCardobj;
        private string ReadCardSerial = "";
        private string StationNo = "";
        /// <summary>
        /// Static record counter stamped into tokens 3 and 4 of every frame. It is shared and
        /// survives DeleteInstance.
        /// </summary>
        private static int Records = 0;
        private static int SNO = 0;
        private static ShangHaiCardProcess Instance = null;
        /// <summary>
        /// 串口
        /// </summary>
        public SerialPort sPort = null;
        /// <summary>
        /// 读卡命令
        /// </summary>
        private static string ReadCardCmd;
        /// <summary>
        /// 写卡命令
        /// </summary>
        private static string OperationCmd;
        /// <summary>
        /// 初始化命令
        /// </summary>
        private static string initCmd;
        /// <summary>
        /// 串口号
        /// </summary>
        private static string Port;
        /// <summary>
        /// 串口波特率
        /// </summary>
        private static int rate;
        /// <summary>
        /// 截取值起始位
        /// </summary>
        public int subStart = 13;

        /// <summary>
        /// Read by the reply handler to decide whether a successful init reply goes on to reading
        /// and a successful read reply goes on to writing.
        /// </summary>
        private bool NeedOperation = false;
        private bool NeedReadCard = false;

        /// <summary>
        /// 需要写入交通卡金额
        /// </summary>
        private string OperationMoney = "0";

        #endregion

        /// <summary>
        /// 初始化交通卡实例
        /// </summary>
        /// <param name="StationNo"></param>
        private ShangHaiCardProcess(string StationNo)
        {
            this.StationNo = StationNo;
            InitParam();
            //如果串口尚未创建则创建
            if (sPort == null)
            {
                // Uses the static Port and rate that InitParam just set. The port is not opened
                // here but on first use in SendCommand.
                sPort = new SerialPort();
                sPort.PortName = Port;
                sPort.BaudRate = rate;
                sPort.DataReceived += new SerialDataReceivedEventHandler(SerialPort_DataReceived);
            }
        }

        public void ReadCard()
        {
            NeedReadCard = true;
            NeedOperation = false;
            Op_Init();
        }


        /// <summary>
        /// OperationMoney must be a decimal integer string. It is parsed with Int32.Parse while the
        /// write frame is built inside the reply handler, where a parse exception is swallowed.
        /// </summary>
        public void Charge(string OperationMoney)
        {
            NeedReadCard = true;
            NeedOperation = true;
            this.OperationMoney = OperationMoney;
            Op_Init();
        }

        /// <summary>
        /// 初始化初始化交通卡读卡器
        /// </summary>
        private void Op_Init()
        {
            LogFile.WriteLogMessage("准备初始化交通卡读卡器...");
            SendCommand(ShangHaiCardCmd.init);
        }

        /// <summary>
        /// 操作读卡
        /// </summary>
        private void Op_ReadCard()
        {
            LogFile.WriteLogMessage("准备读取交通卡...");
            SendCommand(ShangHaiCardCmd.ReadCard);
        }

        /// <summary>
        /// 操作写卡
        /// </summary>
        private void Op_Operation()
        {
            LogFile.WriteLogMessage("准备写入交通卡，金额：" + OperationMoney + "分...");
            SendCommand(ShangHaiCardCmd.Operation, OperationMoney);
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        private void InitParam()
        {
            //初始指令
            try
            {
                // Pads to twelve characters and emits each character's ASCII byte in hex, e.g.
                // "123" gives 30 30 30 30 30 30 30 30 30 31 32 33.
                string OperationCode = Get_ConfigValue("OperationCode").PadLeft(12, '0');
                byte[] OperationCodeBytes = System.Text.Encoding.ASCII.GetBytes(OperationCode);
                string OperationCodeHex = "";
                for (int i = 0; i < OperationCodeBytes.Length; i++)
                {
                    OperationCodeHex += OperationCodeBytes[i].ToString("X2") + " ";
                }
                OperationCodeHex = OperationCodeHex.TrimEnd(' ');

                // GetCmd inserts digit pairs as they are, without converting them to hex. The time
                // field is overwritten again on every send.
                initCmd = string.Format("AA A5 18 00 00 00 00 00 00 00 00 00 00 86 {0} {1} {2} {3} {4} 19 EB CD",
                    GetCmd(Get_ConfigValue("ParkCode"), 1),
                    GetCmd(Get_ConfigValue("ParkUserCode"), 2),
                    GetCmd(Get_ConfigValue("EquipmentCode"), 1),
                    OperationCodeHex,
                    GetCmd(DateTime.Now.ToString("yyyyMMddHHmmss"), 7)
                );
            }
            catch
            {
                // Any failure reading or formatting the config values, such as a missing file or
                // key, falls back to this fixed frame. Its embedded time is still replaced by
                // SendCommand.
                initCmd = "AA A5 18 00 00 00 00 00 00 00 00 00 00 86 01 00 01 01 00 00 00 00 00 00 00 00 00 00 00 01 20 15 10 30 10 42 35 19 EB CD";
            }

            //读卡指令
            ReadCardCmd = "AA A5 02 00 05 00 00 00 00 00 00 00 00 87 00 81 C7 CD";

            //写入资金指令
            OperationCmd = "AA A5 11 00 06 00 00 00 00 00 00 00 00 88 20 15 10 30 11 25 23 00 00 00 01 00 00 00 00 00 F9 63 CD";

            // Port and rate fall back independently, so a missing rate key keeps a configured
            // port.
            try
            {
                Port = Get_ConfigValue("Port");
            }
            catch
            {
                Port = "COM3";
            }

            try
            {
                rate = Int32.Parse(Get_ConfigValue("rate"));
            }
            catch
            {
                rate = 57600;
            }
        }

        /// <summary>
        /// 获取配置文件内容
        /// </summary>
        /// <param name="AppKey">appSettings 键名</param>
        /// <returns>内容</returns>
        private static string Get_ConfigValue(string AppKey)
        {
            // The file is reloaded on each call. A missing key makes SelectSingleNode return null
            // and the member access throw, and the caller catches that to apply its default.
            string xmlFile = Application.ExecutablePath + ".config";
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(xmlFile);
            return xmlDoc.SelectSingleNode("//appSettings//add[@key='" + AppKey + "']").Attributes["value"].Value;
        }

        /// <summary>
        /// 获取指令字
        /// </summary>
        /// <param name="key"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        private static string GetCmd(string key, int len, string prefix = "")
        {
            string results = string.Empty;

            // Keeps the first 2*len characters, left-pads with zeros and splits into len pairs,
            // e.g. GetCmd("5", 2) gives "00 05" and GetCmd("12345", 1) gives "12".
            if (key.Length > 2 * len)
            {
                key = key.Substring(0, 2 * len);
            }

            key = prefix + key.PadLeft(2 * len - prefix.Length, '0');

            for (int i = 0; i < len; i++)
            {
                if (!string.IsNullOrEmpty(results))
                {
                    results += " ";
                }

                results += key.Substring(2 * i, 2);
            }

            return results;
        }

        /// <summary>
        /// 发送指令
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="OperationMoney"></param>
        /// <returns></returns>
        private bool SendCommand(ShangHaiCardCmd cmd, string OperationMoney = "0")
        {
            // If opening fails, the frame is dropped and false is returned. The Op_ methods
            // discard that result, so the chain stops with no event.
            if (!sPort.IsOpen)
            {
                try
                {
                    sPort.Open();
                }
                catch
                {
                    sPort.Close();
                    return false;
                }
            }

            string txt = "";

            switch (cmd)
            {
                case ShangHaiCardCmd.init:
                    txt = initCmd;
                    break;
                case ShangHaiCardCmd.ReadCard:
                    txt = ReadCardCmd;
                    break;
                case ShangHaiCardCmd.Operation:
                    txt = OperationCmd;
                    break;
            }

            // One two-character token per byte, so fields can be patched by byte index.
            String[] commandHex = txt.Split(' ');

            //设置记录自增
            if (Records > 65535)
            {
                // The reset happens before formatting, so values stay within 0 to FFFF, e.g.
                // Records 10 writes 00 0A into tokens 3 and 4.
                Records = 0;
            }
            ReplaceCommandText(ref commandHex, 3, 2, Records.ToString("X").PadLeft(4, '0'), false, false);

            //根据指令替换对应的00内容
            switch (cmd)
            {
                // Init frames get the current time at token 30 over 7 tokens, as the digit pairs
                // of yyyyMMddHHmmss.
                case ShangHaiCardCmd.init:
                    // 时间
                    ReplaceCommandText(ref commandHex, 30, 7, DateTime.Now.ToString("yyyyMMddHHmmss"), false, false);
                    break;
                // Write frames get the time at token 14, the sequence at token 21 as 8 hex digits,
                // and the amount at token 25 in reversed byte order. For example, 300 becomes 012C
                // and is written as 2C 01, leaving tokens 27 and 28 as in the template.
                case ShangHaiCardCmd.Operation:
                    // 时间
                    ReplaceCommandText(ref commandHex, 14, 7, DateTime.Now.ToString("yyyyMMddHHmmss"), false, false);
                    //查询最新的LocalTxnSeq
                    ReplaceCommandText(ref commandHex, 21, 4, new DormeVo.BLL.tc_shm1cardrecords().SearchLocalTxnSeq(StationNo).ToString("X").PadLeft(8, '0'), false, false);
                    //金额
                    ReplaceCommandText(ref commandHex, 25, 4, OperationMoney, true, true); //小端模式-翻转

                    SNO++;
                    break;
            }

            //需要补齐两个字节
            byte[] CommandByte = StringToByte.strToToHexByte(String.Join(" ", commandHex));

            // The CRC covers all bytes except the first two and the last three, which are the two
            // CRC tokens and the final byte. The frame is therefore parsed once to compute the CRC
            // and again after patching it.
            byte[] CommandCheckCRC = new byte[CommandByte.Length - 5];
            for (int i = 0; i < CommandCheckCRC.Length; i++)
            {
                CommandCheckCRC[i] = CommandByte[i + 2];
            }

            //校验位
            ReplaceCommandText(ref commandHex, commandHex.Length - 3, 2, StringToByte.GetCRC16(CommandCheckCRC, CommandCheckCRC.Length).ToString("x").PadLeft(4, '0'), false, false);

            //需要补齐两个字节
            CommandByte = StringToByte.strToToHexByte(String.Join(" ", commandHex));
            sPort.Write(CommandByte, 0, CommandByte.Length);

            // Incremented only after the bytes are written, so a failed open leaves the counter
            // unchanged.
            Records++;

            return true;
        }

        /// <summary>
        /// 替换一定数量的字符
        /// </summary>
        /// <param name="arrList"></param>
        /// <param name="start"></param>
        /// <param name="len"></param>
        /// <param name="ReplaceText"></param>
        /// <param name="isNeedHex"></param>
        /// <param name="IsReverse"></param>
        private void ReplaceCommandText(ref string[] arrList,int start,int len,string ReplaceText,bool isNeedHex,bool IsReverse)
        {
            string handleText = string.Empty;
            // With isNeedHex set, the text is read as a decimal Int32 and rewritten in uppercase
            // hex. Odd-length text gets a leading zero so it splits into whole bytes.
            if(isNeedHex)handleText=Int32.Parse(ReplaceText).ToString("X");
            else handleText=ReplaceText;

            if (handleText.Length % 2 != 0)
            {
                handleText = "0" + handleText;
            }

            // At most len tokens are written from start. Shorter text leaves the remaining tokens
            // untouched and longer text is cut off. IsReverse takes pairs from the end, putting
            // the least significant byte first.
            while (handleText.Length>0&&len>0) 
            {
                len--;
                if (IsReverse)
                {
                    int splitAt=handleText.Length>2?handleText.Length-2:0;
                    arrList[start] =handleText.Substring(splitAt);
                    handleText = handleText.Substring(0,splitAt);
                }
                else
                {
                    int splitAt=handleText.Length>2?2:handleText.Length;
                    arrList[start] = handleText.Substring(0,splitAt);
                    handleText = handleText.Substring(splitAt);
                }
                start++;
            }
        }

        /// <summary>
        /// 串口数据接收
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // The pause gives the rest of a reply time to arrive before everything buffered is
                // read in one pass.
                Thread.Sleep(100);
                int ByteNums = sPort.BytesToRead;
                byte[] ReadByte = new byte[ByteNums];
                for (int i = 0; i < ByteNums; i++)
                {
                    ReadByte[i] = Convert.ToByte(sPort.ReadByte());
                }

                String txt = StringToByte.byteToHexStr(ReadByte, ReadByte.Length, " ");

                string[] ReadByteArray = txt.Split(' ');

                // Replies shorter than 15 tokens are ignored, since index 13 holds the reply type.
                if (ReadByteArray.Length < 15)  return;

                int start = subStart;

                //判断返回的答案
                switch (ReadByteArray[13])
                {
                    //读卡
                    case "07":
                        // The result is stored in the public field before the event fires, so the
                        // last read result stays available afterwards.
                        ReadCardobj = ShangHaiCard.ToObject.ToReadCard(ReadByteArray, start);
                        if (ShangHaiCardProcessReadCardEvent != null)
                        {
                            ShangHaiCardProcessReadCardEvent(this.ReadCardobj);
                        }
                        //完成对应的读卡操作之后
                        if (ReadCardobj.AnswerCode == "00"&&NeedOperation)
                        {
                            Op_Operation();
                        }
                        break;
                    //写入资金
                    case "08":
                        ShangHaiCard.CardOperation cardOperation = ShangHaiCard.ToObject.ToCardOperation(ReadByteArray, start);

                        if (ShangHaiCardProcessOperationEvent != null)
                        {
                            ShangHaiCardProcessOperationEvent(cardOperation);
                        }
                        break;
                    //初始化
                    case "06":
                        ShangHaiCard._init InitObj = ShangHaiCard.ToObject.To_init(ReadByteArray, start);
                        //是否有初始化处理事件
                        if (ShangHaiCardProcessInitEvent != null)
                        {
                            ShangHaiCardProcessInitEvent(InitObj);
                        }
                        //完成对应的初始化操作之后
                        if (InitObj.AnswerCode == "00" && NeedReadCard)
                        {
                            // The flags are not cleared after the chain ends. Each new ReadCard or
                            // Charge call sets them again before sending init.
                            Op_ReadCard();
                        }
                        break;
                }
            }
            catch
            {
                // Any parse or port error drops the reply without raising an event.
                return;
            }
        }

    }
}
