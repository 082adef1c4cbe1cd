/*
 * Checks and updates the licence data kept on USB dongles reached through DogUtil, and installs
 * the dongle driver when it is missing. Each dongle stores one record in Container3, encrypted
 * with that dongle's own serial and ended by an "EOF" marker. The record holds a two-digit type,
 * four-digit days, four-digit count and an optional eight-character date. CheckDog, the
 * service-start method and the registration method each open the dongles, read and decrypt the
 * record, change days or count, then encrypt it and write it back through Write_DogData. A failed
 * write is retried by a background thread that shares state through static fields.
 */
using System;
using Util;
using System.Text;
using System.Threading;
namespace DormeVo.Commons.DogHelp
{
    /// <summary>
    /// 安装驱动，检查加密狗合法性
    /// </summary>
    public class DogInfoHelp
    {
        /// <summary>
        /// 安装检测加密狗的驱动
        /// </summary>
        public void InstallDogDriver()
        {
            // A nonzero result from the driver check means the driver is absent, so the install
            // runs in the order init_install, InstallDogDriver, free_install.
            int iret = DogUtil.CheckDogDriver();

            if (iret != 0)
            {
                DogUtil.init_install();
                DogUtil.InstallDogDriver();
                DogUtil.free_install();

            }
        }
        /// <summary>
        /// 检查加密狗是否授权可用，并获得天数和次数
        /// </summary>
        public bool CheckDog(out int Daty, out int Count, int isLoagin)
        {
            // Daty and Count stay -1 unless a trial-type dongle is processed, so callers can tell
            // that no trial values were read.
            Count = -1;
            Daty = -1;
            bool isCheckDog = false;
            // OPen_Dog returns how many dongles are present, and the loop below treats each index
            // from 0 to that count as an Order for the other calls.
            int iDogCount = OPen_Dog();
            LogFile.WriteLogMessage("客户端正在打开加密狗,count:" + iDogCount);
            for (int i = 0; i < iDogCount; i++)
            {
                string serial = GetSerial(i);
                string Data = Read_DogData(i, serial);
                // An empty string comes back when the password check or the read fails, and that
                // dongle is then skipped.
                if (Data.Length > 0)
                {
                    // Record layout: characters 0–1 are the type, 2–5 the days, 6–9 the count and
                    // 10–17 the date. For example, "0100300050" gives type 1, days "0030" and
                    // count "0050".
                    int DataType = int.Parse(Data.ToString().Substring(0, 2));
                    string strDaty = Data.Substring(2, 4);
                    string strCount = Data.Substring(6, 4);
                    string usedate = string.Empty;
                    try
                    {
                        // Records shorter than 18 characters have no date part, so Substring
                        // throws and usedate stays empty.
                        usedate = Data.Substring(10, 8);
                    }
                    catch
                    {

                    }

                    if (DataType == 0)
                    {
                        LogFile.WriteLogMessage("此加密狗数据没有初始化，无法正常使用。");
                    }
                    else if (DataType == (int)DogType.TrialSetup)
                    {
                        try
                        {
                            // A login call takes off one day only if it runs from 10:00 to 10:29.
                            // Each login call inside that window takes off another day, so days
                            // "0030" becomes "0029" after the first one.
                            if (isLoagin == 1)
                            {
                                if (DateTime.Now.Hour == 10 && DateTime.Now.Minute < 30)
                                {
                                    if (int.Parse(strDaty) >= 1)
                                    {
                                        strDaty = (int.Parse(strDaty) - 1).ToString().PadLeft(4, '0');
                                    }
                                }
                            }

                            if (int.Parse(strCount) >= 1)
                            {
                                // Only a non-login call (isLoagin 0) uses up one count. The value
                                // is padded back to four digits, so "0050" becomes "0049".
                                if (isLoagin == 0)
                                {
                                    strCount = (int.Parse(strCount) - 1).ToString().PadLeft(4, '0');
                                }
                            }
                            else
                            {
                                LogFile.WriteLogMessage("此加密狗试用次数已用完，无法正常使用。");
                            }
                            if (int.Parse(strDaty) == 0 || int.Parse(strCount) == 0)
                            {
                                LogFile.WriteLogMessage("此加密狗试用期已过，无法正常使用。");

                            }
                            Daty = int.Parse(strDaty);
                            Count = int.Parse(strCount);
                            // The record is rebuilt in the same layout with the date unchanged,
                            // then encrypted with the serial so it can be read again by
                            // Read_DogData.
                            string UpData = DataType.ToString().PadLeft(2, '0') + strDaty + strCount + usedate;
                            Write_DogData(i, DESEncrypt.Encrypt(UpData, serial));
                            LogFile.WriteLogMessage("写入狗数据成功，新的数据值：" + UpData + "序列号：" + serial);

                        }
                        catch (Exception ex)
                        {
                            // A parse or write error here is only logged. Execution still reaches
                            // the line that marks the dongle as valid.
                            LogFile.WriteLogMessage("加密狗检测失败，加密狗类型为：" + DataType + "序列号：" + serial
                                + " 错误代码:" + ex.ToString());
                        }

                        // Trial dongles count as valid even when their days or count have reached
                        // zero. That state shows up only in the Daty and Count outputs.
                        isCheckDog = true;
                    }
                    else if (DataType == (int)DogType.OnSetup)
                    {
                        isCheckDog = true;
                    }
                    LogFile.WriteLogMessage("检测加密狗成功加密狗类型为：" + DataType + "返回的有效期天为：" + Daty + "日:" + Count + " 次");

                }

            }
            Close_Dog();
            return isCheckDog;
        }

