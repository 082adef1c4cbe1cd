/*
 * Reads and writes parking-card data blocks through a native card reader. Each public write first
 * authenticates a sector with a key derived from a shared key parameter, the sector number and the
 * card serial, then rewrites one or more blocks. Every block is handled as 32 text characters: 28
 * hex digits of data followed by a 4-digit lowercase CRC16 over those data bytes. So each writer
 * reads the block, splices in new fields, recomputes the CRC and writes the whole text back as
 * ASCII bytes. Block 0 holds the card type character and header fields, block 1 the in/out state,
 * and block 2 times, validity or balance depending on card type. The reader port, card type, key
 * parameter and sector live in static fields that the constructor fills and all instances share.
 */
using System;
using System.Linq;
using System.Text;
using System.Configuration;
using System.Data;
using DormeVo.Model;

namespace DormeVo.Commons
{
    /// <summary>
    /// Most methods return the native status, and the callers here treat 0 as success. -1 means a
    /// step was skipped or an exception was swallowed by an empty catch. The private writers and
    /// Read_Block assume the sector was already authenticated by a Read_Check_ByKeyB call earlier
    /// in the same flow.
    /// </summary>
    public class WriteCard
    {
        #region 初始化及基础操作

        #region 初始化
        /// <summary>
        /// Reader port passed to serial reads and block writes. It is static, so each new instance
        /// overwrites it for all others.
        /// </summary>
        public static int iReader_Com = 0;
        /// <summary>
        /// Card type code passed to ReadSerial. 3 is kept when the CardType setting is missing or
        /// is not an integer.
        /// </summary>
        public static int iCardType = 3;
        /// <summary>
        /// KeyParam and Sector are the values used by the overloads that take no key arguments.
        /// Both are reloaded from system parameters on every constructor call.
        /// </summary>
        public static string KeyParam;
        public static int Sector;
        /// <summary>
        /// Loads the key parameter and its sector first, then the reader settings. A missing or
        /// malformed setting is caught and replaced by its default, so bad configuration values do
        /// not throw from here.
        /// </summary>
        public WriteCard()
        {
            DormeVo.BLL.pb_sysParam bllSysParam = new DormeVo.BLL.pb_sysParam();
            // Sector is filled through the out parameter at the same time as the key parameter.
            KeyParam = bllSysParam.Get_KeyParam(out Sector);
            try
            {
                iReader_Com = int.Parse(ConfigurationManager.AppSettings["Reader_Com"]);
            }
            catch
            {
                iReader_Com = 0;
            }
            try
            {
                iCardType = int.Parse(ConfigurationManager.AppSettings["CardType"]);
            }
            catch
            {
                iCardType = 3;
            }
        }
        #endregion



        #endregion

        #region 写卡操作

        #region 写初始化卡数据
        /// <summary>
        /// 写初始卡数据
        /// </summary>
        /// <param name="keyParam">密钥参数</param>
        /// <param name="Sector">扇区</param>
        /// <param name="CardNo">卡号</param>
        /// <param name="Propertiy">卡片属性（非长期卡、长期卡）</param>
        /// <param name="UserTypeId">车场规则Id</param>
        /// <returns>大于0写卡成功，小于0失败</returns>
        public int Write_InitCardData(string keyParam, int Sector, string CardNo, string Propertiy, string UserTypeId)
        {
            // Stays -1 if authentication fails or Propertiy is neither "0" nor "1".
            int iRet = -1;
            // This overload builds the key from the caller's CardNo rather than from the serial
            // just read.
            if (Read_Check_ByKeyB(keyParam, Sector, CardNo) == 0)
            {
                switch (Propertiy)
                {
                    // For a "C" card, block 0 is rewritten with the rule Id and block 1 is marked
                    // out. Block 2 is then cleared only if its amount exceeds the threshold in
                    // Clear_LongUserTwoBlock, and the result of that clear does not change iRet.
                    case "0"://非长期卡
                        //写头区数据卡片类型及车场规则Id
                        iRet = Write_CardType("C", UserTypeId,DateTime.Now);
                        //写出场状态
                        if (iRet == 0)
                            iRet = Write_LeaveState();
                        //清除2区内容
                        Clear_LongUserTwoBlock();
                        break;
                    // An "L" card gets the same header and out-state writes, and block 2 is left
                    // as it is.
                    case "1"://长期卡
                        //写头区数据卡片类型及车场规则Id
                        iRet = Write_CardType("L", UserTypeId, DateTime.Now);
                        //写出场状态
                        if (iRet == 0)
                            iRet = Write_LeaveState();
                        break;
                }
            }
            return iRet;
        }

        #endregion

