/*
 * Form-field validators that share one convention: each check returns an empty string when the
 * value passes and a warning text when it fails, so results can be tested against "" or
 * concatenated. The short overloads supply a default message and delegate to the overloads that
 * take one. The integer range check runs the number check before parsing. The one-sided length and
 * range checks call the two-sided forms with the other bound left open. Pattern checks go through
 * Regular, which builds a Regex from the given pattern and tests the string.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;

namespace DormeVo.Commons
{
    public class CheckFrom
    {
        /// <summary>
        /// 通过checkType类型选择验证
        /// </summary>
        /// <param name="Value">字符串，检验的文本</param>
        /// <param name="CheckType">int型，检验的类型名</param>
        /// <param name="Msg">Strin型，输出的警告信息</param>
        /// <returns>string，如果不正确返回一个警告信息，如果正确返回空</returns>
        public static string Check(string Value, int CheckType, string Msg)
        {
            string info = string.Empty;
            // Only codes 1 (non-empty) and 2 (phone number) are handled; any other CheckType
            // leaves info empty, which reads as a pass.
            switch (CheckType)
            {
                case 1:
                    info = CheckNull(Value, Msg);
                    break;
                case 2:
                    info = CheckPhoneNumber(Value, Msg);
                    break;
            }
            return info;
        }

        /// <summary>
        /// 通过checkType，选择验证
        /// </summary>
        /// <param name="Value">字符串，检验的文本</param>
        /// <param name="CheckType">int型，检验类型</param>
        /// <returns>string，如果不正确返回一个警告信息，如果正确返回空</returns>
        public static string Check(string Value, int CheckType)
        {
            string info = string.Empty;
            switch (CheckType)
            {
                case 1:
                    info = CheckNull(Value);
                    break;
                case 2:
                    info = CheckPhoneNumber(Value);
                    break;
            }
            return info;
        }

        #region 通用验证方法区

        /// <summary>
        /// 检查一个字符串是否有内容
        /// </summary>
        /// <param name="Str">字符串，检验的字符串</param>
        /// <param name="Msg">string，输出的警告信息</param>
        /// <returns>string，如果不正确返回一个警告信息，如果正确返回空</returns>
        public static string CheckNull(string Str, string Msg)
        {
            string strReturn = string.Empty;
            // Compares against "" only, so null and whitespace-only strings such as "  " count as
            // having content and pass.
            if (Str != "")
            {
                strReturn = "";
            }
            else
            {
                strReturn = Msg;
            }
            return strReturn;
        }
        
        /// <summary>
        /// 检查一个字符串是否有内容
        /// </summary>
        /// <param name="Str">字符串，检验的字符串</param>
        /// <returns>string，如果不正确返回一个警告信息，如果正确返回空</returns>
        public static string CheckNull(string Str)
        {
            string Msg = string.Empty;
            Msg = "不能为空";
            return CheckNull(Str, Msg);
        }

        /// <summary>
        /// 检查一个字符串（字节）的长度在一个区间内
        /// </summary>
        /// <param name="Str">字符串，检验的字符串</param>
        /// <param name="SLen">int型，区间最小值</param>
        /// <param name="ELen">int型，区间最大值</param>
        /// <param name="SMsg">string，区间最小值以下，输出的警告信息</param>
        /// <param name="EMsg">string，区间最大值以上，输出的警告信息</param>
        /// <returns>string，如果不正确返回一个警告信息，如果正确返回空</returns>
        public static string CheckLengh(string Str, int SLen, int ELen, string SMsg, string EMsg)
        {
            string strReturn = string.Empty;
            if (SLen > 0)
            {
                // Counts bytes under Encoding.Default, not characters, so a multibyte character
                // counts more than once; under UTF-8, "中文" is 6 bytes. A null Str makes GetBytes
                // throw.
                if (Encoding.Default.GetBytes(Str).Length < SLen)
                {
                    strReturn += SMsg;
                }
            }
            // A bound of zero or less switches that side off. The two sides are checked
            // independently, so if SLen exceeds ELen a string can fail both and get SMsg and EMsg
            // joined.
            if (ELen > 0)
            {
                if (Encoding.Default.GetBytes(Str).Length > ELen)
                {
                    strReturn += EMsg;
                }
            }
            return strReturn;
        }

        /// <summary>
        /// 检查一个字符串（字节）长度
        /// </summary>
        /// <param name="Str">字符串，检验的字符串</param>
        /// <param name="SLen">int型，最大或最小长度</param>
        /// <param name="SMsg">string,如果不正确信息返回的警告信息</param>
        /// <param name="IsMin">boll型,true：为最小长度，false为最大长度</param>
        /// <returns>string，如果不正确返回一个警告信息，如果正确返回空</returns>
        public static string CheckLengh(string Str, int SLen, string SMsg, Boolean IsMin)
        {
            string strReturn = string.Empty;
            if (IsMin)
            {
                //为最少位数
                strReturn = CheckLengh(Str, SLen, 0, SMsg, "");
            }
            else
            {
                //为最大位数
                strReturn = CheckLengh(Str, 0, SLen, "", SMsg);
            }
            return strReturn;
        }

        ///  <summary>
        ///  检查一个字符串（字节）长度
        ///  </summary>
        ///  <param name="Str">字符串，检验的字符串</param>
        ///  <param name="SLen">int型，最大或最小长度</param>
        /// <param name="IsMin">bollz，true：为最小长度，false为最大长度</param>
        ///  <param name="rev_head">string，文本类型</param>
        ///  <returns>string，如果不正确返回一个警告信息，如果正确返回空</returns>
        public static string CheckLengh(string Str, int SLen, Boolean IsMin, string rev_head)
        {
            string strReturn = string.Empty;
            if (IsMin)
            {
                //为最少位数
                strReturn = CheckLengh(Str, SLen, 0, rev_head + "不能少于" + SLen.ToString() + "个字符", "");
            }
            else
            {
                //为最大位数
                strReturn = CheckLengh(Str, 0, SLen, "", rev_head + "不能多于" + SLen.ToString() + "个字符");
            }
            return strReturn;
        }

        /// <summary>
        /// 检查一个字符串是否数字
        /// </summary>
        /// <param name="Str">字符串，检验的字符串</param>
        /// <param name="Msg">string,如果不正确信息返回的警告信息</param>
        /// <returns>string，如果不正确返回一个警告信息，如果正确返回空</returns>
        public static string CheckNumber(string Str, string Msg)
        {
            string strReturn = string.Empty;
            try
            {
                // Any int.Parse failure, whether null, empty, decimal text such as "1.5" or a
                // value beyond the int range, is caught and turned into Msg; a leading sign and
                // surrounding spaces are accepted, so "-3" and " 7 " pass.
                int tempNum = int.Parse(Str);
            }
            catch
            {
                strReturn = Msg;
            }
            return strReturn;
        }

        /// <summary>
        /// 检查一个字符串是否数字
        /// </summary>
        /// <param name="Str">字符串，检验的字符串</param>
        /// <returns>string，如果不正确返回一个警告信息，如果正确返回空</returns>
        public static string CheckNumber(string Str)
        {
            return CheckNumber(Str, "必须为数字");
        }

        /// <summary>
        /// 检查一个int字符串是否在范围内
        /// </summary>
        /// <param name="Str">字符串，检验的字符串</param>
        /// <param name="SNum">int型，区间最小值</param>
        /// <param name="BNum">int型，区间最大值</param>
        /// <param name="SMsg">区间最小值以下，输出的警告信息</param>
        /// <param name="Bmsg">区间最大值以上，输出的警告信息</param>
        /// <returns>string，如果不正确返回一个警告信息，如果正确返回空</returns>
        public static string CheckNumberAreaForInt(string Str, int SNum, int BNum, string SMsg, string Bmsg)
        {
            string strReturn = string.Empty;
            int num = 0;
            // Running the number check first means the int.Parse below cannot throw.
            strReturn = CheckNumber(Str);
            if (strReturn == "")
            {
                num = int.Parse(Str);
                // Both bounds are inclusive: with SNum 1 and BNum 10, "1" and "10" pass, "0" gives
                // SMsg and "11" gives Bmsg.
                if (num < SNum)
                {
                    strReturn = SMsg;
                }
                else if (num > BNum)
                {
                    strReturn = Bmsg;
                }
            }
            return strReturn;
        }

        /// <summary>
        /// 检查一个int字符串是否在范围内
        /// </summary>
        /// <param name="Str">字符串，检验的字符串</param>
        /// <param name="Num">int型，区间最值</param>
        /// <param name="Msg">区间最值以下，输出的警告信息</param>
        /// <param name="IsMin">boll型,ture指最小，flase指最大</param>
        /// <returns>string，如果不正确返回一个警告信息，如果正确返回空</returns>
        public static string CheckNumberAreaForInt(string Str, int Num, string Msg, Boolean IsMin)
        {
            string strReturn = string.Empty;
            if (IsMin)
            {
                //为最小值
                strReturn = CheckNumberAreaForInt(Str, Num, int.MaxValue, Msg, "");
            }
            else
            {
                //为最大值
                strReturn = CheckNumberAreaForInt(Str, int.MinValue, Num, "", Msg);
            }
            return strReturn;
        }

        /// <summary>
        /// 检查一个字符串是否随机范围内的电话号码
        /// </summary>
        /// <param name="str">字符串，检验的字符串</param>
        /// <param name="Msg">字符串，以此电话号码格式输出警告信息</param>
        /// <returns>string，如果不正确返回一个警告信息，如果正确返回空</returns>
        public static string CheckPhoneNumber(string str, string Msg)
        {
            string strReturn = string.Empty;
            // The whole value must be one of the forms. The first alternative is 11 digits
            // starting with 1.
            string telphone_reg = @"^((1\d{2}\d{8})|(0\d{2,3}-\d{7,8})|(0\d{9,10})|(\d{7,8}))$";
            // Besides the 11-digit form, the pattern accepts 0 plus two or three digits, a hyphen
            // and seven or eight digits (the "0571-88888888" shape of the default message), 0
            // followed by nine or ten digits with no hyphen, or a bare seven or eight digit
            // number. A null str makes Regex.IsMatch throw.
            if (!Regular(str, telphone_reg))
            {
                strReturn = Msg;
            }
            else
            {
                strReturn = "";
            }

            return strReturn;
        }

        /// <summary>
        /// 检查一个字符串是否随机范围内的电话号码
        /// </summary>
        /// <param name="str">字符串，检验的字符串</param>
        /// <returns>string，如果不正确返回一个警告信息，如果正确返回空</returns>
        public static string CheckPhoneNumber(string str)
        {
            return CheckPhoneNumber(str, "电话号码格式不正确。格式：0571-88888888");
        }

        /// <summary>
        /// 检查一个字符串是否符合以Email的字符串
        /// </summary>
        /// <param name="str">字符串，检验的字符串</param>
        /// <param name="Msg">string，以此Email格式输出警告信息</param>
        /// <returns>string，如果不正确返回一个警告信息，如果正确返回空</returns>
        public static string CheckEmail(string str, string Msg)
        {
            string strReturn = string.Empty;
            // Anchored too, so the whole value must be an address.
            string mail_reg = @"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$";
            if (!Regular(str, mail_reg))
            {
                strReturn = Msg;
            }
            else
            {
                strReturn = "";
            }
            return strReturn;
        }
        
        /// <summary>
        /// 检查一个字符串是否符合以Email的字符串
        /// </summary>
        /// <param name="str">字符串，检验的字符串</param>
        /// <returns>string，如果不正确返回一个警告信息，如果正确返回空</returns>
        public static string CheckEmail(string str)
        {
            return CheckEmail(str, "Email格式不正确。格式：temp@mail.example");
        }

        /// <summary>
        /// 判断一个字符串能不能匹配正则表达式
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="strReg">正则表达式</param>
        /// <returns>bool，正则表达式匹配结果，匹配返回true，否则返回false</returns>
        public static bool Regular(string str, string strReg)
        {
            bool blReturn = false;
            // A new Regex is built from strReg on each call with default options, so matching is
            // case-sensitive and an invalid pattern throws ArgumentException here.
            Regex regex = new Regex(strReg);
            blReturn = regex.IsMatch(str);
            return blReturn;
        }

        /// <summary>
        /// 判断一个字符串是否为合法IP地址。
        /// </summary>
        /// <param name="value">要验证的字符串</param>
        /// <returns>是否为IPv4地址</returns>
        public static bool IsIPAddress(string value)
        {
            IPAddress IP;
            //Split用于把一个字符串分割成字符串数组。
            string[] IPArr = value.Split('.');
            if (IPArr.Length != 4)
            {
                return false;
            }
            if (!IPAddress.TryParse(value, out IP))
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
