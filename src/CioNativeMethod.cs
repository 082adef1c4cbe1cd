using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Util;

namespace DormeVo.Commons
{
    /// <summary>
    /// P/Invoke declarations for cio.dll, plus card-reading helpers built on them. The DLL is
    /// loaded on the first call, so a missing cio.dll shows up as DllNotFoundException at that
    /// call, not at startup.
    /// </summary>
    public class CioNativeMethod
    {
        /// <summary>
        /// Returns 0 when the port opens. Every reader below treats any other value as failure and
        /// reads nothing.
        /// </summary>
        [DllImport("cio.dll")]
        public static extern int OnIniCom(int port);

        /// <summary>
        /// The helpers below call this only after OnIniCom returned 0.
        /// </summary>
        [DllImport("cio.dll")]
        public static extern int CloseCom(int iPort);

        /// <summary>
        /// 读取卡序列号
        /// </summary>
        /// <param name="port"></param>
        /// <param name="station"></param>
        /// <param name="CardSerial"></param>
        /// <returns></returns>
        [DllImport("cio.dll")]
        public static extern int RS_ReadSerial(int port, int station, StringBuilder CardSerial);

        /// <summary>
        /// 远程发卡器读卡
        /// 函数功能：判断卡片类型，读取128byte卡片数据
        /// 函数参数：
        /// 输入参数：
        /// iPort（接口类型），
        /// iStation（总线地址，RS485时默认为0x1），
        /// ptReaderType（卡类型，S50为'A'，CPU卡为'B'）
        /// 输出参数：
        /// ptCardID（卡片内部序列号，14bytes静态AB码，8bytes的16进制CA码，共计22byte） 
        /// 函数返回值： 
        /// =0(AA_OK) ok 
        /// =1(设备未打开) 
        /// =2(参数错误必须为I或R) 
        /// =3(设备发送错误，如读写器未接好)
        /// =4(对已复位读卡设备进行下载操作，操作无效)
        /// =5(读卡器回答出错)
        /// =6(设置错误，远程IC卡不支持DES加密)
        /// =7(对已复位读卡设备进行复位操作，操作无效)
        /// =8(重复复位读卡设备操作，操作无效)
        /// =9(对非已复位读卡设备进行读卡操作，操作无效)
        /// =10(不能识别卡，可能不是AB发送的远程读卡器)
        /// =11(没有找到卡片，或者是没放卡，)
        /// =12(默认值错)
        /// =13(远程通讯错误)
        /// =14(下载配置文件错误)
        /// =15(内存错)
        /// =16(不支持此卡类型)
        /// =17(子方法被调用失败)
        /// =18(不支持远程发卡器)
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="iStation"></param>
        /// <param name="ptReaderType"></param>
        /// <param name="ptCardID"></param>
        /// <returns></returns>
        [DllImport("cio.dll")]
        public static extern int RALNONOReadCard(int iPort, int iStation, string ptReaderType, StringBuilder ptCardID);

        /// <summary>
        /// 远程发卡器验证密码
        /// 函数功能：验证卡片密码
        /// 函数参数：
        /// 输入参数：
        /// iPort（和父函数相同），
        /// Sector（扇区号00~15），
        /// KeyType（密码类型0使用KeyA认证，难以认证请试B,1使用KeyB认证），
        /// KeyLoc（密码索引0~107），
        /// Key（CPU卡固定KeyA，KeyB开放供调用者使用，由10bytes16进制码表示）
        /// 输出参数：
        /// （无）
        /// 函数返回值：
        /// =0(AA_OK)  OK 
        /// =1(设备未打开) 
        /// =2(参数错误，必须是I或者R) 
        /// =3(设备发送错误，如读写器未接好)
        /// =4(对已复位读卡设备进行下载操作，操作无效) 
        /// =5(读卡器回答出错)
        /// =6(设置错误，远程IC卡不支持DES加密)
        /// =7(对已复位读卡设备进行复位操作，操作无效)
        /// =8(重复复位读卡设备操作，操作无效)
        /// =9(对非已复位读卡设备进行读卡操作，操作无效)
        /// =10(不能识别卡，可能不是AB发送的远程读卡器)
        /// =11(没有找到卡片，或者是没放卡，)
        /// =12(默认值错)
        /// =13(远程通讯错误)
        /// =14(下载配置文件错误)
        /// =15(内存错)
        /// =16(不支持此卡类型)
        /// =17(子方法被调用失败)
        /// =18(不支持远程发卡器)
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="sector"></param>
        /// <param name="keyType"></param>
        /// <param name="keyLoc"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        [DllImport("cio.dll")]
        public static extern int RC_AuthKeyEx(int iPort, int sector, int keyType, int keyLoc, ref byte key);