        #region 写临时卡数据
        /// <summary>
        /// 写临时卡数据
        /// </summary>
        /// <param name="keyParam">密钥参数</param>
        /// <param name="Sector">扇区</param>
        /// <param name="CardNo">卡号</param>
        /// <param name="RuleId">车场规则Id</param>
        /// <param name="dt_InTime">卡进场时间</param>
        /// <returns>大于0写卡成功，小于0失败</returns>
        public int Write_TempCardData(string keyParam, int Sector, string CardNo, string RuleId, DateTime dt_InTime)
        {
            // Marks the card as type "L" with the given entry time in block 0, then sets the in
            // state. The second write runs only when the first returned 0.
            int iRet = -1;
            if (Read_Check_ByKeyB(keyParam, Sector, CardNo) == 0)
            {
                //写头区数据卡片类型及车场规则Id
                iRet = Write_CardType("L", RuleId,dt_InTime);
                //写入场状态
                if (iRet == 0)
                    iRet = Write_InState();
            }
            return iRet;
        }
        /// <summary>
        /// 写临时卡数据以及获取序列号
        /// </summary>
        /// <param name="RuleId"></param>
        /// <param name="dt_InTime"></param>
        /// <param name="CardNo"></param>
        /// <returns></returns>
        public int Write_TempCardInData(string RuleId, DateTime dt_InTime, out string CardNo)
        {
            int iRet = -1;
            // Uses the static KeyParam and Sector, and hands the serial read from the card back
            // through CardNo even when the writes fail.
            if (Read_Check_ByKeyB(KeyParam, Sector, out CardNo) == 0)
            {
                //写头区数据卡片类型及车场规则Id
                iRet = Write_CardType("L", RuleId, dt_InTime);
                //写入场状态
                if (iRet == 0)
                    iRet = Write_InState();
            }
            return iRet;
        }
        #endregion

        #region 写系统卡数据
        /// <summary>
        /// 写系统卡数据
        /// </summary>
        /// <param name="EndDate">选择的日期</param>
        /// <returns>大于0写卡成功，小于0失败</returns>
        public int Write_SystemCardData(string EndDate)
        {
            int iRet = -1;
            try
            {
                string CardNo = string.Empty;
                if (Read_Check_ByKeyB(KeyParam, Sector, out CardNo) == 0)
                {
                    //写头区数据卡片类型及车场规则Id
                    iRet = Write_CardType("S", "00", DateTime.Now);
                    if (iRet == 0)
                        iRet = Write_SystemCardValidity(DateTime.Now.ToString("yyyyMMddHHmm"), DateTime.Parse(EndDate).ToString("yyMMddHHmm"));
                }
            }
            catch { }
            return iRet;
        }
        #endregion

        #region 管理员卡
        public int Write_ManegeCardData(string EndDate,pb_operator model_operator)
        {
            int iRet = -1;
            try
            {
                string CardNo = string.Empty;
                if (Read_Check_ByKeyB(KeyParam, Sector, out CardNo) == 0)
                {
                    //写头区数据卡片类型及车场规则Id
                    iRet = Write_ManageCard("M", "00", "00");
                    if (iRet == 0)
                        iRet = Write_ManegeCar(model_operator);//管理员卡类型
                    if (iRet == 0)
                        iRet = Write_SystemCardValidity(DateTime.Now.ToString("yyyyMMddHHmm"), DateTime.Parse(EndDate).ToString("yyMMddHHmm"));
                }
            }
            catch { }
            return iRet;
        }

        #endregion

        #region 写卡片第0区的数据

        /// <summary>
        /// 写卡片类型与车场规则Id
        /// </summary>
        /// <param name="CardType">卡片类型</param>
        /// <param name="RuleId">车场规则Id</param>
        /// <param name="dt_InTime">进场时间</param>
        /// <returns>大于0写入成功，小于0写入失败</returns>
        private int Write_CardType(string CardType, string RuleId, DateTime dt_InTime)
        {
            int iRet = -1;
            try
            {
                string s_data = Read_Block(0);
                if (s_data != "")
                {
                    // The type character is written as its byte in hex, so the type occupies the
                    // first two characters of the block.
                    byte[] bCardType = new byte[1] { (byte)CardType[0] };
                    string s_CardType = Util.StringToByte.byteToHexStr(bCardType, bCardType.Length);

                    string OverdueNum = s_data.Substring(2, 4); //过期代码 
                    string s_NoChargeTime = s_data.Substring(6, 4); //不计费时段
                    string s_In_Date = s_data.Substring(10, 14);  //入场时间
                    string s_IsOut = s_data.Substring(24, 2);   //过夜时间
                    string s_IsCtl = s_data.Substring(26, 2);  //离场时间  1字节16进制数表示 例20 表示20分钟
                    string CRC = s_data.Substring(28, 4);

                    // Default layout: the new type byte plus chars 2-27 of the old block. Length -
                    // 6 drops the old type byte and the 4 CRC chars, which keeps 28 data chars
                    // when the read returned 32.
                    string blockData = s_CardType + s_data.Substring(2, s_data.Length - 6);
                    if (CardType == "L" || CardType == "C")
                    {
                        // For L and C cards the entry time and rule Id replace the old ones: 2 + 4
                        // + 4 + 14 + 2 + 2 = 28 chars. For example, a RuleId of "5" is stored as
                        // "05".
                        blockData = s_CardType + OverdueNum + s_NoChargeTime + dt_InTime.ToString("yyyyMMddHHmmss") + RuleId.PadLeft(2, '0') + s_IsCtl;
                    }
                    byte[] bt = Util.StringToByte.strToToHexByte(blockData);
                    // The CRC16 is computed over the bytes the hex text decodes to. It is
                    // formatted as lowercase hex and left-padded to 4 chars, so a CRC of 0x3f
                    // becomes "003f".
                    string cardCRC = Util.StringToByte.GetCRC16(bt, bt.Length).ToString("x").PadLeft(4, '0');
                    // The card stores the hex text itself as ASCII: the reader takes the block as
                    // its 32 characters.
                    byte[] szDat = System.Text.Encoding.Default.GetBytes(blockData + cardCRC);//ASCII编码
                    // Writes block 0 of the authenticated sector. Any native or substring
                    // exception leaves iRet at -1.
                    iRet = CioNativeMethod.RC_WriteBlockEx(iReader_Com, 0, ref szDat[0]);
                }
            }
            catch
            { }
            return iRet;
        }

