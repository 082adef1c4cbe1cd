/*
 * Records vehicle movements for a parking system: entry and exit events, the rows for cars
 * currently inside the main lot and inside sub-lots, anomaly copies of displaced inside rows,
 * entry/exit pairs kept for a separate upload table, and per-lot parked and spare counts. Each
 * save method builds a model, then picks car type, user name and charge rule. It checks the
 * registered user table first, then the department view, then the channel default, and writes
 * through a BLL object. Filters are built as SQL text by concatenation, with plate and serial text
 * passed through EscapeSql. Recognised in/out rows are shared with GetInOutList through
 * TableDataCache.AllUsercrdtmList, keyed by plate and event time and guarded by a lock on that
 * dictionary. Most failures are caught and logged, and the method returns false, zero or null.
 */
using DormeVo.Commons.VideoRecognition;
using DormeVo.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using Util;

namespace DormeVo.Commons
{
    /// <summary>
    /// Only static methods and no fields, so each call creates its own BLL objects; the shared
    /// state touched here lives in TableDataCache and ConfigInfo.
    /// </summary>
    public class CarInOutRecords
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubling each single quote keeps the value inside the quoted SQL literal it is
            // placed in, e.g. O'K becomes O''K. Null passes through as null, which the callers'
            // string concatenation then renders as empty text.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 保存辅通道进出场记录
        /// </summary>
        /// <param name="channelID"></param>
        /// <param name="parkingLotID"></param>
        /// <param name="carCode"></param>
        /// <param name="carCode2"></param>
        /// <param name="dateTime"></param>
        /// <param name="inOrOut"></param>
        /// <param name="imagePath"></param>
        /// <param name="Serial"></param>
        /// <returns></returns>
        public static bool SaveAuxiliaryChannelInOutRecord(int channelID, int parkingLotID, string carCode, string carCode2,
        DateTime dateTime, int inOrOut, string imagePath, string Serial = "")
        {
            // Writes one auxiliary-channel passing row as given, with no duplicate check and no
            // user lookup; the return value is whatever Add reports.
            tc_auxiliarychannelinoutrecord model = new tc_auxiliarychannelinoutrecord();
            DormeVo.BLL.tc_auxiliarychannelinoutrecord bll = new DormeVo.BLL.tc_auxiliarychannelinoutrecord();
            model.CarCode = carCode;
            model.ChannelID = channelID;
            model.Crdtm = dateTime;
            model.ImagePath = imagePath;
            model.InOrOut = inOrOut;
            model.ParkingLotID = parkingLotID;
            model.CarCode2 = carCode2;
            model.Serial = Serial;
            return bll.Add(model);
        }
        /// <summary>
        /// 保存辅通道场内记录
        /// </summary>
        /// <param name="ChannelID"></param>
        /// <param name="parkingLotID"></param>
        /// <param name="CarCode"></param>
        /// <param name="CarCode2"></param>
        /// <param name="InTime"></param>
        /// <param name="ImagePath"></param>
        /// <param name="ChargeRuleID"></param>
        /// <returns></returns>
        public static bool Save_CarInRecordByCarCodeAuxiliary(int ChannelID, int parkingLotID, string CarCode, string CarCode2,
            System.DateTime InTime, string ImagePath, int ChargeRuleID)
        {
            // Becomes true only when a new inside row is added; the update path below returns
            // false directly.
            bool IsLegal = false;
            try
            {
                BLL.tc_usercrdtm_in_auxiliary bll = new BLL.tc_usercrdtm_in_auxiliary();
                tc_usercrdtm_in_auxiliary model = new tc_usercrdtm_in_auxiliary();

                // The plate type is derived for every plate here, including an empty one or "无车牌".
                ValidationGateClass vgCls = new ValidationGateClass();
                int CarType = vgCls.GetCarType(CarCode);

                // Only a real plate is looked up. For "无车牌" the model created above is kept, so
                // the null check below is skipped and that same instance is filled and added.
                if (CarCode != "无车牌")
                {
                    // An existing auxiliary inside row for this plate is refreshed in place
                    // instead of a second row being added.
                    model = bll.GetModelByCarCode(CarCode);
                    if (model != null)
                    {
                        try
                        {
                            model.CarType = CarType;
                            // In this update path types 1, 10 and 12 are all stored as 13, while
                            // the add path below maps only 10 and 12.
                            if (model.CarType == 1 || model.CarType == 10 || model.CarType == 12)
                            {
                                model.CarType = 13;
                            }
                            model.ChannelID = ChannelID;
                            model.ParkingLotID = parkingLotID;
                            model.ImagePath = ImagePath;
                            // The time is stored as passed, without the whole-second truncation
                            // used in the add path.
                            model.Crdtm = InTime;//系统或着实际入场时间
                            {
                                /*********** 根据Cell车道ID 修改计费ID***********************/
                                if (ChargeRuleID == 0)
                                {
                                    // A caller rule of zero means the channel's own rule is used;
                                    // if the channel is not found the value stays zero and zero is
                                    // stored.
                                    DormeVo.BLL.tc_channel CellBLL = new BLL.tc_channel();
                                    DormeVo.Model.tc_channel CellModel = CellBLL.GetModel(ChannelID);
                                    if (CellModel != null)
                                        ChargeRuleID = CellModel.ChargeRuleID;
                                }
                                model.ChargeRuleID = ChargeRuleID;
                            }
                            bll.Update(model);

                        }
                        catch (Exception ex) { LogFile.WriteErrorLogMessage("辅通道场内记录更新失败，" + ex); }
                        // Returns false after the update whether it succeeded or was logged as
                        // failed; true is reserved for a newly added row.
                        return false;
                    }
                }
                // Null only when a real plate was looked up and no inside row matched.
                if (model == null) // 没有固定用户用户类型1  车牌2  临时用户
                {
                    model = new tc_usercrdtm_in_auxiliary();
                }
                model.CarType = CarType;
                if (model.CarType == 10 || model.CarType == 12)
                {
                    model.CarType = 13;
                }
                model.CarCode = CarCode;
                model.ChannelID = ChannelID;
                model.ParkingLotID = parkingLotID;
                model.ImagePath = ImagePath;
                // Formatting to whole seconds and parsing back drops the fraction: 10:15:30.750 is
                // stored as 10:15:30.
                model.Crdtm = System.DateTime.Parse(InTime.ToString("yyyy-MM-dd HH:mm:ss"));
                // Default name, replaced below when a registered user or a department link
                // matches.
                model.UserName = "临时用户";

                BLL.tc_userinfo bllUse = new BLL.tc_userinfo();
                tc_userinfo modelUse = bllUse.GetModelByCarCode(CarCode);
                // An empty plate never counts as a registered user, whatever the lookup returned.
                if (string.IsNullOrEmpty(CarCode))
                {
                    modelUse = null;
                }
                if (modelUse != null)
                {
                    // A registered user always makes the row type 1 and supplies colour, label and
                    // style; the user's own charge rule is used only when the caller passed zero.
                    model.CarType = 1;
                    model.CarColor = modelUse.CarColor;
                    model.CarLabel = modelUse.CarLabel;
                    model.CarStyleid = modelUse.CarStyleid;

                    if (ChargeRuleID == 0)
                    {
                        model.ChargeRuleID = modelUse.ChargeRuleID;
                    }
                    else
                    {
                        model.ChargeRuleID = ChargeRuleID;
                    }
                    model.UserName = modelUse.UserName;
                    if (bll.Add(model))
                        IsLegal = true;
                }
                else
                {
                    // Unregistered car: the charge rule is the caller's value, else the channel's
                    // non-zero rule, else 1; a department link below can still replace it when the
                    // caller passed zero.
                    model.CarCode2 = CarCode2;
                    if (ChargeRuleID == 0)
                    {
                        //查询车道 是否存在默认费率
                        BLL.tc_channel CellBLL = new BLL.tc_channel();
                        DormeVo.Model.tc_channel CellModel = CellBLL.GetModel(ChannelID);
                        if (CellModel != null && CellModel.ChargeRuleID != 0)//已有费率方计费标准
                        {
                            model.ChargeRuleID = CellModel.ChargeRuleID;
                        }
                        else  // 没有设置，默认临时车费率
                        {
                            model.ChargeRuleID = 1;
                        }
                    }
                    else
                    {
                        model.ChargeRuleID = ChargeRuleID;
                    }
                    //区分月卡的车辆
                    view_deptuser deptModel = new DormeVo.BLL.view_deptuser().GetModelByCarCode(CarCode);
                    // With a department link, the department name becomes the user name and
                    // EndDate decides the type: 1 while EndDate is now or later, 13 once past.
                    // Example: caller rule 0, channel rule 5, department rule 7 gives 7; caller
                    // rule 3 keeps 3.
                    if (deptModel != null)
                    {
                        pb_department dept = new DormeVo.BLL.pb_department().GetModel(deptModel.DeptId);
                        if (dept != null)
                        {
                            if (ChargeRuleID == 0)
                                model.ChargeRuleID = deptModel.ChargeRuleId;
                            model.UserName = dept.name;
                            if (deptModel.EndDate >= DateTime.Now)
                                model.CarType = 1;
                            else
                                model.CarType = 13;
                            model.CarColor = deptModel.CarColor;
                            model.CarLabel = deptModel.CarLabel;
                            // A style id that cannot be converted throws, the outer catch logs it,
                            // and no row is added.
                            model.CarStyleid = Convert.ToInt32(deptModel.CarStyleId);
                        }
                    }


                    // This BLL's Add reports a bool, unlike the main inside table's Add used
                    // below, which returns a number.
                    if (bll.Add(model))
                        IsLegal = true;

                }
                if (IsLegal)
                    LogFile.WriteLogMessage(model.CarCode + "添加内场场内记录成功");
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("添加辅通道场内记录失败！" + ex);
            }
            return IsLegal;
        }
        /// <summary>
        /// 保存车辆进场记录
        /// </summary>
        /// <param name="ChannelID"></param>
        /// <param name="parkingLotID"></param>
        /// <param name="CarCode"></param>
        /// <param name="InTime"></param>
        /// <param name="ImagePath"></param>
        /// <param name="ChargeRuleID"></param>
        /// <returns></returns>
        public static bool Save_CarInRecordByCarCode(int ChannelID, int parkingLotID, string CarCode, string CarCode2,
            System.DateTime InTime, string ImagePath, int ChargeRuleID, string GUID, string InterfaceEx, int Vehicle_Type, string Vehicle_Color, string Plate_Color, string FeaturesCode, string CarBrand, string Serial = "")
        {
            // Adds the main-lot inside row for an entering car. Before that it clears every inside
            // row sharing either plate, or the serial when there is no plate, archiving each one
            // to the anomaly table.
            bool IsLegal = false;
            try
            {
                BLL.tc_usercrdtm_in bll = new BLL.tc_usercrdtm_in();
                BLL.tc_usercrdtm_in_auxiliary bll_ax = new BLL.tc_usercrdtm_in_auxiliary();
                tc_usercrdtm_in model = null;

                // 重复车牌处理
                BLL.tc_userinfo userinfoBll = new BLL.tc_userinfo();
                ValidationGateClass vgCls = new ValidationGateClass();
                // An empty plate is typed 13 without asking GetCarType.
                int CarType = string.IsNullOrEmpty(CarCode) ? 13 : vgCls.GetCarType(CarCode);

                List<tc_usercrdtm_in> modelIn = null;
                // The search crosses both columns: with plates A and B it matches any row whose
                // CarCode or CarCode2 is A or B, so a row with the plates in either column is
                // found. Without a usable plate the serial is used; with neither, nothing is
                // searched or deleted here.
                if (!string.IsNullOrEmpty(CarCode) && CarCode != "无车牌")
                {
                    if (!string.IsNullOrEmpty(CarCode2) && CarCode2 != "无车牌")
                        modelIn = bll.GetModelList("(CarCode='" + EscapeSql(CarCode) + "' or CarCode2='" + EscapeSql(CarCode) + "' or CarCode='" + EscapeSql(CarCode2) + "' or CarCode2='" + EscapeSql(CarCode2) + "')");
                    else
                        modelIn = bll.GetModelList("(CarCode='" + EscapeSql(CarCode) + "' or CarCode2='" + EscapeSql(CarCode) + "')");
                }
                else if (!string.IsNullOrEmpty(Serial))
                {
                    modelIn = bll.GetModelList("Serial='" + EscapeSql(Serial) + "'");
                }
                if (modelIn != null && modelIn.Count > 0)
                {
                    for (int i = 0; i < modelIn.Count; i++)
                    {
                        // Each displaced row is copied before deletion; the copy's result is not
                        // checked, so the delete runs even when archiving returned false.
                        Save_AlarmInRecord(modelIn[i]);//保存车辆异常信息
                        bll.Delete(modelIn[i].RecordID);
                        LogFile.WriteLogMessage("识别车牌：" + CarCode + ";" + (!string.IsNullOrEmpty(CarCode2) ? CarCode2 : "") + "，删除场内已存在的的车牌：" + modelIn[i].CarCode + ";" + (!string.IsNullOrEmpty(modelIn[i].CarCode2) ? modelIn[i].CarCode2 : "") + ";" + modelIn[i].Crdtm);
                    }
                }
                // Auxiliary inside rows for both plates are cleared too, so a car recorded at the
                // main entry is no longer shown inside a sub-area. An empty plate or "无车牌" is
                // shared by other cars, so it clears nothing.
                if (CarCode != "无车牌") bll_ax.DeleteByCarCode(CarCode);
                if (CarCode2 != "无车牌") bll_ax.DeleteByCarCode(CarCode2);


                // model was set to null above, so a fresh row is always created; this method has
                // no update-in-place path.
                if (model == null)// 没有固定用户用户类型1  车牌2   访客3 临时用户
                {
                    model = new tc_usercrdtm_in();
                }
                model.CarType = CarType;
                if (model.CarType == 10 || model.CarType == 12)
                {
                    model.CarType = 13;
                }
                model.CarCode = CarCode;
                model.ChannelID = ChannelID;
                model.ParkingLotID = parkingLotID;
                model.ImagePath = ImagePath;
                // Whole-second truncation as in the auxiliary method, e.g. 08:00:05.900 becomes
                // 08:00:05.
                model.Crdtm = System.DateTime.Parse(InTime.ToString("yyyy-MM-dd HH:mm:ss"));
                model.UserName = "临时用户";

                model.GUID = GUID;
                model.InterfaceEx = InterfaceEx;
                model.Vehicle_Type = Vehicle_Type;
                model.Vehicle_Color = Vehicle_Color;
                model.Plate_Color = Plate_Color;
                model.FeaturesCode = FeaturesCode;
                model.CarBrand = CarBrand;
                // A passed serial is kept only when non-empty.
                if (!string.IsNullOrEmpty(Serial))
                    model.Serial = Serial;
                tc_userinfo modelUse = null;
                // A non-empty serial takes priority over the plate when looking up a registered
                // user.
                if (!string.IsNullOrEmpty(Serial))
                    modelUse = userinfoBll.GetModelBySerial(Serial);
                else
                    modelUse = userinfoBll.GetModelByCarCode(CarCode);
                if (modelUse != null)
                {
                    model.CarType = 1;
                    model.CarColor = modelUse.CarColor;
                    model.CarLabel = modelUse.CarLabel;
                    model.CarStyleid = modelUse.CarStyleid;

                    if (ChargeRuleID == 0)
                    {
                        model.ChargeRuleID = modelUse.ChargeRuleID;
                    }
                    else
                    {
                        model.ChargeRuleID = ChargeRuleID;
                    }
                    model.UserName = modelUse.UserName;
                    // The registered user's stored serial replaces the serial passed in.
                    model.Serial = modelUse.Serial;
                    // Success here means Add returned a positive value.
                    if (bll.Add(model) > 0)
                        IsLegal = true;
                }
                else
                {
                    // Same charge rule order as the auxiliary method: the caller's rule, else the
                    // channel's non-zero rule, else 1.
                    model.CarCode2 = CarCode2;
                    if (ChargeRuleID == 0)
                    {
                        BLL.tc_channel CellBLL = new BLL.tc_channel();
                        DormeVo.Model.tc_channel CellModel = CellBLL.GetModel(ChannelID);
                        if (CellModel != null && CellModel.ChargeRuleID != 0)//已有费率方计费标准
                        {
                            model.ChargeRuleID = CellModel.ChargeRuleID;
                        }
                        else  // 没有设置，默认临时车费率
                        {
                            model.ChargeRuleID = 1;
                        }
                    }
                    else
                    {
                        model.ChargeRuleID = ChargeRuleID;
                    }
                    //区分月卡的车辆
                    if (!string.IsNullOrEmpty(CarCode))
                    {
                        view_deptuser deptModel = new DormeVo.BLL.view_deptuser().GetModelByCarCode(CarCode);
                        if (deptModel != null)
                        {
                            pb_department dept = new DormeVo.BLL.pb_department().GetModel(deptModel.DeptId);
                            if (dept != null)
                            {
                                if (ChargeRuleID == 0)
                                    model.ChargeRuleID = deptModel.ChargeRuleId;
                                model.UserName = dept.name;
                                if (deptModel.EndDate >= DateTime.Now)
                                    model.CarType = 1;
                                else
                                    model.CarType = 13;
                                model.CarColor = deptModel.CarColor;
                                model.CarLabel = deptModel.CarLabel;
                                model.CarStyleid = Convert.ToInt32(deptModel.CarStyleId);
                            }
                        }
                    }
                    if (bll.Add(model) > 0)
                        IsLegal = true;
                }
                if (IsLegal)
                    LogFile.WriteLogMessage(model.CarCode + "添加进场记录成功");

            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("车辆进场记录添加失败，" + ex);
            }
            return IsLegal;
        }
        /// <summary>
        /// Copies the identifying and billing fields of an inside row into the anomaly table,
        /// keeping its original time and image. Returns true when Add reports a positive value.
        /// </summary>
        public static bool Save_AlarmInRecord(tc_usercrdtm_in model)
        {
            bool IsLegal = false;
            try
            {
                tc_usercrdtmin_anomaly modelIn = new tc_usercrdtmin_anomaly();
                DormeVo.BLL.tc_usercrdtmin_anomaly bllIn = new DormeVo.BLL.tc_usercrdtmin_anomaly();
                modelIn.UserName = model.UserName;
                modelIn.CarCode = model.CarCode;
                modelIn.ChannelID = model.ChannelID;
                modelIn.ParkingLotID = model.ParkingLotID;
                modelIn.ChargeRuleID = model.ChargeRuleID;
                modelIn.CarStyleid = model.CarStyleid;
                modelIn.CarColor = model.CarColor;
                modelIn.CarLabel = model.CarLabel;
                modelIn.ImagePath = model.ImagePath;
                modelIn.Crdtm = model.Crdtm;
                modelIn.Serial = model.Serial;
                if (bllIn.Add(modelIn) > 0)
                    IsLegal = true;
            }
            catch (Exception e)
            {
                // Failures go to the ordinary log rather than the error log, and false is
                // returned.
                LogFile.WriteLogMessage("异常记录添加失败，" + e.ToString());
            }
            return IsLegal;
        }
        /// <summary>
        /// 保存车辆识别进出记录
        /// </summary>
        /// <param name="ChannelID"></param>
        /// <param name="parkingLotID"></param>
        /// <param name="CarCode"></param>
        /// <param name="CarCode2"></param>
        /// <param name="InOutTime"></param>
        /// <param name="InOrOut"></param>
        /// <param name="ImagePath"></param>
        /// <param name="ChargeRuleID"></param>
        /// <returns></returns>
        public static bool Save_CarInOrOutRecordByCarCode(int ChannelID, int parkingLotID,
            string CarCode, string CarCode2, System.DateTime InOutTime, int InOrOut, string ImagePath, int ChargeRuleID,
            string GUID, int Vehicle_Type, string Vehicle_Color, string Plate_Color, string CarBrand, string Reliability, string Serial = "")
        {
            // Overload that drops the new record id and never sets up the cache entry, because
            // Result is left null; any exception escaping the inner call is swallowed and false is
            // returned.
            bool IsLegal = false;
            try
            {
                int recordId = 0;
                IsLegal = Save_CarInOrOutRecordByCarCode(ChannelID, parkingLotID, CarCode, CarCode2, InOutTime, InOrOut, ImagePath, ChargeRuleID, GUID,
                    Vehicle_Type, Vehicle_Color, Plate_Color, CarBrand, Reliability, out recordId, Serial);
            }
            catch (Exception)
            {
            }
            return IsLegal;
        }



