/*
 * Keeps one set of string settings in memory, seeded with fixed defaults by the constructor and
 * overlaid from a parameter store through pb_public_param. Init reads each public property from
 * the store by name and keeps the store's value only when it is non-empty and differs, and
 * TimingInit repeats that every five minutes on a background thread. SelfCheck compares the stored
 * machine serial with the machine's registration code, may clear and persist the park and login
 * fields, and then tries to restore them from an AppMobileServer.ini file through SetXBParam. Init
 * should run before SelfCheck, because until then localserial is empty and the check always fails.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;
using System.Threading;
using DormeVo.Model;
using Util;
using DormeVo.BLL;

namespace DormeVo.Commons
{
    /// <summary>
    /// 公共参数类
    /// </summary>
    public class PublicParam
    {
        /// <summary>
        ///自检是否强制校验（校验不成功删除行呗车场数据），1：强制，其他：非强制
        /// </summary>
        public string is_strong_check { get; set; }
        /// <summary>
        /// 上次登录电脑的序列号
        /// </summary>
        public string localserial { get; set; }
        /// <summary>
        /// 行呗停车场id
        /// </summary>
        public string xb_car_park_id { get; set; }
        /// <summary>
        /// 行呗停车场名称
        /// </summary>
        public string xb_car_park_name { get; set; }
        /// <summary>
        /// 行呗服务地址
        /// </summary>
        public string xb_main_url { get; set; }
        /// <summary>
        /// 行呗登录账号
        /// </summary>
        public string xb_login_name { get; set; }
        /// <summary>
        /// 行呗登录密码
        /// </summary>
        public string xb_login_pass { get; set; }
        /// <summary>
        /// 行呗本机机器码
        /// </summary>
        public string xb_machine_code { get; set; }
        /// <summary>
        /// 行通微课地址
        /// </summary>
        public string po_main_url { get; set; }
        /// <summary>
        /// 云停车地址
        /// </summary>
        public string saas_main_url { get; set; }
        /// <summary>
        /// 行呗请求web service的地址
        /// </summary>
        public string ws_main_url { get; set; }
        /// <summary>
        /// minio图片服务地址
        /// </summary>
        public string qrcode_main_url { get; set; }

        /// <summary>
        /// 外挂服务端口号
        /// </summary>
        public string jqrx_service_port { get; set; }

        /// <summary>
        /// 载入图片的保存路径
        /// </summary>
        public string io_image_dir { get; set; }
        /// <summary>
        /// 阿里云Access Key ID
        /// </summary>
        [Param("hide")]
        public string aliyun_accessKeyId { get; set; }
        /// <summary>
        /// 阿里云Access Key Secret
        /// </summary>
        [Param("hide")]
        public string aliyun_accessKeySecret { get; set; }
        /// <summary>
        /// endPoint是访问阿里云OSS的域名
        /// </summary>
        [Param("hide")]
        public string aliyun_endPoint { get; set; }
        /// <summary>
        /// 您使用的OSS存储空间（Bucket）名称
        /// </summary>
        [Param("hide")]
        public string aliyun_bucketName { get; set; }
        /// <summary>
        /// 停车场入口图片文件上传到OSS上的路径
        /// </summary>
        public string aliyun_parkingEntranceDir { get; set; }
        /// <summary>
        /// 停车场出口图片文件上传到OSS上的路径
        /// </summary>
        public string aliyun_parkingDepartureDir { get; set; }
        /// <summary>
        /// 停车场其他图片文件上传到OSS上的路径
        /// </summary>
        public string aliyun_parkingDefDir { get; set; }
        /// <summary>
        /// FTP服务器--IP地址或域名
        /// </summary>
        [Param("hide")]
        public string ftp_ip { get; set; }
        /// <summary>
        /// FTP服务器--用户名称
        /// </summary>
        [Param("hide")]
        public string ftp_userName { get; set; }
        /// <summary>
        /// FTP服务器--用户密码
        /// </summary>
        [Param("hide")]
        public string ftp_passWord { get; set; }
        /// <summary>
        /// 行呗卡公共系统用户查询卡
        /// </summary>
        [Param("hide")]
        public string xb_card_system_querycard { get; set; }


        /// <summary>
        /// 行呗卡公共系统核验卡
        /// </summary>
        [Param("hide")]
        public string xb_card_system_verifycard { get; set; }
        /// <summary>
        /// 行通微课调用方法
        /// </summary>
        [Param("hide")]
        public string po_sendInstant { get; set; }

        /// <summary>
        /// 扫码缴费页面地址
        /// </summary>
        public string xb_change_qrcode_url { get; set; }
        /// <summary>
        /// 创建二维码地址
        /// </summary>
        [Param("hide")]
        public string xb_create_qrcode { get; set; }
        /// <summary>
        /// 获取openid的地址
        /// </summary>
        [Param("hide")]
        public string xb_get_openid { get; set; }

        /// <summary>
        /// Sets the fallback for every property; Init passes these values to the store as defaults
        /// and keeps them whenever the store returns nothing new. is_strong_check starts as "1", so
        /// unless the store holds another value, a failed SelfCheck clears the park and login
        /// fields.
        /// </summary>
        public PublicParam()
        {
            is_strong_check = "1";
            localserial = "";
            xb_car_park_id = "";
            xb_car_park_name = "";
            xb_main_url = "";
            xb_login_name = "";
            xb_login_pass = "";
            xb_machine_code = "";
            saas_main_url = "http://saas.paysvc.example/";
            po_main_url = "";
            ws_main_url = "";
            qrcode_main_url = "";
            // The port is read from Host once, at construction, and kept as text so Init treats it
            // like the other string settings.
            jqrx_service_port = Host.Get_JQRXMachineService_Port().ToString();
            io_image_dir = "";
            aliyun_accessKeyId = "YOUR_ACCESS_KEY_ID";
            aliyun_accessKeySecret = "YOUR_ACCESS_KEY_SECRET";
            aliyun_endPoint = "oss-cn-hangzhou.aliyuncs.com";
            aliyun_bucketName = "YOUR_BUCKET_NAME";
            aliyun_parkingEntranceDir = "temporary/parking_entrance";
            aliyun_parkingDepartureDir = "temporary/parking_departure";
            aliyun_parkingDefDir = "temporary/parking_defparture";
            ftp_ip = "ftp.paysvc.example";
            ftp_userName = "YOUR_FTP_USER";
            ftp_passWord = "YOUR_FTP_PASSWORD";
            xb_card_system_querycard = "CardSystem/saas/queryCardToRALNONO.do";
            xb_card_system_verifycard = "CardSystem/verify/verifyCardToRALNONO.do";
            po_sendInstant = "postoffice/client.do?method=sendInstant";
            xb_create_qrcode = "http://www.paysvc.example/wechat/user/LongUserNoPlateController/createQrcodeUrl.do";
            xb_get_openid = "http://www.paysvc.example/wechat/user/LongUserNoPlateController/getOpenId.do";
            xb_change_qrcode_url = "http://www.paysvc.example/wechat/change/gateway.do?id={0}";
        }

        /// <summary>
        /// Overlays stored values onto this instance one property at a time, using the property
        /// name as the store key. Example: if xb_car_park_id holds "" and the store returns "12",
        /// the property becomes "12"; if the store returns "", the current value stays, so Init
        /// cannot clear a setting.
        /// </summary>
        public void Init()
        {
            try
            {
                // Public instance properties only, which in this class are all strings.
                PropertyInfo[] propertyInfos = this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
                if (propertyInfos.Length > 0)
                {
                    pb_public_param pb_public_param = new pb_public_param();
                    foreach (var item in propertyInfos)
                    {
                        // Matches value types or any type whose name begins with "String"; every
                        // property of this class is a string, so all of them pass.
                        if (item.PropertyType.IsValueType || item.PropertyType.Name.StartsWith("String"))
                        {
                            // Each property must be non-null here; the constructor gives all of
                            // them a value, and a throw would end the pass for every later
                            // property through the outer catch.
                            string default_value = item.GetValue(this, null).ToString();
                            string log_default_value = default_value;
                            ParamAttribute paramAttrObj = Attribute.GetCustomAttribute(item, typeof(ParamAttribute)) as ParamAttribute;
                            // For properties marked [Param("hide")] the store call receives an
                            // empty default instead of the real value, while the comparison below
                            // still uses the real value.
                            if (paramAttrObj != null && paramAttrObj.type == "hide")
                            {
                                //隐藏参数值的输出
                                log_default_value = "";
                            }
                            string name = item.Name;
                            string value = pb_public_param.GetValueByName(name, log_default_value);
                            // Writes only a non-empty value that differs from the current one, so
                            // unchanged settings are left untouched.
                            if (!string.IsNullOrEmpty(value) && !default_value.Equals(value))
                            {
                                item.SetValue(this, value, null);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure stops the pass where it happened; properties already updated keep
                // their new values.
                Util.LogFile.WriteErrorLogMessage("初始化公共参数异常" + ex.ToString());
            }
        }
        /// <summary>
        /// 定时5分钟检查一次数据
        /// </summary>
        public void TimingInit()
        {
            // Each call starts its own thread, so calling this twice runs two refresh loops. The
            // thread is a background thread and does not keep the process alive; it sleeps first,
            // so the first refresh comes 300000 ms (5 minutes) after the call.
            new Thread(new ThreadStart(() =>
            {
                while (true)
                {
                    // Init already logs its own errors; this empty catch keeps the loop alive if
                    // the sleep or anything else throws.
                    try
                    {
                        Thread.Sleep(1000 * 60 * 5);
                        Init();
                    }
                    catch
                    {

                    }

                }
            })) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Reads one setting straight from the store through a new pb_public_param, without
        /// touching the values held in memory.
        /// </summary>
        public static string GetValueByName(string name)
        {
            string value = "";
            value = new pb_public_param().GetValueByName(name);
            return value;
        }
        /// <summary>
        /// Returns false when the write throws. The exception is logged with the name only, as the
        /// value can be a password.
        /// </summary>
        public static bool SetValueByName(string name, string value)
        {
            bool result = false;
            try
            {
                // Callers in this file do not check the returned flag.
                result = new pb_public_param().SetValueByName(name, value);
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("设置公共参数异常：" + name + ";" + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// 自检，校验本地机器序列号是否与数据库的一致
        /// 行呗相关参数的自检
        /// </summary>
        public void SelfCheck(string AppMobileServerDirPath, Action actionAfterCheck)
        {
            // Runs in three steps: compare serials, restore from the ini file when the park id or
            // serial is empty, then invoke actionAfterCheck. Any exception skips the remaining
            // steps, including the callback, and is only logged.
            try
            {
                // A mismatch is either side being empty or the two differing; with a never-stored
                // serial, localserial is "" and the check fails even on the right machine.
                string localSerial = SysInfo.GetRegistrationCode();
                if (
                    string.IsNullOrEmpty(localSerial) ||
                    string.IsNullOrEmpty(localserial) ||
                    localserial != localSerial
                    )
                {
                    // Only the exact string "1" clears data; any other value, including empty,
                    // just logs the mismatch.
                    if (is_strong_check == "1")
                    {
                        //强制
                        string log = "warn：公共参数自检失败，强制删除车场信息，本地电脑序列号："
                            + localSerial + "数据库序列号：" + localserial + ";车场ID：" + xb_car_park_id
                            + ";" + xb_car_park_name + ";" + xb_login_name + ";******;" + xb_machine_code + ";操作电脑终端" + Host.Get_ComputerName();
                        LogFileCode.Write_SystemErrorLogs(log, 0);
                        Util.LogFile.WriteLogMessage(log);
                        // Adopting the current registration code lets the next check on this
                        // machine pass, while the park and login fields stay empty until restored.
                        localserial = localSerial;
                        // 1.序列号不同，说明不是同一台机器。清除数据库的行呗信息。
                        xb_car_park_id = "";
                        xb_car_park_name = "";
                        xb_login_name = "";
                        xb_login_pass = "";
                        xb_machine_code = "";
                        // Persisting the cleared values matters: if the store kept the old ones,
                        // the next Init would copy them back, since it overwrites with any
                        // non-empty differing value.
                        SetValueByName("localserial", localserial);
                        SetValueByName("xb_car_park_id", xb_car_park_id);
                        SetValueByName("xb_car_park_name", xb_car_park_name);
                        SetValueByName("xb_login_name", xb_login_name);
                        SetValueByName("xb_login_pass", xb_login_pass);
                        SetValueByName("xb_machine_code", xb_machine_code);
                    }
                    else
                    {
                        string log = "warn：公共参数自检失败，本地电脑序列号：" + localSerial + "数据库序列号：" +
                            localserial + ";车场ID：" + xb_car_park_id;
                        LogFileCode.Write_SystemErrorLogs(log, 0);
                        Util.LogFile.WriteLogMessage(log);

                    }

                }
                //如果车场id为空，则从ini文件中恢复公共参数
                if (string.IsNullOrEmpty(xb_car_park_id) || string.IsNullOrEmpty(localserial))
                {
                    // Restoration runs after a strong-check wipe and also whenever the park id or
                    // serial was never set, regardless of is_strong_check.
                    Util.LogFile.WriteLogMessage("-----------------AppMobileServer.in目录路径：" + AppMobileServerDirPath);
                    if (!string.IsNullOrEmpty(AppMobileServerDirPath) && Directory.Exists(AppMobileServerDirPath))
                    {
                        //从app服务的ini文件里读取行呗的识别码校验之后，设置行呗参数和登录参数
                        string file2013Path = Path.Combine(AppMobileServerDirPath, "AppMobileServer.ini");
                        Util.LogFile.WriteLogMessage("-----------------AppMobileServer.in文件路径：" + file2013Path);
                        if (File.Exists(file2013Path))
                        {
                            string parkId = "";
                            string loginName = "";
                            string loginPass = "";
                            string machineCode = "";
                            string localSerial_file = "";
                            // Each key is read with a sentinel default and a size of 100; a
                            // missing key, the sentinel or an empty value all yield "". The buffer
                            // is replaced before every read so no text from the previous key
                            // remains.
                            StringBuilder sbReadValue = new StringBuilder();
                            //loginName
                            FileClass.GetPrivateProfileString("MobileServerInfo", "loginName", "读取失败", sbReadValue, 100, file2013Path);
                            if (sbReadValue.ToString() != "读取失败" && sbReadValue.ToString() != "")
                            {
                                loginName = sbReadValue.ToString();
                            }
                            else
                            {
                                loginName = "";
                            }
                            //loginPass
                            sbReadValue = new StringBuilder();
                            FileClass.GetPrivateProfileString("MobileServerInfo", "loginPass", "读取失败", sbReadValue, 100, file2013Path);
                            if (sbReadValue.ToString() != "读取失败" && sbReadValue.ToString() != "")
                            {
                                loginPass = sbReadValue.ToString();
                            }
                            else
                            {
                                loginPass = "";
                            }
                            //machineCode
                            sbReadValue = new StringBuilder();
                            FileClass.GetPrivateProfileString("MobileServerInfo", "machineCode", "读取失败", sbReadValue, 100, file2013Path);
                            if (sbReadValue.ToString() != "读取失败" && sbReadValue.ToString() != "")
                            {
                                machineCode = sbReadValue.ToString();
                            }
                            else
                            {
                                machineCode = "";
                            }
                            //parkId
                            sbReadValue = new StringBuilder();
                            FileClass.GetPrivateProfileString("MobileServerInfo", "parkId", "读取失败", sbReadValue, 100, file2013Path);
                            if (sbReadValue.ToString() != "读取失败" && sbReadValue.ToString() != "")
                            {
                                parkId = sbReadValue.ToString();
                            }
                            else
                            {
                                parkId = "";
                            }
                            //LocalSerial
                            sbReadValue = new StringBuilder();
                            FileClass.GetPrivateProfileString("MobileServerInfo", "LocalSerial", "读取失败", sbReadValue, 100, file2013Path);
                            if (sbReadValue.ToString() != "读取失败" && sbReadValue.ToString() != "")
                            {
                                localSerial_file = sbReadValue.ToString();
                            }
                            else
                            {
                                localSerial_file = "";
                            }
                            // The ini serial is checked against GetOldLocalSerial's value, not
                            // against the registration code used above, so the two checks can
                            // disagree.
                            String oldLocalSerial = LocalMachineInfoHelper.GetOldLocalSerial();
                            Util.LogFile.WriteLogMessage("----------------行呗本地电脑序列号（老）：" + oldLocalSerial +
                                ";文件内序列号：" + localSerial_file +
                                ";parkid:" + parkId +
                                ";loginName:" + loginName +
                                ";loginPass:******" +
                                ";machineCode:" + machineCode
                                );
                            // Both must match and the file's serial must be non-empty; an ini file
                            // without LocalSerial is never accepted.
                            if (!string.IsNullOrEmpty(localSerial_file) && localSerial_file == oldLocalSerial)
                            {//ini文件校验成功
                                // Writes through the shared ConfigInfo.publicParam rather than
                                // this, keeping that instance's park name because no name key is
                                // read from the ini; when this is a different instance, its own
                                // fields stay empty. SetXBParam also does nothing if parkId is
                                // empty.
                                ConfigInfo.publicParam.SetXBParam(parkId, ConfigInfo.publicParam.xb_car_park_name,
                                    loginName, loginPass, machineCode);

                            }
                            else
                            {
                                string log = "info：行呗AppMobileServer.ini本地序列号（老）校验失败，本地电脑序列号（老）：" + oldLocalSerial +
                                    "文件内序列号：" + localSerial_file;
                                LogFileCode.Write_SystemErrorLogs(log, 0);
                                Util.LogFile.WriteLogMessage(log);

                            }
                        }
                    }
                }
                // Runs whether or not anything was restored; an exception thrown by the callback
                // is caught below and logged as a self-check failure.
                if (actionAfterCheck != null)
                {
                    actionAfterCheck();
                }
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("公共参数自检（只允许通信服务和外挂服务调用）异常" + ex.ToString());
            }
        }

        /// <summary>
        /// Applies and persists the park and login fields only when the park id is non-empty;
        /// otherwise nothing changes and nothing is logged. A null or empty park name is stored as
        /// "", while the other values are taken as given. Each store write is a separate call whose
        /// result is ignored.
        /// </summary>
        public void SetXBParam(string xb_car_park_id, string xb_car_park_name, string xb_login_name, string xb_login_pass, string xb_machine_code)
        {
            try
            {
                if (!string.IsNullOrEmpty(xb_car_park_id))
                {
                    this.xb_car_park_id = xb_car_park_id;
                    this.xb_car_park_name = !string.IsNullOrEmpty(xb_car_park_name) ? xb_car_park_name : "";
                    this.xb_login_name = xb_login_name;
                    this.xb_login_pass = xb_login_pass;
                    this.xb_machine_code = xb_machine_code;
                    PublicParam.SetValueByName("xb_car_park_id", this.xb_car_park_id);
                    PublicParam.SetValueByName("xb_car_park_name", this.xb_car_park_name);
                    PublicParam.SetValueByName("xb_login_name", this.xb_login_name);
                    PublicParam.SetValueByName("xb_login_pass", this.xb_login_pass);
                    PublicParam.SetValueByName("xb_machine_code", this.xb_machine_code);
                    string log = "info：行呗参数设置，车场id:" + xb_car_park_id + ";车场名称：" + xb_car_park_name +
                    ";行呗账号：" + xb_login_name + ";行呗密码：******" + ";行呗机器码：" + xb_machine_code;
                    LogFileCode.Write_SystemErrorLogs(log, 0);
                    Util.LogFile.WriteLogMessage(log);

                }

            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("设置行呗参数异常" + ex.ToString());
            }
        }
    }
    /// <summary>
    /// 自定义属性类型
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Property)]
    public class ParamAttribute : System.Attribute
    {
        /// <summary>
        /// Compared against "hide" in Init; any other text has no effect there.
        /// </summary>
        public string type { get; set; }

        public ParamAttribute(string type)
        {
            this.type = type;
        }
    }
}