        /// <summary>
        /// 写员工卡
        /// </summary>
        /// <param name="CardType">卡片类型</param>
        /// <param name="Online">脱机权限</param>
        /// <param name="CheckRepeat">重复检测标志</param>
        /// <returns>大于0写入成功，小于0写入失败</returns>
        private int Write_ManageCard(string CardType, string Online, string CheckRepeat)
        {
            int iRet = -1;
            try
            {
                string s_data = Read_Block(0);
                if (s_data != "")
                {
                    byte[] bCardType = new byte[1] { (byte)CardType[0] };
                    string s_CardType = Util.StringToByte.byteToHexStr(bCardType, bCardType.Length);

                    string UseArea = s_data.Substring(0, 2); //卡片使用区 
                    string Macauthority = s_data.Substring(2, 2); //脱机权限
                    string CheckCard = s_data.Substring(4, 2);  //重复检测标志
                    string Coparkcode = s_data.Substring(6, 22);   //同组车场
                    string CRC = s_data.Substring(28, 4);  //CRC






                    // Rebuilds block 0 as the type byte, Online and CheckRepeat (2 chars each for
                    // the "00" values passed in), then the 22 old chars from position 6. That
                    // gives 28 data chars and replaces the old chars 2-5.
                    string blockData = s_CardType + Online + CheckRepeat  + Coparkcode;
                    byte[] bt = Util.StringToByte.strToToHexByte(blockData);
                    string cardCRC = Util.StringToByte.GetCRC16(bt, bt.Length).ToString("x").PadLeft(4, '0');
                    byte[] szDat = System.Text.Encoding.Default.GetBytes(blockData + cardCRC);//ASCII编码
                    iRet = CioNativeMethod.RC_WriteBlockEx(iReader_Com, 0, ref szDat[0]);
                }
            }
            catch
            { }
            return iRet;
        }

        /// <summary>
        /// Writes operator data to block 1. The sector must already be authenticated, as
        /// Write_ManegeCardData does before calling it.
        /// </summary>
        public int Write_ManegeCar(pb_operator model_operator)
        {
            int iRet = -1;
            try
            {
                string s_data = Read_Block(1);
                if (s_data != "")
                {
                    string GroupId = s_data.Substring(0, 4); //组别 
                    string Authority = s_data.Substring(4, 4); //权限
                    string Worker = s_data.Substring(8, 20);  //工号
                    string CRC = s_data.Substring(28, 4);   //cRC16校验






                    // The name bytes come from the system default code page.
                    byte[] Name = System.Text.Encoding.Default.GetBytes(model_operator.OperatorName);//ASCII编码
                    // The name's first 10 bytes are hex-encoded and padded with '0' to 20 chars,
                    // so the block keeps its 28-char layout.
                    string s_Name = Util.StringToByte.byteToHexStr(Name, Math.Min(Name.Length, 10)).PadRight(20, '0');//用“0”补全20位

                    // Layout: operator Id in hex (4 chars), role Id in hex (4 chars), then the
                    // name (20 chars). For example, OperatorID 26 and RoleID 2 give "001a0002".
                    // PadLeft never truncates, so only Ids up to 0xffff keep the 4-char width.
                    string strdata = model_operator.OperatorID.ToString("x").PadLeft(4, '0') + model_operator.RoleID.ToString("x").PadLeft(4, '0') + s_Name;
                    byte[] bt = Util.StringToByte.strToToHexByte(strdata);
                    string cardCRC = Util.StringToByte.GetCRC16(bt, bt.Length).ToString("x").PadLeft(4, '0');
                    byte[] szDat = System.Text.Encoding.Default.GetBytes(strdata + cardCRC);//ASCII编码
                    iRet = CioNativeMethod.RC_WriteBlockEx(iReader_Com, 1, ref szDat[0]);
                }
            }
            catch
            { }
            return iRet;
        } 