        /// <summary>
        /// 保存车辆识别进出记录
        /// </summary>
        /// <param name="ChannelID"></param>
        /// <param name="parkingLotID"></param>
        /// <param name="CarCode"></param>
        /// <param name="CarCode2"></param>
        /// <param name="InOutTime"></param>
        /// <param name="InOrOut"></param>
        /// <param name="ImagePath"></param>
        /// <param name="ChargeRuleID"></param>
        /// <param name="GUID"></param>
        /// <param name="Vehicle_Type"></param>
        /// <param name="Vehicle_Color"></param>
        /// <param name="Plate_Color"></param>
        /// <param name="CarBrand"></param>
        /// <param name="Reliability"></param>
        /// <param name="recordId">返回进出记录id</param>
        /// <param name="Serial"></param>
        /// <returns></returns>
        public static bool Save_CarInOrOutRecordByCarCode(int ChannelID, int parkingLotID,
            string CarCode, string CarCode2, System.DateTime InOutTime, int InOrOut, string ImagePath, int ChargeRuleID,
            string GUID, int Vehicle_Type, string Vehicle_Color, string Plate_Color, string CarBrand, string Reliability,
            out int recordId, string Serial = "", CameraResult Result = null)
        {
            // Saves one recognition event, entry or exit, unless an identical row already exists,
            // and optionally seeds the cache read by GetInOutList.
            bool IsLegal = false;
            recordId = 0;

            try
            {
                // Stays 13 when a serial is given, because the plate type is derived only in the
                // plate branch.
                int CarType = 13;

                ValidationGateClass vgCls = new ValidationGateClass();

                BLL.tc_usercrdtm bll = new BLL.tc_usercrdtm();
                tc_usercrdtm model = new tc_usercrdtm();

                string strWhere = string.Empty;

                // The duplicate key is the serial or plate plus exact time, direction and lot. The
                // same car going in and out at the same second therefore gives two rows, and two
                // cars leaving at once are kept apart.
                if (!string.IsNullOrEmpty(Serial))
                {
                    strWhere = "Serial='" + EscapeSql(Serial) + "' and Crdtm='" + InOutTime + "' and InorOut='" + InOrOut + "' and ParkingLotID='" + parkingLotID + "'";//解决同时出场的时候，车辆被认为重复记录的BUG
                }
                else
                {
                    CarType = vgCls.GetCarType(CarCode);
                    strWhere = "CarCode='" + EscapeSql(CarCode) + "' and Crdtm='" + InOutTime + "' and InorOut='" + InOrOut + "' and ParkingLotID='" + parkingLotID + "'";//解决同时出场的时候，车辆被认为重复记录的BUG
                }
                System.Data.DataSet DT = bll.GetList(strWhere);
                // Any matching row means the event was already saved: nothing is written, false is
                // returned and recordId stays 0.
                if (DT == null || DT.Tables.Count == 0 || DT.Tables[0].Rows.Count == 0)//解决同一车牌，同一记录时间，进出的情况，不能保存的话表示一直是一进一出的交替进出
                {
                    model.CarCode = CarCode;
                    model.ChannelID = ChannelID;
                    model.ParkingLotID = parkingLotID;
                    model.InOrOut = InOrOut;
                    model.ImagePath = ImagePath;
                    // Stored to whole seconds, like the inside-row methods.
                    model.Crdtm = System.DateTime.Parse(InOutTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    model.CarCode = CarCode;
                    model.UserName = "临时用户";
                    model.CarType = CarType;
                    if (model.CarType == 10 || model.CarType == 12)
                    {
                        model.CarType = 13;
                    }
                    model.Serial = Serial;
                    // With a null GUID the model keeps its own default value.
                    if (GUID != null) model.GUID = GUID.ToString();
                    model.CarBrand = CarBrand;
                    model.Plate_Color = Plate_Color;
                    model.Vehicle_Color = Vehicle_Color;
                    model.Vehicle_Type = Vehicle_Type;
                    model.Reliability = Reliability;

                    BLL.tc_userinfo userinfoBll = new BLL.tc_userinfo();
                    tc_userinfo modelUse = null;
                    if (!string.IsNullOrEmpty(Serial))
                        modelUse = userinfoBll.GetModelBySerial(Serial);
                    else
                        modelUse = userinfoBll.GetModelByCarCode(CarCode);
                    // A registered user sets type 1, label and style, uses the user's charge rule
                    // only when the caller passed zero, and replaces name and serial.
                    if (modelUse != null)
                    {
                        model.CarType = 1;
                        model.CarLabel = modelUse.CarLabel;
                        model.CarStyleid = modelUse.CarStyleid;

                        if (ChargeRuleID == 0)
                        {
                            model.ChargeRuleID = modelUse.ChargeRuleID;
                        }
                        else
                        {
                            model.ChargeRuleID = ChargeRuleID;
                        }
                        model.UserName = modelUse.UserName;
                        model.Serial = modelUse.Serial;
                    }
                    else
                    {
                        // Unregistered car: caller rule, else channel non-zero rule, else 1; an
                        // unexpired department link then gives type 1, and an expired one gives
                        // type 13.
                        model.CarCode2 = CarCode2;
                        if (ChargeRuleID == 0)
                        {
                            DormeVo.BLL.tc_channel CellBLL = new BLL.tc_channel();
                            DormeVo.Model.tc_channel CellModel = CellBLL.GetModel(ChannelID);
                            if (CellModel != null && CellModel.ChargeRuleID != 0)//已有费率方计费标准
                            {
                                model.ChargeRuleID = CellModel.ChargeRuleID;
                            }
                            else  // 没有设置，默认临时车费率
                            {
                                model.ChargeRuleID = 1;
                            }
                        }
                        else
                        {
                            model.ChargeRuleID = ChargeRuleID;
                        }
                        if (!string.IsNullOrEmpty(CarCode))
                        {
                            //区分月卡的车辆
                            view_deptuser deptModel = new DormeVo.BLL.view_deptuser().GetModelByCarCode(CarCode);
                            if (deptModel != null)
                            {
                                pb_department dept = new DormeVo.BLL.pb_department().GetModel(deptModel.DeptId);
                                if (dept != null)
                                {
                                    if (ChargeRuleID == 0)
                                        model.ChargeRuleID = deptModel.ChargeRuleId;
                                    model.UserName = dept.name;
                                    if (deptModel.EndDate >= DateTime.Now)
                                        model.CarType = 1;
                                    else
                                        model.CarType = 13;
                                    model.CarColor = deptModel.CarColor;
                                    model.CarLabel = deptModel.CarLabel;
                                    model.CarStyleid = Convert.ToInt32(deptModel.CarStyleId);
                                }
                            }
                        }
                    }
                    // Add returns the new row id; a positive id is handed back through recordId
                    // and marks success.
                    recordId = bll.Add(model);
                    if (recordId > 0)
                    {
                        IsLegal = true;
                        if (Result != null)
                        {
                            // A null serial is turned into empty text before the row is cached.
                            model.Serial = (model.Serial == null) ? "" : model.Serial;
                            // The label "缓存" marks this row as a seed: GetInOutList does not treat
                            // a list holding only this marked row as a hit. It queries the
                            // database and merges the seed back in.
                            model.CarLabel = "缓存";
                            // Locking the dictionary instance makes this check-then-write one step
                            // with respect to GetInOutList, which locks the same instance;
                            // ConcurrentDictionary alone would not join ContainsKey and the write.
                            lock (TableDataCache.AllUsercrdtmList)
                            {
                                // The key is the camera plate, "&", and the event time's default
                                // text, built the same way as in GetInOutList. The new row goes to
                                // index 0 of an existing list, or starts a one-element list.
                                if (TableDataCache.AllUsercrdtmList.ContainsKey(Result.pateno + "&" + Result.EventDt))
                                    TableDataCache.AllUsercrdtmList[Result.pateno + "&" + Result.EventDt].Insert(0, model);
                                else
                                {
                                    List<tc_usercrdtm> cacheList = new List<tc_usercrdtm>();
                                    cacheList.Add(model);
                                    TableDataCache.AllUsercrdtmList[Result.pateno + "&" + Result.EventDt] = cacheList;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("车辆识别进出记录添加失败，" + ex);
            }
            return IsLegal;
        }

        /// <summary>
        /// 保存上海直传数据
        /// </summary>
        /// <param name="voucherType"></param>
        /// <param name="voucherNo"></param>
        /// <param name="CarCode"></param>
        /// <param name="InTime"></param>
        /// <param name="OutTime"></param>
        /// <param name="Isin"></param>
        /// <param name="InOutRecordId">存储进出记录的RecordId</param>
        /// <param name="OperatorId"></param>
        /// <returns>存储上海直传记录的RecordId</returns>
        public static int Save_CarInOut_RecordByCarCode(int voucherType, string voucherNo, string CarCode,
            System.DateTime InTime, DateTime OutTime, string Isin, int InOutRecordId, int OperatorId = 0)
        {
            // Keeps one row per car per entry time. An entry ("0") creates it with the entry batch
            // code, business serial and in-record id; any other value completes that row with exit
            // data. Returns the row's RecordId, or 0 when skipped, not found or failed.
            int RecordId = 0;
            try
            {
                BLL.tc_usercrdtm_inout bll = new BLL.tc_usercrdtm_inout();
                tc_usercrdtm_inout model = new tc_usercrdtm_inout();

                // Exit pairing also filters on InTime, so the caller must pass the original entry
                // time, not the exit time.
                string strWhere = "CarCode='" + EscapeSql(CarCode) + "' and InTime='" + InTime + "'";
                DataSet DT = bll.GetList(strWhere);

                if (Isin == "0")
                {
                    // An entry whose row already exists is skipped and 0 is returned.
                    if (DT != null && DT.Tables.Count > 0 && DT.Tables[0].Rows.Count > 0)
                    {
                        return 0;
                    }
                    model.voucherType = voucherType;
                    model.voucherNo = voucherNo;
                    model.CarCode = CarCode;
                    model.InTime = InTime;
                    // Batch code and business serial come from shared configuration state at the
                    // moment of saving.
                    model.parkingBatchCode = ConfigInfo.shCommonData.batchCodeDT;
                    model.parkingBizSn = ConfigInfo.shCommonData.GetBizSn();
                    model.InRecordId = InOutRecordId;
                    model.InOperatorId = OperatorId;
                    RecordId = bll.Add(model);
                }
                else
                {
                    if (DT != null && DT.Tables.Count > 0 && DT.Tables[0].Rows.Count > 0)
                    {
                        // If several rows match, only the first is completed.
                        model = bll.DataTableToList(DT.Tables[0])[0];

                        model.OutTime = OutTime;
                        model.leavingBatchCode = ConfigInfo.shCommonData.batchCodeDT;
                        model.leavingBizSn = ConfigInfo.shCommonData.GetBizSn();
                        model.OutRecordId = InOutRecordId;
                        model.OutOperatorId = OperatorId;

                        // RecordId is set only when the update reports success; otherwise 0 is
                        // returned.
                        if (bll.Update(model))
                        {
                            RecordId = model.RecordId;
                        }
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors go to a separate log, and the method returns the RecordId reached so far,
                // normally 0.
                string logMessage = "(上海直传数据)车辆进出记录添加，" + ex;
                LogFileCode.WriteSHLogMessage(logMessage);
            }
            return RecordId;
        }

        /// <summary>
        /// 删除车辆进场记录
        /// </summary>
        /// <param name="CarCode"></param>
        /// <returns></returns>
        public static bool Delete_CarInRecordByCarCode(string CarCode)
        {
            bool IsLegal = false;
            return IsLegal;
        }

        /// <summary>
        /// 进出场添加时 出场 场内人数-1 入场 场内人数+1
        /// </summary>
        /// <param name="InOrOut"></param>
        /// <param name="parkingLotID"></param>
        public static void Edit_ParkingNumber(int InOrOut, int parkingLotID)
        {
            // Adjusts counters on a copy read from the database and writes the whole row back.
            // Entry (0) adds one parked car and takes one spare place; any other value removes one
            // parked car and returns a place while parked is below capacity.
            DormeVo.BLL.tc_parkinglotinfo bll = new DormeVo.BLL.tc_parkinglotinfo();
            DormeVo.Model.tc_parkinglotinfo model = bll.GetModel(parkingLotID);
            if (model != null)
            {
                if (InOrOut == 0)//进 入场添加时 在场人数增加 场内人数+1
                {
                    model.StopCw = model.StopCw + 1;
                    if (model.PrepCw > 0)
                        model.PrepCw = model.PrepCw - 1;//入场预留车位减1
                }
                else // 出 清除场内记录
                {
                    if (model.StopCw > 0)
                        model.StopCw = model.StopCw - 1;
                    // Compared after the decrement. Example: CountCw 100, StopCw 100, PrepCw 0 on
                    // exit gives StopCw 99, and since 100 > 99, PrepCw 1. Entry with PrepCw 0
                    // leaves PrepCw at 0.
                    if (model.CountCw > model.StopCw)
                        model.PrepCw = model.PrepCw + 1;
                }
                bll.Update(model);
            }
        }

        /// <summary>
        /// 计算剩余预留车位数
        /// </summary>
        /// <param name="InOrOut"></param>
        /// <param name="parkingLotID"></param>
        /// <returns></returns>
        public static bool Edit_ParkingNumber(int InOrOut, int parkingLotID, int ChannelID, out int PreCount)
        {
            bool result = false;
            PreCount = 0;
            DormeVo.BLL.tc_parkinglotinfo bll = new DormeVo.BLL.tc_parkinglotinfo();
            // The counter change is done by UpdatePrepCw; result reflects only that call.
            result = bll.UpdatePrepCw(InOrOut, parkingLotID);

            #region 预留空位数计算
            DormeVo.Model.tc_parkinglotinfo model = bll.GetModel(parkingLotID);
            if (model != null)
            {
                // Clamping changes only the in-memory copy used for PreCount and the log, and is
                // not written back. Example: PrepCw 105 with CountCw 100 gives PreCount 100, and
                // -2 gives 0.
                if (model.PrepCw > model.CountCw)
                    model.PrepCw = model.CountCw;
                if (model.PrepCw < 0)
                    model.PrepCw = 0;

                PreCount = model.PrepCw;
                LogFile.WriteLogMessage(model.ParkingLotName + ",更新区域余位更新后余位数，CountCw：" + model.CountCw
                    + ",StopCw：" + model.StopCw + ",prepCw：" + model.PrepCw);
            }
            #endregion
            return result;
        }

        /// <summary>
        /// 根据“场内记录”记录重新计算“预留空位数”
        /// </summary>
        /// <param name="InOrOut">进出方向</param>
        /// <param name="parkingLotID">区域ID</param>
        /// <param name="ChannelID"></param>
        /// <param name="PreCount">预留空位数</param>
        /// <returns></returns>
        public static bool Edit_ParkingNumberByRecord(int InOrOut, int parkingLotID, int ChannelID, out int PreCount)
        {
            bool result = false;
            PreCount = 0;
            DormeVo.BLL.tc_parkinglotinfo bll = new DormeVo.BLL.tc_parkinglotinfo();
            // Recomputes the counters from the number of inside rows instead of stepping them.
            DormeVo.Model.tc_parkinglotinfo parkModel = bll.GetModel(parkingLotID);
            if (parkModel != null)
            {
                DormeVo.BLL.tc_usercrdtm_in bllIn = new BLL.tc_usercrdtm_in();
                DormeVo.BLL.tc_usercrdtm_in_auxiliary bllAuxiliary = new BLL.tc_usercrdtm_in_auxiliary();
                int recordCount = 0;
                // A top-level lot (ParentId 0) counts main inside rows through the view, and a
                // sub-lot counts auxiliary inside rows. Only the out total is used from the paged
                // call.
                if (parkModel.ParentId == 0)
                    bllIn.Get_RecordPage(0, 0, "ParkingLotID='" + parkingLotID + "'", out recordCount, "view_usercrdtm_in", "crdtm");
                else
                    bllIn.Get_RecordPage(0, 0, "ParkingLotID='" + parkingLotID + "'", out recordCount, "tc_usercrdtm_in_auxiliary", "Crdtm");

                // The count is shifted by one for the event being handled: plus one on entry,
                // minus one on exit.
                if (InOrOut == 0) //表示入场记录
                {
                    recordCount = recordCount + 1;
                }
                else
                {
                    recordCount = recordCount - 1;//场内减有回车到出车
                }

                parkModel.StopCw = recordCount;
                // Example: CountCw 50 with 48 rows gives StopCw 49 and PrepCw 1 on entry, or
                // StopCw 47 and PrepCw 3 on exit. Only the lower bound is applied: with 0 rows on
                // exit, StopCw is -1 and PrepCw 51.
                int spareCw = parkModel.CountCw - recordCount;
                parkModel.PrepCw = PreCount = spareCw < 0 ? 0 : spareCw;
                result = bll.Update(parkModel);

                LogFile.WriteLogMessage(parkModel.ParkingLotName + ",更新区域余位更新后余位数，CountCw：" + parkModel.CountCw
                    + ",StopCw：" + parkModel.StopCw + ",prepCw：" + parkModel.PrepCw);
            }
            return result;
        }

        /// <summary>
        /// 重复记录时间内记录存在
        /// </summary>
        /// <param name="CarCode"></param>
        /// <returns></returns>
        public static bool IsExistOneMinuteRecord(int parkingLotID, string CarCode, string ImagePath, string IsIn)
        {

            // True means this event repeats one recorded for the plate, direction and lot within
            // ConfigInfo.RepeatRecordTime, as judged by OutTimeInOneMintuesByCarCode; the window
            // length comes from that setting.
            bool result = false;
            DormeVo.BLL.tc_usercrdtm_in bll = new BLL.tc_usercrdtm_in();

            #region "判断是否是最新记录"
            DormeVo.BLL.tc_usercrdtm bllUse = new BLL.tc_usercrdtm();
            if (IsIn == "0")//入
            {
                if (bllUse.OutTimeInOneMintuesByCarCode(CarCode, ImagePath, ConfigInfo.RepeatRecordTime, IsIn, parkingLotID))
                {
                    // The main lot is the cached lot with ParentId 0. The inside row's image is
                    // refreshed only for repeats at that lot, since bll reads the main inside
                    // table.
                    DormeVo.Model.tc_parkinglotinfo mainParkLot = TableDataCache.AllParkinglotinfoList.Find(delegate (DormeVo.Model.tc_parkinglotinfo b) { return b.ParentId == 0; });
                    if (mainParkLot != null && mainParkLot.RecordId == parkingLotID)//更换最新车牌
                    {
                        DormeVo.Model.tc_usercrdtm_in model = bll.GetModelByCarCode(CarCode);
                        if (model != null)
                        {
                            model.ImagePath = ImagePath;
                            bll.Update(model);
                        }
                    }
                    result = true;
                    LogFile.WriteLogMessage("进场存在1分钟数据，修改当前记录车牌号和图片路径");
                }
            }
            else//出
            {
                // On exit a repeat is only flagged; nothing is updated.
                if (bllUse.OutTimeInOneMintuesByCarCode(CarCode, ImagePath, ConfigInfo.RepeatRecordTime, IsIn, parkingLotID))
                {
                    result = true;
                    LogFile.WriteLogMessage("出场存在1分钟数据，修改当前记录车牌号和图片路径");
                }
            }
            #endregion

            return result;
        }

        public static List<tc_usercrdtm> GetInOutList(string CarCode, DateTime EventDt, int InOrOut, int ChannelID, CameraResult Result)
        {
            // Returns recent in/out rows for a plate, preferring the shared cache and filling it
            // from the database; null on failure.
            List<tc_usercrdtm> records = null;
            try
            {
                string keyCarCode = string.Empty;
                DateTime keyTime = DateTime.Now;
                // Result must not be null; a null Result throws here and the outer catch returns
                // null. The key follows the camera's plate and time when it read a plate,
                // otherwise the passed plate and time.
                if (Result.pateno != string.Empty)
                {
                    keyCarCode = Result.pateno;
                    keyTime = Result.EventDt;
                }
                else
                {
                    keyCarCode = CarCode;
                    keyTime = EventDt;

                }
                LogFile.WriteLogMessage(CarCode + " 开始查询进出记录绑定进出记录列表");
                try
                {
                    ConcurrentDictionary<string, List<tc_usercrdtm>> KeyValue = TableDataCache.AllUsercrdtmList;
                    lock (KeyValue)
                    {
                        if (TableDataCache.AllUsercrdtmList.ContainsKey(keyCarCode + "&" + keyTime))
                        {
                            // A list holding only the "缓存" seed is not a hit. Any other list is
                            // returned as is, and it is the same List instance that stays in the
                            // cache.
                            if (!(TableDataCache.AllUsercrdtmList[keyCarCode + "&" + keyTime].Count == 1 && TableDataCache.AllUsercrdtmList[keyCarCode + "&" + keyTime][0].CarLabel == "缓存"))
                            {
                                records = TableDataCache.AllUsercrdtmList[keyCarCode + "&" + keyTime];
                                LogFile.WriteLogMessage(CarCode + " 车牌识别，优先从缓存中取");
                            }
                        }
                    }
                }
                catch (Exception e) { }
                if (records == null || records.Count == 0)
                {
                    DormeVo.BLL.tc_usercrdtm bll = new BLL.tc_usercrdtm();
                    int RecordCount = 0;
                    string strWhere = string.Empty;
                    // Entry fetches up to 3 entry rows on this channel; exit fetches up to 6 rows
                    // in either direction on any channel. Both look back 30 days, newest first.
                    if (InOrOut == 0)
                    {
                        RecordCount = 3;
                        strWhere = "CarCode='" + EscapeSql(CarCode) + "' and  '" + DateTime.Now.AddDays(-30) + "' <= Crdtm and ChannelID='" + ChannelID + "' and InOrOut='0'";
                    }
                    else
                    {
                        RecordCount = 6;
                        strWhere = "CarCode='" + EscapeSql(CarCode) + "' and  '" + DateTime.Now.AddDays(-30) + "' <= Crdtm ";
                    }
                    records = bll.GetModelList(RecordCount, strWhere, " crdtm desc");//可以包含在识别历史记录表query缓存里查
                    // Results are cached only for camera-keyed lookups; a lookup keyed by the
                    // passed plate is never stored.
                    if (Result.pateno != string.Empty)//放最新车牌
                    {
                        try
                        {
                            ConcurrentDictionary<string, List<tc_usercrdtm>> KeyValue = TableDataCache.AllUsercrdtmList;
                            lock (KeyValue)
                            {
                                // The seed row goes to the front unless the query already returned
                                // a row with the same plate and time, so a just-saved event
                                // appears once.
                                if (TableDataCache.AllUsercrdtmList.ContainsKey(keyCarCode + "&" + keyTime) && TableDataCache.AllUsercrdtmList[keyCarCode + "&" + keyTime].Count == 1 && TableDataCache.AllUsercrdtmList[keyCarCode + "&" + keyTime][0].CarLabel == "缓存")
                                {
                                    tc_usercrdtm cachedRecord = TableDataCache.AllUsercrdtmList[keyCarCode + "&" + keyTime][0];
                                    tc_usercrdtm fm = records.Find(mu => mu.CarCode == cachedRecord.CarCode && mu.Crdtm == cachedRecord.Crdtm);
                                    if (fm == null)
                                        records.Insert(0, cachedRecord);
                                }
                                // The merged list replaces the seed under the same key, so later
                                // calls for that event hit the cache.
                                TableDataCache.AllUsercrdtmList[keyCarCode + "&" + keyTime] = records;
                            }
                        }
                        catch (Exception e) { }
                    }
                }
                LogFile.WriteLogMessage(CarCode + " 结束查询进出记录绑定进出记录列表");
            }
            catch (Exception e)
            {
                LogFile.WriteErrorLogMessage("绑定进出记录列表(查询)失败" + e.ToString());
            }
            return records;
        }
    }
}
