/*
 * Shared helpers for the parking desk application. They cover dwell-time text, plate-character
 * substitution, checks that a long-term or company subscription ends soon, and server-side edits
 * of stations, whitelist cards, remote cards and alarms. Database work goes through the BLL
 * classes, and GetList receives hand-built WHERE clauses whose string values pass through
 * SqlEscape first. Most write operations log exceptions through LogFile instead of throwing them.
 * Permission and operator lookups read the logged-in role from OperatorInfo and resolve staff
 * names through Ioc.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

using Util;
using DormeVo.Model;
using DormeVo.BLL;




namespace DormeVo.Commons
{
    /// <summary>
    /// Every member is static and holds no state of its own.
    /// </summary>
    public class PublicClass
    {
        //SQL字符串转义
        private static string SqlEscape(string value)
        {
            // Doubles backslashes before quotes, so neither a "\'" nor a lone quote can end the
            // quoted value; null is returned unchanged.
            return value == null ? value : value.Replace("\\", "\\\\").Replace("'", "''");
        }
        //停留时间
        public static string Get_StopTime(DateTime CurrentTime, DateTime InTime)
        {
            // Duration() makes the order of the two times irrelevant; the result is the absolute
            // gap.
            string StopTime = null;
            TimeSpan current = new TimeSpan(CurrentTime.Ticks);
            TimeSpan indate = new TimeSpan(InTime.Ticks);
            TimeSpan span = current.Subtract(indate).Duration();
            // Leading zero units are dropped only from the left. Example: 3725 s gives "1小时2分钟5秒",
            // 45 s gives "45秒", and 3605 s gives "1小时0分钟5秒".
            if (span.Days == 0)
            {
                StopTime = span.Hours + "小时" + span.Minutes + "分钟" + span.Seconds + "秒";
                if (span.Hours == 0)
                {
                    StopTime = span.Minutes + "分钟" + span.Seconds + "秒";
                    if (span.Minutes == 0)
                    {
                        StopTime = span.Seconds + "秒";
                    }
                }
            }
            else
            {
                // Once a day or more has passed, every unit is shown, including zeros.
                StopTime = span.Days + "天" + span.Hours + "小时" + span.Minutes + "分钟" + span.Seconds + "秒";
            }
            return StopTime;
        }
        //字符替换
        public static string Get_NewCarCode(string CarCode)
        {
            string tstr = string.Empty;
            bool isFind = false;
            if (CarCode.IndexOf('K') >= 0)
            {
                isFind = true;
                tstr = CarCode.Replace("K", "o");
            }
            if (!isFind)
            {
                if (CarCode.IndexOf('F') >= 0)
                {
                    isFind = true;
                    tstr = CarCode.Replace("F", "@");
                }
            }
            else
            {
                if (tstr.IndexOf('F') >= 0)
                {
                    isFind = true;
                    tstr = tstr.Replace("F", "@");
                }
            }
            
            if (!isFind)
            {
                if (CarCode.IndexOf('H') >= 0)
                {
                    isFind = true;
                    tstr = CarCode.Replace("H", "&");
                }
            }
            else
            {
                if (tstr.IndexOf('H') >= 0)
                {
                    isFind = true;
                    tstr = tstr.Replace("H", "&");
                }
            }
            if (!isFind)
            {
                if (CarCode.IndexOf('J') >= 0)
                {
                    isFind = true;
                    tstr = CarCode.Replace("J", "#");
                }
            }
            else
            {
                if (tstr.IndexOf('J') >= 0)
                {
                    isFind = true;
                    tstr = tstr.Replace("J", "#");
                }
            }
            if (!isFind)
            {
                if (CarCode.IndexOf('T') >= 0)
                {
                    isFind = true;
                    tstr = CarCode.Replace("T", "$");
                }
            }
            else
            {
                if (tstr.IndexOf('T') >= 0)
                {
                    isFind = true;
                    tstr = tstr.Replace("T", "$");
                }
            }

            if (!isFind)
            {
                if (CarCode.IndexOf('Y') >= 0)
                {
                    isFind = true;
                    tstr = CarCode.Replace("Y", "%");
                }
            }
            else
            {
                if (tstr.IndexOf('Y') >= 0)
                {
                    isFind = true;
                    tstr = tstr.Replace("Y", "%");
                }
            }
            if (!isFind)
            {
                if (CarCode.IndexOf('W') >= 0)
                {
                    isFind = true;
                    tstr = CarCode.Replace("W", "I");
                }
            }
            else
            {
                if (tstr.IndexOf('W') >= 0)
                {
                    isFind = true;
                    tstr = tstr.Replace("W", "I");
                }
            }
            // No listed letter was present, so the code is returned unchanged. Matching is
            // case-sensitive, so lowercase letters are never replaced.
            if (!isFind)
            {
                tstr = CarCode;
            }
            return tstr;
        }
        //判断是否有长期用户
        public static bool GetLongUserInfor(string CarCode, ref int LongUserValidReminder)
        {
            // Returns true only when a subscription exists, has not yet expired, and has at most
            // ConfigInfo.LongUserValidReminder whole days left; only then is the ref value set.
            DormeVo.BLL.tc_userinfo bll_tc_userinfo = new DormeVo.BLL.tc_userinfo();
            DormeVo.Model.tc_userinfo model_tc_userinfo = bll_tc_userinfo.GetModelByCarCode(CarCode);
            //如果没有查询到用户信息则返回false
            if (model_tc_userinfo == null) return false;
            //判断查询到的车牌是否是禁用的车牌
            DateTime userEndDt = model_tc_userinfo.Enddt;
            //判断当前日期是否到期
            TimeSpan ts;
            // Example: 2.5 days remaining gives ts.Days = 2, which is reported when the reminder
            // threshold is 2 or more; an expired date gives a negative span and returns false.
            ts = userEndDt - System.DateTime.Now;

            //防止数据库时间比系统时间大
            if (ts.TotalSeconds > 0 && ts.Days <= ConfigInfo.LongUserValidReminder)
            {
                LongUserValidReminder = ts.Days;
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Same expiry-reminder rule as GetLongUserInfor, but the user is found by card serial.
        /// </summary>
        public static bool GetLongUserInforBySerial(string Serial, ref int LongUserValidReminder)
        {
            DormeVo.BLL.tc_userinfo bll_tc_userinfo = new DormeVo.BLL.tc_userinfo();
            DormeVo.Model.tc_userinfo model_tc_userinfo = bll_tc_userinfo.GetModelBySerial(Serial);
            //如果没有查询到用户信息则返回false
            if (model_tc_userinfo == null) return false;
            //判断查询到的车牌是否是禁用的车牌
            DateTime userEndDt = model_tc_userinfo.Enddt;
            //判断当前日期是否到期
            TimeSpan ts;
            // Days truncates toward zero, so less than a full day left reports 0.
            ts = userEndDt - System.DateTime.Now;

            //防止数据库时间比系统时间大
            if (ts.TotalSeconds > 0 && ts.Days <= ConfigInfo.LongUserValidReminder)
            {
                LongUserValidReminder = ts.Days;
                return true;
            }
            else
                return false;
        }
        //判断是否有单位长租用户,
        public static bool GetDeptLongUserInfor(string CarCode, ref int LongUserValidReminder)
        {
            // Same expiry-reminder rule, applied to the company subscription view and its EndDate.
            DormeVo.BLL.view_deptuser bll_view_deptuser = new DormeVo.BLL.view_deptuser();
            DormeVo.Model.view_deptuser model_view_deptuser = bll_view_deptuser.GetModelByCarCode(CarCode);
            //如果没有查询到用户信息则返回false
            if (model_view_deptuser == null) return false;
            //判断查询到的车牌是否是禁用的车牌
            DateTime userEndDt = model_view_deptuser.EndDate;
            //判断当前日期是否到期
            TimeSpan ts;
            // A missing view row returns false above and leaves LongUserValidReminder untouched.
            ts = userEndDt - System.DateTime.Now;
            //防止数据库时间比系统时间大
            if (ts.TotalSeconds > 0 && ts.Days <= ConfigInfo.LongUserValidReminder)
            {
                LongUserValidReminder = ts.Days;
                return true;
            }
            else
                return false;
        }



        //服务器端修改通道重复进出状态。并非立即生效
        public static void Edit_ChannelCheckRepeat(string StationNo, int CheckRepeat)
        {
            DormeVo.BLL.pb_station bll_pb_station = new DormeVo.BLL.pb_station();
            try
            {
                // Only the first station row is used to find the channel.
                DataSet ds = bll_pb_station.GetList("StationNo='" + SqlEscape(StationNo) + "'");
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    int ChannelId = int.Parse(ds.Tables[0].Rows[0]["ChannelID"].ToString());
                    DormeVo.BLL.tc_channel bll_tc_channel = new DormeVo.BLL.tc_channel();
                    DormeVo.Model.tc_channel model_tc_channel = bll_tc_channel.GetModel(ChannelId);
                    if (model_tc_channel != null)
                    {
                        // Any value other than 1 turns repeat-entry checking off.
                        model_tc_channel.IsRepeatInOut = CheckRepeat == 1 ? true : false;
                        bll_tc_channel.Update(model_tc_channel);
                    }
                }
            }
            catch (Exception e)
            {
                LogFile.WriteErrorLogMessage("修改通道判断重复进出状态，" + e.ToString());
            }
        }
        //服务器端判断白名单记录。修改卡片白名单类型IsWhiteList，99,0非1
        public static void Edit_UserWhiteCard(string StationNo, string Serial, string IsWhiteList)
        {
            // Updates the card's whitelist flag and then keeps the per-station link in step. Flag
            // "0" deletes an existing link, and any other value updates its dates and flag. A new
            // link is created only for "1".
            DormeVo.BLL.tc_userinfo bll_tc_userinfo = new DormeVo.BLL.tc_userinfo();
            DormeVo.Model.tc_userinfo model_tc_userinfo = new DormeVo.Model.tc_userinfo();
            try
            {
                model_tc_userinfo = bll_tc_userinfo.GetModelBySerial(Serial);
                if (model_tc_userinfo != null)
                {
                    // A non-numeric flag throws here, before anything is saved, and is logged by
                    // the outer catch.
                    model_tc_userinfo.IsWhiteList = int.Parse(IsWhiteList);
                    bll_tc_userinfo.Update(model_tc_userinfo);

                    DormeVo.BLL.tc_userinfo_station bll_tc_userinfo_station = new DormeVo.BLL.tc_userinfo_station();
                    DormeVo.Model.tc_userinfo_station model_tc_userinfo_station = new DormeVo.Model.tc_userinfo_station();
                    // Looks up the link row for this station and card; only its first row's
                    // Recordid is used.
                    DataSet ds = bll_tc_userinfo_station.GetList("StationNo='" + SqlEscape(StationNo) + "' and Serial='" + SqlEscape(Serial) + "'");
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        int recordid = int.Parse(ds.Tables[0].Rows[0]["Recordid"].ToString());
                        if (IsWhiteList == "0")
                        {
                            bll_tc_userinfo_station.Delete(recordid);
                        }
                        else
                        {
                            model_tc_userinfo_station = bll_tc_userinfo_station.GetModel(recordid);
                            if (model_tc_userinfo_station != null)
                            {
                                // Copies the user's current validity period so the link matches
                                // the updated card.
                                model_tc_userinfo_station.Bgndt = model_tc_userinfo.Bgndt;
                                model_tc_userinfo_station.Enddt = model_tc_userinfo.Enddt;
                                model_tc_userinfo_station.IsWhiteList = IsWhiteList;
                                bll_tc_userinfo_station.Update(model_tc_userinfo_station);
                            }
                        }
                    }
                    else
                    {
                        // A flag such as "99" with no existing link adds nothing.
                        if (IsWhiteList == "1")
                        {
                            model_tc_userinfo_station.StationNo = StationNo;
                            model_tc_userinfo_station.UserNo = model_tc_userinfo.UserNo;
                            model_tc_userinfo_station.Serial = Serial;
                            model_tc_userinfo_station.UserName = model_tc_userinfo.UserName;
                            model_tc_userinfo_station.ChargeRuleID = model_tc_userinfo.ChargeRuleID;
                            model_tc_userinfo_station.UserPropertiy = model_tc_userinfo.UserPropertiy;
                            model_tc_userinfo_station.CardType = model_tc_userinfo.CardType;
                            model_tc_userinfo_station.IsWhiteList = IsWhiteList;
                            model_tc_userinfo_station.Bgndt = model_tc_userinfo.Bgndt;
                            model_tc_userinfo_station.Enddt = model_tc_userinfo.Enddt;
                            model_tc_userinfo_station.CreateDate = DateTime.Now;
                            bll_tc_userinfo_station.Add(model_tc_userinfo_station);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogFile.WriteErrorLogMessage("修改卡片白名单类型失败，" + e.ToString());
            }
        }
        //服务器端删除所有白名单
        public static void Delete_AllWhite(string StationNo)
        {
            // Link rows are read before DeleteAll removes them, so every serial tied to the
            // station is cleared through Delete_WhiteBySerial first.
            try
            {
                DormeVo.BLL.tc_userinfo_station bll_tc_userinfo_station = new DormeVo.BLL.tc_userinfo_station();
                DataSet ds = bll_tc_userinfo_station.GetList("StationNo='" + SqlEscape(StationNo) + "'");
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        string Serial = ds.Tables[0].Rows[i]["Serial"].ToString();
                        DormeVo.BLL.tc_userinfo bll_tc_userinfo = new DormeVo.BLL.tc_userinfo();
                        bll_tc_userinfo.Delete_WhiteBySerial(Serial);
                    }
                }
                // Runs even when the station has no link rows.
                bll_tc_userinfo_station.DeleteAll(StationNo);
            }
            catch (Exception e)
            {
                LogFile.WriteErrorLogMessage("删除所有白名单类型失败，" + e.ToString());
            }
        }
        //保存远程发卡卡号。如果卡号在系统中存在，则保存失败
        public static bool Save_RemoteCardNo(string Serial, string EventDt, string StationNo)
        {
            // Returns true only after a new remote-card row has been added; a serial already known
            // in either table returns false without writing.
            bool IsRemote = false;
            try
            {
                //如果本地数据库表中存在该卡号，则保存失败
                DormeVo.BLL.tc_userinfo bll_tc_userinfo = new DormeVo.BLL.tc_userinfo();
                if (bll_tc_userinfo.IsExistBySerial(Serial))
                {
                    return IsRemote;
                }
                DormeVo.BLL.tc_remotecard bll_tc_remotecard = new DormeVo.BLL.tc_remotecard();
                if (bll_tc_remotecard.IsExistBySerial(Serial))
                {
                    return IsRemote;
                }
                DormeVo.Model.tc_remotecard model_tc_remotecard = new DormeVo.Model.tc_remotecard();
                model_tc_remotecard.StationNo = StationNo;
                // EventDt is parsed with the current culture; an unparsable value is logged and
                // the method returns false.
                model_tc_remotecard.EventDt = DateTime.Parse(EventDt);
                model_tc_remotecard.CardNo = Serial;
                DormeVo.BLL.tc_remotecard bll = new DormeVo.BLL.tc_remotecard();
                bll.Add(model_tc_remotecard);
                IsRemote = true;
            }
            catch (Exception e)
            {
                LogFile.WriteErrorLogMessage("保存远程发卡卡号失败，" + e.ToString());
            }
            return IsRemote;
        }
        //保存报警记录
        public static void Save_SystemAlarm(int ChannleID, string stationNo, int WarnType, string AlarmDesc)
        {
            try
            {
                DormeVo.BLL.tc_systemalarm bll_tc_systemalarm = new DormeVo.BLL.tc_systemalarm();
                DormeVo.Model.tc_systemalarm model_tc_systemalarm = new DormeVo.Model.tc_systemalarm();
                DateTime curDt = DateTime.Now;
                // Looks for the same channel, station and alarm type within the last five minutes.
                // The query ends with "order by … LIMIT 1", so it assumes a database that accepts
                // LIMIT.
                DataSet ds = bll_tc_systemalarm.GetList("ChannleID='" + ChannleID + "' and StationNo='" + SqlEscape(stationNo) + "' and AlarmType='" + WarnType + "' and AlarmDate>='" + curDt.AddMinutes(-5).ToString("yyyy-MM-dd HH:mm:ss") + "' order by AlarmDate desc LIMIT 1");
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Suppresses repeats. Example: an alarm at 10:00 blocks an identical one at
                    // 10:03, but one at 10:06 is saved, because the window then starts at 10:01.
                    return;
                }
                else
                {
                    model_tc_systemalarm.ChannleID = ChannleID;
                    model_tc_systemalarm.AlarmType = WarnType;
                    model_tc_systemalarm.AlarmDesc = AlarmDesc;
                    model_tc_systemalarm.StationNo = stationNo;
                    model_tc_systemalarm.AlarmDate = curDt;
                    bll_tc_systemalarm.Add(model_tc_systemalarm);
                }
            }
            catch (Exception e)
            {
                LogFile.WriteErrorLogMessage("保存报警记录失败，" + e.ToString());
            }
        }
        //以ANSI编码写文件
        public static void Write_ANSIFile(string path, string message)
        {
            // FileMode.Create replaces any existing file of that name.
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.Write);
            // Encoding.Default is the platform default encoding, which this helper relies on for
            // the ANSI output.
            byte[] data = System.Text.Encoding.Default.GetBytes(message);
            fs.Write(data, 0, data.Length);
            fs.Close();
        }
        //读取权限
        public static bool Get_Power(string value)
        {
            // Returns false when the role has no power list.
            bool Power = false;
            if (OperatorInfo.Model_role.RolePowerValue != null)
            {
                string[] rolepowervalue;
                // The comma-separated list is matched exactly, without trimming. Example: with
                // "1,3,12", the value "3" is granted, but "2" and "1 " are not.
                rolepowervalue = OperatorInfo.Model_role.RolePowerValue.Split(',');
                for (int i = 0; i < rolepowervalue.Length; i++)
                {
                    if (rolepowervalue[i] == value)
                    {
                        Power = true;
                        break;
                    }
                }
            }
            return Power;
        }
        public static string GetOperatorName(string operatorId)
        {
            string operatorName = string.Empty;
            // Fixed operator ids for system callers map to built-in labels and skip the database.
            if (operatorId == ((int)EnmOperatorId.DataApi).ToString())
            {
                operatorName = "行呗接口";
            }
            else if (operatorId == ((int)EnmOperatorId.Saas).ToString())
            {
                operatorName = "SAAS接口";
            }
            else if (operatorId == ((int)EnmOperatorId.EInvoice).ToString())
            {
                operatorName = "机器人";
            }
            else if (operatorId == ((int)EnmOperatorId.Third).ToString())
            {
                operatorName = "第三方接口";
            }
            else if (operatorId == ((int)EnmOperatorId.SelfHelpMachine).ToString())
            {
                operatorName = "自助机";
            }
            else
            {
                // Any other id is parsed as an integer and looked up; a non-numeric id throws to
                // the caller.
                DormeVo.BLL.pb_operator bll_pb_operator = Ioc.GetService<DormeVo.BLL.pb_operator>();
                DormeVo.Model.pb_operator model_pb_operator = bll_pb_operator.GetModel(int.Parse(operatorId));
                // An unknown id returns an empty string.
                if (model_pb_operator != null)
                    operatorName = model_pb_operator.OperatorName;
            }
            return operatorName;
        }
    }
}