        /// <summary>
        /// 用spt1100停车场语音标志牌写入停用标志牌
        /// </summary>
        /// <param name="keyParam"></param>
        /// <param name="Sector"></param>
        /// <param name="message">停用标志</param>
        /// <returns></returns>
        public int Write_SignStop(string keyParam, int Sector,string message)
        { 
            int iRet = -1;
            try
            {
                 string CardNo = string.Empty;
                if (Read_Check_ByKeyB(keyParam, Sector, out CardNo) == 0)
                {
                    // The message text is written as is, with no hex encoding or CRC added. An
                    // empty message makes bCardType[0] throw, which the catch turns into -1.
                    byte[] bCardType = System.Text.Encoding.Default.GetBytes(message);
                    iRet = CioNativeMethod.RC_WriteBlockEx(iReader_Com, 2, ref bCardType[0]);
                }
            }
            catch
            { }
            return iRet;
        }
        #endregion

        #region 写卡片第1区的数据
        /// <summary>
        /// 写卡片进场状态（第1区）
        /// </summary>
        /// <returns>大于0写入成功，小于0写入失败</returns>
        private int Write_InState()
        {
            int iRet = -1;
            try
            {
                //写出场机状态
                string s_leave = Read_Block(1);
                if (s_leave != "")
                {
                    // 'I' replaces the first byte of block 1. The remaining 26 data chars are kept
                    // before the CRC is recomputed.
                    byte[] btIn = new byte[1] { (byte)"I"[0] };
                    string ss_IN = Util.StringToByte.byteToHexStr(btIn, btIn.Length);

                    string s_out_data = ss_IN + s_leave.Substring(2, s_leave.Length - 6);
                    byte[] bt_out = Util.StringToByte.strToToHexByte(s_out_data);
                    string s_out_CRC = Util.StringToByte.GetCRC16(bt_out, bt_out.Length).ToString("x").PadLeft(4, '0');
                    byte[] szDat_out = System.Text.Encoding.Default.GetBytes(s_out_data + s_out_CRC);//ASCII编码
                    iRet = CioNativeMethod.RC_WriteBlockEx(iReader_Com, 1, ref szDat_out[0]);
                }

                //写入区进出时间不能等于0
                string s_In = Read_Block(2);
                // Block 2 is touched only after the block-1 write returned 0. Its first two chars
                // become "00" and the rest is kept with a fresh CRC, and the method returns the
                // result of the last write attempted.
                if (iRet == 0 && s_In != "")
                {
                    string s_In_Data = "00" + s_In.Substring(2, s_In.Length - 6);
                    byte[] bt_In = Util.StringToByte.strToToHexByte(s_In_Data);
                    string s_In_CRC = Util.StringToByte.GetCRC16(bt_In, bt_In.Length).ToString("x").PadLeft(4, '0');
                    byte[] szDat_In = System.Text.Encoding.Default.GetBytes(s_In_Data + s_In_CRC);//ASCII编码
                    iRet = CioNativeMethod.RC_WriteBlockEx(iReader_Com, 2, ref szDat_In[0]);
                }
            }
            catch
            { }
            return iRet;
        }


        /// <summary>
        /// 写卡片出场状态
        /// </summary>
        /// <returns>大于0写入成功，小于0写入失败</returns>
        public int Write_LeaveState()
        {
            int iRet = -1;
            try
            {
                string s_data = Read_Block(1);
                if (s_data != "")
                {
                    // Same splice as Write_InState, but with 'O' and without the block-2 step.
                    byte[] bInOut = new byte[1] { (byte)"O"[0] };
                    string s_InOut = Util.StringToByte.byteToHexStr(bInOut, bInOut.Length);

                    string s_out_data = s_InOut + s_data.Substring(2, s_data.Length - 6);
                    byte[] bt_out = Util.StringToByte.strToToHexByte(s_out_data);
                    string s_out_CRC = Util.StringToByte.GetCRC16(bt_out, bt_out.Length).ToString("x").PadLeft(4, '0');
                    byte[] szDat_out = System.Text.Encoding.Default.GetBytes(s_out_data + s_out_CRC);//ASCII编码
                    iRet = CioNativeMethod.RC_WriteBlockEx(iReader_Com, 1, ref szDat_out[0]);
                }
            }
            catch
            { }
            return iRet;
        }

