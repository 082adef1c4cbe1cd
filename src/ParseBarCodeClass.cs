/*
 * Reads parking barcodes and QR codes. A 16-character code is passed through
 * CioNativeMethod.DES3_Encryption and then split into fields. The first hex byte gives the station
 * number; further bits hold a timestamp and a charge rule. Get_BarCodeStationNo repeats the
 * station step, and Is_BoxPrintBarCode uses it to match a cached station whose type marks it as an
 * entry ticket box. GetRealSerial turns the 20-digit decimal tail of a printed code into the
 * 16-digit uppercase hex card number kept in the data tables.
 */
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
            // Receives the text produced by the native DES3 call, which is then read as hex
            // characters.
            System.Text.StringBuilder outenstr = new System.Text.StringBuilder(20);
            CioNativeMethod.DES3_Encryption(CioNativeMethod.Get_DES3Key(), BarCode16, outenstr, 1);
            BarCode16 = outenstr.ToString();
            // The first two hex characters give the station number as a decimal string; for
            // example, "0A" gives "10".
            StationNo = Convert.ToInt32(BarCode16.Substring(0, 2), 16).ToString();
            // The next byte is the two-digit year.
            int shortYear = Convert.ToInt32(BarCode16.Substring(2, 2), 16);
            string timeHex = BarCode16.Substring(4, 8);
            // Eight hex characters give 32 bits, left-padded with zeros so fixed bit positions can
            // be used: month 4, day 5, hour 5, minute 6, second 6, charge rule 2; the last 4 bits
            // are not read.
            string timeBits = Convert.ToString(Convert.ToInt64(timeHex, 16), 2).PadLeft(32, '0');
            string month = Convert.ToInt32(timeBits.Substring(0, 4), 2).ToString();
            string day = Convert.ToInt32(timeBits.Substring(4, 5), 2).ToString();
            string hour = Convert.ToInt32(timeBits.Substring(9, 5), 2).ToString();
            string minute = Convert.ToInt32(timeBits.Substring(14, 6), 2).ToString();
            string second = Convert.ToInt32(timeBits.Substring(20, 6), 2).ToString();
            // The two rule bits give 0–3, so ChargeRuleId is always 1–4; for example, bits "10"
            // give 3.
            ChargeRuleId  = Convert.ToInt32(timeBits.Substring(26, 2), 2) + 1;
            // The century comes from the current year; shortYear is added without padding, so a
            // year below 10 makes the text one digit short.
            string timeText = DateTime.Now.Year.ToString().Substring(0, 2) + shortYear + month.PadLeft(2, '0') + day.PadLeft(2, '0') + hour.PadLeft(2, '0') + minute.PadLeft(2, '0') + second.PadLeft(2, '0');
            DateTime dt = DateTime.Now;
            try
            {
                // A timestamp that does not parse is ignored and leaves the StationNo and
                // ChargeRuleId outputs unaffected.
                dt = DateTime.ParseExact(timeText, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);

            }
            catch { };
        }

        public static string InterceptTwoBarCode(string twoBarCode)
        {
            // Takes the last 20 characters; a string shorter than 20 throws
            // ArgumentOutOfRangeException.
            return twoBarCode.Substring(twoBarCode.Length - 20, 20);
        }
        /// <summary>
        /// 获取数据表中卡号
        /// </summary>
        /// <param name="serial">票箱进口打印的条码/二维码</param>
        /// <returns></returns>
        public static string GetRealSerial(string serial)
        {
            // Stays empty when the input matches none of the accepted lengths or when the
            // conversion throws.
            string retserial = string.Empty;
            try
            {
                if (serial.Length == 20)//20位的是不含二维码前缀的条码
                {
                    // The 20 digits are read as a decimal UInt64 and written as hex. Example:
                    // "00000000000000000255" becomes 255, then "ff", then "00000000000000FF". A
                    // value above UInt64.MaxValue overflows and is logged.
                    retserial = Convert.ToUInt64(serial).ToString("x").PadLeft( 16,'0').ToUpper();
                }
                // Because && binds tighter than ||, this accepts a 63-character code that begins
                // with a space, any 64-character code, or the configured BoxQRCodeAddress followed
                // by exactly 20 characters.
                if (serial.Length == 63 && serial.IndexOf(' ') == 0 || serial.Length==64 || (!string.IsNullOrEmpty(ConfigInfo.BoxQRCodeAddress) && 
                    serial.Length == ConfigInfo.BoxQRCodeAddress.Length + 20 && serial.StartsWith(ConfigInfo.BoxQRCodeAddress)))//63/64位的则是含二维码前缀的条码
                {
                    string code = InterceptTwoBarCode(serial);
                    retserial = Convert.ToUInt64(code).ToString("x").PadLeft(16,'0').ToUpper(); ;
                }
            }
            catch (Exception ex)
            {
                // Null or non-numeric input is logged here, and an empty string is returned.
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
            // The station number is decimal text without a leading zero, so the lookup also tries
            // it with one leading zero; for example, "5" also matches "05".
            DormeVo.Model.pb_station StationModel = TableDataCache.AllStationInfoList.Find(b => b.StationNo == DeviceSysNo||b.StationNo=="0"+DeviceSysNo);
            if (StationModel != null)
            {
                StationType = StationModel.StationType;
                // Only station types "B" and "E" count as ticket-box printers; an unknown station
                // returns false with an empty StationType.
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
            // Same first step as ParseBarCode, but any failure returns an empty string instead of
            // throwing.
            string StationNo = string.Empty;
            try
            {
                string BarCode16 = BarCode;
                System.Text.StringBuilder outenstr = new System.Text.StringBuilder(20);
                CioNativeMethod.DES3_Encryption(CioNativeMethod.Get_DES3Key(), BarCode16, outenstr, 1);
                BarCode16 = outenstr.ToString();
                StationNo = Convert.ToInt32(BarCode16.Substring(0, 2), 16).ToString();
            }
            catch { }
            return StationNo;
        }
#endregion
    }
}