        /// <summary>
        /// 远程发卡器读块
        /// 函数功能：读取当前操作块数据
        /// 函数参数：
        /// 输入参数：
        /// iPort（和父函数相同），
        /// Block（扇区号00~16，00~63为S50卡扇区，32～255是为S7卡扇区，0，16，32，48，64，128，192（十进制）为块尾，不建议操作）
        /// 输出参数：
        /// DataBuff（返回读取的数据）
        /// 函数返回值：
        /// =0(AA_OK)   ok 
        /// =1(设备未打开) 
        /// =2(参数错误，必须是I或者R) 
        /// =3(设备发送错误，如读写器未接好)
        /// =4(对已复位读卡设备进行下载操作，操作无效) 
        /// =5(读卡器回答出错)
        /// =6(设置错误，远程IC卡不支持DES加密)
        /// =7(对已复位读卡设备进行复位操作，操作无效)
        /// =8(重复复位读卡设备操作，操作无效)
        /// =9(对非已复位读卡设备进行读卡操作，操作无效)
        /// =10(不能识别卡，可能不是AB发送的远程读卡器)
        /// =11(没有找到卡片，或者是没放卡，)
        /// =12(默认值错)
        /// =13(远程通讯错误)
        /// =14(下载配置文件错误)
        /// =15(内存错)
        /// =16(不支持此卡类型)
        /// =17(子方法被调用失败)
        /// =18(不支持远程发卡器)
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="Block"></param>
        /// <param name="DataBuff"></param>
        /// <returns></returns>
        [DllImport("cio.dll")]
        public static extern int RC_ReadBlockEx(int iPort, int Block, ref byte DataBuff);

        /// <summary>
        /// 远程发卡器读块
        /// 函数功能：读取当前操作块数据
        /// 函数参数：
        /// 输入参数：
        /// iPort（和父函数相同），
        /// Block（扇区号00~16，00~63为S50卡扇区，32～255是为S7卡扇区，0，16，32，48，64，128，192（十进制）为块尾，不建议操作）
        /// 输出参数：
        /// DataBuff（返回读取的数据）
        /// 函数返回值：
        /// =0(AA_OK)   ok 
        /// =1(设备未打开) 
        /// =2(参数错误，必须是I或者R) 
        /// =3(设备发送错误，如读写器未接好)
        /// =4(对已复位读卡设备进行下载操作，操作无效) 
        /// =5(读卡器回答出错)
        /// =6(设置错误，远程IC卡不支持DES加密)
        /// =7(对已复位读卡设备进行复位操作，操作无效)
        /// =8(重复复位读卡设备操作，操作无效)
        /// =9(对非已复位读卡设备进行读卡操作，操作无效)
        /// =10(不能识别卡，可能不是AB发送的远程读卡器)
        /// =11(没有找到卡片，或者是没放卡，)
        /// =12(默认值错)
        /// =13(远程通讯错误)
        /// =14(下载配置文件错误)
        /// =15(内存错)
        /// =16(不支持此卡类型)
        /// =17(子方法被调用失败)
        /// =18(不支持远程发卡器)
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="Block"></param>
        /// <param name="DataBuff"></param>
        /// <returns></returns>
        [DllImport("cio.dll")]
        public static extern int RC_ReadBlockEx(int iPort, int Block, StringBuilder DataBuff);

        /// <summary>
        /// 写块
        /// 函数功能：写卡片操作块
        /// 函数参数：
        /// 输入参数：
        /// iport（和父函数相同），
        /// Block（扇区号00~16，00~63为S50卡扇区，32～255是为S7卡扇区，0，16，32，48，64，128，192（十进制）为块尾，不建议操作）
        /// DataBuff（用于存储返回读取的数据）
        /// 输出参数：
        /// （无）
        /// 函数返回值： 
        /// =0(AA_OK)   ok 
        /// =1(设备未打开) 
        /// =2(参数错误，必须是I或者R) 
        /// =3(设备发送错误，如读写器未接好)
        /// =4(对已复位读卡设备进行下载操作，操作无效) 
        /// =5(读卡器回答出错)
        /// =6(设置错误，远程IC卡不支持DES加密)
        /// =7(对已复位读卡设备进行复位操作，操作无效)
        /// =8(重复复位读卡设备操作，操作无效)
        /// =9(对非已复位读卡设备进行读卡操作，操作无效)
        /// =10(不能识别卡，可能不是AB发送的远程读卡器)
        /// =11(没有找到卡片，或者是没放卡，)
        /// =12(默认值错)
        /// =13(远程通讯错误)
        /// =14(下载配置文件错误)
        /// =15(内存错)
        /// =16(不支持此卡类型)
        /// =17(子方法被调用失败)
        /// =18(不支持远程发卡器)
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="Block"></param>
        /// <param name="DataBuff"></param>
        /// <returns></returns>
        [DllImport("cio.dll")]
        public static extern int RC_WriteBlockEx(int iPort, int Block, ref byte DataBuff);