        /// <summary>
        /// 清除长期卡的2区数据
        /// </summary>
        /// <returns>大于0写入成功，小于0写入失败</returns>
        public int Clear_LongUserTwoBlock()
        {
            int iRet = -1;
            try
            {
                string s_data = Read_Block(2);
                if (s_data != "")
                {
                    // The first 10 hex chars are read as a number and divided by 100 with integer
                    // division. For example, 30,000,100 gives 300001, which clears the block,
                    // while 30,000,099 gives 300000 and leaves it.
                    long lTotal = Convert.ToInt64(s_data.Substring(0, 10), 16) / 100;

                    if (lTotal > 300000)
                    {
                        StringBuilder sb = new StringBuilder();
                        // Writes 32 '0' chars directly instead of going through the CRC step. When
                        // the amount is not above the threshold, nothing is written and -1 is
                        // returned.
                        sb.Append('0', 32);
                        byte[] szDat = System.Text.Encoding.Default.GetBytes(sb.ToString());
                        iRet = CioNativeMethod.RC_WriteBlockEx(iReader_Com, 2, ref szDat[0]);
                    }
                }
            }
            catch
            { }
            return iRet;
        }
        /// <summary>
        /// Authenticates with the given key parameter and sector, then does the same block-1 'O'
        /// write as the parameterless overload.
        /// </summary>
        public int Write_LeaveState(int Sector, string keyParam)
        {
            int iRet = -1;
            try
            { 
                string CardNo = string.Empty;
                if (Read_Check_ByKeyB(keyParam, Sector, out CardNo) == 0)
                {
                    string s_data = Read_Block(1);
                    if (s_data != "")
                    {
                        byte[] bInOut = new byte[1] { (byte)"O"[0] };
                        string s_InOut = Util.StringToByte.byteToHexStr(bInOut, bInOut.Length);

                        string s_out_data = s_InOut + s_data.Substring(2, s_data.Length - 6);
                        byte[] bt_out = Util.StringToByte.strToToHexByte(s_out_data);
                        string s_out_CRC = Util.StringToByte.GetCRC16(bt_out, bt_out.Length).ToString("x").PadLeft(4, '0');
                        byte[] szDat_out = System.Text.Encoding.Default.GetBytes(s_out_data + s_out_CRC);//ASCII编码
                        iRet = CioNativeMethod.RC_WriteBlockEx(iReader_Com, 1, ref szDat_out[0]); 
                    }
                }
            }
            catch
            { }
            return iRet;
        }
        /// <summary>
        /// 写系统卡有效期
        /// </summary>
        /// <param name="EndDate">选择的日期</param>
        /// <returns>大于0写入成功，小于0写入失败</returns>
        private int Write_SystemCardValidity(string StartDate, string EndDate)
        {
            int iRet = -1;
            try
            {
                string s_data = Read_Block(2);
                if (s_data != "")
                {
                    string start_data = s_data.Substring(0, 12); //开始有效期
                    string end_data = s_data.Substring(12, 10);  //结束有效期
                    string sys_data = s_data.Substring(22, 6);   //系统设置
                    string CRC = s_data.Substring(28, 4);

                    // Start, end and the 6 kept system chars must total 28, and the callers pass
                    // 12 and 10 chars. The old start and end values are discarded.
                    string blockData = StartDate + EndDate + sys_data;
                    byte[] bt = Util.StringToByte.strToToHexByte(blockData);
                    string cardCRC = Util.StringToByte.GetCRC16(bt, bt.Length).ToString("x").PadLeft(4, '0');
                    byte[] szDat = System.Text.Encoding.Default.GetBytes(blockData + cardCRC);//ASCII编码
                    iRet = CioNativeMethod.RC_WriteBlockEx(iReader_Com, 2, ref szDat[0]);
                }
            }
            catch
            { }
            return iRet;
        }
        #endregion

        #region 储值卡
        /// <summary>
        /// 写储值金额(第二区)
        /// </summary>
        /// <param name="Balance">剩余金额</param>
        /// <returns>大于0写入成功，小于0写入失败</returns>
        public int Write_CardBalance(string Serial, string keyParam, int Sector, int Balance)
        {
            int iRet = -1;
            try
            {
                //写卡片余额
                string CardNo = string.Empty;
                if (Read_Check_ByKeyB(keyParam, Sector, out CardNo) == 0)
                {
                    // A serial that differs from the expected one returns -2 before anything is
                    // read or written.
                    if (Serial != CardNo)
                    {
                        return -2;
                    }
                   string s_data = Read_Block(2);
                    if (s_data != "")
                    {
                        // Only the first 10 chars change: the balance as zero-padded lowercase
                        // hex. For example, 500 becomes "00000001f4". The rest of the block is
                        // kept, and the 4-char CRC is recomputed over the new content.
                        string s_data_str = Balance.ToString("x").PadLeft(10, '0') + s_data.Substring(10, s_data.Length - 14);
                        byte[] bt = Util.StringToByte.strToToHexByte(s_data_str);
                        string s_CRC = Util.StringToByte.GetCRC16(bt, bt.Length).ToString("x").PadLeft(4, '0');
                        byte[] szDat = System.Text.Encoding.Default.GetBytes(s_data_str + s_CRC);//ASCII编码
                        iRet = CioNativeMethod.RC_WriteBlockEx(iReader_Com, 2, ref szDat[0]);
                    } 
                }
            }
            catch
            { }
            return iRet;
        }
        #endregion

