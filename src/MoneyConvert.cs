using System;

namespace DormeVo.Commons
{
    public class MoneyConvert
    {
        /// <summary>
        /// Amounts of 100,000,000 yuan or more contain the 亿 unit and are spoken as "0". The
        /// overflow text "溢出" has no 亿 and passes through unchanged.
        /// </summary>
        public static string Get_ChargeVioce(decimal num) {
            string result = "0";
            result = GetUpper(num);

            if (result.IndexOf('亿') > 0) {
                result = "0";
            }


            return result;
        }

        //金额转换成数字加单位的字符串
        public static string GetUpper(decimal num)
        {
            // The "upper" digits are plain ASCII digits, so a digit maps to itself.
            string Upper = "0123456789";
            //单位字符
            string CnUnit = "WKHT亿KHTWKHTYJF";
            string Unit = "";
            string str = "";
            string str1 = "";
            string c1 = "";
            int length;
            int k;
            string Str3 = "";
            string Upp = "";
            int Zero = 0;
            // The sign is dropped. Math.Round uses banker's rounding by default, so 0.125 becomes
            // 0.12.
            num = Math.Round(Math.Abs(num), 2);


            // Amounts beyond the Int64 range throw OverflowException here, before the length check
            // runs.
            str1 = Convert.ToString((Int64)(num * 100));
            length = str1.Length;
            if (length > 15)
            {               
                return "溢出";
            }
            else
            {
                // Keeps the rightmost units so that the last digit lines up with F. For example,
                // 12.50 gives "1250", which keeps the units "TYJF".
                CnUnit = CnUnit.Substring(15 - length);
                
                for (k = 0; k < length; k++)
                {
                    Unit = str1.Substring(k, 1);
                    int b = 0;
                    b = Convert.ToInt32(Unit);

                    // These positions are section units (yuan, wan, 亿), and zeros there follow
                    // separate rules.
                    if (k != length - 3 && k != length - 7 && k != length - 11 && k != length - 15)
                    {
                        if (Unit == "0")
                        {
                            Str3 = "";
                            Upp = "";
                            Zero++;
                        }
                        else
                        {
                            if (Unit != "0" && Zero != 0)
                            {
                                // A nonzero digit after zeros gets a "0" prefix when there are
                                // more than four digits. For example, 100.05 gives "1HY05F".
                                if (length - 2 > 2)
                                {
                                    Str3 = "0" + Upper.Substring(b, 1);
                                }
                                else
                                {
                                    Str3 = Upper.Substring(b, 1);
                                }
                                
                                Upp = CnUnit.Substring(k, 1);
                                Zero = 0;
                            }
                            else
                            {
                                Str3 = Upper.Substring(b, 1);
                                Upp = CnUnit.Substring(k, 1);
                                Zero = 0;
                            }
                        }
                    }
                    else
                    {
                        if (Unit != "0" && Zero != 0)
                        {
                            Str3 = "0" + Upper.Substring(b, 1);
                            Upp = CnUnit.Substring(k, 1);
                            Zero = 0;
                        }
                        else
                        {
                            if (Unit != "0" && Zero == 0)
                            {
                                Str3 = Upper.Substring(b, 1);
                                Upp = CnUnit.Substring(k, 1);
                                Zero = 0;
                            }
                            else
                            {
                                if (Unit == "0" && Zero >= 3)
                                {
                                    Str3 = "";
                                    Upp = "";
                                    Zero++;
                                }
                                else
                                {
                                    Str3 = "";
                                    if (length >= 11)
                                    {
                                        Str3 = "";
                                        Upp = CnUnit.Substring(k, 1);
                                        Zero++;
                                    }
                                    else
                                    {
                                        Str3 = "";
                                        Upp = CnUnit.Substring(k, 1);
                                        Zero++;
                                    }
                                }
  
                            }
                        }
                    }
                    // The yuan and 亿 units are always written, even when the digit there is zero.
                    if (k == length - 11 || k == length - 3)
                    {
                        Upp = CnUnit.Substring(k, 1);
                    }
                    str = str + Str3 + Upp; 
                }

                // Zero, or anything under half a fen, leaves str empty, so "0Y" is returned
                // instead.
                if (num == 0)
                {
                    str = "0Y";
                }
            }

            return str;

        }
    }
}
