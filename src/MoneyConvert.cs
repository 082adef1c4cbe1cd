/*
 * Turns a decimal amount into a compact string of digits, each followed by a unit letter from a
 * fixed table. GetUpper rounds the absolute value to fen, walks the fen digits left to right and
 * pairs nonzero digits with their units while collapsing runs of zeros; Get_ChargeVioce then
 * replaces any result reaching the 亿 position with "0".
 */
using System;

namespace DormeVo.Commons
{
    public class MoneyConvert
    {
        /// <summary>
        /// Amounts of 100,000,000.00 or more give 11 to 15 fen digits, where the 亿 unit is always
        /// emitted after the leading digit, so IndexOf finds it at index 1 or later and "0" is
        /// returned; the overflow text passes through unchanged.
        /// </summary>
        public static string Get_ChargeVioce(decimal num) {
            string result = GetUpper(num);

            if (result.IndexOf('亿') > 0) {
                result = "0";
            }


            return result;
        }

        //金额转换成数字加单位的字符串
        public static string GetUpper(decimal num)
        {
            string Upper = "0123456789";
            //单位字符
            string CnUnit = "WKHT亿KHTWKHTYJF";
            string digit = "";
            string result = "";
            string fenDigits = "";
            int length;
            int k;
            string digitText = "";
            string unitText = "";
            int zeroCount = 0;
            // Sign is dropped and rounding uses the default to-even midpoint rule, so 2.345
            // becomes 2.34.
            num = Math.Round(Math.Abs(num), 2);


            fenDigits = Convert.ToString((Int64)(num * 100));
            length = fenDigits.Length;
            if (length > 15)
            {               
                return "溢出";
            }
            else
            {
                // Keeps the last length units so unit k pairs with digit k; for 100.05 (fen
                // "10005") the table becomes "HTYJF".
                CnUnit = CnUnit.Substring(15 - length);
                
                for (k = 0; k < length; k++)
                {
                    digit = fenDigits.Substring(k, 1);
                    int digitValue = Convert.ToInt32(digit);

                    // Positions length-3, -7, -11 and -15 are the yuan digit and every fourth
                    // digit to its left; only at these boundaries can a zero digit emit a unit.
                    if (k != length - 3 && k != length - 7 && k != length - 11 && k != length - 15)
                    {
                        if (digit == "0")
                        {
                            digitText = "";
                            unitText = "";
                            zeroCount++;
                        }
                        else
                        {
                            if (digit != "0" && zeroCount != 0)
                            {
                                // A zero run gets a single "0" prefix here only with five or more
                                // fen digits: 10.05 gives "1TY5F", while 100.05 gives "1HY05F".
                                if (length - 2 > 2)
                                {
                                    digitText = "0" + Upper.Substring(digitValue, 1);
                                }
                                else
                                {
                                    digitText = Upper.Substring(digitValue, 1);
                                }
                                
                                unitText = CnUnit.Substring(k, 1);
                                zeroCount = 0;
                            }
                            else
                            {
                                digitText = Upper.Substring(digitValue, 1);
                                unitText = CnUnit.Substring(k, 1);
                                zeroCount = 0;
                            }
                        }
                    }
                    else
                    {
                        if (digit != "0" && zeroCount != 0)
                        {
                            digitText = "0" + Upper.Substring(digitValue, 1);
                            unitText = CnUnit.Substring(k, 1);
                            zeroCount = 0;
                        }
                        else
                        {
                            if (digit != "0" && zeroCount == 0)
                            {
                                digitText = Upper.Substring(digitValue, 1);
                                unitText = CnUnit.Substring(k, 1);
                                zeroCount = 0;
                            }
                            else
                            {
                                // With three or more zeros before it, a zero boundary digit emits
                                // nothing; a shorter run emits the unit alone.
                                if (digit == "0" && zeroCount >= 3)
                                {
                                    digitText = "";
                                    unitText = "";
                                    zeroCount++;
                                }
                                else
                                {
                                    digitText = "";
                                    if (length >= 11)
                                    {
                                        digitText = "";
                                        unitText = CnUnit.Substring(k, 1);
                                        zeroCount++;
                                    }
                                    else
                                    {
                                        digitText = "";
                                        unitText = CnUnit.Substring(k, 1);
                                        zeroCount++;
                                    }
                                }
  
                            }
                        }
                    }
                    // The yuan and 亿 positions always keep their unit: 10000000.00 gives "1KWY".
                    if (k == length - 11 || k == length - 3)
                    {
                        unitText = CnUnit.Substring(k, 1);
                    }
                    result = result + digitText + unitText; 
                }

                // Zero, or anything under half a fen, leaves result empty, so "0Y" is returned
                // instead.
                if (num == 0)
                {
                    result = "0Y";
                }
            }

            return result;

        }
    }
}