        #region 写离场消息
        /// <summary>
        /// 写离场消息
        /// </summary>
        /// <param name="ChargeTime"></param>
        /// <param name="ChargeAmount"></param>
        /// <returns></returns>
        public int Write_LeaveCardData(DateTime ChargeTime, int ChargeAmount,bool IsInCharge,out string CardCode)
        {
            int iRet = -1;
            CardCode = string.Empty;
            try
            {
                // CardCode is filled by the authentication call, so callers get the serial even
                // when later steps fail.
                if (Read_Check_ByKeyB(KeyParam, Sector, out CardCode) == 0)
                { 
                    string s_Block0Info = Read_Block(0);
                    if (s_Block0Info != "")
                    {
                        string s_Block1Info = string.Empty; string s_Block2Info = string.Empty;
                        // Only one of blocks 1 and 2 is read. IsInCharge decides which, and the
                        // other string stays empty; a C card reads block 2 below either way.
                        if (IsInCharge)
                            s_Block2Info = Read_Block(2);
                        else
                            s_Block1Info = Read_Block(1);

                        // The first two hex chars of block 0 decode to one byte, read as a
                        // character that picks the branch. Any other type leaves iRet at -1.
                        byte[] bCardType = Util.StringToByte.strToToHexByte(s_Block0Info.Substring(0, 2));
                        string s_CardType = System.Text.Encoding.Default.GetString(bCardType);

                        switch (s_CardType)
                        {
                            case "L":
                                if (IsInCharge ? (s_Block2Info != "") : (s_Block1Info != ""))
                                {
                                    if (IsInCharge)
                                    {
                                        // For an L card charged on entry, block 2 gets "01", keeps
                                        // its chars 2-9, then takes the charge time (14),
                                        // ConfigInfo.LeaveTime in hex (2) and its own chars 26-27,
                                        // 28 chars in all. For example, a LeaveTime of 20 is
                                        // stored as "14".
                                        string szOutBlock2Data = "01" + s_Block2Info.Substring(2, 4) + s_Block2Info.Substring(6, 4) + ChargeTime.ToString("yyyyMMddHHmmss") +
                                                                 Convert.ToInt32(ConfigInfo.LeaveTime).ToString("x").PadLeft(2, '0') + s_Block2Info.Substring(26, 2);
                                        byte[] szDataByte = Util.StringToByte.strToToHexByte(szOutBlock2Data);
                                        string szCRC = Util.StringToByte.GetCRC16(szDataByte, szDataByte.Length).ToString("x").PadLeft(4, '0');
                                        byte[] szDatChk2 = System.Text.Encoding.Default.GetBytes(szOutBlock2Data + szCRC);//ASCII编码
                                        iRet = CioNativeMethod.RC_WriteBlockEx(iReader_Com, 2, ref szDatChk2[0]);
                                    }
                                    else
                                    {
                                        byte[] btOut = new byte[1] { (byte)"O"[0] };
                                        string byOut = Util.StringToByte.byteToHexStr(btOut, btOut.Length);
                                        // When not charged on entry, block 1 gets the 'O' byte,
                                        // keeps its chars 2-9, then takes the charge time and its
                                        // own chars 24-27, again 28 chars.
                                        string s_out_data = byOut + s_Block1Info.Substring(2, 4) + s_Block1Info.Substring(6, 4) + ChargeTime.ToString("yyyyMMddHHmmss") + s_Block1Info.Substring(24, 4);
                                        byte[] bt_out = Util.StringToByte.strToToHexByte(s_out_data);
                                        string s_out_CRC = Util.StringToByte.GetCRC16(bt_out, bt_out.Length).ToString("x").PadLeft(4, '0');
                                        byte[] szDatOut = System.Text.Encoding.Default.GetBytes(s_out_data + s_out_CRC);//ASCII编码
                                        iRet = CioNativeMethod.RC_WriteBlockEx(iReader_Com, 1, ref szDatOut[0]);
                                    }
                                }
                                break;
                            case "C":
                                // When IsInCharge is false, block 2 has not been read yet. If it
                                // cannot be read, the Substring calls below throw and the method
                                // returns -1.
                                if (!IsInCharge)
                                    s_Block2Info = Read_Block(2);
                                // The old balance is read as hex from the first 10 chars of block 2.
                                // If the charge would make it negative, the old balance is written
                                // back unchanged instead of going below zero.
                                int iLastChargeAmount = Convert.ToInt32(s_Block2Info.Substring(0, 10), 16) - ChargeAmount;
                                if (iLastChargeAmount < 0)
                                    iLastChargeAmount = Convert.ToInt32(s_Block2Info.Substring(0, 10), 16);
                                // The balance and the amount use different bases. A balance of
                                // 1000 ("00000003e8") with a charge of 300 stores "00000002bc",
                                // while the amount is written in decimal as "00000300". The amount
                                // field records the charge even when the balance was kept.
                                string s_BlockBalance = iLastChargeAmount.ToString("x").PadLeft(10, '0');
                                string s_BlockChargeTime = ChargeTime.ToString("yyMMdd");
                                string s_ChargeAmount = ChargeAmount.ToString().PadLeft(8, '0');
                                string szTemp = s_Block2Info.Substring(24, 4);
                                // 10 balance + 6 date ("yyMMdd") + 8 amount + 4 kept chars = 28
                                // data chars.
                                string s_ChargeInfo = s_BlockBalance + s_BlockChargeTime + s_ChargeAmount + szTemp;
                                byte[] bt_CardChargeInfo = Util.StringToByte.strToToHexByte(s_ChargeInfo);
                                string s_ChargeInfo_CRC = Util.StringToByte.GetCRC16(bt_CardChargeInfo, bt_CardChargeInfo.Length).ToString("x").PadLeft(4, '0');
                                byte[] szDat2 = System.Text.Encoding.Default.GetBytes(s_ChargeInfo + s_ChargeInfo_CRC);//ASCII编码
                                iRet = CioNativeMethod.RC_WriteBlockEx(iReader_Com, 2, ref szDat2[0]);
                                break;
                        }
                    }
                }
            }
            catch
            { }
            return iRet;
        }

