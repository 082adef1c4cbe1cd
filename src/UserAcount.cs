/*
 * Checks and deducts parking fees from a long-term user's balance, looked up by plate number, and
 * offers two small date helpers. Both fee methods report their outcome as a string: empty on
 * success, otherwise the reason text to show.
 */
using DormeVo.BLL;
using DormeVo.Model;
using System;

namespace DormeVo.Commons
{
    /// <summary>
    /// 关于长期用户的一些操作
    /// </summary>
    public class UserAcount
    {
        #region 长期用户账户缴费功能

        /// <summary>
        /// 查看长期用户余额是否足够缴费
        /// </summary>
        /// <param name="payMoney">需要支付的金额</param>
        /// <param name="CarCode">车牌号</param>
        /// <returns>string</returns>
        public static string isEnoughToPay(decimal payMoney, string CarCode)
        {
            string reason = string.Empty;

            BLL.tc_userinfo uinfo_bll = new BLL.tc_userinfo();
            DormeVo.Model.tc_userinfo userModel = uinfo_bll.GetModelByCarCode(CarCode);
            if (userModel == null)
            {
                reason = "非长期用户";
            }
            else
            {
                // The comparison is strict, so a balance of 10 against a fee of 10 counts as
                // enough and the result stays empty.
                if (userModel.Balance < payMoney)
                    reason = "长期用户余额不足";
            }

            return reason;
        }

        /// <summary>
        /// 通过账户缴费
        /// </summary>
        /// <param name="payMoney">需要支付的金额</param>
        /// <param name="CarCode">CarCode</param>
        /// <returns></returns>
        public static string PayFeeByAccount(decimal payMoney, string CarCode)
        {
            string reason = string.Empty;
            // A zero fee reports success without any lookup or update.
            if (payMoney == 0) return reason;
            BLL.tc_userinfo uinfo_bll = new BLL.tc_userinfo();
            DormeVo.Model.tc_userinfo userModel = uinfo_bll.GetModelByCarCode(CarCode);
            if (userModel == null)
            {
                reason = "非长期用户,是否现金缴费放行";
            }
            else
            {
                if (userModel.Balance < payMoney)
                    reason = "长期用户余额不足,是否现金缴费放行";
                else
                {
                    // The balance is reduced on the in-memory model first. The deduction is stored
                    // only through Update, and a false result is reported as the third reason.
                    userModel.Balance -= payMoney;
                    if (!uinfo_bll.Update(userModel))
                    {
                        reason = "账户余额扣除停车费失败,是否现金缴费放行";
                    }
                }
            }

            return reason;
        }
        #endregion

        /// <summary>
        /// 判断日期是否为1月中超出2月天数的日子（年份能被4整除按29天，否则按28天）
        /// </summary>
        /// <param name="toDay"></param>
        /// <returns></returns>
        public static bool GetToday(DateTime toDay)
        {
            int day = 0;
            try
            {
                string currDate = toDay.ToString("yyyy-MM-dd");
                string[] dateParts = currDate.Split('-');

                day = int.Parse(dateParts[2]);
                int year = int.Parse(dateParts[0]);
                int month = int.Parse(dateParts[1]);

                // Traced examples: 2024-01-30 has a year divisible by 4 and day 30 > 29, so true.
                // 2024-01-29 gives false. 2023-01-29 gives 29 > 28, so true. Any month other than
                // 1 gives false.
                if (year % 4 == 0)
                {
                    if (month == 1 && day > 29)
                    {
                        return true;
                    }
                    else
                        return false;
                }
                else
                {
                    if (month == 1 && day > 28)
                    {
                        return true;
                    }
                    else
                        return false;
                }
            }
            catch
            {
                // Any exception while splitting or parsing gives false.
                return false;
            }
           
        }
        public int GetLastDay(int year, int month)
        {
            // DaysInMonth throws ArgumentOutOfRangeException when month is outside 1–12 or year is
            // outside 1–9999. Unlike the other members, this is an instance method.
            int days = System.DateTime.DaysInMonth(year, month);
            return days;
        }
    }
}