        /// <summary>
        /// 写块
        /// 函数功能：写卡片操作块
        /// 函数参数：
        /// 输入参数：
        /// iport（和父函数相同），
        /// Block（扇区号00~16，00~63为S50卡扇区，32～255是为S7卡扇区，0，16，32，48，64，128，192（十进制）为块尾，不建议操作）
        /// DataBuff（用于存储返回读取的数据）
        /// 输出参数：
        /// （无）
        /// 函数返回值： 
        /// =0(AA_OK)   ok 
        /// =1(设备未打开) 
        /// =2(参数错误，必须是I或者R) 
        /// =3(设备发送错误，如读写器未接好)
        /// =4(对已复位读卡设备进行下载操作，操作无效) 
        /// =5(读卡器回答出错)
        /// =6(设置错误，远程IC卡不支持DES加密)
        /// =7(对已复位读卡设备进行复位操作，操作无效)
        /// =8(重复复位读卡设备操作，操作无效)
        /// =9(对非已复位读卡设备进行读卡操作，操作无效)
        /// =10(不能识别卡，可能不是AB发送的远程读卡器)
        /// =11(没有找到卡片，或者是没放卡，)
        /// =12(默认值错)
        /// =13(远程通讯错误)
        /// =14(下载配置文件错误)
        /// =15(内存错)
        /// =16(不支持此卡类型)
        /// =17(子方法被调用失败)
        /// =18(不支持远程发卡器)
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="Block"></param>
        /// <param name="DataBuff"></param>
        /// <returns></returns>
        [DllImport("cio.dll", CharSet = CharSet.Ansi)]
        public static extern int RC_WriteBlockEx(int iPort, int Block, String DataBuff);

        [DllImport("cio.dll", CharSet = CharSet.Ansi)]
        public static extern int RC_InitKey(String keyparam);

        /// <summary>
        /// 点七验证密匙
        /// </summary>
        /// <param name="Port"></param>
        /// <param name="Sector"></param>
        /// <param name="Serial"></param>
        /// <returns></returns>
        [DllImport("cio.dll", CharSet = CharSet.Ansi)]
        public static extern int RC_AuthKeyDyn(int Port, int Sector, String Serial);

        /// <summary>
        /// 读取卡片动态密钥
        /// 函数参数：
        /// uid：卡片的序列号（动态密码函数中序列号可直接输入卡片的序列号）
        /// Sector：扇区号
        /// keypara：生成动态密码的操作常数
        /// Key          输出参数：密钥（12个字节，最后四个字节认证的是块15的数据）            
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="sector"></param>
        /// <param name="keypara"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        [DllImport("cio.dll")]
        public static extern int TCS_MakeKey(ref byte uid, int sector, ref byte keypara, ref byte Key);

        /// <summary>
        /// 从识读设备上检测卡内的非接CPU卡的卡号,获得发卡器中RZ卡的卡号
        /// </summary>
        /// <param name="port"></param>
        /// <param name="CardId"></param>
        /// <returns></returns>
        [DllImport("cio.dll", CharSet = CharSet.Ansi)]
        public static extern int RC_CheckRFCode(int port, String CardId);

        /// <summary>
        /// 发卡器指示灯设置
        /// </summary>
        /// <param name="Sing"></param>
        /// <param name="Blink"></param>
        /// <returns></returns>
        [DllImport("cio.dll")]
        public static extern int RS_SetSingAndBlink(int Sing, int Blink);

        /// <summary>
        /// 发卡器重启
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        [DllImport("cio.dll")]
        public static extern int RS_Reboot(int port);

        /// <summary> 
        /// 进行三重DES加密解密
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data_in"></param>
        /// <param name="data_out"></param>
        /// <param name="Mode">0为加密，1为解密</param>
        [DllImport("cio.dll", CharSet = CharSet.Ansi)]
        public static extern void DES3_Encryption(string key, string data_in, StringBuilder data_out, int Mode);