        /// <summary>
        /// These static fields are shared between Write_DogData and the retry thread. They hold the
        /// last failed write's order, data and serial so the retry can repeat it.
        /// </summary>
        private  static  bool IsStartChekDogData = false;
        private static bool IsWriteDogFail = false;
        private static string upData = "";
        private static  string upSerial = "";
        private static int upOrder;
        #region  写加密狗操作
        /// <summary>
        /// 写加密狗数据
        /// </summary>
        /// <param name="Order">加密狗的Order号</param>
        /// <param name="Data">要写的数据</param>
        /// <returns></returns>
        public bool Write_DogData(int Order, string Data)
        {

            bool b = false;
            if (Verify_Password(Order, "PWD_HERE"))
            {
                // The write's target is saved before the attempt, so a later retry in
                // Write_AgainDogData can replay exactly this write.
                upOrder = Order;
                upData = Data;
                upSerial = GetSerial(Order);
                int iRet;
               // The container file is deleted and then created again, so the new record fully
               // replaces the old one instead of overlaying it.
               iRet= DogUtil.DogDeleteFile(Order, (int)DogContainerName.Container3);
               iRet = DogUtil.DogCreateFile(Order, (int)DogContainerName.Container3);

                // The "EOF" marker lets Read_DogData cut the record out of the read buffer.
                string destdata = Data + "EOF";
                int iret = DogUtil.DogWriteData(Order, (int)DogContainerName.Container3, destdata, destdata.Length);
                if (iret == (int)DogStatus.STATUS_OK)
                {
                    b = true;
                    IsWriteDogFail = false;
                }
                else
                {
                    LogFile.WriteLogMessage("写加密狗数据失败...");
                    IsWriteDogFail = true;
                    // Only one retry thread is started while IsStartChekDogData is set. The thread
                    // is a background thread, so it does not keep the process alive.
                    if (!IsStartChekDogData)
                    {
                        Thread wi = new Thread(new ThreadStart(Write_AgainDogData));
                        wi.IsBackground = true;
                        wi.Start();
                    }

                }
            }

            return b;
        }
        /// <summary>
        /// 重试写两分钟
        /// </summary>
        public void Write_AgainDogData()
        {
            // Polls every two seconds with no time limit. It returns only after a retry succeeds
            // or the dongle at the saved order has a different serial; otherwise, including when
            // no dongle is present, it keeps looping.
            while (true)
            {
                IsStartChekDogData = true;
                System.Threading.Thread.Sleep(2000);
                if (IsWriteDogFail)
                {
                    int iDogCount = OPen_Dog();
                    LogFile.WriteLogMessage("准备重新写加密狗数据:" + iDogCount);
                    bool isok = false;
                    if (iDogCount > 0)
                    {

                        string serial1 = GetSerial(upOrder);
                        LogFile.WriteLogMessage("重新写加密狗数据，上次序列号:" + upSerial + ",此次序列号:" + serial1);
                        // If a different dongle now sits at that order, the saved data, which was
                        // encrypted with the old serial, is dropped instead of being written.
                        if (serial1 != upSerial && upSerial != "")
                        {
                            LogFile.WriteLogMessage("重新写加密狗数据，加密狗序列号不一致不处理");
                            isok = true;
                        }
                        else
                        {

                            // A successful Write_DogData clears IsWriteDogFail. A failed one sets
                            // it again, and the thread is not restarted because IsStartChekDogData
                            // is still true.
                            bool isWriteok = Write_DogData(upOrder, upData);

                            if (isWriteok)
                            {
                                LogFile.WriteLogMessage("重新写加密狗数据状态:" + isWriteok);
                                isok = true;
                            }
                        }
                        Close_Dog();

                        if (isok)
                        {
                            IsStartChekDogData = false;
                            return;
                        }
                    }

                }

            }
        }
        /// <summary>
        /// 服务启动扣次数
        /// </summary>
        /// <returns></returns>
        public bool Write_UseDate_DogData()
        {
            bool isok = false;
            int iDogCount = OPen_Dog();
            // Used at service start. For each trial dongle the count drops by one while days and
            // date stay as they are. The return value reflects only the last trial dongle's write.
            for (int i = 0; i < iDogCount; i++)
            {
                string serial = GetSerial(i);
                string Data = Read_DogData(i, serial);
                if (Data != "")
                {
                    int DataType = int.Parse(Data.Substring(0, 2));
                    string strDaty = Data.Substring(2, 4);
                    string strCount = Data.Substring(6, 4);
                    string usedate = string.Empty;
                    try
                    {
                        usedate = Data.Substring(10, 8);
                    }
                    catch
                    {

                    }
                    if (DataType == (int)DogType.TrialSetup)
                    {
                        if (int.Parse(strCount) >= 1)
                        {
                            // At "0000" the count is left unchanged instead of going negative.
                            strCount = (int.Parse(strCount) - 1).ToString().PadLeft(4, '0');
                        }
                        string UpData = DataType.ToString().PadLeft(2, '0') + strDaty + strCount + usedate;
                        isok = Write_DogData(i, DESEncrypt.Encrypt(UpData, serial));
                        LogFile.WriteLogMessage("服务端重启写入狗数据成功，新的数据值：" + UpData + "序列号：" + serial);
                        LogFile.WriteLogMessage("检测加密狗成功加密狗类型为：" + DataType + "返回的有效期天为：" + strDaty + "日:" + strCount + " 次");

                    }
                }
                Close_Dog();
            }
            return isok;
        }
        /// <summary>
        /// 打开加密狗个数
        /// </summary>
        /// <returns></returns>
        public int OPen_Dog()
        {
            int iUsedCount = 0;
            // DogOpen gives back the number of dongles through its out parameter. Its return code
            // is not checked.
            DogUtil.DogOpen(out iUsedCount);
            return iUsedCount;
        }
        /// <summary>
        /// 获取加密狗的序列号
        /// </summary>
        /// <param name="Order"></param>
        /// <returns></returns>
        public string GetSerial(int Order)
        {
            StringBuilder strSerial = new StringBuilder();
            // The return code is ignored, so the serial is whatever DogUtil left in the builder.
            int iret = DogUtil.DogGetSerial(Order, strSerial);
            return strSerial.ToString();
        }
        /// <summary>
        /// 读取加密狗里面数据
        /// </summary>
        /// <param name="Order"></param>
        /// <returns></returns>
        string Read_DogData(int Order, string Serial)
        {
            string rData = string.Empty;
            StringBuilder buff = new StringBuilder(100);
            // The password must be verified for that order before the container can be read.
            if (Verify_Password(Order, "PWD_HERE"))
            {
                int iret = DogUtil.DogReadData(Order, (int)DogContainerName.Container3, buff);
                if (iret == (int)DogStatus.STATUS_OK && buff.ToString() != "")
                {
                    // Only the text before "EOF" is decrypted, using the serial as the key, so a
                    // record copied from another dongle would not decrypt to the same data.
                    int Findex = buff.ToString().IndexOf("EOF");
                    rData = DESEncrypt.Decrypt(buff.ToString().Substring(0, Findex), Serial);
                }
            }
            return rData;
        }
        /// <summary>
        /// 验证密码
        /// </summary>
        /// <param name="Order"></param>
        /// <param name="Password"></param>
        /// <returns></returns>
        bool Verify_Password(int Order, string Password)
        {
            bool rb = false;
            int iper = 0;
            // Only STATUS_OK counts as success. The permission value returned in iper is not used.
            int iret = DogUtil.DogVerifyPassword(Order, Password, out iper);
            if (iret == (int)DogStatus.STATUS_OK)
            {
                rb = true;
            }
            else
            {
                rb = false;
            }
            return rb;

        }
        /// <summary>
        /// 写入使用天数(注册操作)
        /// </summary>
        public int Write_UseDate_DogData(string RegisterCode)
        {
            int i = 0;
            int iDogCount = OPen_Dog();
            for (int j = 0; j < iDogCount; j++)
            {
                string serial = GetSerial(j);
                string Data = Read_DogData(j, serial);
                if (Data != "")
                {
                    int DataType = int.Parse(Data.Substring(0, 2));
                    string strdate = Data.Substring(2, 4);
                    string strcount = Data.Substring(6, 4);
                    string usedate = string.Empty;
                    try
                    {
                        usedate = Data.Substring(10, 8);
                    }
                    catch
                    {

                    }
                    if (DataType == (int)DogType.TrialSetup)
                    {
                        try
                        {
                            // The decrypted code uses the record layout plus the target serial
                            // from character 18 to the end. A code that is malformed or cannot be
                            // decrypted throws into the empty catch, leaving the result unchanged.
                            string regCode = DESEncrypt.Decrypt(RegisterCode, "KEY_HERE");
                            int regType = int.Parse(regCode.Substring(0, 2));
                            int regDate = int.Parse(regCode.Substring(2, 4));
                            int regCount = int.Parse(regCode.Substring(6, 4));
                            string regdate = regCode.Substring(10, 8);
                            string regserial = regCode.Substring(18, regCode.Length - 18);
                            if (serial == regserial)
                            {
                                // The code's date is stored as the record's date, so applying the
                                // same code a second time matches here and returns 3.
                                if (usedate != "" && usedate == regdate)
                                {
                                    return 3;//代码重复使用
                                }
                                // Days and count are added and capped at 9999. For example, 0030 +
                                // 0365 gives "0395", while 9000 + 1500 gives "9999".
                                if (int.Parse(strdate) + regDate >= 9999)
                                {
                                    strdate = "9999";
                                }
                                else
                                {
                                    strdate = (int.Parse(strdate) + regDate).ToString().PadLeft(4, '0');
                                }
                                if (int.Parse(strcount) + regCount >= 9999)
                                {
                                    strcount = "9999";
                                }
                                else
                                {
                                    strcount = (int.Parse(strcount) + regCount).ToString().PadLeft(4, '0');
                                }
                                // A code of type 2 changes the stored type to 2. Any other code
                                // type keeps the dongle's current type.
                                if (regType == 2)
                                {
                                    DataType = 2;
                                }
                                string UpData = DataType.ToString().PadLeft(2, '0') + strdate + strcount + regdate;
                                bool isok = Write_DogData(j, DESEncrypt.Encrypt(UpData, serial));
                                if (isok)
                                {
                                    i = 1;
                                    LogFile.WriteLogMessage("写入狗数据成功，新的数据值：" + UpData + "序列号：" + serial);
                                }
                            }
                            else
                            {
                                i = 2;
                                LogFile.WriteLogMessage("注册码的序列号" + regserial + "与当前加密狗的序列号" + serial + "不一致请检查狗的信息？");
                            }
                        }
                        catch
                        {
                            //注册码错误
                        }
                    }
                    else if (DataType == (int)DogType.OnSetup && int.Parse(strdate) == 9999 && int.Parse(strcount) == 9999)
                    {
                        //检测是否已经注册
                        i = 3;
                    }
                    else if (DataType == (int)DogType.UnSetup)
                    {
                        LogFile.WriteLogMessage("加密狗没有初始化！");
                    }

                }
                Close_Dog();
            }
            return i;
        }
        /// <summary>
        /// 关闭全部加密狗
        /// </summary>
        public void Close_Dog()
        {
            // DogClose takes no order, so it closes every dongle opened by OPen_Dog.
            DogUtil.DogClose();
        }
        #endregion
    }







}