        /// <summary>
        /// 写离场消息(限时出场)
        /// </summary>
        /// <param name="ChargeTime"></param>
        /// <returns></returns>
        public int Write_TimeLimitLeaveCardData(string keyParam, int Sector, string ChargeTime)
        {
            int iRet = -1; string CardNo = string.Empty;
            try
            {
                if (Read_Check_ByKeyB(keyParam, Sector, out CardNo) == 0)
                {
                    string s_Block2Info = Read_Block(2);
                    if (s_Block2Info != "")
                    {
                        // Uses the same block-2 layout as the charged L branch of
                        // Write_LeaveCardData, with ChargeTime parsed from text. A string
                        // DateTime.Parse rejects throws and leaves -1. The card type in block 0 is
                        // not checked.
                        string szOutBlock2Data = "01" + s_Block2Info.Substring(2, 4) + s_Block2Info.Substring(6, 4) + DateTime.Parse(ChargeTime).ToString("yyyyMMddHHmmss") +
                                                 Convert.ToInt32(ConfigInfo.LeaveTime).ToString("x").PadLeft(2, '0') + s_Block2Info.Substring(26, 2);
                        byte[] szDataByte = Util.StringToByte.strToToHexByte(szOutBlock2Data);
                        string szCRC = Util.StringToByte.GetCRC16(szDataByte, szDataByte.Length).ToString("x").PadLeft(4, '0');
                        byte[] szDatChk2 = System.Text.Encoding.Default.GetBytes(szOutBlock2Data + szCRC);//ASCII编码
                        iRet = CioNativeMethod.RC_WriteBlockEx(iReader_Com, 2, ref szDatChk2[0]);
                    }
                }
            }
            catch
            { }
            return iRet;
        }

        /// <summary>
        /// Does the identical block-2 write and also returns the serial read during authentication.
        /// </summary>
        public int Write_TimeLimitLeaveCardData(string keyParam, int Sector, string ChargeTime,out string CardCode)
        {
            int iRet = -1;
            CardCode = string.Empty;
            try
            {
                if (Read_Check_ByKeyB(keyParam, Sector, out CardCode) == 0)
                {
                    string s_Block2Info = Read_Block(2);
                    if (s_Block2Info != "")
                    {
                        string szOutBlock2Data = "01" + s_Block2Info.Substring(2, 4) + s_Block2Info.Substring(6, 4) + DateTime.Parse(ChargeTime).ToString("yyyyMMddHHmmss") +
                                                 Convert.ToInt32(ConfigInfo.LeaveTime).ToString("x").PadLeft(2, '0') + s_Block2Info.Substring(26, 2);
                        byte[] szDataByte = Util.StringToByte.strToToHexByte(szOutBlock2Data);
                        string szCRC = Util.StringToByte.GetCRC16(szDataByte, szDataByte.Length).ToString("x").PadLeft(4, '0');
                        byte[] szDatChk2 = System.Text.Encoding.Default.GetBytes(szOutBlock2Data + szCRC);//ASCII编码
                        iRet = CioNativeMethod.RC_WriteBlockEx(iReader_Com, 2, ref szDatChk2[0]);
                    }
                }
            }
            catch
            { }
            return iRet;
        }

        #endregion

        /// <summary>
        /// 去水印
        /// </summary>
        public void Write_BlokReductionType()
        {
            // Runs only when a card answers. It returns nothing and has no catch, so write
            // failures are silent while exceptions reach the caller.
            string CardSerial = CioNativeMethod.ReadSerial(iReader_Com, iCardType);
            if (CardSerial != "")
            {
                byte[] bt = System.Text.Encoding.Default.GetBytes("FFFFFFFFFFFF");
                // Authenticates sector 7 with key type 1 and a fixed 12-char key, unlike the
                // derived-key checks elsewhere.
                int authResult = CioNativeMethod.RC_AuthKeyEx(0, 7, 1, 1, ref bt[0]);
                if (authResult == 0)
                {
                    string szData = Read_Block(0);
                    if (szData == "") { return; }
                    // Keeps chars 8-27 (Length - 8 - 4 drops the first 8 and the CRC), then puts
                    // "00000000" in front so the block stays at 28 data chars.
                    string szStr = szData.Substring(8, szData.Length - 8 - 4);
                    string szData1 = "00000000" + szStr;
                    byte[] bt_Data1 = Util.StringToByte.strToToHexByte(szData1);
                    string szCRC1 = Util.StringToByte.GetCRC16(bt_Data1, bt_Data1.Length).ToString("x").PadLeft(4, '0');
                    byte[] szDatChk1 = System.Text.Encoding.Default.GetBytes(szData1 + szCRC1);//ASCII编码
                    CioNativeMethod.RC_WriteBlockEx(iReader_Com, 0, ref szDatChk1[0]);
                }
            }
        }

        #region 查询、转换相关

