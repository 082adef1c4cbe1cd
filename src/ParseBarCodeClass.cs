using System;
using System.Text;
using DormeVo.BLL;
using System.ServiceModel;
using Util;

namespace DormeVo.Commons
{
     /// <summary>
    /// 条码和二维码解析处理
    /// </summary>
    public class ParseBarCodeClass
    {
          #region "条码和二维码解析处理"
        /// <summary>
        /// 解析条码(二维码去掉站点地址),获取该条码关联的相关信息
        /// </summary>
        /// <param name="BarCode16">条码</param>
        /// <param name="StationNo">站点编号</param>
        /// <param name="ChargeRuleId">收费规则编号</param>
        public static void ParseBarCode(string BarCode16, out string StationNo, out int ChargeRuleId)
        {
            // The code is run through the native DES3 routine in mode 1, and the output is read as
            // hex. Chars 0-1 hold the station number and chars 2-3 the year within the century.
            // Chars 4-11 hold 32 bits: bits 0-3 month, 4-8 day, 9-13 hour, 14-19 minute, 20-25
            // second, 26-27 charge rule.
            System.Text.StringBuilder outenstr = new System.Text.StringBuilder(20);
            CioNativeMethod.DES3_Encryption(CioNativeMethod.Get_DES3Key(), BarCode16, outenstr, 1);
            BarCode16 = outenstr.ToString();
            StationNo = Convert.ToInt32(BarCode16.Substring(0, 2), 16).ToString();
            string str3 = BarCode16.Substring(2, 2);
            int num = Convert.ToInt32(str3, 16);
            string str4 = BarCode16.Substring(4, 8);
            string str5 = Convert.ToString(Convert.ToInt64(str4, 0x10), 2).PadLeft(0x20, '0');
            string str6 = Convert.ToInt32(str5.Substring(0, 4), 2).ToString();
            string str7 = Convert.ToInt32(str5.Substring(4, 5), 2).ToString();
            string str8 = Convert.ToInt32(str5.Substring(9, 5), 2).ToString();
            string str9 = Convert.ToInt32(str5.Substring(14, 6), 2).ToString();
            string str10 = Convert.ToInt32(str5.Substring(20, 6), 2).ToString();
            // The charge rule is 2 bits plus 1, so it ranges 1 to 4.
            ChargeRuleId  = Convert.ToInt32(str5.Substring(0x1a, 2), 2) + 1;
            // The century comes from the current year, for example "20", followed by the decoded
            // year and the zero-padded fields in yyyyMMddHHmmss order.
            string s = DateTime.Now.Year.ToString().Substring(0, 2) + num + str6.PadLeft(2, '0') + str7.PadLeft(2, '0') + str8.PadLeft(2, '0') + str9.PadLeft(2, '0') + str10.PadLeft(2, '0');
            DateTime dt = DateTime.Now;
            try
            {
                dt = DateTime.ParseExact(s, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);

            }
            catch { };
        }

        public static string InterceptTwoBarCode(string twoBarCode)
        {
            // Takes the last 20 characters and throws when the input is shorter than 20.
            return twoBarCode.Substring(twoBarCode.Length - 20, 20);
        }
        /// <summary>
        /// 获取数据表中卡号
        /// </summary>
        /// <param name="serial">票箱进口打印的条码/二维码</param>
        /// <returns></returns>
        public static string GetRealSerial(string serial)
        {
            string retserial = string.Empty;
            try
            {
                // A 20-digit decimal card number becomes 16-char uppercase hex. For example,
                // "00000000000000000255" gives "00000000000000FF". Values above UInt64 range throw
                // and are logged, leaving "".
                if (serial.Length == 20)//20位的是不含二维码前缀的条码
                {
                    System.Text.StringBuilder outenstr = new System.Text.StringBuilder(20);
                    retserial = Convert.ToUInt64(serial).ToString("x").PadLeft( 16,'0').ToUpper();
                }
                // && binds before ||. Accepted forms are 63 chars with a leading space, any 64
                // chars, or the configured prefix plus 20 digits. A null serial throws and returns
                // "".
                if (serial.Length == 63 && serial.IndexOf(' ') == 0 || serial.Length==64 || (!string.IsNullOrEmpty(ConfigInfo.BoxQRCodeAddress) && 
                    serial.Length == ConfigInfo.BoxQRCodeAddress.Length + 20 && serial.StartsWith(ConfigInfo.BoxQRCodeAddress)))//63/64位的则是含二维码前缀的条码
                {
                    string code = InterceptTwoBarCode(serial);
                    retserial = Convert.ToUInt64(code).ToString("x").PadLeft(16,'0').ToUpper(); ;
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("解析票箱进口打印的条码/二维码,异常" + ex.ToString());
            }
            return retserial;
        }
        /// <summary>
        /// 判断是否是进场打印的条码
        /// </summary>
        /// <param name="Serial">票箱进口打印的条码/二维码</param>
        /// <param name="StationType">站点所属类型</param>
        /// <returns></returns>
        public static bool Is_BoxPrintBarCode(string Serial, out string StationType)
        {
            bool result = false;
            //截取条码/二维码前置部分,得到设备系统编号
            string DeviceSysNo = ParseBarCodeClass.Get_BarCodeStationNo(Serial);
            // Station numbers may be stored with or without a leading zero, so both "5" and "05"
            // match the decoded number. Stations of type B or E count as box entrances.
            DormeVo.Model.pb_station StationModel = TableDataCache.AllStationInfoList.Find(b => b.StationNo == DeviceSysNo||b.StationNo=="0"+DeviceSysNo);
            if (StationModel != null)
            {
                StationType = StationModel.StationType;
                if (StationType == "B" || StationType == "E")
                {
                    result = true;
                }
            }
            else
                StationType = "";
            return result;
            
        }
       
        /// <summary>
        /// 截取条码，获取站点编号
        /// </summary>
        /// <param name="BarCode"></param>
        /// <returns></returns>
        public static string Get_BarCodeStationNo(string BarCode)
        {
            string StationNo = string.Empty;
            try
            {
                string BarCode16 = BarCode;
                System.Text.StringBuilder outenstr = new System.Text.StringBuilder(20);
                CioNativeMethod.DES3_Encryption(CioNativeMethod.Get_DES3Key(), BarCode16, outenstr, 1);
                BarCode16 = outenstr.ToString();
                // The station number is returned as unpadded decimal, or "" when decryption or
                // parsing fails.
                StationNo = Convert.ToInt32(BarCode16.Substring(0, 2), 16).ToString();
            }
            catch { }
            return StationNo;
        }
#endregion
    }
}
