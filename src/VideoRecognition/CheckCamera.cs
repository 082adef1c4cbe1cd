/*
 * Checks whether a connected camera holds the identifier it was provisioned with, across three
 * camera SDKs. The expected value comes from the native DES3_Encryption in cio.dll, with a key
 * chosen by ConfigInfo.RALNONOType. On the Dahua_SDK path, the device's machine-name data is
 * decrypted and compared with the last 8 serial characters. On the ipcsdk and CameraE_SDK paths,
 * CalculateInOutCameraPassword encrypts the serial and the result is compared with user data read
 * from the device. Each check returns false on a mismatch or on an exception, and logs the
 * outcome.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace DormeVo.Commons.VideoRecognition
{
    public class CheckCamera
    {
        /// <summary>
        /// Static, so one buffer is shared by all instances and calls; GetMac fills it and
        /// CheckBJID stores GetMac's result back into it.
        /// </summary>
        private static StringBuilder strMac = new StringBuilder();  //存储设备SN号
        #region DES3 3次加解密算法
        /// <summary>
        /// DES3 3次加解密算法
        /// </summary>
        /// <param name="key">密钥</param>
        /// <param name="data_in">需要加密的字符串</param>
        /// <param name="data_out">加密后的字符串</param>
        /// <param name="Mode"></param>
        [DllImport("cio.dll", EntryPoint = "DES3_Encryption")]
        public static extern void DES3_Encryption(string key, string data_in, StringBuilder data_out, int Mode);
        #endregion

        #region 获取大华相机加密密钥
        /// <summary>
        /// 获取大华相机加密密钥
        /// </summary>
        /// <returns></returns>
        public string Get_DES3KeyByCamera()
        {
            // Concatenates every entry of the chosen array; with one entry the key is just that
            // string.
            string key = string.Empty;

            //进口
            string[] DESKey1 = { "DES3_IN_KEY_PLACEHOLDER" };
            // Every check in this class uses the key chosen here, so the same serial is checked
            // under a different key for the exit setting than for entry.
            if (ConfigInfo.RALNONOType == RALNONOType.OutPark)
            {
                //出口
                DESKey1 = new string[] { "DES3_OUT_KEY_PLACEHOLDER" };
            }

            foreach (string single in DESKey1)
            {
                key += single;
            }
            return key;
        }
        #endregion

        #region 验证大华相机身份
        /// <summary>
        /// 验证大华相机身份
        /// </summary>
        /// <param name="CameraID"></param>
        /// <returns></returns>
        public bool CheckCustomData(string CameraID)
        {
            bool ResultB = false;
            try
            {
                // With no registered cameras there is nothing to look up, so the check fails
                // without contacting a device.
                if (null == Dahua_Camera.DaHuaCameraList || 0 == Dahua_Camera.DaHuaCameraList.Count)
                {
                    return ResultB;
                }
                int loginid = 0;
                string serial = string.Empty;
                // When CameraID is not registered, loginid stays 0 and serial stays empty, so the
                // Substring below throws; the catch logs it and the result is false.
                if (Dahua_Camera.DaHuaCameraList.ContainsKey(CameraID))
                {
                    loginid = Dahua_Camera.DaHuaCameraList[CameraID].loginid;
                    serial = Dahua_Camera.DaHuaCameraList[CameraID].Serial;
                }

                // The stored value is the device's machine name, read by GetCustomData.
                string CustmData = GetCustomData(loginid);
                // The serial must have at least 8 characters; a shorter one throws and ends in the
                // catch.
                serial = serial.Substring(serial.Length - 8, 8);    //截取SN号的最后8位
                StringBuilder data_out = new StringBuilder();
                // Mode 1 here against Mode 0 in CalculateInOutCameraPassword; the loop below reads
                // the output as hex text.
                DES3_Encryption(Get_DES3KeyByCamera(), CustmData, data_out, 1); //DES3解密

                // Two hex digits make one byte: output "4142" becomes bytes 0x41 0x42 and decodes
                // as "AB". An odd trailing digit is dropped by the integer division.
                byte[] outputb = new byte[data_out.ToString().Length / 2];

                for (int i = 0; i < data_out.ToString().Length / 2; i++)
                {
                    byte tempA = System.Convert.ToByte(data_out.ToString().Substring(i * 2, 2), 16);
                    outputb[i] = tempA;
                }
                string decodestring = System.Text.Encoding.Default.GetString(outputb);

                // Passes only if the decoded machine name equals the last 8 serial characters
                // exactly.
                if (serial == decodestring)
                {
                    ResultB = true;
                }
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteLogMessage("验证识别相机参数失败，" + ex.ToString());
            }
            return ResultB;
        }
        #endregion

        /// <summary>
        /// 获取rv140b相机设备号
        /// </summary>
        /// <param name="pUid"></param>
        /// <returns></returns>
        private StringBuilder GetMac(IntPtr[] pUid)
        {
            StringBuilder mac = new StringBuilder();
            // This check runs before the try, so an empty pUid array throws to the caller.
            if (IntPtr.Zero == pUid[0])
            {
                return mac;
            }
            try
            {
                // The SDK writes the device ID into the shared static strMac, not into the local
                // builder.
                ipcsdk.ICE_IPCSDK_GetDevID(pUid[0], strMac);
                if (null != strMac)
                {
                    // mac now refers to the same object as strMac, not a copy.
                    mac = strMac;
                }
                else
                {
                    Util.LogFile.WriteLogMessage("获取rv140b相机Mac地址失败");
                }
            }
            catch
            {
            }
            // If the SDK call throws, the empty builder is returned.
            return mac;
        }

        /// <summary>
        /// 验证BJ RV140B相机
        /// </summary>
        /// <param name="pUid"></param>
        /// <returns></returns>
        public bool CheckBJID(IntPtr[] pUid)
        {
            bool ResultB = false;
            try
            {
                // A zero handle fails the check without calling the SDK.
                if (IntPtr.Zero == pUid[0])
                {
                    return ResultB;
                }

                strMac = GetMac(pUid);

                string serial = strMac.ToString();

                // The expected value is the serial encrypted by CalculateInOutCameraPassword.
                string password = CalculateInOutCameraPassword(serial);//通过进出口类型生成对应的密码

                // Reads up to 256 bytes of user data stored on the device.
                byte[] bcsuserdata = new byte[256];
                ipcsdk.ICE_IPCSDK_ReadUserData(pUid[0], bcsuserdata, 256);

                // A leading zero byte is treated as no identifier ever written.
                if (0 == bcsuserdata[0])
                {
                    Util.LogFile.WriteLogMessage("该rv140b相机未写入过标识符");
                    return ResultB;
                }
                // Trailing NUL padding is trimmed so only the written text is compared.
                string bcscpassword = System.Text.Encoding.Default.GetString(bcsuserdata).TrimEnd('\0'); //密钥

                if (bcscpassword == password)
                {
                    Util.LogFile.WriteLogMessage("该rv140b相机写入过标识符，且匹配");
                    return ResultB = true;   //可正常抓拍
                }
                else
                {
                    Util.LogFile.WriteLogMessage("该rv140b相机写入过标识符，但不匹配");
                }
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteLogMessage("验证识别rv140b相机参数失败，" + ex.ToString());
            }
            return ResultB;
        }

        public bool CheckCameraE(int loginID)
        {
            bool ResultB = false;
            try
            {
                // A negative login ID fails the check without calling the SDK.
                if (loginID < 0)
                {
                    return ResultB;
                }
                CameraE_SDK.T_QueVersionRsp rsp = new CameraE_SDK.T_QueVersionRsp();
                int returnvalue = CameraE_SDK.Net_QuerySysVersion(loginID, ref rsp);

                byte[] rsppassword = new byte[256];
                int Temp = CameraE_SDK.Net_ReadTwoEncpyption(loginID, rsppassword, 256);
                // Both the version query, which supplies the serial, and the read of the stored
                // value must succeed: returnvalue 0 and a positive Temp.
                if (returnvalue == 0 && Temp > 0)
                {
                    // Every NUL character is removed, not only trailing ones, before comparing.
                    string serial = Encoding.Default.GetString(rsp.szSerialNum).Replace("\0", "");     //相机序列号
                    string currentversion = Encoding.Default.GetString(rsppassword).Replace("\0", ""); ;

                    // An empty stored value counts as never written; it is logged and the result
                    // stays false.
                    if (!string.IsNullOrEmpty(currentversion))
                    {
                        string password = CalculateInOutCameraPassword(serial);//通过进出口类型生成对应的密码
                        if (currentversion == password)
                        {
                            Util.LogFile.WriteLogMessage("该RV140E相机写入过标识符，且匹配");
                            return ResultB = true;   //可正常抓拍
                        }
                        else
                        {
                            Util.LogFile.WriteLogMessage("该RV140E相机写入过标识符，但不匹配");
                        }
                    }
                    else
                    {
                        Util.LogFile.WriteLogMessage("该RV140E相机未写入过标识符");
                    }

                }
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteLogMessage("验证识别RV140E相机参数失败，" + ex.ToString());
            }
            return ResultB;
        }

        #region 获取大华相机权限验证ID
        /// <summary>
        /// 获取用户信息,目前是用machine name保存的Custom Data
        /// </summary>
        /// <returns></returns>
        public string GetCustomData(int pLoginID)
        {
            string resStr = string.Empty;
            IntPtr pOutBuffer = IntPtr.Zero;
            IntPtr pCfg1 = IntPtr.Zero;
            UInt32 dwRetLen = 0;
            // Size of the unmanaged buffer that receives the raw "General" configuration, 1 MiB.
            UInt32 dwOutBufferSize = 1024 * 1024;
            UInt32 nBufferLen = 0;

            try
            {
                pOutBuffer = Marshal.AllocHGlobal((int)dwOutBufferSize);
                string szCommand = "General";

                // If this call fails, resStr stays empty, and CheckCustomData then decrypts and
                // compares that empty string.
                bool bRet = Dahua_SDK.CLIENT_GetNewDevConfig(pLoginID, szCommand, -1, pOutBuffer, dwOutBufferSize, ref dwRetLen, 10000);

                if (bRet)
                {
                    CFG_CMD_DEV_GENERRAL dev = new CFG_CMD_DEV_GENERRAL();
                    nBufferLen = (uint)Marshal.SizeOf(dev);
                    pCfg1 = Marshal.AllocHGlobal((int)nBufferLen);

                    bool rb = Dahua_SDK.CLIENT_ParseData(szCommand, pOutBuffer, pCfg1, nBufferLen, System.IntPtr.Zero);
                    dev = (CFG_CMD_DEV_GENERRAL)Marshal.PtrToStructure(pCfg1, typeof(CFG_CMD_DEV_GENERRAL));
                    // The machine-name field holds the stored identifier; NULs are stripped.
                    resStr = Encoding.Default.GetString(dev.szMachineName).Replace("\0", "");
                }
            }
            finally
            {
                // Both buffers are freed even when an exception is thrown. FreeHGlobal does
                // nothing for IntPtr.Zero, so a never-allocated pCfg1 is harmless.
                Marshal.FreeHGlobal(pOutBuffer);
                Marshal.FreeHGlobal(pCfg1);
                pOutBuffer = IntPtr.Zero;
                pCfg1 = IntPtr.Zero;
            }

            return resStr;
        }
        #endregion

        #region 根据序列号和进出口生成口令
        /// <summary>
        /// 根据序列号和进出口生成口令
        /// </summary>
        /// <param name="serial"></param>
        /// <returns></returns>
        public string CalculateInOutCameraPassword(string serial)
        {
            // ishex is true when serial contains any character outside 0-9a-fA-F.
            bool ishex = System.Text.RegularExpressions.Regex.IsMatch(serial, @"[^0-9a-fA-F]+");
            StringBuilder pData_out = new StringBuilder();

            string ekey = Get_DES3KeyByCamera();
            // A serial longer than 16 characters, or one with such characters, is cut to its last
            // 8 characters and converted by Util.StringToByte.Get_StrTo16No. This branch needs at
            // least 8 characters; a 12-digit hex serial is used as is.
            if (serial.Length > 16 || ishex == true)
            {
                serial = Util.StringToByte.Get_StrTo16No(serial.Substring(serial.Length - 8, 8));  //截取SN号的最后8位
            }
            // Left-padded with '0' to 16 characters, so "A1B2C3D4" becomes "00000000A1B2C3D4";
            // with Mode 0, the output is returned as the expected device value.
            DES3_Encryption(ekey, serial.PadLeft(16, '0'), pData_out, 0);  //DES3加密

            string DES3_Cipher = pData_out.ToString();
            return DES3_Cipher;
        }
        #endregion
    }
}