        /// <summary>
        /// Writes each character's code as lowercase hex with no padding. For example, 'A' (65)
        /// becomes "41" and "AB" becomes "4142". Characters below 16 yield a single digit, so the
        /// result is not always twice the character count.
        /// </summary>
        public static string Get_DES3Key()
        {
            string desKey = string.Empty;
            char[] charArray = "DES3_KEY_SEED_PLACEHOLDER".ToCharArray();
            foreach (char t in charArray)
            {
                // Convert.ToInt32 on a char gives its UTF-16 code, not a digit value. So '5'
                // becomes 53 and is written as "35".
                int tmpInt = Convert.ToInt32(t);
                desKey += tmpInt.ToString("x");
            }
            return desKey;
        }

        /// <summary>
        /// HID发卡器读取卡号
        /// </summary>
        /// <param name="com"></param>
        /// <param name="cardType"></param>
        /// <returns></returns>
        public static string HID_ReadSerial(int com, int cardType)
        {
            // Returns "" in four cases: the port cannot be opened, the reader reports 3, no serial
            // arrives in two attempts, or an exception occurs. Callers must treat "" as no card.
            string serial = string.Empty;
            try
            {
                int nRet = OnIniCom(com);
                if (nRet == 0)
                {
                    // Capacity 20 is the buffer size the native call can write into.
                    StringBuilder CardSerial = new StringBuilder(20);
                    // At most two reads are made, 50 ms apart. The second runs only if the first
                    // left the buffer empty.
                    for (int j = 0; j < 2; j++)
                    {
                        int result = RS_ReadSerial(com, cardType, CardSerial);
                        // Code 3 is logged as the reader being disconnected and ends the attempts
                        // at once, without sleeping.
                        if (result == 3)
                        {
                            LogFile.WriteLogMessage("发卡器断开");
                            break;
                        }
                        serial = CardSerial.ToString();
                        // Success is judged by a non-empty buffer, not by the return code. Text
                        // left in the buffer counts as a read even with a nonzero code.
                        if (CardSerial.ToString().Length > 0)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(50);
                    }

                    // Reached only when the port opened.
                    CloseCom(com);
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("读取HID卡号失败，" + ex.ToString());
            }
            // Trim removes surrounding whitespace. Remote_ReadSerial returns its text untrimmed.
            return serial.Trim();
        }

        /// <summary>
        /// 本机读卡器读卡
        /// </summary>
        /// <param name="com"></param>
        /// <param name="cardType"></param>
        /// <returns></returns>
        public static string ReadSerial(int com, int cardType)
        {
            // Same two-attempt loop as HID_ReadSerial. Every exception is swallowed without
            // logging, and "" is returned.
            string serial = string.Empty;
            try
            {
                int nRet = OnIniCom(com);
                if (nRet == 0)
                {
                    StringBuilder CardSerial = new StringBuilder(20);
                    for (int j = 0; j < 2; j++)
                    {
                        int result = RS_ReadSerial(com, cardType, CardSerial);
                        if (result == 3)
                        {
                            LogFile.WriteLogMessage("发卡器断开");
                            break;
                        }
                        serial = CardSerial.ToString();
                        if (CardSerial.ToString().Length > 0)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(50);
                    }
                }
            }
            catch
            {
            }
            return serial.Trim();
        }

        /// <summary>
        /// 读卡器RS232端口读卡
        /// </summary>
        /// <param name="iRemoteReader_Com">端口号</param>
        /// <param name="Remote_CardType"></param>
        /// <returns></returns>
        public static string Remote_ReadSerial(int iRemoteReader_Com, string Remote_CardType)
        {
            // Returns "" unless RALNONOReadCard reports 0 within two attempts. Per the RALNONOReadCard
            // notes, Remote_CardType is "A" for S50 cards and "B" for CPU cards.
            string serial = string.Empty;
            try
            {
                int nRet = OnIniCom(iRemoteReader_Com);
                if (nRet == 0)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        // A fresh buffer is used for each attempt, so text from a failed attempt
                        // is never taken as a serial. It holds the 22-byte card ID of the notes.
                        StringBuilder CardSerial = new StringBuilder(22);
                        // Station 1 is the bus address the RALNONOReadCard notes give as the RS485
                        // default.
                        int iResult = RALNONOReadCard(iRemoteReader_Com, 1, Remote_CardType, CardSerial);
                        // Success here is return code 0. The local readers above test for
                        // non-empty text instead.
                        if (iResult == 0)
                        {
                            serial = CardSerial.ToString();
                            break;
                        }
                        // After a 30 ms pause the read is repeated once. A second failure leaves
                        // serial empty.
                        System.Threading.Thread.Sleep(30);
                    }

                    CloseCom(iRemoteReader_Com);
                }
            }
            catch
            {
            }
            return serial;
        }
    }
}
