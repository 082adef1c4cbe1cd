/*
 * Decides how a recognised plate is treated at a parking-lot gate: which vehicle class it belongs
 * to, whether the lot or a long-term user's own spaces are full, whether a car is inside, and
 * whether two plate readings agree. Plates are classed by prefix, substring and suffix rules
 * cached in TableDataCache and by hard-coded first and second characters, and GetCarType adds
 * blacklist and whitelist lookups on top of that. The long-term-user checks join a user's five
 * plate fields into one OR filter, escape each plate with EscapeSqlValue, and run the filter
 * against the in-lot, auxiliary in-lot and switch-over tables through the BLL objects held in
 * fields. Some of these checks delete switch-over rows and JudgeIsLongUserToTempUser adds them, so
 * the order in which callers run these methods changes the counts that later calls see.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DormeVo.Model;
using System.Reflection;
using DormeVo.Model.GuestCarType;

namespace DormeVo.Commons
{
    /// <summary>
    /// The class has no state of its own beyond the BLL helpers each instance creates, so two
    /// instances share data only through the database and the static TableDataCache and ConfigInfo
    /// values. The two GetLongUserInfor overloads, CheckDiffrentValue and EscapeSqlValue are static
    /// and never touch the instance fields.
    /// </summary>
    public class ValidationGateClass
    {
        #region 变量
        /// <summary>
        /// Every BLL helper below is created once when the instance is constructed and is reused by
        /// every call on that instance. This lot-info helper is read only by the first
        /// IsAuxiliaryChannelInOrOut overload; the second overload takes a preloaded list instead.
        /// The in-lot helper bll_crdtmIn and the switch-over helper bll_LongToTemp are shared by
        /// most of the space-counting methods. The auxiliary in-lot helper is used only by the two
        /// auxiliary-channel checks.
        /// </summary>
        private DormeVo.BLL.tc_parkinglotinfo parkingLotInfoBll = new BLL.tc_parkinglotinfo();

        /// <summary>
        /// 临时访问在场车
        /// </summary>
        private DormeVo.BLL.tc_usercrdtm_in bll_crdtmIn = new BLL.tc_usercrdtm_in();

        /// <summary>
        /// 长期车辆
        /// </summary>
        private DormeVo.BLL.tc_userinfo bll_user = new BLL.tc_userinfo();

        /// <summary>
        /// 一位多车用户转换成临时用户
        /// </summary>
        private DormeVo.BLL.tc_longusertocasualuser bll_LongToTemp = new BLL.tc_longusertocasualuser();

        /// <summary>
        /// 收费规则表
        /// </summary>
        private DormeVo.BLL.tc_chargerule bll_chargerule = new BLL.tc_chargerule();

        /// <summary>
        /// 包月白名单信息表
        /// </summary>
        private DormeVo.BLL.tc_usercarcodewhiteinfo bll_whiteinfo = new BLL.tc_usercarcodewhiteinfo();

        /// <summary>
        /// 辅助通道在场车
        /// </summary>
        private DormeVo.BLL.tc_usercrdtm_in_auxiliary bll_auxiliary_in = new BLL.tc_usercrdtm_in_auxiliary();

        /// <summary>
        /// 单位用户视图
        /// </summary>
        private DormeVo.BLL.view_deptuser bll_viewdeptuser = new BLL.view_deptuser();
        #endregion

        /// <summary>
        /// 获取车辆类型
        /// </summary>
        /// <param name="carCode">车牌号</param>
        /// <returns>车辆类型</returns>
        public int GetCarType(string carCode)
        {
            // Starts from JYCFS, so any path that assigns nothing else returns that default.
            // IsPublic_Security also falls back to JYCFS when no rule matches or when reading the
            // plate throws, so JYCFS is the value that means no special class was found.
            int carType = (int)EnumCarCode_WhiteType.JYCFS;
            #region  判断车辆属性
            // A null carCode throws here, outside any try, and the exception reaches the caller.
            // The plate-rule class comes first. Only the JYCFS and JWXC results are looked at
            // again below, so JJC, Tempmonth, or a table-driven PublicSecurityType other than
            // those two, is returned unchanged without any list lookup.
            carType = IsPublic_Security(carCode.ToCharArray());
            // Example: a plate starting with 北 comes back as JWXC from the hard-coded rules. It
            // still goes through the blacklist and whitelist checks, and their result replaces
            // JWXC. A plate that contains 警 comes back as JJC and is returned straight away.
            if (carType == (int)EnumCarCode_WhiteType.JYCFS || carType == (int)EnumCarCode_WhiteType.JWXC)
            {
                string remark = string.Empty;
                // A blacklist hit wins over both the whitelist and the plate rules: the value 4 is
                // returned even when IsPublic_Security reported JWXC. The remark filled in by
                // IsBlackCarCode is not used by this method.
                if (this.IsBlackCarCode(carCode, ref remark))
                {
                    //黑名单车辆
                    carType = 4;
                }
                else
                {
                    //判断是否是白名单中的车辆
                    try
                    {
                        // The whitelist lookup receives the current time as a 24-hour string with
                        // second precision, so 2 pm becomes 14:00:00. Its result replaces the
                        // plate-rule value entirely, so a JWXC plate that is not blacklisted ends
                        // up with whatever getWhilteType returns.
                        carType = bll_whiteinfo.getWhilteType(carCode, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    catch
                    {
                        // Any failure of the whitelist lookup, such as a database error, is
                        // swallowed here. The car is then treated as JYCFS and does not keep the
                        // JWXC value found earlier.
                        carType = (int)EnumCarCode_WhiteType.JYCFS;
                    }
                }
            }
            #endregion
            // The result is one of three things: the untouched plate-rule value, 4 for a
            // blacklisted plate, or the whitelist type.
            return carType;
        }

        /// <summary>
        /// 获取车辆类型
        /// </summary>
        /// <param name="carCode">车牌号</param>
        /// <returns>车辆类型</returns>
        public int getMyType(string carCode, string inTime, out DateTime start, out DateTime end)
        {
            start = DateTime.Now;
            end = DateTime.Now;
            // The type and both dates come from the single getMyWhilteType call, which receives
            // start and end as out arguments. The inTime string is passed on unchanged, so its
            // format is whatever that lookup expects. No exception is caught in this method.
            int carType = 1;
            //是否按时间月保免费
            carType = bll_whiteinfo.getMyWhilteType(carCode, inTime, out start, out end);
            return carType;
        }

        /// <summary>
        /// 是否是黑名单车辆
        /// </summary>
        /// <param name="carCode"></param>
        /// <returns></returns>
        public bool IsBlackCarCode(string carCode, ref string remark)
        {
            bool isBlackCarCode = false;
            // This is a single existence check on the white-info table with the flag 0. remark is
            // passed by reference, so any note that the lookup sets reaches the caller, and
            // GetCarType relies on the boolean alone.
            isBlackCarCode = bll_whiteinfo.IsExist(carCode, 0, ref remark);

            return isBlackCarCode;
        }

        /// <summary>
        /// 判断车位是否已满
        /// </summary>
        /// <param name="ChargeRuleID">收费规则ID</param>
        /// <param name="parkingLotInfo">车位信息</param>
        /// <returns>true:满;false:没满</returns>
        public bool Judge_ParkingFull(int ChargeRuleID, tc_parkinglotinfo parkingLotInfo)
        {
            // A fixed charge rule returns false before the space count is read, so a car on a
            // fixed rule is never refused because the lot is full.
            bool isFull = false;
            // Each call reads the rule from the database once. An unknown ChargeRuleID gives null
            // and simply skips the fixed-rule exemption, so the space count then decides.
            tc_chargerule model_chargerule = bll_chargerule.GetModel(ChargeRuleID);
            if (model_chargerule != null)
            {
                if (model_chargerule.IsFixed)
                {
                    return isFull;
                }
            }
            // A null lot record counts as not full, and the car is let through.
            if (parkingLotInfo != null)
            {
                // Only an exact zero counts as full, so PrepCw of 3 or of -1 both return false.
                // Example: rule 1005 is not fixed and PrepCw is 0, so the method logs the refusal
                // and returns true.
                if (parkingLotInfo.PrepCw == 0)
                {
                    Util.LogFile.WriteLogMessage("车位已满,不允许进场");
                    return true;
                }
            }
            return isFull;
        }

        /// <summary>
        /// 判断车位是否已满----适用场内相机识别
        /// </summary>
        /// <param name="ChargeRuleID">收费规则ID</param>
        /// <param name="parkingLotInfo">车位信息</param>
        /// <returns>true:满;false:没满</returns>
        public bool Judge_ParkingFull(int ChargeRuleID, List<tc_chargerule> AllChargeruleList, tc_parkinglotinfo parkingLotInfo, bool isJudeFixed = true)
        {
            // This makes the same decision as the overload above but without a database read: the
            // rule is looked up in AllChargeruleList. The list is dereferenced only when
            // isJudeFixed is true, so a caller that passes false may also pass a null list.
            if (isJudeFixed)
            {
                // Find returns the first rule with a matching ID, so when the list holds
                // duplicates the earliest one decides whether the rule counts as fixed.
                tc_chargerule model_chargerule = AllChargeruleList.Find(b => b.ChargeRuleID == ChargeRuleID);
                if (model_chargerule != null)
                {
                    if (model_chargerule.IsFixed)
                    {
                        return false;
                    }
                }
            }
            // When isJudeFixed is false, the fixed-rule exemption is skipped, so even a fixed-rule
            // car is refused when PrepCw is 0.
            if (parkingLotInfo != null)
            {
                if (parkingLotInfo.PrepCw == 0)
                {
                    Util.LogFile.WriteLogMessage("车位已满,不允许进场");
                    return true;
                }
            }
            // Every path other than an exact zero PrepCw ends here with false.
            return false;
        }

        /// <summary>
        /// 判断按期收费车辆是否能够进场---适用于场外相机进场
        /// </summary>
        /// <param name="CarCode">车牌号</param>
        /// <returns></returns>
        public bool EachIssue_IsValidity(string CarCode)
        {
            // true means the user's validity period does not cover today: either the start day is
            // still ahead or the end day has already passed. JudgeIsLongUserToTempUser stops as
            // soon as this returns true. An unknown plate or an exception gives false, the same as
            // a user whose period is current.
            bool isValidity = false;
            tc_userinfo model_user = null;
            try
            {
                // The user is fetched by plate on every call. Callers that already hold the record
                // can use the tc_userinfo overload below and avoid this query.
                model_user = bll_user.GetModelByCarCode(CarCode);
                if (model_user == null)
                    return false;
                // Comparing ToShortDateString strings makes the check day-based: both sides use
                // the same culture, so the strings are equal exactly when the calendar dates
                // match. Example: Bgndt tomorrow 00:00 with now today 15:00 gives true. Bgndt
                // today 18:00 with now today 15:00 is on the same date, so it stays false.
                if (DateTime.Now < model_user.Bgndt && model_user.Bgndt.ToShortDateString() != DateTime.Now.ToShortDateString())
                {
                    isValidity = true;
                }
                // This mirrors the start check. Enddt today 08:00 with now today 15:00 is still
                // false, so the whole end date counts as inside the period. Enddt yesterday 23:59
                // gives true.
                if (DateTime.Now > model_user.Enddt && model_user.Enddt.ToShortDateString() != DateTime.Now.ToShortDateString())
                {
                    isValidity = true;
                }
            }
            catch (Exception ex)
            {
                // A failure, such as a database error inside GetModelByCarCode, is logged and
                // reported as false, which is the same answer as for a valid period.
                Util.LogFile.WriteLogMessage("判断按期收费车辆是否能够进场失败，" + ex.ToString());
            }
            return isValidity;
        }

        /// <summary>
        /// 判断按期收费车辆是否能够进场
        /// </summary>
        /// <param name="CarCode">车牌号</param>
        /// <returns></returns>
        public bool EachIssue_IsValidity(tc_userinfo model_user)
        {
            // This runs the same day-based window test as the plate overload, but on a user record
            // the caller has already loaded, so no query is made. A null record gives false.
            bool isValidity = false;
            try
            {
                if (model_user == null)
                    return false;
                // Each of the two tests can only set the flag and never clears it, so testing the
                // start before the end does not change the result. A record whose start is after
                // its end can satisfy both tests on some days.
                if (DateTime.Now < model_user.Bgndt && model_user.Bgndt.ToShortDateString() != DateTime.Now.ToShortDateString())
                {
                    isValidity = true;
                }
                if (DateTime.Now > model_user.Enddt && model_user.Enddt.ToShortDateString() != DateTime.Now.ToShortDateString())
                {
                    isValidity = true;
                }
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteLogMessage("判断按期收费车辆是否能够进场失败，" + ex.ToString());
            }
            return isValidity;
        }

        /// <summary>
        /// 判断长期用户能否以临时用户身份进场
        /// </summary>
        /// <param name="CarCode">当前车辆的车牌号</param>
        /// <returns></returns>
        public bool LongUerInTempUserCharge(string CarCode, out int ChargeRuleID)
        {
            // ChargeRuleID is set to 0 first because an out parameter has to be assigned on every
            // path, including the early return for an unknown plate. For a known user it carries
            // the user's own rule whatever the boolean result is.
            ChargeRuleID = 0;
            bool IsTempCharge = false;
            //查询该用户
            tc_userinfo model = bll_user.GetModelByCarCode(CarCode);
            // An unknown plate is not a long-term user, so it can never be switched to temporary
            // charging here and the method returns false with rule 0.
            if (model == null)
                return false;
            else
                ChargeRuleID = model.ChargeRuleID;
            //如果存在
            //看该用户的车辆数
            int CarCount = 0;
            // The filter starts with an always-false term, so each plate can be appended as " or
            // ..." and a user with no plates gets a filter that matches nothing. Example: plates
            // A1 and B2 give 1=0 or CarCode ='A1' or CarCode ='B2'.
            string strWhere = " 1=0 ";
            if (!string.IsNullOrEmpty(model.CarCode))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode) + "'";
                // CarCount counts the non-empty plate fields among the five. That count is
                // compared with the user's ParkingLot below, and only a user with more plates than
                // spaces can have a car charged as temporary.
                CarCount++;
            }
            if (!string.IsNullOrEmpty(model.CarCode1))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode1) + "'";
                CarCount++;
            }
            if (!string.IsNullOrEmpty(model.CarCode2))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode2) + "'";
                CarCount++;
            }
            if (!string.IsNullOrEmpty(model.CarCode3))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode3) + "'";
                CarCount++;
            }
            if (!string.IsNullOrEmpty(model.CarCode4))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode4) + "'";
                CarCount++;
            }
            //用户的车辆数是否超出了他的车位数
            if (CarCount > model.ParkingLot)
            {
                //判断是否存在该长期用户
                List<tc_usercrdtm_in> usercrdtmin_list = bll_crdtmIn.GetModelList(strWhere);
                // This is reached only when the user owns more plates than spaces. If none of the
                // plates has an in-lot row, no space is taken yet, and the method falls through to
                // return false.
                if (usercrdtmin_list != null && usercrdtmin_list.Count > 0)
                {
                    //先把当前车辆去掉
                    usercrdtmin_list.RemoveAll(b => b.CarCode == CarCode);
                    //是否有临时车位(即:在场车辆的个数是否小于用户设置的车位数)
                    int TempCarCount = 0;
                    #region 可开启一位多车功能  ShowCarCode
                    // With the switch-over feature on, a switch-over row for these plates takes a
                    // space only while its car is still inside with the recorded entry time. Rows
                    // whose car has left, or has entered again at another time, are not counted.
                    // This overload deletes nothing.
                    if (ConfigInfo.IsLongUserToTemp)
                    {
                        //查看是否存在一位多车用户---已过期的车将不记该车的名额
                        List<tc_longusertocasualuser> LongUserToTemplist = bll_LongToTemp.GetModelList(strWhere);
                        if (LongUserToTemplist != null && LongUserToTemplist.Count > 0)
                        {
                            //先把当前车辆去掉
                            LongUserToTemplist.RemoveAll(b => b.CarCode == CarCode);
                            //统计剩余的车总数量
                            if (LongUserToTemplist != null && LongUserToTemplist.Count > 0)
                            {
                                //统计剩余车辆的总数量,查看剩余的车是否还在场内
                                foreach (tc_longusertocasualuser item in LongUserToTemplist)
                                {
                                    //判断该车是否在场内
                                    if (bll_crdtmIn.IsExistByCarCodeAndInTime(item.CarCode, item.InTime))
                                    {
                                        // Each switch-over car that is still inside adds one space
                                        // to the count before the temporary in-lot cars are added
                                        // below.
                                        TempCarCount++;
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    //统计在场的临停车的个数(也要再减去可能为一位多车的 临时车辆)
                    for (int i = 0; i < usercrdtmin_list.Count; i++)
                    {
                        #region 可开启一位多车功能  ShowCarCode
                        // Rule IDs above 1000 are counted as temporary-charge cars that occupy one
                        // of the user's spaces; rows with lower IDs are not counted. The current
                        // plate was removed above, so its own earlier in-lot row never counts
                        // against it.
                        if (usercrdtmin_list[i].ChargeRuleID > 1000)//如果是临时车
                        {
                            TempCarCount++;
                        }
                        #endregion
                    }
                    // true means the user's other cars already fill the user's spaces, so this car
                    // is charged as temporary. Example: 3 plates, ParkingLot 2, A inside on rule
                    // 1001, B inside on rule 5, switch-over off: the count is 1, which is below 2,
                    // so the result is false. If switch-over is on and B has a live row, the count
                    // becomes 2 and the result is true.
                    if (TempCarCount < model.ParkingLot)
                        return false;
                    else
                        return true;
                }
            }
            // This is reached when the user has no more plates than spaces, or when none of the
            // plates is inside; IsTempCharge is never changed, so the result is false.
            return IsTempCharge;
        }

        /// <summary>
        /// 判断长期用户能否以临时用户身份进场----内场相机
        /// </summary>
        /// <param name="CarCode">当前车辆的车牌号</param>
        /// <param name="ListMode">各场内与临时用户对应的长期用户车辆</param>
        /// <returns></returns>
        public bool LongUerInTempUserCharge(string CarCode, tc_userinfo model, out List<tc_usercrdtm_in> ListMode)
        {
            // This works like the plate overload but takes an already loaded user and returns no
            // rule ID. It also writes to the switch-over table: it deletes the entering car's own
            // switch-over row and any row whose car is no longer inside. ListMode stays null
            // unless in-lot rows are found.
            bool IsTempCharge = false;
            ListMode = null;
            //查询该用户
            if (model == null)
                return false;
            //如果存在
            //看该用户的车辆数
            int CarCount = 0;
            // The filter is built the same way as in the plate overload. The same string is used
            // for both the in-lot query and the switch-over query.
            string strWhere = " 1=0 ";
            if (!string.IsNullOrEmpty(model.CarCode))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode) + "'";
                CarCount++;
            }
            if (!string.IsNullOrEmpty(model.CarCode1))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode1) + "'";
                CarCount++;
            }
            if (!string.IsNullOrEmpty(model.CarCode2))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode2) + "'";
                CarCount++;
            }
            if (!string.IsNullOrEmpty(model.CarCode3))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode3) + "'";
                CarCount++;
            }
            if (!string.IsNullOrEmpty(model.CarCode4))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode4) + "'";
                CarCount++;
            }
            //用户的车辆数是否超出了他的车位数
            if (CarCount > model.ParkingLot)
            {
                //判断是否存在该长期用户
                //查询场内表中关于该条可能的一位多车记录
                List<tc_usercrdtm_in> usercrdtmin_list = bll_crdtmIn.GetModelList(strWhere);
                // When no plate of the user is inside, ListMode stays null, no switch-over rows
                // are touched, and the method returns false.
                if (usercrdtmin_list != null && usercrdtmin_list.Count > 0)
                {
                    // ListMode and usercrdtmin_list are the same List object, so the RemoveAll
                    // that follows also removes the entering car from the list the caller
                    // receives.
                    ListMode = usercrdtmin_list;
                    //先把当前车辆去掉
                    usercrdtmin_list.RemoveAll(b => b.CarCode == CarCode);

                    //是否有临时车位(即:在场车辆的个数是否小于用户设置的车位数)
                    int TempCarCount = 0;
                    #region 可开启一位多车功能  ShowCarCode
                    // Only this block touches the switch-over table. With the flag off, only
                    // temporary in-lot cars are counted and no rows are deleted.
                    if (ConfigInfo.IsLongUserToTemp)
                    {
                        //查看是否存在一位多车用户---已过期的车将不记该车的名额
                        List<tc_longusertocasualuser> LongUserToTemplist = bll_LongToTemp.GetModelList(strWhere);
                        if (LongUserToTemplist != null && LongUserToTemplist.Count > 0)
                        {
                            #region 进场删除已经存在的多位多车记录信息
                            // RemoveAll drops every switch-over row for the entering plate from
                            // the list, but the database delete runs only when exactly one row was
                            // removed. If the plate had two or more rows, none is deleted here,
                            // yet none is counted either.
                            if (LongUserToTemplist.RemoveAll(b => b.CarCode == CarCode) == 1)
                            {
                                // The delete is keyed by plate and the current time. Its result is
                                // not checked, and the log line is written in either case.
                                bool deleteResult = bll_LongToTemp.DeleteByCarCodeInTime(CarCode, DateTime.Now);
                                Util.LogFile.WriteLogMessage("进场删除已经存在的多位多车记录信息，车牌号：" + CarCode);
                            }
                            #endregion
                            // Counting starts from all the switch-over rows that remain after
                            // removing the entering plate, including rows whose cars may have
                            // left; the loop below takes those back out.
                            TempCarCount = LongUserToTemplist.Count;
                            //统计剩余车辆的总数量,查看剩余的车是否还在场内
                            if (LongUserToTemplist != null && LongUserToTemplist.Count > 0)
                            {
                                foreach (tc_longusertocasualuser item in LongUserToTemplist)
                                {
                                    //判断该车是否在场内
                                    if (!bll_crdtmIn.IsExistByCarCodeAndInTime(item.CarCode, item.InTime))
                                    {
                                        bool deleteResult = bll_LongToTemp.DeleteByCarCodeInTime(item.CarCode, DateTime.Now);
                                        if (deleteResult)
                                            TempCarCount--;
                                        Util.LogFile.WriteLogMessage("进场删除已经存在的一位多车数据，但没有场内记录的数据，被删除车牌号：" + item.CarCode + "进场车牌：" + CarCode);
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    //统计在场的临停车的个数(也要再减去可能为一位多车的 临时车辆)
                    for (int i = 0; i < usercrdtmin_list.Count; i++)
                    {
                        #region 可开启一位多车功能  ShowCarCode
                        // Temporary in-lot cars, with a rule above 1000, are added on top of the
                        // remaining switch-over count.
                        if (usercrdtmin_list[i].ChargeRuleID > 1000)//如果是临时车
                        {
                            TempCarCount++;
                        }
                        #endregion
                    }
                    // Example: ParkingLot 1, one live switch-over row and no other temporary cars
                    // give a count of 1, which is not below 1, so the result is true and the
                    // entering car is charged as temporary.
                    if (TempCarCount < model.ParkingLot)
                        return false;
                    else
                        return true;
                }
            }
            // IsTempCharge is never changed, so this path always returns false.
            return IsTempCharge;
        }

        /// <summary>
        /// 判断长期用户能否以临时用户身份进场
        /// </summary>
        /// <param name="CarCode">当前车辆的车牌号</param>
        /// <returns></returns>
        public bool LongUerInTempUserCharge(string CarCode, tc_userinfo model, out int ChargeRuleID, DataTable usercrdtminDt)
        {
            // This variant reads in-lot rows from a DataTable that the caller already holds
            // instead of querying the database. It does not look at the switch-over table, so only
            // temporary in-lot cars are counted, and it neither deletes nor returns any rows.
            ChargeRuleID = 0;
            bool IsTempCharge = false;
            //查询该用户
            if (model == null)
                return false;
            else
                ChargeRuleID = model.ChargeRuleID;
            //如果存在
            //看该用户的车辆数
            int CarCount = 0;
            // The same filter string is used below as a DataTable.Select expression, so it has to
            // be valid in that syntax as well as in SQL. Both read the doubled single quotes from
            // EscapeSqlValue as one quote inside the literal.
            string strWhere = " 1=0 ";
            if (!string.IsNullOrEmpty(model.CarCode))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode) + "'";
                CarCount++;
            }
            if (!string.IsNullOrEmpty(model.CarCode1))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode1) + "'";
                CarCount++;
            }
            if (!string.IsNullOrEmpty(model.CarCode2))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode2) + "'";
                CarCount++;
            }
            if (!string.IsNullOrEmpty(model.CarCode3))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode3) + "'";
                CarCount++;
            }
            if (!string.IsNullOrEmpty(model.CarCode4))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode4) + "'";
                CarCount++;
            }
            //用户的车辆数是否超出了他的车位数
            if (CarCount > model.ParkingLot)
            {
                //获取所有的场内车辆
                List<tc_usercrdtm_in> usercrdtmin_list = null;
                // usercrdtminDt must not be null. When nothing matches, Select returns an empty
                // array, which leaves the list null and makes the result false.
                DataRow[] dr = usercrdtminDt.Select(strWhere);
                if (dr != null && dr.Length > 0)
                {
                    usercrdtmin_list = new List<tc_usercrdtm_in>();
                    foreach (DataRow item in dr)
                    {
                        // Each matching row is mapped through the in-lot BLL, so the same CarCode
                        // and ChargeRuleID properties can be read as in the overloads that query
                        // the database.
                        tc_usercrdtm_in model_usercrdtminCrdtmIn = bll_crdtmIn.DataRowToModel(item);
                        usercrdtmin_list.Add(model_usercrdtminCrdtmIn);
                    }
                }
                if (usercrdtmin_list != null && usercrdtmin_list.Count > 0)
                {
                    //先把当前车辆去掉
                    usercrdtmin_list.RemoveAll(b => b.CarCode == CarCode);

                    //是否有临时车位(即:在场车辆的个数是否小于用户设置的车位数)
                    int TempCarCount = 0;
                    //统计在场的临停车的个数
                    for (int i = 0; i < usercrdtmin_list.Count; i++)
                    {
                        #region 可开启一位多车功能  ShowCarCode
                        if (usercrdtmin_list[i].ChargeRuleID > 1000)//如果是临时车
                        {
                            TempCarCount++;
                        }
                        #endregion
                    }
                    // Example: ParkingLot 2 with rows for B on rule 1002 and C on rule 1003
                    // besides the entering car gives a count of 2, which is not below 2, so the
                    // result is true.
                    if (TempCarCount < model.ParkingLot)
                        return false;
                    else
                        return true;
                }
            }
            // This is reached when the user owns no more plates than spaces, or when no row
            // matched; the result is false.
            return IsTempCharge;
        }

        /// <summary>
        /// 辅助通道判断进出车辆方向
        /// </summary>
        /// <param name="parkChanelInfo">过车信息</param>
        /// <returns>true:进场车;false:出场车</returns>
        public bool IsAuxiliaryChannelInOrOut(int parkingLotID, ref DormeVo.Model.tc_parkinglotinfo parkingLotInfo)
        {
            // The lot record is loaded by ID and handed back through parkingLotInfo even when it
            // is null. A lot whose ParentId is not 0 gives true, an entering car. A lot with
            // ParentId 0, or no record at all, gives false, a leaving car.
            bool inOrOut = true;
            parkingLotInfo = parkingLotInfoBll.GetModel(parkingLotID);
            if (parkingLotInfo == null)
            {
                inOrOut = false;
            }
            else
            {
                // Example: a lot with ParentId 7 gives true and a top-level lot with ParentId 0
                // gives false.
                inOrOut = (parkingLotInfo.ParentId != 0);
            }
            return inOrOut;
        }
        /// <summary>
        /// 辅助通道判断进出车辆方向-----内场识别确定
        /// </summary>
        /// <param name="parkChanelInfo">过车信息</param>
        /// <returns>true:进场车;false:出场车</returns>
        public bool IsAuxiliaryChannelInOrOut(int parkingLotID, List<tc_parkinglotinfo> AllParkinglotinfoList, ref DormeVo.Model.tc_parkinglotinfo parkingLotInfo)
        {
            // This applies the same rule to a preloaded list, matched on RecordId, so no database
            // read is made. The first record with that ID is used, and a null list throws without
            // being caught.
            bool inOrOut = true;
            parkingLotInfo = AllParkinglotinfoList.Find(b => b.RecordId == parkingLotID);
            if (parkingLotInfo == null)
            {
                inOrOut = false;
            }
            else
            {
                // A missing ID gives false, the same as a top-level lot, and parkingLotInfo comes
                // back null.
                inOrOut = (parkingLotInfo.ParentId != 0);
            }
            return inOrOut;
        }

        /// <summary>
        /// 判断特殊警卫车辆
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public bool IsPublic_Security_Vehicle(char[] str)
        {
            // This gives only a yes or no answer. It checks the hard-coded plate patterns first
            // and the cached tag rules last, which is the reverse of IsPublic_Security(char[]).
            // Each check returns at its first match. Any exception is swallowed and leaves the
            // result false, including an empty array or a single character such as V, whose check
            // reads str[1].
            bool val = false;
            //武警判断,后期配置
            try
            {
                // A first character from this list is enough for true, whatever follows it.
                string[] firstchar = new string[] { "北", "沈", "兰", "南", "广", "成", "济", "海", "空", "军" };//武警的前一个字
                for (int i = 0; i < firstchar.Length; i++)
                {
                    if (str[0].ToString() == firstchar[i])
                    {
                        val = true;
                        return val;
                    }
                }
                //WJ武警车辆
                if (str[0].ToString() == "W" && str[1].ToString() == "J")
                {
                    val = true;
                    return val;

                }
                //警车辆
                if (str.Contains('警'))
                {
                    val = true;
                    return val;
                }
                //领照类型默认免费,入场二维码为领照类型
                if (str.Contains('领'))
                {
                    val = true;
                    return val;
                }

                //新增：驻京办免费
                #region 驻京办
                //以“京V”开头的车牌
                if (str[0].ToString() == "京" && str[1].ToString() == "V")
                {
                    val = true;
                    return val;
                }
                //以“V”开头的车牌
                if (str[0].ToString() == "V")
                {
                    // A plate that starts with V always returns from this switch. A second
                    // character from A to Z gives true. Anything else, such as a digit or a
                    // lowercase letter, gives false without ever reaching the tag rules at the
                    // end.
                    switch (str[1].ToString())
                    {
                        case "Q":
                            val = true;
                            break;
                        case "W":
                            val = true;
                            break;
                        case "E":
                            val = true;
                            break;
                        case "R":
                            val = true;
                            break;
                        case "T":
                            val = true;
                            break;
                        case "Y":
                            val = true;
                            break;
                        case "U":
                            val = true;
                            break;
                        case "I":
                            val = true;
                            break;
                        case "O":
                            val = true;
                            break;
                        case "P":
                            val = true;
                            break;
                        case "L":
                            val = true;
                            break;
                        case "K":
                            val = true;
                            break;
                        case "J":
                            val = true;
                            break;
                        case "H":
                            val = true;
                            break;
                        case "G":
                            val = true;
                            break;
                        case "F":
                            val = true;
                            break;
                        case "D":
                            val = true;
                            break;
                        case "S":
                            val = true;
                            break;
                        case "A":
                            val = true;
                            break;
                        case "Z":
                            val = true;
                            break;
                        case "X":
                            val = true;
                            break;
                        case "C":
                            val = true;
                            break;
                        case "V":
                            val = true;
                            break;
                        case "B":
                            val = true;
                            break;
                        case "N":
                            val = true;
                            break;
                        case "M":
                            val = true;
                            break;
                        default:
                            val = false;
                            break;
                    }
                    // Returning here means the V rule alone decides the result, and the later
                    // letter blocks and tag rules are skipped.
                    return val;
                }
                #endregion
                //机构车牌
                #region 机构车牌
                //以“K”开头的车牌
                if (str[0].ToString() == "K")
                {
                    // The same 26-letter test repeats for the first letters K, H, B, N, G, S, C,
                    // L, J, Z and E. Each block returns its own answer, so a plate that starts
                    // with one of these letters never reaches the cached tag rules. Example: KA123
                    // gives true and K1234 gives false.
                    switch (str[1].ToString())
                    {
                        case "Q":
                            val = true;
                            break;
                        case "W":
                            val = true;
                            break;
                        case "E":
                            val = true;
                            break;
                        case "R":
                            val = true;
                            break;
                        case "T":
                            val = true;
                            break;
                        case "Y":
                            val = true;
                            break;
                        case "U":
                            val = true;
                            break;
                        case "I":
                            val = true;
                            break;
                        case "O":
                            val = true;
                            break;
                        case "P":
                            val = true;
                            break;
                        case "L":
                            val = true;
                            break;
                        case "K":
                            val = true;
                            break;
                        case "J":
                            val = true;
                            break;
                        case "H":
                            val = true;
                            break;
                        case "G":
                            val = true;
                            break;
                        case "F":
                            val = true;
                            break;
                        case "D":
                            val = true;
                            break;
                        case "S":
                            val = true;
                            break;
                        case "A":
                            val = true;
                            break;
                        case "Z":
                            val = true;
                            break;
                        case "X":
                            val = true;
                            break;
                        case "C":
                            val = true;
                            break;
                        case "V":
                            val = true;
                            break;
                        case "B":
                            val = true;
                            break;
                        case "N":
                            val = true;
                            break;
                        case "M":
                            val = true;
                            break;
                        default:
                            val = false;
                            break;
                    }
                    return val;
                }
                //以“H”开头的车牌
                if (str[0].ToString() == "H")
                {
                    // H followed by an uppercase letter gives true. HA gives true, while H5 and Ha
                    // fall to the default and give false.
                    switch (str[1].ToString())
                    {
                        case "Q":
                            val = true;
                            break;
                        case "W":
                            val = true;
                            break;
                        case "E":
                            val = true;
                            break;
                        case "R":
                            val = true;
                            break;
                        case "T":
                            val = true;
                            break;
                        case "Y":
                            val = true;
                            break;
                        case "U":
                            val = true;
                            break;
                        case "I":
                            val = true;
                            break;
                        case "O":
                            val = true;
                            break;
                        case "P":
                            val = true;
                            break;
                        case "L":
                            val = true;
                            break;
                        case "K":
                            val = true;
                            break;
                        case "J":
                            val = true;
                            break;
                        case "H":
                            val = true;
                            break;
                        case "G":
                            val = true;
                            break;
                        case "F":
                            val = true;
                            break;
                        case "D":
                            val = true;
                            break;
                        case "S":
                            val = true;
                            break;
                        case "A":
                            val = true;
                            break;
                        case "Z":
                            val = true;
                            break;
                        case "X":
                            val = true;
                            break;
                        case "C":
                            val = true;
                            break;
                        case "V":
                            val = true;
                            break;
                        case "B":
                            val = true;
                            break;
                        case "N":
                            val = true;
                            break;
                        case "M":
                            val = true;
                            break;
                        default:
                            val = false;
                            break;
                    }
                    return val;
                }
                //以“B”开头的车牌
                if (str[0].ToString() == "B")
                {
                    // B followed by a digit, as in B12345, gives false here, and a matching tag
                    // rule cannot change that.
                    switch (str[1].ToString())
                    {
                        case "Q":
                            val = true;
                            break;
                        case "W":
                            val = true;
                            break;
                        case "E":
                            val = true;
                            break;
                        case "R":
                            val = true;
                            break;
                        case "T":
                            val = true;
                            break;
                        case "Y":
                            val = true;
                            break;
                        case "U":
                            val = true;
                            break;
                        case "I":
                            val = true;
                            break;
                        case "O":
                            val = true;
                            break;
                        case "P":
                            val = true;
                            break;
                        case "L":
                            val = true;
                            break;
                        case "K":
                            val = true;
                            break;
                        case "J":
                            val = true;
                            break;
                        case "H":
                            val = true;
                            break;
                        case "G":
                            val = true;
                            break;
                        case "F":
                            val = true;
                            break;
                        case "D":
                            val = true;
                            break;
                        case "S":
                            val = true;
                            break;
                        case "A":
                            val = true;
                            break;
                        case "Z":
                            val = true;
                            break;
                        case "X":
                            val = true;
                            break;
                        case "C":
                            val = true;
                            break;
                        case "V":
                            val = true;
                            break;
                        case "B":
                            val = true;
                            break;
                        case "N":
                            val = true;
                            break;
                        case "M":
                            val = true;
                            break;
                        default:
                            val = false;
                            break;
                    }
                    return val;
                }
                //以“N”开头的车牌
                if (str[0].ToString() == "N")
                {
                    // The N block has the same 26 cases; a plate of the form N plus a letter is
                    // decided here.
                    switch (str[1].ToString())
                    {
                        case "Q":
                            val = true;
                            break;
                        case "W":
                            val = true;
                            break;
                        case "E":
                            val = true;
                            break;
                        case "R":
                            val = true;
                            break;
                        case "T":
                            val = true;
                            break;
                        case "Y":
                            val = true;
                            break;
                        case "U":
                            val = true;
                            break;
                        case "I":
                            val = true;
                            break;
                        case "O":
                            val = true;
                            break;
                        case "P":
                            val = true;
                            break;
                        case "L":
                            val = true;
                            break;
                        case "K":
                            val = true;
                            break;
                        case "J":
                            val = true;
                            break;
                        case "H":
                            val = true;
                            break;
                        case "G":
                            val = true;
                            break;
                        case "F":
                            val = true;
                            break;
                        case "D":
                            val = true;
                            break;
                        case "S":
                            val = true;
                            break;
                        case "A":
                            val = true;
                            break;
                        case "Z":
                            val = true;
                            break;
                        case "X":
                            val = true;
                            break;
                        case "C":
                            val = true;
                            break;
                        case "V":
                            val = true;
                            break;
                        case "B":
                            val = true;
                            break;
                        case "N":
                            val = true;
                            break;
                        case "M":
                            val = true;
                            break;
                        default:
                            val = false;
                            break;
                    }
                    return val;
                }
                //以“G”开头的车牌
                if (str[0].ToString() == "G")
                {
                    // G plus a letter gives true, and G plus anything else gives false.
                    switch (str[1].ToString())
                    {
                        case "Q":
                            val = true;
                            break;
                        case "W":
                            val = true;
                            break;
                        case "E":
                            val = true;
                            break;
                        case "R":
                            val = true;
                            break;
                        case "T":
                            val = true;
                            break;
                        case "Y":
                            val = true;
                            break;
                        case "U":
                            val = true;
                            break;
                        case "I":
                            val = true;
                            break;
                        case "O":
                            val = true;
                            break;
                        case "P":
                            val = true;
                            break;
                        case "L":
                            val = true;
                            break;
                        case "K":
                            val = true;
                            break;
                        case "J":
                            val = true;
                            break;
                        case "H":
                            val = true;
                            break;
                        case "G":
                            val = true;
                            break;
                        case "F":
                            val = true;
                            break;
                        case "D":
                            val = true;
                            break;
                        case "S":
                            val = true;
                            break;
                        case "A":
                            val = true;
                            break;
                        case "Z":
                            val = true;
                            break;
                        case "X":
                            val = true;
                            break;
                        case "C":
                            val = true;
                            break;
                        case "V":
                            val = true;
                            break;
                        case "B":
                            val = true;
                            break;
                        case "N":
                            val = true;
                            break;
                        case "M":
                            val = true;
                            break;
                        default:
                            val = false;
                            break;
                    }
                    return val;
                }
                //以“S”开头的车牌
                if (str[0].ToString() == "S")
                {
                    // The S block works the same way: SQ gives true and S9 gives false.
                    switch (str[1].ToString())
                    {
                        case "Q":
                            val = true;
                            break;
                        case "W":
                            val = true;
                            break;
                        case "E":
                            val = true;
                            break;
                        case "R":
                            val = true;
                            break;
                        case "T":
                            val = true;
                            break;
                        case "Y":
                            val = true;
                            break;
                        case "U":
                            val = true;
                            break;
                        case "I":
                            val = true;
                            break;
                        case "O":
                            val = true;
                            break;
                        case "P":
                            val = true;
                            break;
                        case "L":
                            val = true;
                            break;
                        case "K":
                            val = true;
                            break;
                        case "J":
                            val = true;
                            break;
                        case "H":
                            val = true;
                            break;
                        case "G":
                            val = true;
                            break;
                        case "F":
                            val = true;
                            break;
                        case "D":
                            val = true;
                            break;
                        case "S":
                            val = true;
                            break;
                        case "A":
                            val = true;
                            break;
                        case "Z":
                            val = true;
                            break;
                        case "X":
                            val = true;
                            break;
                        case "C":
                            val = true;
                            break;
                        case "V":
                            val = true;
                            break;
                        case "B":
                            val = true;
                            break;
                        case "N":
                            val = true;
                            break;
                        case "M":
                            val = true;
                            break;
                        default:
                            val = false;
                            break;
                    }
                    return val;
                }
                //以“C”开头的车牌
                if (str[0].ToString() == "C")
                {
                    // In the C block, the second character alone decides the result.
                    switch (str[1].ToString())
                    {
                        case "Q":
                            val = true;
                            break;
                        case "W":
                            val = true;
                            break;
                        case "E":
                            val = true;
                            break;
                        case "R":
                            val = true;
                            break;
                        case "T":
                            val = true;
                            break;
                        case "Y":
                            val = true;
                            break;
                        case "U":
                            val = true;
                            break;
                        case "I":
                            val = true;
                            break;
                        case "O":
                            val = true;
                            break;
                        case "P":
                            val = true;
                            break;
                        case "L":
                            val = true;
                            break;
                        case "K":
                            val = true;
                            break;
                        case "J":
                            val = true;
                            break;
                        case "H":
                            val = true;
                            break;
                        case "G":
                            val = true;
                            break;
                        case "F":
                            val = true;
                            break;
                        case "D":
                            val = true;
                            break;
                        case "S":
                            val = true;
                            break;
                        case "A":
                            val = true;
                            break;
                        case "Z":
                            val = true;
                            break;
                        case "X":
                            val = true;
                            break;
                        case "C":
                            val = true;
                            break;
                        case "V":
                            val = true;
                            break;
                        case "B":
                            val = true;
                            break;
                        case "N":
                            val = true;
                            break;
                        case "M":
                            val = true;
                            break;
                        default:
                            val = false;
                            break;
                    }
                    return val;
                }
                //以“L”开头的车牌
                if (str[0].ToString() == "L")
                {
                    // The L block repeats the same letter test as the blocks before it.
                    switch (str[1].ToString())
                    {
                        case "Q":
                            val = true;
                            break;
                        case "W":
                            val = true;
                            break;
                        case "E":
                            val = true;
                            break;
                        case "R":
                            val = true;
                            break;
                        case "T":
                            val = true;
                            break;
                        case "Y":
                            val = true;
                            break;
                        case "U":
                            val = true;
                            break;
                        case "I":
                            val = true;
                            break;
                        case "O":
                            val = true;
                            break;
                        case "P":
                            val = true;
                            break;
                        case "L":
                            val = true;
                            break;
                        case "K":
                            val = true;
                            break;
                        case "J":
                            val = true;
                            break;
                        case "H":
                            val = true;
                            break;
                        case "G":
                            val = true;
                            break;
                        case "F":
                            val = true;
                            break;
                        case "D":
                            val = true;
                            break;
                        case "S":
                            val = true;
                            break;
                        case "A":
                            val = true;
                            break;
                        case "Z":
                            val = true;
                            break;
                        case "X":
                            val = true;
                            break;
                        case "C":
                            val = true;
                            break;
                        case "V":
                            val = true;
                            break;
                        case "B":
                            val = true;
                            break;
                        case "N":
                            val = true;
                            break;
                        case "M":
                            val = true;
                            break;
                        default:
                            val = false;
                            break;
                    }
                    return val;
                }
                //以“J”开头的车牌
                if (str[0].ToString() == "J")
                {
                    // J plus a letter gives true. A plate such as J8 returns false before the tag
                    // rules are tried.
                    switch (str[1].ToString())
                    {
                        case "Q":
                            val = true;
                            break;
                        case "W":
                            val = true;
                            break;
                        case "E":
                            val = true;
                            break;
                        case "R":
                            val = true;
                            break;
                        case "T":
                            val = true;
                            break;
                        case "Y":
                            val = true;
                            break;
                        case "U":
                            val = true;
                            break;
                        case "I":
                            val = true;
                            break;
                        case "O":
                            val = true;
                            break;
                        case "P":
                            val = true;
                            break;
                        case "L":
                            val = true;
                            break;
                        case "K":
                            val = true;
                            break;
                        case "J":
                            val = true;
                            break;
                        case "H":
                            val = true;
                            break;
                        case "G":
                            val = true;
                            break;
                        case "F":
                            val = true;
                            break;
                        case "D":
                            val = true;
                            break;
                        case "S":
                            val = true;
                            break;
                        case "A":
                            val = true;
                            break;
                        case "Z":
                            val = true;
                            break;
                        case "X":
                            val = true;
                            break;
                        case "C":
                            val = true;
                            break;
                        case "V":
                            val = true;
                            break;
                        case "B":
                            val = true;
                            break;
                        case "N":
                            val = true;
                            break;
                        case "M":
                            val = true;
                            break;
                        default:
                            val = false;
                            break;
                    }
                    return val;
                }
                //以“Z”开头的车牌
                if (str[0].ToString() == "Z")
                {
                    // The Z block repeats the same letter test.
                    switch (str[1].ToString())
                    {
                        case "Q":
                            val = true;
                            break;
                        case "W":
                            val = true;
                            break;
                        case "E":
                            val = true;
                            break;
                        case "R":
                            val = true;
                            break;
                        case "T":
                            val = true;
                            break;
                        case "Y":
                            val = true;
                            break;
                        case "U":
                            val = true;
                            break;
                        case "I":
                            val = true;
                            break;
                        case "O":
                            val = true;
                            break;
                        case "P":
                            val = true;
                            break;
                        case "L":
                            val = true;
                            break;
                        case "K":
                            val = true;
                            break;
                        case "J":
                            val = true;
                            break;
                        case "H":
                            val = true;
                            break;
                        case "G":
                            val = true;
                            break;
                        case "F":
                            val = true;
                            break;
                        case "D":
                            val = true;
                            break;
                        case "S":
                            val = true;
                            break;
                        case "A":
                            val = true;
                            break;
                        case "Z":
                            val = true;
                            break;
                        case "X":
                            val = true;
                            break;
                        case "C":
                            val = true;
                            break;
                        case "V":
                            val = true;
                            break;
                        case "B":
                            val = true;
                            break;
                        case "N":
                            val = true;
                            break;
                        case "M":
                            val = true;
                            break;
                        default:
                            val = false;
                            break;
                    }
                    return val;
                }
                //以“E”开头的车牌
                if (str[0].ToString() == "E")
                {
                    // E is the last hard-coded letter. Plates whose first character is not one of
                    // the listed letters or prefixes go on to the tag rules.
                    switch (str[1].ToString())
                    {
                        case "Q":
                            val = true;
                            break;
                        case "W":
                            val = true;
                            break;
                        case "E":
                            val = true;
                            break;
                        case "R":
                            val = true;
                            break;
                        case "T":
                            val = true;
                            break;
                        case "Y":
                            val = true;
                            break;
                        case "U":
                            val = true;
                            break;
                        case "I":
                            val = true;
                            break;
                        case "O":
                            val = true;
                            break;
                        case "P":
                            val = true;
                            break;
                        case "L":
                            val = true;
                            break;
                        case "K":
                            val = true;
                            break;
                        case "J":
                            val = true;
                            break;
                        case "H":
                            val = true;
                            break;
                        case "G":
                            val = true;
                            break;
                        case "F":
                            val = true;
                            break;
                        case "D":
                            val = true;
                            break;
                        case "S":
                            val = true;
                            break;
                        case "A":
                            val = true;
                            break;
                        case "Z":
                            val = true;
                            break;
                        case "X":
                            val = true;
                            break;
                        case "C":
                            val = true;
                            break;
                        case "V":
                            val = true;
                            break;
                        case "B":
                            val = true;
                            break;
                        case "N":
                            val = true;
                            break;
                        case "M":
                            val = true;
                            break;
                        default:
                            val = false;
                            break;
                    }
                    return val;
                }
                #endregion
                #region 更新后的实现方案
                //安保特殊车牌，功能迁移到公安特殊车牌识别初步判断
                string carCode = new string(str);
                //判断特殊车辆
                if (TableDataCache.AllPublicsecurity != null && TableDataCache.AllPublicsecurity.Count > 0)
                {
                    // The cached tag rules apply only to plates that no hard-coded rule has
                    // already decided. Head rules are tried first, then contains rules, then tail
                    // rules, and the first matching TagContent wins. A null or empty cache skips
                    // all three passes and gives false.
                    List<tc_publicsecurity> publicSecurityList = TableDataCache.AllPublicsecurity.FindAll(b => b.TagPosition == "车牌头部");
                    if (publicSecurityList != null && publicSecurityList.Count > 0)
                    {
                        foreach (var item in publicSecurityList)
                        {
                            tc_publicsecurity model_publicsecurity = item;
                            // Example: a head rule with TagContent 粤 matches 粤B12345, because 粤 is
                            // not a hard-coded first character.
                            if (carCode.StartsWith(model_publicsecurity.TagContent))
                            {
                                val = true;
                                return val;
                            }
                        }
                    }
                    publicSecurityList = TableDataCache.AllPublicsecurity.FindAll(b => b.TagPosition == "车牌包含");
                    if (publicSecurityList != null && publicSecurityList.Count > 0)
                    {
                        foreach (var item in publicSecurityList)
                        {
                            tc_publicsecurity model_publicsecurity = item;
                            // Contains rules match anywhere, so they are tried only after no head
                            // rule has matched.
                            if (carCode.Contains(model_publicsecurity.TagContent))
                            {
                                val = true;
                                return val;
                            }
                        }
                    }
                    publicSecurityList = TableDataCache.AllPublicsecurity.FindAll(b => b.TagPosition == "车牌尾部");
                    if (publicSecurityList != null && publicSecurityList.Count > 0)
                    {
                        foreach (var item in publicSecurityList)
                        {
                            tc_publicsecurity model_publicsecurity = item;
                            // Tail rules are tried last.
                            if (carCode.EndsWith(model_publicsecurity.TagContent))
                            {
                                val = true;
                                return val;
                            }
                        }
                    }
                }
                #endregion
            }
            catch { }
            // This is reached when nothing matched or an exception was caught. Every assignment of
            // true is followed by a return, so val is still false on both paths.
            return val;
        }

        /// <summary>
        /// 判断特殊警卫车辆
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public int IsPublic_Security(char[] str)
        {
            // Returns an EnumCarCode_WhiteType value as an int. Unlike the boolean variant, the
            // cached tag rules come first and return their own PublicSecurityType, so a configured
            // rule can override every hard-coded pattern below. The fixed patterns decide only
            // when no tag rule matches.
            int val = (int)EnumCarCode_WhiteType.JYCFS;
            //武警判断,后期配置
            try
            {
                #region 更新后的实现方案
                // Any exception in the try, including reading str[0] or str[1] past the end of a
                // short array, is swallowed. The method then returns JYCFS, because every other
                // assignment to val is followed by a return.
                string carCode = new string(str);
                //判断特殊车辆
                if (TableDataCache.AllPublicsecurity != null && TableDataCache.AllPublicsecurity.Count > 0)
                {
                    // Each call runs three FindAll passes over the whole cache. Within each pass,
                    // the list order decides which rule wins when several match.
                    List<tc_publicsecurity> publicSecurityList = TableDataCache.AllPublicsecurity.FindAll(b => b.TagPosition == "车牌头部");
                    if (publicSecurityList != null && publicSecurityList.Count > 0)
                    {
                        foreach (var item in publicSecurityList)
                        {
                            tc_publicsecurity model_publicsecurity = item;
                            if (carCode.StartsWith(model_publicsecurity.TagContent))
                            {
                                // Convert.ToInt32 turns the stored PublicSecurityType into the
                                // enum's integer. If the value cannot be converted, the exception
                                // goes to the catch, and the method returns JYCFS without trying
                                // any further rules.
                                val = Convert.ToInt32(model_publicsecurity.PublicSecurityType);
                                return val;
                            }
                        }
                    }
                    // Contains rules are tried only when no head rule has matched.
                    publicSecurityList = TableDataCache.AllPublicsecurity.FindAll(b => b.TagPosition == "车牌包含");
                    if (publicSecurityList != null && publicSecurityList.Count > 0)
                    {
                        foreach (var item in publicSecurityList)
                        {
                            tc_publicsecurity model_publicsecurity = item;
                            if (carCode.Contains(model_publicsecurity.TagContent))
                            {
                                val = Convert.ToInt32(model_publicsecurity.PublicSecurityType);
                                return val;
                            }
                        }
                    }
                    // Tail rules are tried last of the three.
                    publicSecurityList = TableDataCache.AllPublicsecurity.FindAll(b => b.TagPosition == "车牌尾部");
                    if (publicSecurityList != null && publicSecurityList.Count > 0)
                    {
                        foreach (var item in publicSecurityList)
                        {
                            tc_publicsecurity model_publicsecurity = item;
                            if (carCode.EndsWith(model_publicsecurity.TagContent))
                            {
                                val = Convert.ToInt32(model_publicsecurity.PublicSecurityType);
                                return val;
                            }
                        }
                    }
                }
                #endregion
                // The hard-coded fallback runs in the same order as the boolean variant: listed
                // first characters, WJ, 警, 领, 京V, then the letter pairs. Each match returns at
                // once.
                string[] firstchar = new string[] { "北", "沈", "兰", "南", "广", "成", "济", "海", "空", "军" };//武警的前一个字
                for (int i = 0; i < firstchar.Length; i++)
                {
                    if (str[0].ToString() == firstchar[i])
                    {
                        // Example: a plate starting with 沈 gives JWXC when no tag rule has matched
                        // first.
                        val = (int)EnumCarCode_WhiteType.JWXC;
                        return val;
                    }
                }
                //WJ武警车辆
                if (str[0].ToString() == "W" && str[1].ToString() == "J")
                {
                    val = (int)EnumCarCode_WhiteType.JWXC;
                    return val;

                }
                //警车辆
                if (str.Contains('警'))
                {
                    // 警 anywhere in the plate gives JJC, a separate value from JWXC.
                    // IsPublic_Security(string) uses that difference to apply a different config
                    // flag.
                    val = (int)EnumCarCode_WhiteType.JJC;
                    return val;
                }
                //领照类型默认免费,入场二维码为领照类型
                if (str.Contains('领'))
                {
                    // 领 anywhere in the plate gives Tempmonth. IsPublic_Security(string) ties that
                    // value to IsConsulateCharge.
                    val = (int)EnumCarCode_WhiteType.Tempmonth;
                    return val;
                }

                //新增：驻京办免费
                #region 驻京办
                //以“京V”开头的车牌
                if (str[0].ToString() == "京" && str[1].ToString() == "V")
                {
                    // 京V gives JWXC.
                    val = (int)EnumCarCode_WhiteType.JWXC;
                    return val;
                }
                //以“V”开头的车牌
                if (str[0].ToString() == "V")
                {
                    // A second character from A to Z gives JWXC, and anything else gives JYCFS.
                    // Either way the method returns after this switch, and the later blocks are
                    // not tried.
                    string secondChar = str[1].ToString();
                    switch (secondChar)
                    {
                        case "Q":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "W":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "E":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "R":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "T":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Y":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "U":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "I":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "O":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "P":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "L":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "K":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "J":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "H":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "G":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "F":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "D":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "S":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "A":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Z":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "X":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "C":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "V":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "B":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "N":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "M":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        default:
                            val = (int)EnumCarCode_WhiteType.JYCFS;
                            break;
                    }
                    return val;
                }
                #endregion
                //机构车牌
                //以“K”开头的车牌
                #region 机构车牌
                if (str[0].ToString() == "K")
                {
                    // The K block has the same structure, and the same 26 cases repeat for H, B,
                    // N, G, S, C, L, J, Z and E. Example: KZ gives JWXC and K0 gives JYCFS.
                    string secondChar = str[1].ToString();
                    switch (secondChar)
                    {
                        case "Q":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "W":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "E":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "R":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "T":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Y":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "U":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "I":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "O":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "P":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "L":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "K":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "J":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "H":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "G":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "F":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "D":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "S":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "A":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Z":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "X":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "C":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "V":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "B":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "N":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "M":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        default:
                            val = (int)EnumCarCode_WhiteType.JYCFS;
                            break;
                    }
                    return val;
                }
                //以“H”开头的车牌
                if (str[0].ToString() == "H")
                {
                    string secondChar = str[1].ToString();
                    // HA to HZ give JWXC.
                    switch (secondChar)
                    {
                        case "Q":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "W":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "E":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "R":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "T":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Y":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "U":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "I":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "O":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "P":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "L":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "K":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "J":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "H":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "G":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "F":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "D":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "S":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "A":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Z":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "X":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "C":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "V":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "B":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "N":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "M":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        default:
                            val = (int)EnumCarCode_WhiteType.JYCFS;
                            break;
                    }
                    return val;
                }
                //以“B”开头的车牌
                if (str[0].ToString() == "B")
                {
                    string secondChar = str[1].ToString();
                    // BA to BZ give JWXC, and B plus a digit gives JYCFS.
                    switch (secondChar)
                    {
                        case "Q":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "W":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "E":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "R":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "T":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Y":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "U":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "I":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "O":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "P":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "L":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "K":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "J":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "H":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "G":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "F":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "D":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "S":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "A":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Z":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "X":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "C":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "V":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "B":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "N":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "M":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        default:
                            val = (int)EnumCarCode_WhiteType.JYCFS;
                            break;
                    }
                    return val;
                }
                //以“N”开头的车牌
                if (str[0].ToString() == "N")
                {
                    string secondChar = str[1].ToString();
                    // N plus a letter gives JWXC.
                    switch (secondChar)
                    {
                        case "Q":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "W":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "E":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "R":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "T":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Y":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "U":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "I":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "O":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "P":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "L":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "K":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "J":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "H":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "G":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "F":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "D":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "S":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "A":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Z":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "X":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "C":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "V":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "B":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "N":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "M":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        default:
                            val = (int)EnumCarCode_WhiteType.JYCFS;
                            break;
                    }
                    return val;
                }
                //以“G”开头的车牌
                if (str[0].ToString() == "G")
                {
                    string secondChar = str[1].ToString();
                    // G plus a letter gives JWXC.
                    switch (secondChar)
                    {
                        case "Q":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "W":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "E":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "R":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "T":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Y":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "U":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "I":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "O":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "P":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "L":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "K":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "J":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "H":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "G":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "F":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "D":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "S":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "A":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Z":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "X":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "C":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "V":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "B":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "N":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "M":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        default:
                            val = (int)EnumCarCode_WhiteType.JYCFS;
                            break;
                    }
                    return val;
                }
                //以“S”开头的车牌
                if (str[0].ToString() == "S")
                {
                    string secondChar = str[1].ToString();
                    // S plus a letter gives JWXC.
                    switch (secondChar)
                    {
                        case "Q":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "W":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "E":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "R":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "T":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Y":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "U":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "I":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "O":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "P":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "L":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "K":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "J":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "H":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "G":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "F":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "D":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "S":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "A":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Z":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "X":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "C":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "V":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "B":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "N":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "M":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        default:
                            val = (int)EnumCarCode_WhiteType.JYCFS;
                            break;
                    }
                    return val;
                }
                //以“C”开头的车牌
                if (str[0].ToString() == "C")
                {
                    string secondChar = str[1].ToString();
                    // C plus a letter gives JWXC.
                    switch (secondChar)
                    {
                        case "Q":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "W":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "E":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "R":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "T":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Y":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "U":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "I":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "O":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "P":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "L":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "K":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "J":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "H":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "G":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "F":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "D":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "S":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "A":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Z":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "X":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "C":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "V":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "B":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "N":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "M":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        default:
                            val = (int)EnumCarCode_WhiteType.JYCFS;
                            break;
                    }
                    return val;
                }
                //以“L”开头的车牌
                if (str[0].ToString() == "L")
                {
                    string secondChar = str[1].ToString();
                    // L plus a letter gives JWXC.
                    switch (secondChar)
                    {
                        case "Q":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "W":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "E":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "R":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "T":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Y":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "U":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "I":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "O":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "P":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "L":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "K":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "J":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "H":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "G":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "F":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "D":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "S":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "A":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Z":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "X":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "C":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "V":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "B":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "N":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "M":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        default:
                            val = (int)EnumCarCode_WhiteType.JYCFS;
                            break;
                    }
                    return val;
                }
                //以“J”开头的车牌
                if (str[0].ToString() == "J")
                {
                    string secondChar = str[1].ToString();
                    // J plus a letter gives JWXC.
                    switch (secondChar)
                    {
                        case "Q":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "W":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "E":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "R":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "T":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Y":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "U":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "I":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "O":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "P":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "L":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "K":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "J":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "H":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "G":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "F":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "D":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "S":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "A":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Z":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "X":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "C":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "V":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "B":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "N":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "M":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        default:
                            val = (int)EnumCarCode_WhiteType.JYCFS;
                            break;
                    }
                    return val;
                }
                //以“Z”开头的车牌
                if (str[0].ToString() == "Z")
                {
                    string secondChar = str[1].ToString();
                    // Z plus a letter gives JWXC.
                    switch (secondChar)
                    {
                        case "Q":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "W":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "E":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "R":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "T":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Y":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "U":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "I":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "O":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "P":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "L":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "K":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "J":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "H":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "G":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "F":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "D":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "S":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "A":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Z":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "X":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "C":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "V":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "B":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "N":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "M":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        default:
                            val = (int)EnumCarCode_WhiteType.JYCFS;
                            break;
                    }
                    return val;
                }
                //以“E”开头的车牌
                if (str[0].ToString() == "E")
                {
                    string secondChar = str[1].ToString();
                    // E plus a letter gives JWXC.
                    switch (secondChar)
                    {
                        case "Q":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "W":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "E":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "R":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "T":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Y":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "U":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "I":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "O":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "P":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "L":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "K":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "J":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "H":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "G":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "F":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "D":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "S":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "A":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "Z":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "X":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "C":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "V":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "B":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "N":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        case "M":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        default:
                            val = (int)EnumCarCode_WhiteType.JYCFS;
                            break;
                    }
                    return val;
                }
                //以“W”开头的车牌
                if (str[0].ToString() == "W")
                {
                    // The W and Y blocks accept only A as the second letter. WJ has already
                    // returned JWXC above, so for W only WA reaches JWXC here. Example: WA123
                    // gives JWXC and WB123 gives JYCFS.
                    string secondChar = str[1].ToString();
                    switch (secondChar)
                    {
                        case "A":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        default:
                            val = (int)EnumCarCode_WhiteType.JYCFS;
                            break;
                    }
                    return val;
                }
                //以“Y”开头的车牌
                if (str[0].ToString() == "Y")
                {
                    // YA gives JWXC, and every other Y plate gives JYCFS.
                    string secondChar = str[1].ToString();
                    switch (secondChar)
                    {
                        case "A":
                            val = (int)EnumCarCode_WhiteType.JWXC;
                            break;
                        default:
                            val = (int)EnumCarCode_WhiteType.JYCFS;
                            break;
                    }
                    return val;
                }
                #endregion
            }
            catch { }
            // This is reached when no rule matched or an exception was caught; val then holds
            // JYCFS.
            return val;
        }

        /// <summary>
        /// 判断特殊安保车辆
        /// </summary>
        /// <param name="carCode">车牌号</param>
        /// <returns>true:安保车辆;FALSE:不是安保车辆</returns>
        public bool IsPublic_Security(string carCode)
        {
            // Turns the classification into a yes/no free-pass decision using three config
            // switches: each class counts as special only while its charge flag is off. Example: a
            // plate starting with 北 gives JWXC, so the method returns true only when
            // IsMilitaryCharge is false.
            int val = (int)EnumCarCode_WhiteType.JYCFS;
            // ToArray is the LINQ extension on the string. A null carCode throws here, outside any
            // try.
            val = IsPublic_Security(carCode.ToArray());
            //如果是武警且开启武警免费，则判断为特殊车辆
            if (val == (int)EnumCarCode_WhiteType.JWXC && !ConfigInfo.IsMilitaryCharge)
            {
                return true;
            }
            //如果是警车且开启警车免费，则判断为特殊车辆
            else if (val == (int)EnumCarCode_WhiteType.JJC && !ConfigInfo.IsPliceCharge)
            {
                // JJC is tied to IsPliceCharge, so police plates can be made payable without
                // affecting JWXC plates.
                return true;
            }
            //如果是领照车辆且开启领照免费，则判断为特殊车辆
            else if (val == (int)EnumCarCode_WhiteType.Tempmonth && !ConfigInfo.IsConsulateCharge)
            {
                // Tempmonth is tied to IsConsulateCharge.
                return true;
            }
            else
            {
                // Every other class, including JYCFS and any table-driven PublicSecurityType
                // outside these three, gives false.
                return false;
            }

        }

        /// <summary>
        /// 车辆管制判断
        /// </summary>
        /// <param name="carCode">车牌号</param>
        /// <param name="inOrOut">进出场方向,0:进场；1:出场，判断的时候要把这个方向的规则给去掉</param>
        /// <returns>true:管制,false:不管制</returns>
        public bool JudgeControlVehicle(string carCode, int inOrOut)
        {
            // Checks the cached control-vehicle rules for one plate in one direction; the
            // parameter doc gives inOrOut 0 for entry and 1 for exit. A rule applies when its
            // ControlType is 0, which covers both directions, or when it equals 1 + inOrOut. So
            // ControlType 1 applies only to entry and ControlType 2 only to exit.
            bool isOk = false;
            try
            {
                #region 内场车辆管制(标识车辆类型为管制车辆)
                // ALLControlVehicle is read without a null check. If it is null, the exception is
                // logged in the catch and the plate is treated as not controlled.
                List<tc_publicsecurity> publicSecurityList = TableDataCache.ALLControlVehicle.FindAll(b => b.TagPosition == "车牌头部") ?? new List<tc_publicsecurity>();
                // Example: a head rule AB with ControlType 2 and the plate ABC123 matches on exit,
                // where 1 + 1 = 2, but not on entry, where 1 + 0 = 1.
                tc_publicsecurity Model_publicsecurity = publicSecurityList.Find(i => carCode.StartsWith(i.TagContent) && (i.ControlType == 0 || i.ControlType == 1 + inOrOut));
                if (Model_publicsecurity != null)
                {
                    isOk = true;
                    return true;
                }
                // Contains rules are checked only when no head rule matched, and tail rules come
                // last. In each list the first rule that matches wins.
                publicSecurityList = TableDataCache.ALLControlVehicle.FindAll(b => b.TagPosition == "车牌包含") ?? new List<tc_publicsecurity>();
                Model_publicsecurity = publicSecurityList.Find(i => carCode.Contains(i.TagContent) && (i.ControlType == 0 || i.ControlType == 1 + inOrOut));
                if (Model_publicsecurity != null)
                {
                    isOk = true;
                    return true;
                }
                publicSecurityList = TableDataCache.ALLControlVehicle.FindAll(b => b.TagPosition == "车牌尾部") ?? new List<tc_publicsecurity>();
                Model_publicsecurity = publicSecurityList.Find(i => carCode.EndsWith(i.TagContent) && (i.ControlType == 0 || i.ControlType == 1 + inOrOut));
                if (Model_publicsecurity != null)
                {
                    isOk = true;
                    return true;
                }
                #endregion
            }
            catch (Exception ex) { Util.LogFile.WriteErrorLogMessage("判断标识车辆通道管制异常：" + ex); }
            // false when no rule matched or when the lookup threw.
            return isOk;
        }

        /// <summary>
        /// 车辆出场时比较当前识别车牌和收费小票对应的车牌---因为存在收费小票车牌还没更正，而没识别的车牌被改正的问题
        /// </summary>
        /// <param name="ChargeSerial">收费小票</param>
        /// <param name="ChannelID">通道ID</param>
        /// <returns></returns>
        public bool ValidationOutCarByChargeCarCode(string ChargeSerial, int ChannelID)
        {
            bool flag = false;

            return flag;
        }

        /// <summary>
        /// 刷收费小票出场比较当前识别车牌和收费小票对应的车牌
        /// </summary>
        /// <param name="CarCode">小票中的车牌</param>
        /// <param name="ChannelCarCode">识别到的车牌</param>
        /// <returns></returns>
        public bool CompareCarCode(string CarCode, string ChannelCarCode)
        {
            // These placeholder plates, QR-code plates starting with "openid", and an empty
            // recognised plate always pass. CarCode itself must not be null, because it is read
            // without a check.
            if (CarCode == "无车牌" || CarCode.StartsWith("openid") || CarCode == "未识别" || ChannelCarCode == "无车牌" || ChannelCarCode == "未识别" || ChannelCarCode == string.Empty)
                return true;
            // Only the last five characters of each plate are compared, so a differing province
            // character or prefix makes no difference. The exemptions above return before anything
            // is logged.
            string ChannelCarCode_Suffix = string.Empty;
            //进行后五位比对
            // A plate shorter than five characters is padded on the left with spaces, so the
            // suffixes still line up from the end.
            string CarCode_Suffix = CarCode.Substring(Math.Max(CarCode.Length - 5, 0)).PadLeft(5);
            // Example: 京A12345 gives 12345, and the three-character plate AB1 gives two spaces
            // followed by AB1.
            ChannelCarCode_Suffix = ChannelCarCode.Substring(Math.Max(ChannelCarCode.Length - 5, 0)).PadLeft(5);
            string logMsg = string.Format("刷收费小票出场比较当前识别车牌，收费小票对应车牌号:{0},后5位:{1},识别车牌号:{2},后5位:{3}", CarCode, CarCode_Suffix, ChannelCarCode, ChannelCarCode_Suffix);
            Util.LogFile.WriteLogMessage(logMsg);
            // result counts the positions where the two suffixes hold the same character. Both
            // suffixes are exactly five characters long, so the index stays inside both strings.
            int result = 0;
            int Index = -1;
            try
            {
                //后5位比较有1位及以上相等时，则认为是同一车牌，否则为两个车牌
                foreach (char item in CarCode_Suffix)
                {
                    // Index starts at -1 and is advanced before use, so the first character is
                    // compared at position 0.
                    Index++;
                    if (item == ChannelCarCode_Suffix[Index])
                        result++;
                }
            }
            catch
            { }
            // One matching position is enough. Example: 12345 against 12346 gives 4 matches and
            // true, and 12345 against 67890 gives 0 and false. Two short plates padded to '   A1'
            // and '   B2' already share three spaces, so they give true.
            if (result >= 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 获取场内已有的长期车信息
        /// </summary>
        /// <param name="model_userInfo"></param>
        /// <returns></returns>
        public List<tc_usercrdtm_in> GetLongUserCrdtm_in_List(tc_userinfo model_userInfo)
        {
            // Returns every in-lot row for any of the user's five plate fields. It returns null
            // when the query fails or the user record is null, because the NullReferenceException
            // is caught and logged. A user with no plates leaves the bare 1=0 filter, which
            // selects no rows.
            List<tc_usercrdtm_in> Listcrdtm_in = null;
            try
            {
                string strWhere = " 1=0 ";
                if (!string.IsNullOrEmpty(model_userInfo.CarCode))
                {
                    strWhere += " or CarCode ='" + EscapeSqlValue(model_userInfo.CarCode) + "'";
                }
                if (!string.IsNullOrEmpty(model_userInfo.CarCode1))
                {
                    strWhere += " or CarCode ='" + EscapeSqlValue(model_userInfo.CarCode1) + "'";
                }
                if (!string.IsNullOrEmpty(model_userInfo.CarCode2))
                {
                    strWhere += " or CarCode ='" + EscapeSqlValue(model_userInfo.CarCode2) + "'";
                }
                if (!string.IsNullOrEmpty(model_userInfo.CarCode3))
                {
                    strWhere += " or CarCode ='" + EscapeSqlValue(model_userInfo.CarCode3) + "'";
                }
                if (!string.IsNullOrEmpty(model_userInfo.CarCode4))
                {
                    strWhere += " or CarCode ='" + EscapeSqlValue(model_userInfo.CarCode4) + "'";
                }
                // This uses the same OR filter as the space-counting methods, with no ordering.
                Listcrdtm_in = bll_crdtmIn.GetModelList(strWhere);
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("获取场内已有的长期车信息异常：" + ex.ToString());
            }
            return Listcrdtm_in;
        }

        /// <summary>
        /// 判断长期用户的车辆是否能以临时用户身份进场，如果能，则添加该用户的一位多车，用于后续出场缓存车辆计费和支付方式展示
        /// </summary>
        /// <param name="CarCode">当前车辆的车牌号</param>
        /// <param name="ChannelID">进场通道ID</param>
        /// <param name="ParkingLotID">进场车位ID</param>
        /// <param name="ChargeRuleID">进场该车辆的收费规则</param>
        public void JudgeIsLongUserToTempUser(tc_userinfo Mode_User, view_deptuser Model_viewdeptuser, string CarCode, DateTime InTime, DateTime OutTime, int ChannelID, int ParkingLotID, int ChargeRuleID, string ImagePath, int operatorID, int PageID)
        {
            // Runs after an entry has been recorded. When a long-term user has more plates than
            // spaces, it may add one switch-over row that links an in-lot car still on a long-term
            // rule to the entering car. Nothing is returned, and every failure is logged to both
            // the system log and the file log.
            try
            {
                //车位数
                int ParkingLotCount = 0;
                //车辆数
                int CarCount = 0;
                //查询条件
                string strWhere = " 1=0 ";
                #region 判断车辆类型
                // The user is looked up only when the caller passed neither model: the personal
                // user first, then the department view by plate. If neither exists there is
                // nothing to do.
                if (Mode_User == null && Model_viewdeptuser == null)
                {

                    // If the caller passed only a department view, the personal lookup is skipped,
                    // and that view is used even if the plate also has a personal record.
                    Mode_User = bll_user.GetModelByCarCode(CarCode);
                    if (Mode_User == null && Model_viewdeptuser == null)
                    {
                        Model_viewdeptuser = bll_viewdeptuser.GetModelByCarCode(CarCode);
                        if (Model_viewdeptuser == null)
                            return;
                    }
                }
                //如果有个人长期车辆信息，则优先判断
                if (Mode_User != null)
                {
                    //如果是过期的个人长期车信息，则终止
                    if (EachIssue_IsValidity(CarCode))
                    {
                        // The personal user's period is checked by plate, which reloads the user
                        // from the database instead of using Mode_User. A plate whose period does
                        // not cover today ends the method. Department users get no such check
                        // here.
                        return;
                    }
                    // The filter is built the same way as in LongUerInTempUserCharge, and each
                    // non-empty plate field counts as one car.
                    if (!string.IsNullOrEmpty(Mode_User.CarCode))
                    {
                        strWhere += " or CarCode ='" + EscapeSqlValue(Mode_User.CarCode) + "'";
                        CarCount++;
                    }
                    if (!string.IsNullOrEmpty(Mode_User.CarCode1))
                    {
                        strWhere += " or CarCode ='" + EscapeSqlValue(Mode_User.CarCode1) + "'";
                        CarCount++;
                    }
                    if (!string.IsNullOrEmpty(Mode_User.CarCode2))
                    {
                        strWhere += " or CarCode ='" + EscapeSqlValue(Mode_User.CarCode2) + "'";
                        CarCount++;
                    }
                    if (!string.IsNullOrEmpty(Mode_User.CarCode3))
                    {
                        strWhere += " or CarCode ='" + EscapeSqlValue(Mode_User.CarCode3) + "'";
                        CarCount++;
                    }
                    if (!string.IsNullOrEmpty(Mode_User.CarCode4))
                    {
                        strWhere += " or CarCode ='" + EscapeSqlValue(Mode_User.CarCode4) + "'";
                        CarCount++;
                    }
                    //记录车位数
                    ParkingLotCount = Mode_User.ParkingLot;
                }
                else if (Model_viewdeptuser != null)
                {
                    //如果匹配的车辆是单位用户，则根据这条数据继续分析
                    List<tc_deptcarinfo> lis_deptcar = new BLL.tc_deptcarinfo().GetModelList("DeptId = " + Model_viewdeptuser.DeptId);
                    // For a department, the cars come from tc_deptcarinfo, and the filter becomes
                    // a subquery on DeptId, a number inserted into the SQL text. A department with
                    // no car rows leaves CarCount at 0 and the filter at 1=0.
                    if (lis_deptcar != null && lis_deptcar.Count > 0)
                    {
                        CarCount = lis_deptcar.Count;
                        strWhere = string.Format("CarCode in(select CarCode from tc_deptcarinfo where DeptId = {0})", Model_viewdeptuser.DeptId);
                    }
                    //记录车位数
                    ParkingLotCount = Model_viewdeptuser.ParkingLot;
                }
                #endregion
                //如果该长期用户的某一辆车进场时用的临时收费规则，意味着已超出长期用户剩余车位数，当前该车可能不存在一位多车，也可能存在。
                //先查询该长期用户是不是存在一位多车(在一位多车切换表查查看)
                if (CarCount > ParkingLotCount)
                {
                    //先查询一位多车切换表中是否存在一位多车数据,一位多车不管还有效不
                    List<tc_longusertocasualuser> switchOverList = bll_LongToTemp.GetModelList(strWhere);
                    // The switch-over query above must run before this append, because the ORDER
                    // BY is added to the same string and only the in-lot query receives it. The
                    // in-lot cars then come back oldest entry first, which decides which car gets
                    // the switch-over row.
                    strWhere += " order by Crdtm ";
                    //查询出该长期用户名下的所有在场车辆
                    List<tc_usercrdtm_in> usercrdtmin_All_list = bll_crdtmIn.GetModelList(strWhere);
                    // Nothing is written when none of the plates is inside.
                    if (usercrdtmin_All_list != null && usercrdtmin_All_list.Count > 0)
                    {
                        //先把当前车辆去掉--进场时已经添加了进场记录，不用判断了
                        usercrdtmin_All_list.RemoveAll(b => b.CarCode == CarCode);

                        //把已减存在一位多车表中的车辆去掉,不用判断过期时间
                        int TempCarCount = 0;
                        // Every remaining switch-over row counts as one occupied space, whether or
                        // not its car is still inside. Unlike the LongUerInTempUserCharge overload
                        // that takes a user model, this method neither checks nor deletes stale
                        // rows.
                        if (switchOverList != null && switchOverList.Count > 0)
                        {
                            switchOverList.RemoveAll(b => b.CarCode == CarCode);
                            TempCarCount = switchOverList.Count;
                        }
                        //统计场内的临停车辆
                        for (int i = 0; i < usercrdtmin_All_list.Count; i++)
                        {
                            // Temporary in-lot cars, with a rule above 1000, are added to that
                            // count.
                            if (usercrdtmin_All_list[i].ChargeRuleID > 1000)
                            {
                                TempCarCount++;
                            }
                        }
                        //剔除场内车辆中该长期车车牌剩以外的临停车辆
                        for (int i = 0; i < usercrdtmin_All_list.Count; i++)
                        {
                            // The candidates are cars still on a long-term rule, below 1000. A
                            // rule ID of exactly 1000 is neither counted in the loop above nor a
                            // candidate here.
                            if (usercrdtmin_All_list[i].ChargeRuleID < 1000)
                            {
                                // A candidate gets a row only if it has no switch-over row yet for
                                // its plate and entry time, and the counted temporary spaces are
                                // still below the user's spaces. TempCarCount is not raised inside
                                // this loop, so the condition rests only on the counts made before
                                // it.
                                if (!bll_LongToTemp.Is_ExistByCarCode(usercrdtmin_All_list[i].CarCode, usercrdtmin_All_list[i].Crdtm) && TempCarCount < ParkingLotCount)//该用进的剩余车位数已用完，刚进场的车辆其进场记录转移到一位多车切换表中
                                {
                                    //添加一位多车记录
                                    tc_longusertocasualuser model_user_old = new tc_longusertocasualuser();
                                    //记录原始车牌号和收费规则
                                    model_user_old.CarCode = usercrdtmin_All_list[i].CarCode;
                                    // The row links the in-lot car (CarCode, InTime, ChargeRuleID,
                                    // UserName) to the entering car (LastUserCarCode,
                                    // LastUserInTime). CurrentTime and LastUserOutTime both take
                                    // OutTime, and the channel and lot IDs come from the caller.
                                    model_user_old.ChannelID = ChannelID;
                                    model_user_old.ChargeRuleID = usercrdtmin_All_list[i].ChargeRuleID;
                                    model_user_old.CurrentTime = OutTime;
                                    model_user_old.InTime = usercrdtmin_All_list[i].Crdtm;
                                    model_user_old.LastUserCarCode = CarCode;
                                    model_user_old.LastUserInTime = InTime;
                                    model_user_old.LastUserOutTime = OutTime;
                                    model_user_old.ParkingLotID = ParkingLotID;
                                    model_user_old.UserName = usercrdtmin_All_list[i].UserName;
                                    bool ok = bll_LongToTemp.Add(model_user_old);
                                    if (!ok)
                                    {
                                        Util.LogFile.WriteLogMessage("添加一位多车用户信息失败，车牌号：" + usercrdtmin_All_list[i].CarCode + "长期车车牌号：" + CarCode + "长期的临时车进场时间：" + usercrdtmin_All_list[i].Crdtm + "长期车进场时间：" + OutTime);
                                        // A failed insert is logged, and the next candidate is
                                        // tried.
                                        continue;
                                    }
                                    else
                                    {
                                        //操作记录                                    
                                        LogFileCode.Write_UserActionLogs(operatorID, "添加一位多车用户信息成功，车牌号：" + usercrdtmin_All_list[i].CarCode + "长期车车牌号：" + CarCode + "长期的临时车进场时间：" + usercrdtmin_All_list[i].Crdtm + "长期车进场时间：" + OutTime + "用户名称：" + usercrdtmin_All_list[i].UserName, EnumActionType.检索, PageID);
                                        // The loop stops after the first successful insert, so
                                        // each call adds at most one row, for the oldest
                                        // qualifying car. Example: ParkingLot 2, plates A, B and
                                        // C, with C entering; A has been inside since 08:00 on
                                        // rule 5, B is inside on rule 1001, and there are no
                                        // switch-over rows. The count is 1, below 2, and A has no
                                        // row, so a row for A linked to C is added.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception goes to both the per-page system log and the file log, and the
                // caller sees no error.
                LogFileCode.Write_SystemErrorLogs("添加临停用户转换成长期用户异常！" + ex, PageID);
                Util.LogFile.WriteErrorLogMessage("添加临停用户转换成长期用户异常！" + ex);
            }
        }

        /// <summary>
        /// 获取长期用户信息
        /// </summary>
        /// <param name="ModelSwitch"></param>
        /// <returns></returns>
        public static int GetLongUserInfor(string CarCode)
        {
            // Returns the whole days left in a long-term period. It returns -2 when the plate
            // belongs to neither a personal nor a department user, or when anything throws. It
            // returns -1 when now is outside the period, and otherwise the remaining days. It is
            // static and creates its own BLL objects on each call.
            try
            {
                Util.LogFile.WriteLogMessage("开始获取长期用户剩余有效天数...");
                int day = 0;
                DateTime BeginDT = DateTime.Now;
                DateTime EndDT = DateTime.Now;
                DormeVo.BLL.tc_userinfo bll_user = new BLL.tc_userinfo();
                // A personal record takes precedence, and the department view is queried only when
                // no personal user exists.
                tc_userinfo model_user = bll_user.GetModelByCarCode(CarCode);
                if (model_user != null)
                {
                    //个人长期用户
                    BeginDT = model_user.Bgndt;
                    EndDT = model_user.Enddt;
                    Util.LogFile.WriteLogMessage("个人长期用户，有效期开始时间：" + BeginDT + "，有效期结束时间：" + EndDT);
                }
                else
                {
                    DormeVo.BLL.view_deptuser bll_deptuser = new BLL.view_deptuser();
                    view_deptuser view_dept = bll_deptuser.GetModelByCarCode(CarCode);
                    if (view_dept != null)
                    {
                        //单位长期用户
                        BeginDT = view_dept.BeginDate;
                        EndDT = view_dept.EndDate;
                        Util.LogFile.WriteLogMessage("单位长期用户，有效期开始时间：" + BeginDT + "，有效期结束时间：" + EndDT);
                    }
                    else
                    {
                        //临时车
                        Util.LogFile.WriteLogMessage("临时用户，返回值：-2");
                        return -2;
                    }
                }
                // Unlike EachIssue_IsValidity, this test uses full timestamps, so an end time
                // earlier today already counts as outside the period. A begin time equal to now is
                // inside; an end time equal to now is not.
                if (EndDT > DateTime.Now && BeginDT <= DateTime.Now)
                {
                    TimeSpan remaining = EndDT - DateTime.Now;
                    // TimeSpan.Days truncates toward zero, so 2 days 23 hours gives 2, and
                    // anything under a day gives 0 while the period is still valid. A result of 0
                    // therefore does not mean expired.
                    day = remaining.Days;
                    Util.LogFile.WriteLogMessage("有效期天数：" + day);
                }
                else
                {
                    // -1 covers both a period that has not started and one that has ended.
                    day = -1;
                    Util.LogFile.WriteLogMessage("车辆已过期");
                }
                Util.LogFile.WriteLogMessage("结束获取长期用户剩余有效天数...");
                return day;
            }
            catch (Exception)
            {
                Util.LogFile.WriteLogMessage("获取长期用户剩余有效天数异常...");
                // An exception gives -2, the same code as for a plate with no long-term user, so
                // callers cannot tell the two apart from the value alone.
                return -2;
            }
        }

        /// <summary>
        /// 获取长期用户信息
        /// </summary>
        /// <param name="ModelSwitch"></param>
        /// <returns></returns>
        public static int GetLongUserInfor(tc_userinfo model_userInfo, view_deptuser view_deptuser)
        {
            // This gives the same day count as the plate overload, but from records the caller
            // already loaded, so no database query is made. If both records are given, the
            // personal record is used.
            try
            {
                Util.LogFile.WriteLogMessage("开始获取长期用户剩余有效天数...");
                int day = 0;
                DateTime BeginDT = DateTime.Now;
                DateTime EndDT = DateTime.Now;
                if (model_userInfo != null)
                {
                    //个人长期用户
                    BeginDT = model_userInfo.Bgndt;
                    EndDT = model_userInfo.Enddt;
                    Util.LogFile.WriteLogMessage("个人长期用户，有效期开始时间：" + BeginDT + "，有效期结束时间：" + EndDT);
                }
                else
                {
                    if (view_deptuser != null)
                    {
                        //单位长期用户
                        BeginDT = view_deptuser.BeginDate;
                        EndDT = view_deptuser.EndDate;
                        Util.LogFile.WriteLogMessage("单位长期用户，有效期开始时间：" + BeginDT + "，有效期结束时间：" + EndDT);
                    }
                    else
                    {
                        //临时车
                        Util.LogFile.WriteLogMessage("临时用户，返回值：-2");
                        return -2;
                    }
                }
                // Example: Bgndt yesterday and Enddt ten days and five hours from now give 10.
                // Enddt one hour ago gives -1.
                if (EndDT > DateTime.Now && BeginDT <= DateTime.Now)
                {
                    TimeSpan remaining = EndDT - DateTime.Now;
                    day = remaining.Days;
                    Util.LogFile.WriteLogMessage("有效期天数：" + day);
                }
                else
                {
                    day = -1;
                    Util.LogFile.WriteLogMessage("车辆已过期");
                }
                Util.LogFile.WriteLogMessage("结束获取长期用户剩余有效天数...");
                return day;
            }
            catch (Exception)
            {
                Util.LogFile.WriteLogMessage("获取长期用户剩余有效天数异常...");
                // As in the plate overload, a failure and a missing user both give -2.
                return -2;
            }
        }


        /// <summary>
        /// 判断单位用户能否以临时用户身份进场
        /// </summary>
        /// <param name="CarCode">当前车辆的车牌号</param>
        /// <returns></returns>
        public bool DeptUserInTempUserCharge(view_deptuser view_deptuser)
        {
            // The list allocated here is replaced by the out call, so this overload gives its
            // caller only the boolean. The overload it calls also deletes switch-over rows, so
            // this one does too.
            List<tc_usercrdtm_in> Listcrdtm_in = new List<tc_usercrdtm_in>();
            return DeptUserInTempUserCharge(view_deptuser, out Listcrdtm_in);
        }

        /// <summary>
        /// 判断单位用户能否以临时用户身份进场
        /// </summary>
        /// <param name="CarCode">当前车辆的车牌号</param>
        /// <returns></returns>
        public bool DeptUserInTempUserCharge(view_deptuser view_deptuser, out List<tc_usercrdtm_in> ListMode)
        {
            // Decides whether a department car entering now must pay as temporary. It counts the
            // department's other in-lot cars on temporary rules and, when the feature is enabled,
            // its switch-over rows. It returns true once that count reaches the department's
            // ParkingLot. ListMode is never null and holds the temporary in-lot cars that were
            // counted.
            bool IsTempCharge = false;
            ListMode = new List<tc_usercrdtm_in>();
            try
            {
                //车辆数
                int CarCount = 0;
                #region  //用户的车辆数是否超出了他的车位数
                // A null view gives false and an empty list.
                if (view_deptuser != null)
                {
                    Util.LogFile.WriteLogMessage("判断单位长期车已停车辆数是否超过实际拥有车位数开始");
                    // The car list only decides whether the in-lot query runs, and its size plays
                    // no part in the count. The personal checks, by contrast, first compare the
                    // plate count with the spaces.
                    List<tc_deptcarinfo> lis_deptcar = new BLL.tc_deptcarinfo().GetModelList("DeptId = " + view_deptuser.DeptId);
                    if (lis_deptcar != null && lis_deptcar.Count > 0)
                    {
                        // The subquery selects the in-lot rows of every department car except the
                        // entering plate, whose quotes EscapeSqlValue doubles. DeptId is a number
                        // inserted as text.
                        List<tc_usercrdtm_in> Inusers = bll_crdtmIn.GetModelList(string.Format("CarCode in(select CarCode from tc_deptcarinfo where DeptId = {0}) and CarCode != '{1}'", view_deptuser.DeptId, EscapeSqlValue(view_deptuser.CarCode)));
                        if (Inusers != null)
                        {
                            foreach (tc_usercrdtm_in item in Inusers)
                            {
                                if (item != null)
                                {
                                    //场内单位长期用户车辆是临时收费且不是要进场的车辆
                                    if (item.ChargeRuleID > 1000 && item.CarCode != view_deptuser.CarCode)
                                    {
                                        // The in-memory plate test repeats the exclusion already
                                        // made in SQL, so the entering car can never be counted or
                                        // returned.
                                        CarCount++;
                                        ListMode.Add(item);
                                    }
                                }
                            }
                        }
                    }
                    #region 可开启一位多车功能
                    if (ConfigInfo.IsLongUserToTemp)
                    {
                        //查找单位超出车位数的一位多车的临停车
                        List<tc_longusertocasualuser> LongUserList = bll_LongToTemp.GetModelList(string.Format("CarCode in(select CarCode from tc_deptcarinfo where DeptId = {0})", view_deptuser.DeptId));
                        // Switch-over rows are fetched for every department car, even when the car
                        // list above came back empty.
                        if (LongUserList != null && LongUserList.Count > 0)
                        {
                            #region 进场删除已经存在的多位多车记录信息
                            // As in the personal overload, the entering car's switch-over row is
                            // deleted only when it has exactly one such row, and all of its rows
                            // leave the list either way.
                            if (LongUserList.RemoveAll(b => b.CarCode == view_deptuser.CarCode) == 1)
                            {
                                bool deleteResult = bll_LongToTemp.DeleteByCarCodeInTime(view_deptuser.CarCode, DateTime.Now);
                                Util.LogFile.WriteLogMessage("进场删除已经存在的多位多车记录信息，车牌号：" + view_deptuser.CarCode);
                            }
                            #endregion

                            //剔除在未存在在场表中的一位多车，则把一位多车切换表中的数据也进行删除
                            if (LongUserList != null && LongUserList.Count > 0)
                            {
                                foreach (tc_longusertocasualuser item in LongUserList)
                                {
                                    //判断该车是否在场内
                                    if (!bll_crdtmIn.IsExistByCarCodeAndInTime(item.CarCode, item.InTime))
                                    {
                                        // Stale switch-over records are deleted here. As in the
                                        // personal overload, a successful delete takes the record
                                        // out of the count added below.
                                        bool deleteResult = bll_LongToTemp.DeleteByCarCodeInTime(item.CarCode, DateTime.Now);
                                        if (deleteResult)
                                            CarCount--;
                                        Util.LogFile.WriteLogMessage("进场删除已经存在的一位多车数据，但没有场内记录的数据，被删除车牌号：" + item.CarCode + "进场车牌：" + view_deptuser.CarCode);
                                    }
                                }
                            }
                            // Example: three switch-over rows, one stale and deleted. CarCount was
                            // lowered by one in the loop and is raised by three here, a net gain
                            // of two.
                            Util.LogFile.WriteLogMessage("一位多车切换表中占用车位数：" + LongUserList.Count);
                            CarCount += LongUserList.Count;
                        }
                    }
                    #endregion
                    // Reaching ParkingLot is enough. Example: ParkingLot 2, one temporary in-lot
                    // car and one live switch-over row give 2, so the result is true.
                    if (CarCount >= view_deptuser.ParkingLot)
                    {
                        IsTempCharge = true;
                        Util.LogFile.WriteLogMessage("单位车辆，单位ID【" + view_deptuser.DeptId + "】，车牌号【" + view_deptuser.CarCode + "】，长期车位已满，车位数【" + view_deptuser.ParkingLot + "】，已停长期车位数【" + CarCount + "】");
                    }
                    Util.LogFile.WriteLogMessage("判断单位长期车已停车辆数是否超过实际拥有车位数结束");
                }
                #endregion
            }
            catch (Exception ex)
            {
                // An exception leaves IsTempCharge at false, and ListMode keeps whatever cars were
                // added before the failure.
                Util.LogFile.WriteLogMessage("判断单位长期车已停车辆数是否超过实际拥有车位数异常，" + ex.ToString());
            }
            return IsTempCharge;
        }

        /// <summary>
        /// 判断按期收费车辆是否能够进场----适用于场外相机进场
        /// </summary>
        /// <param name="CarCode">车牌号</param>
        /// <returns></returns>
        public bool EachIssue_IsValidity(view_deptuser view_deptuser)
        {
            // This is the department version of the date-window test, using BeginDate and EndDate
            // with the same calendar-day comparison; a null view gives false. Example: EndDate
            // yesterday gives true, and EndDate earlier today gives false.
            bool isValidity = false;
            try
            {
                if (view_deptuser == null)
                    return false;
                if (DateTime.Now < view_deptuser.BeginDate && view_deptuser.BeginDate.ToShortDateString() != DateTime.Now.ToShortDateString())
                {
                    isValidity = true;
                }
                if (DateTime.Now > view_deptuser.EndDate && view_deptuser.EndDate.ToShortDateString() != DateTime.Now.ToShortDateString())
                {
                    isValidity = true;
                }
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteLogMessage("判断单位用户按期收费车辆是否能够进场失败，" + ex.ToString());
            }
            return isValidity;
        }

        /// <summary>
        /// 左右属性对比(把修改后的与修改前的不同点取出来)
        /// </summary>
        /// <param name="oldObj">对比前的实体对象</param>
        /// <param name="newObj">对比后的实体对象</param>
        /// <returns>属性对比差异结果</returns>
        public static string CheckDiffrentValue(object oldObj, object newObj)
        {
            // Builds a change summary by reading oldObj's public properties through reflection and
            // comparing the ToString text of each one in both objects. The four audit fields are
            // skipped by name. Example: Name A to B and Count 1 to 1 give Name:A改为B.
            string differences = string.Empty;
            try
            {
                string oldValue = string.Empty;

                string newValue = string.Empty;

                // The properties come from oldObj's runtime type, so newObj must expose the same
                // properties. Otherwise GetValue throws, the catch logs it, and the differences
                // gathered before the failing property are still returned. A null oldObj is logged
                // in the same way and gives an empty result.
                Array.ForEach(oldObj.GetType().GetProperties(), t =>
                 {
                     if (t.Name != "UpdateDate" && t.Name != "UpdatePeople" && t.Name != "CreateDate" && t.Name != "CreatePeople")
                     {
                         //获取对象的属性 
                         oldValue = t.GetValue(oldObj, null) == null ? "" : t.GetValue(oldObj, null).ToString();

                         newValue = t.GetValue(newObj, null) == null ? "" : t.GetValue(newObj, null).ToString();

                         if (oldValue != newValue)
                         {
                             // The lambda appends to the captured local, so the results gathered
                             // before an exception part way through the property list are kept.
                             differences += t.Name + ":" + oldValue + "改为" + newValue + ",";
                         }
                     }
                 });
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteLogMessage("比较两个对象之间的差异失败，" + ex.ToString());
            }

            // Every entry ends with a comma, so trimming the trailing comma leaves a clean
            // comma-separated list.
            return differences.TrimEnd(',');
        }

        /// <summary>
        /// 同区通道---判断场外规则注入的收费规则是否能够进场
        /// </summary>
        /// <param name="CarCode">当前车辆的车牌号</param>
        /// <returns></returns>
        public bool LongUerInCheckAuxiliaryCarCode(string CarCode)
        {
            // This is the auxiliary-channel version of the personal space check: it loads the user
            // by plate and reads the auxiliary in-lot table instead of the main one. Every other
            // auxiliary in-lot car of the user counts, whatever its charge rule. Switch-over rows
            // count without any check that their cars are still inside, and nothing is deleted.
            bool IsTempCharge = false;
            //从私有用户信息表中判断是否存在该用户
            tc_userinfo model = bll_user.GetModelByCarCode(CarCode);
            if (model == null)
                return false;
            //如果存在
            //看该用户的车辆数
            int CarCount = 0;
            string strWhere = " 1=0 ";
            if (!string.IsNullOrEmpty(model.CarCode))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode) + "'";
                CarCount++;
            }
            if (!string.IsNullOrEmpty(model.CarCode1))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode1) + "'";
                CarCount++;
            }
            if (!string.IsNullOrEmpty(model.CarCode2))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode2) + "'";
                CarCount++;
            }
            if (!string.IsNullOrEmpty(model.CarCode3))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode3) + "'";
                CarCount++;
            }
            if (!string.IsNullOrEmpty(model.CarCode4))
            {
                strWhere += " or CarCode ='" + EscapeSqlValue(model.CarCode4) + "'";
                CarCount++;
            }
            //用户的车辆数是否超出了他的车位数
            if (CarCount > model.ParkingLot)
            {
                //判断是否存在该长期用户                
                List<tc_usercrdtm_in_auxiliary> usercrdtmin_list = bll_auxiliary_in.GetModelList(strWhere);
                // No auxiliary in-lot rows for the plates gives false, as does a user with no more
                // plates than spaces.
                if (usercrdtmin_list != null && usercrdtmin_list.Count > 0)
                {
                    //先把当前车辆去掉
                    usercrdtmin_list.RemoveAll(b => b.CarCode == CarCode);
                    //是否有临时车位(即:在场车辆的个数是否小于用户设置的车位数)
                    int TempCarCount = 0;
                    #region 可开启一位多车功能
                    if (ConfigInfo.IsLongUserToTemp)
                    {
                        //查看是否存在一位多车用户---已过期的车将不记该车的名额
                        List<tc_longusertocasualuser> LongUserToTemplist = bll_LongToTemp.GetModelList(strWhere);
                        if (LongUserToTemplist != null && LongUserToTemplist.Count > 0)
                        {
                            //先把当前车辆去掉
                            LongUserToTemplist.RemoveAll(b => b.CarCode == CarCode);
                            //统计剩余的车总数量
                            if (LongUserToTemplist != null && LongUserToTemplist.Count > 0)
                            {
                                // The number of remaining switch-over rows becomes the starting
                                // count.
                                TempCarCount = LongUserToTemplist.Count;
                            }
                        }
                    }
                    #endregion
                    //统计在场车辆的个数
                    for (int i = 0; i < usercrdtmin_list.Count; i++)
                    {
                        // Each auxiliary in-lot row, other than the entering car's, adds one,
                        // whatever its ChargeRuleID.
                        TempCarCount++;
                    }
                    // Example: ParkingLot 1, three plates and one other plate in the auxiliary
                    // table give a count of 1, which is not below 1, so the result is true.
                    if (TempCarCount < model.ParkingLot)
                        return false;
                    else
                        return true;
                }
            }
            return IsTempCharge;
        }

        /// <summary>
        /// 判断单位长期车已停车辆数是否超过实际拥有车位数---辅助通道判断是否够条件添加长期车辆
        /// </summary>
        /// <param name="view_deptuser"></param>
        /// <returns></returns>
        public bool DeputLongUerInCheckAuxiliaryCarCode(view_deptuser view_deptuser)
        {
            // This is the auxiliary-channel version of DeptUserInTempUserCharge. It counts
            // temporary-rule cars over the auxiliary in-lot table and adds the switch-over rows,
            // but deletes no rows and returns no list. It gives true once the count reaches
            // ParkingLot.
            bool IsTempCharge = false;
            try
            {
                //车辆数
                int CarCount = 0;
                #region  //用户的车辆数是否超出了他的车位数
                if (view_deptuser != null)
                {
                    Util.LogFile.WriteLogMessage("判断单位长期车已停车辆数是否超过实际拥有车位数开始");
                    List<tc_deptcarinfo> lis_deptcar = new BLL.tc_deptcarinfo().GetModelList("DeptId = " + view_deptuser.DeptId);
                    if (lis_deptcar != null && lis_deptcar.Count > 0)
                    {
                        // This query mirrors the main-table query, against the auxiliary in-lot
                        // table, with the entering plate excluded.
                        List<tc_usercrdtm_in_auxiliary> Inusers = bll_auxiliary_in.GetModelList(string.Format("CarCode in(select CarCode from tc_deptcarinfo where DeptId = {0}) and CarCode != '{1}'", view_deptuser.DeptId, EscapeSqlValue(view_deptuser.CarCode)));
                        if (Inusers != null)
                        {
                            foreach (tc_usercrdtm_in_auxiliary item in Inusers)
                            {
                                if (item != null)
                                {
                                    if (item.ChargeRuleID > 1000 && item.CarCode != view_deptuser.CarCode)
                                    {
                                        CarCount++;
                                    }
                                }
                            }
                        }
                    }
                    #region 可开启一位多车功能
                    if (ConfigInfo.IsLongUserToTemp)
                    {
                        //查找单位超出车位数的一位多车的临停车
                        List<tc_longusertocasualuser> LongUserList = bll_LongToTemp.GetModelList(string.Format("CarCode in(select CarCode from tc_deptcarinfo where DeptId = {0})", view_deptuser.DeptId));
                        if (LongUserList != null && LongUserList.Count > 0)
                        {
                            //先把当前车辆去掉
                            LongUserList.RemoveAll(b => b.CarCode == view_deptuser.CarCode);
                            // The entering car's own switch-over rows are left out of the count
                            // but stay in the database, and rows for cars that are no longer
                            // inside still count.
                            Util.LogFile.WriteLogMessage("一位多车切换表中占用车位数：" + LongUserList.Count);
                            CarCount += LongUserList.Count;
                        }
                    }
                    #endregion

                    // Example: ParkingLot 3, two temporary auxiliary cars and one switch-over row
                    // give 3, so the result is true.
                    if (CarCount >= view_deptuser.ParkingLot)
                    {
                        IsTempCharge = true;
                        Util.LogFile.WriteLogMessage("单位车辆，单位ID【" + view_deptuser.DeptId + "】，车牌号【" + view_deptuser.CarCode + "】，长期车位已满，车位数【" + view_deptuser.ParkingLot + "】，已停长期车位数【" + CarCount + "】");
                    }
                    Util.LogFile.WriteLogMessage("判断单位长期车已停车辆数是否超过实际拥有车位数结束");
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Failures go to the error log and leave the result false.
                Util.LogFile.WriteErrorLogMessage("内场判断单位用户一位多车情况异常：" + ex.ToString());
            }
            return IsTempCharge;
        }

        /// <summary>
        /// 验证车辆是否在场内
        /// </summary>
        /// <param name="CarCode"></param>
        /// <returns></returns>
        public bool ValidationInField(tc_cartriggerrecords cartriggerrecords)
        {
            bool isValidationInField = false;
            // The result is true only when a real plate has an in-lot row. The empty plate and the
            // two placeholder readings are never looked up and give false. A null
            // cartriggerrecords throws here without being caught.
            if (cartriggerrecords.CarCode != "" && cartriggerrecords.CarCode != "无车牌" && cartriggerrecords.CarCode != "未识别")
            {
                tc_usercrdtm_in model_usercrdtm_in = bll_crdtmIn.GetModelByCarCode(cartriggerrecords.CarCode);
                if (model_usercrdtm_in != null)
                    isValidationInField = true;
            }
            return isValidationInField;
        }

        /// <summary>
        /// 转义查询条件中的字符串值
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeSqlValue(string value)
        {
            // null is returned unchanged. The callers here escape only plate fields they have
            // checked to be non-empty, apart from the department view's CarCode.
            if (value == null)
                return null;
            // Doubling each single quote keeps the value inside its quoted literal in both SQL and
            // DataTable.Select filters. Example: A'1 becomes A''1. Only quotes are changed, and
            // every other character passes through as it is.
            return value.Replace("'", "''");
        }
    }
}
