/*
 * Builds the strings the parking system passes around: payment write-off order numbers, display
 * plates, operator names, invoice and robot QR code payloads, openid pseudo-plates, capture image
 * paths and park-prefixed GUIDs. Most read static values from ConfigInfo, and the methods share no
 * other state, so they need no call order. Several catch exceptions and return an empty string or
 * false instead of throwing. Plates made by BuildOpenid start with "openid", which
 * GetDisPlayCarCode uses to show "无车牌".
 */
using System;
using System.Linq;
using System.Web;
using System.Xml.Serialization;
using Util;
using System.Windows.Forms;

using System.ServiceModel;
using System.ServiceModel.Description;

using DormeVo.BLL;
using DormeVo.Model;
using Newtonsoft.Json.Linq;


namespace DormeVo.Commons.CommonBusiness
{
    public class OperateDataClass
    {
        /// <summary>
        /// 生成停车付费减免用的消费单号
        /// </summary>
        public static string GetJQRXDiscountWriteOffOrderNo(string chargeRecordID, DateTime payTime)
        {
            try
            {
                // The result has the form parkId_chargeRecordID_yyyyMMddHHmmss, so one charge
                // record paid at different seconds gives different numbers; any exception here
                // returns "".
                return ConfigInfo.publicParam.xb_car_park_id + "_" + chargeRecordID + "_" + payTime.ToString("yyyyMMddHHmmss");
            }
            catch
            {
                return "";
            } 
        }

        /// <summary>
        /// 得到显示的车牌
        /// </summary>
        public static String GetDisPlayCarCode(String carCode)
        {
            String ret = carCode;

            if (!string.IsNullOrEmpty(carCode))
            {
                // A plate that is null or empty is returned unchanged; only values carrying the
                // openid prefix are replaced.
                if (carCode.StartsWith("openid"))
                {
                    ret = "无车牌";
                }
            } 
            
            return ret;
        }

        /// <summary>
        /// 得到操作员名称
        /// </summary>
        public static String GetOperatorName(int operatorID)
        {
            String strName = "";
            try
            {
                // The ConfigInfo constants are matched first as fixed channel names; any other id
                // is looked up through pb_operator, and an exception there is logged and leaves
                // "".
                switch (operatorID)
                {
                    case ConfigInfo.OperatorId_sfj:
                        strName = "自助机";
                        break;
                    case ConfigInfo.OperatorId_Interface:
                        strName = "网络接口";
                        break;
                    case ConfigInfo.OperatorId_xb:
                        strName = "云泊后台";
                        break;
                    case ConfigInfo.OperatorId_JQRX:
                        strName = "机器人";
                        break;
                    case ConfigInfo.OperatorId_SAAS:
                        strName = "SAAS后台";
                        break;
                    default:
                        strName = (new BLL.pb_operator()).Get_OperatorName(operatorID.ToString());
                        break;
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("获取操作员名称,异常" + ex.ToString());
            }
            
            return strName;
        }

        /// <summary>
        /// 是否允许显示减免参数
        /// </summary>
        public static bool IsJMParamVisible(int JMKind)
        {
            bool ret = false;

            try
            {
                // The kind is compared as a string against ConfigInfo.lst_JMKindVisiable, and a
                // failed lookup falls back to false.
                ret = ConfigInfo.lst_JMKindVisiable.Contains(JMKind.ToString());
            }
            catch
            { }

            return ret;
        }

        /// <summary>
        /// 发票二维码
        /// </summary>
        public static String BuildInvoiceQRCode(String carCode, DateTime inTime)
        {
            String ret = "";

            try
            {
                if (!string.IsNullOrEmpty(ConfigInfo.publicParam.qrcode_main_url))
                {
                    // The plate is URL-encoded because it can hold non-ASCII characters; the
                    // in_time stamp uses the same yyyyMMddHHmmss form as the order number.
                    ret = ConfigInfo.publicParam.qrcode_main_url + "?park_id=" + ConfigInfo.publicParam.xb_car_park_id
                          + "&license_plate_number=" + System.Web.HttpUtility.UrlEncode(carCode) + "&in_time=" + inTime.ToString("yyyyMMddHHmmss");
                }
                else
                {
                    LogFile.WriteErrorLogMessage("获取发票二维码,失败,qrcode_main_url未赋值");
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("获取发票二维码,异常" + ex.ToString());
            }

            return ret;
        }



        //创建机器人开箱二维码
        public static string BuildRobotOpenQRCode(DateTime startTime, DateTime endTime, String mid)
        {
            String ret = "";

            try
            {
                // Without a mid nothing is built and the caller gets "".
                if (!string.IsNullOrEmpty(mid))
                {
                    JObject jobj = new JObject();
                    jobj.Add("mid", mid);
                    jobj.Add("start_time", startTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    jobj.Add("end_time", endTime.ToString("yyyy-MM-dd HH:mm:ss"));

                    String str = Newtonsoft.Json.JsonConvert.SerializeObject(jobj);
                    LogFile.WriteLogMessage("获取机器人开箱二维码加密前：" + str);

                    // The serialized JSON is logged before encoding, then the encoded text gets
                    // the "cancel_" prefix that marks the code for the robot.
                    String strCode = BlowJobs.BJNetComm.encString_SIMPLE_CHANGE(str);
                    ret = "cancel_" + strCode;
                }
                else
                {
                    LogFile.WriteErrorLogMessage("获取机器人开箱二维码,失败,mid未赋值");
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("获取机器人开箱二维码,异常" + ex.ToString());
            }

            return ret;
        }

        //生成PX类型的openid
        public static string BuildPXOpenid(string serial)
        {
            // The serial is read as hexadecimal into a UInt64 and padded to 20 decimal digits, the
            // width of UInt64.MaxValue; "FF" becomes 255, giving "openidPX_00000000000000000255".
            // Invalid hex or more than 16 hex digits throws, with no catch here.
            return BuildOpenid("PX", Convert.ToUInt64(serial, 16).ToString().PadLeft(20, '0'));
        }

        //生成openid
        public static string BuildOpenid(string type, string content)
        {
            // The type and content are joined as they are, so a null content still yields "openid"
            // + type + "_".
            return "openid" + type + "_" + content;
        }

        /// <summary>
        /// Produces a relative path grouped by day and plate; the millisecond stamp keeps two
        /// captures of one plate within the same second apart.
        /// </summary>
        public static String BuildCarImagePath(String carCode, DateTime time)
        {
            String ret = "\\Capture_Images\\" + time.ToString("yyyyMMdd") + "\\" + carCode + "\\" + carCode + "_" + time.ToString("yyyyMMddHHmmssfff") + ".jpg";
            return ret;
        }

        //获取停车场GUID
        public static String GetParkGUID()
        {
            String ret = "";

            // The park id is preferred with "_", then ParkUniqueID with "-", and only when both
            // are empty is the bare GUID used.
            if (!string.IsNullOrEmpty(ConfigInfo.publicParam.xb_car_park_id))
            {
                ret = ConfigInfo.publicParam.xb_car_park_id + "_" + ConfigInfo.GetGUID();
            }
            else if (!string.IsNullOrEmpty(ConfigInfo.ParkUniqueID))
            {
                ret = ConfigInfo.ParkUniqueID + "-" + ConfigInfo.GetGUID();
            }
            else
            {
                ret = ConfigInfo.GetGUID();
            }
            return ret;
        }
    }
}