        /// <summary>
        /// 读卡片
        /// </summary>
        /// <returns>等于0校验成功</returns>
        public int Read_Check_ByKeyB(string keyParam,int Sector, out string CardNo)
        {
            int iRet = -1; 

            // An empty serial means no card answered, so iRet stays -1 and CardNo is returned
            // empty.
            CardNo = CioNativeMethod.ReadSerial(iReader_Com, iCardType);
            if (CardNo != "")
            {
                string keyB = Make_KeyB(keyParam, Sector, CardNo);
                byte[] bt = System.Text.Encoding.Default.GetBytes(keyB);
                // Authenticates Sector with key type 2 and the derived 12-char key passed as
                // bytes.
                iRet = CioNativeMethod.RC_AuthKeyEx(0, Sector, 2, 1, ref bt[0]);
            }

            return iRet;
        }

        public int Read_Check_ByKeyB(string keyParam, int Sector, string CardNo)
        {
            int iRet = -1;
            // The serial is read but discarded. The caller's CardNo is used for both the empty
            // check and the key.
            CioNativeMethod.ReadSerial(iReader_Com, iCardType);
            if (CardNo != "")
            {
                string keyB = Make_KeyB(keyParam, Sector, CardNo);
                byte[] bt = System.Text.Encoding.Default.GetBytes(keyB);
                iRet = CioNativeMethod.RC_AuthKeyEx(0, Sector, 2, 1, ref bt[0]);
            }

            return iRet;
        }

        /// <summary>
        /// Authenticates sector 0 with the key derived for Sector, using the caller's key type.
        /// </summary>
        public int Check_Sector0(int KeyType, string KeyParam, int Sector, string CardNo)
        {
            string keyB = Make_KeyB(KeyParam, Sector, CardNo);
            byte[] bt = System.Text.Encoding.Default.GetBytes(keyB);
            return CioNativeMethod.RC_AuthKeyEx(0, 0, KeyType, 1, ref bt[0]);
        }

        /// <summary>
        /// 生成校验密钥（B密钥）
        /// </summary>
        /// <param name="KeyParam">密钥参数</param>
        /// <param name="Sector">扇区</param>
        /// <param name="CardNo">卡号</param>
        /// <returns></returns>
        public string Make_KeyB(string KeyParam, int Sector, string CardNo)
        {
            string strKeyB = string.Empty;
            try
            {
                byte[] bKeyParam = System.Text.Encoding.Default.GetBytes(KeyParam);
                byte[] bCardNo = System.Text.Encoding.Default.GetBytes(CardNo);
                // TCS_MakeKey fills 12 bytes from the card number, sector and key parameter, and
                // the result is those bytes read back as text. An empty KeyParam or CardNo makes
                // the [0] index throw, and the method returns "".
                byte[] dest = new byte[12];
                CioNativeMethod.TCS_MakeKey(ref bCardNo[0], Sector, ref bKeyParam[0], ref dest[0]);
                strKeyB = System.Text.Encoding.Default.GetString(dest);
            }
            catch
            { }
            return strKeyB;
        }

        /// <summary>
        /// 读块
        /// </summary>
        /// <param name="Block">块数</param>
        /// <returns>卡数据</returns>
        public string Read_Block(int Block)
        {
            string Block_Context = string.Empty;
            try
            { 
                // The buffer holds one block as 32 text chars (28 data + 4 CRC). Any non-zero
                // status or exception returns "", which the writers test before splicing.
                byte[] pucReadBuffer = new byte[32];
                int Ret = CioNativeMethod.RC_ReadBlockEx(0, Block, ref pucReadBuffer[0]);
                if (Ret == 0)
                {
                    Block_Context = System.Text.Encoding.Default.GetString(pucReadBuffer);
                } 
            }
            catch
            { }
            return Block_Context;
        }

        public int Write_Block(string KeyParam, int Sector, int Block, string CardNo)
        {
            int result = 0;
            string KeyB = Make_KeyB(KeyParam, Sector, CardNo); //退款卡0面密钥
            if (KeyB != string.Empty)
            {
                // Writes a 32-char text into Block: a fixed 20-char prefix followed by the 12-char
                // derived key.
                byte[] bKey = System.Text.Encoding.Default.GetBytes("FFFFFFFFFFFF08778F69" + KeyB);
                result = CioNativeMethod.RC_WriteBlockEx(iReader_Com, Block, ref bKey[0]);
            }
            return result;
        }

        public string Read_Sector(int Block, string CardNo)
        {
            string RetStr = string.Empty;
            string getCardNo = string.Empty;
            if (Read_Check_ByKeyB(KeyParam, Sector, out getCardNo) == 0)
            {
                // A different card on the reader returns "-1", which callers can tell apart from
                // the "" returned when authentication or the read fails.
                if (CardNo != getCardNo) { return "-1"; }
                RetStr = Read_Block(Block);
            }
            return RetStr;
        }

        public string Read_Sector(int Block, out string CardNo)
        {
            string RetStr = string.Empty;
            CardNo = string.Empty;
            // No serial comparison is made; it returns the block of whichever card authenticated,
            // along with that card's serial.
            if (Read_Check_ByKeyB(KeyParam, Sector, out CardNo) == 0)
            {
                RetStr = Read_Block(Block);
            }
            return RetStr;
        }

        #endregion

        #endregion

    }
}
