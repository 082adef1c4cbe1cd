/*
 * Validates the software license held in local storage. The stored string is decrypted in two AES
 * layers: the outer one uses the static key, and the inner one uses a key carried inside the
 * decrypted JSON. The result is deserialized into RegisterData. That data passes only if its
 * software type matches the configuration and its serial list contains this machine's code. A
 * trial license additionally reports its remaining days.
 */
using Util;
using System;
using System.Linq;
using System.Web;
using Newtonsoft.Json.Linq;

using DormeVo.Commons.CommonData;


namespace DormeVo.Commons.CommonBusiness
{
    public class RegisterClass
    {

      /// <summary>
      /// AES key used only for the outer decryption layer in GetRegisterData(string).
      /// </summary>
      public static string key = "YOUR_AES_KEY_16B";
        /// <summary>
        /// 校验注册码
        /// </summary>
        /// <returns>返回值为是否授权;days为剩余天数(非试用授权下无效);counts为剩余调用次数(非试用授权下无效)</returns>
        public static bool CheckRegisterCode(out int days, out int counts)
        {
            // Loads and decrypts the stored license on every call; nothing is cached.
            return CheckRegisterCode(GetRegisterData(), out days, out counts);
        }
        /// <summary>
        /// 校验注册码
        /// </summary>
        /// <param name="registerData">授权数据</param>
        /// <returns>返回值为是否授权;days为剩余天数(非试用授权下无效);counts为剩余调用次数(非试用授权下无效)</returns>
        public static bool CheckRegisterCode(RegisterData registerData, out int days, out int counts) {
            bool isregister = false;
            days = -1;
            // Both out values stay -1 on every failing path, including a null registerData, which
            // returns false without logging.
            counts = -1;
            try
            {
                if (registerData != null)
                {
                    string localserial = SysInfo.GetRegistrationCode();
                    if (string.IsNullOrEmpty(localserial))
                    {
                        LogFile.WriteLogMessage("注册码校验失败：获取当前电脑序列号为空");
                        return false;
                    }
                    if (ConfigInfo.RALNONOType == registerData.ralnono_type)
                    {//判断注册码软件类型是否正确

                        if (registerData.lists_localserial.Contains(localserial))
                        {//判断注册码序列是否包含

                            if (registerData.code_type == 1)
                            {//授权
                                isregister = true;
                                days = 999;
                                counts = 999;
                            }
                            else if (registerData.code_type == 0)
                            {//试用授权(用于软件第一次使用)
                                isregister = true;
                                // Example: with valid_days 30, a registration 10.6 days ago floors
                                // to 10, giving 20. A registration 40 days ago gives max(-10, 0) =
                                // 0. isregister is still true at 0 days, so callers must check
                                // days themselves.
                                days = Math.Max(registerData.valid_days- (int)Math.Floor((DateTime.Now - DateTime.Parse(registerData.register_time)).TotalDays), 0);
                                counts = 999;
                                
                            }
                            else {
                                LogFile.WriteLogMessage("注册码校验失败：注册码码状态异常："+registerData.code_type);
                            }
                        }
                        else
                        {
                            LogFile.WriteLogMessage("注册码校验失败：注册码不包含本服务器");
                        }
                    }
                    else
                    {
                        LogFile.WriteLogMessage("注册码校验失败：注册码与ACS系统类型不匹配");
                    }
                }
            }
            catch (Exception ex )
            {
                // Exceptions such as an unparsable register_time are logged, not rethrown.
                LogFile.WriteErrorLogMessage("校验注册码,异常：" + ex.ToString());
            }
            return isregister;
        }

        /// <summary>
        /// 获取最新的授权信息
        /// </summary>
        /// <returns></returns>
        public static RegisterData GetRegisterData()
        {
            // Reads the license string stored under the "registerinfo" item.
            string strRegisterCode = new DormeVo.BLL.pb_local_info().GetItemValueByKey("registerinfo");

            return GetRegisterData(strRegisterCode);
        }
        /// <summary>
        /// 获取授权信息
        /// </summary>
        /// <param name="str">授权字符串</param>
        /// <returns></returns>
        public static RegisterData GetRegisterData(string str)
        {
            RegisterData registerData = null;
            try {
                // If the outer layer decrypts to an empty string, the method returns null without
                // attempting the inner layer.
                string registercode_temp = Util.AESEncryptUtil.AesDecrypt(str, key);

                if (!string.IsNullOrEmpty(registercode_temp))
                {
                    //二次解密;
                    JObject json_str = JObject.Parse(registercode_temp);
                    // The decrypted JSON must contain "key" and "value". "value" is decrypted
                    // again with "key" to give the RegisterData JSON.
                    string secondKey = json_str["key"].Value<string>();

                    string secondValue = json_str["value"].Value<string>();
                    string encryptContent = Util.AESEncryptUtil.AesDecrypt(secondValue, secondKey);

                    //json转对象;
                    registerData = Util.JSONConvert.Newtonsoft_JsonDeserialize<RegisterData>(encryptContent);
                }
            }
            catch {
                // Any decryption, parsing or missing-field failure yields null, which
                // CheckRegisterCode treats as unlicensed.
                registerData = null;
            }
            return registerData;
        }

        private static string GetRandomStr()
        {
            // Random.Next excludes its upper bound, so the result ranges from 10000000 to 99999998
            // and always has eight digits.
            int str = new Random().Next(10000000, 99999999);
            return str.ToString();
        }
    }
}
