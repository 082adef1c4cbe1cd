using pb_department_BLL = DormeVo.BLL.pb_department;
using pb_mstation_BLL = DormeVo.BLL.pb_mstation;
using pb_station_BLL = DormeVo.BLL.pb_station;
using tc_carcode_reset_BLL = DormeVo.BLL.tc_carcode_reset;
using tc_cartriggerrecords_BLL = DormeVo.BLL.tc_cartriggerrecords;
using tc_channel_BLL = DormeVo.BLL.tc_channel;
using tc_chargerule_BLL = DormeVo.BLL.tc_chargerule;
using tc_opengaterecord_BLL = DormeVo.BLL.tc_opengaterecord;
using tc_parkingchannel_BLL = DormeVo.BLL.tc_parkingchannel;
using tc_parkinglotinfo_BLL = DormeVo.BLL.tc_parkinglotinfo;
using tc_usercrdtm_BLL = DormeVo.BLL.tc_usercrdtm;
using tc_usercrdtm_in_BLL = DormeVo.BLL.tc_usercrdtm_in;
using tc_usercrdtm_inout_BLL = DormeVo.BLL.tc_usercrdtm_inout;
using tc_userinfo_BLL = DormeVo.BLL.tc_userinfo;
using view_deptuser_BLL = DormeVo.BLL.view_deptuser;
using DormeVo.Commons.CommonData;
using DormeVo.Model;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DormeVo.Commons.Extensions.StorageClass;
using DormeVo.Commons.Extensions;
using Aliyun.OSS;

namespace DormeVo.Commons.CommonBusiness
{
    /// <summary>
    /// Has only static members; the only state it shares is the correction lock plus the ConfigInfo
    /// and OperatorInfo globals that the methods read and write.
    /// </summary>
    public class OperateRecordsClass
    {
        /// <summary>
        /// Static and used only by CorrectCarCode, so concurrent corrections from any thread run
        /// one at a time and never interleave reads and writes of the same in-lot, registration and
        /// audit rows.
        /// </summary>
        private static object objLock_Correct = new object();

        /// <summary>
        /// 纠正车牌
        /// </summary>
        /// <param name="modeltc_usercrdtm_in"></param>
        /// <param name="reSetCarCode"></param>
        /// <param name="reSetTime"></param>
        /// <param name="operatorID"></param>
        /// <param name="PlateColor"></param>
        /// <returns></returns>
        public static bool CorrectCarCode(ref tc_usercrdtm_in modeltc_usercrdtm_in, string reSetCarCode, DateTime reSetTime, int operatorID, string PlateColor, out bool isLongUser)
        {
            // Becomes true only when the in-lot update below succeeds (the same-plate-and-colour
            // exit returns true directly); every other exit returns the value reached so far,
            // which is false unless that update has already run.
            bool b = false;
            // An out parameter must be assigned on every path, so it starts false; empty plates,
            // missing records, temporary users and the unchanged-plate exit all report false.
            isLongUser = false;

            //进行加锁 不能重复更改
            lock (objLock_Correct)
            {
                // The catch below only logs. Writes already made before an exception stay in
                // place, and the method still returns b as it stood at that point.
                try
                {
                  

                    // An empty or null target plate is refused before any lookup or write, and the
                    // operator ID is logged.
                    if (string.IsNullOrEmpty(reSetCarCode))
                    {
                        Util.LogFile.WriteLogMessage("竟然想纠正为空车牌！！！操作员ID" + operatorID);

                        return false;
                    }

                    //说明：如果场内记录和临时表不为空，才能正确车牌
                    if (modeltc_usercrdtm_in != null && modeltc_usercrdtm_in.RecordID != 0)
                    {
                        //如果2次车牌是一样的，就直接返回
                        if (modeltc_usercrdtm_in.CarCode == reSetCarCode)
                        {
                            // An identical plate does not end the call by itself; it returns early
                            // only if the stored colour is non-empty and equal to the requested
                            // one.
                            Util.LogFile.WriteLogMessage("纠正前车牌和纠正后车牌一致直接返回！！！操作员ID" + operatorID);

                            // With an empty stored colour, or a different one, the call falls
                            // through to a full correction under the same plate, which in effect
                            // changes only the colour and still writes a correction record.
                            if (!string.IsNullOrEmpty(modeltc_usercrdtm_in.Plate_Color))
                            {
                                if (modeltc_usercrdtm_in.Plate_Color == PlateColor)
                                {
                                    // This exit touches no table and adds no correction record,
                                    // and isLongUser stays false even if the plate belongs to a
                                    // long-term user.
                                    Util.LogFile.WriteLogMessage("纠正前车牌颜色和纠正后车牌颜色一致直接返回！！！操作员ID" + operatorID);
                                    //车牌颜色也是一样的，就直接返回
                                    return true;
                                }
                            }

                        }


                        // Reaching here requires a non-null in-lot record with a non-zero
                        // RecordID; otherwise the else branch only logs, and b stays false.
                        tc_usercrdtm_in_BLL BLLtc_usercrdtm_in = new tc_usercrdtm_in_BLL();
                        tc_usercrdtm_BLL BLLtc_usercrdtm = new tc_usercrdtm_BLL();
                        tc_userinfo_BLL BLLtc_userinfo = new tc_userinfo_BLL();

                        view_deptuser_BLL BLLview_deptuser = new view_deptuser_BLL();
                        tc_chargerule_BLL BLLtc_chargerule = new tc_chargerule_BLL();
                        tc_channel_BLL BLLTc_channel = new tc_channel_BLL();

                        // Decides whether a long-term plate is charged as a temporary vehicle at
                        // this site, which picks the charge rule below.
                        ValidationGateClass clsValidationGateManager = new ValidationGateClass();


                        // These are captured before the in-lot model is overwritten further down.
                        // The old plate and entry time are the keys for finding the matching
                        // registration and inout rows, and the audit row also needs the old plate,
                        // channel and image.
                        string userName = modeltc_usercrdtm_in.UserName;
                        string oldCarCode = modeltc_usercrdtm_in.CarCode;
                        DateTime inTime = modeltc_usercrdtm_in.Crdtm;
                        int curChargeRuleID = modeltc_usercrdtm_in.ChargeRuleID;
                        int channelID = modeltc_usercrdtm_in.ChannelID;
                        string imagePath = modeltc_usercrdtm_in.ImagePath;

                        // Found by the old plate plus entry time, so it must be read before any
                        // plate changes. Null means no registration row exists, and that table is
                        // then skipped.
                        tc_usercrdtm modeltc_usercrdtm = BLLtc_usercrdtm.GetModelByCarCodeAndTime(oldCarCode, inTime);
                        tc_channel modeltc_channel = BLLTc_channel.GetModel(channelID);

                        #region 如果新车牌是一个正式车 ，需要插入正式记录
                        // Owner lookup uses the new plate. An individual user (tc_userinfo) takes
                        // priority over a department user (view_deptuser), and a plate matching
                        // neither is treated as temporary.
                        tc_userinfo modeltc_userinfo = BLLtc_userinfo.GetModelByCarCode(reSetCarCode);
                        view_deptuser modeltc_view_deptuser = BLLview_deptuser.GetModelByCarCode(reSetCarCode);

                        
                        // Defaults keep the record's current name and rule. Each branch below
                        // overrides one or both of them.
                        string newUserName = userName;
                        int newChargerule = curChargeRuleID;
                        

                        if (modeltc_userinfo != null)
                        {
                            // Reported to the caller through the out parameter for both individual
                            // and department long-term plates.
                            isLongUser = true;

                            newUserName = modeltc_userinfo.UserName;
                            
                            //判断当前新车牌为长期车是否应该收费
                            if(clsValidationGateManager.LongUerInTempUserCharge(reSetCarCode,out newChargerule))
                            {
                                // The out argument always overwrites newChargerule. When the call
                                // returns true (charged as temporary), the channel's rule replaces
                                // it if the channel row exists; otherwise the out value stays.
                                if(modeltc_channel!=null)
                                {
                                    newChargerule=modeltc_channel.ChargeRuleID;
                                }                                
                            }

                            Util.LogFile.WriteLogMessage(modeltc_usercrdtm_in.CarCode+"纠正为："+reSetCarCode+";长期车用户");
                        }
                        else if (modeltc_view_deptuser != null)
                        {
                            isLongUser = true;

                            // The department's name replaces the user name only when the
                            // department row is found; otherwise the in-lot record's existing name
                            // is kept.
                            pb_department modelpb_department = new pb_department_BLL().GetModel(modeltc_view_deptuser.DeptId);
                            if(modelpb_department!=null)
                            {
                                newUserName = modelpb_department.name;
                            }

                            //判断当前新车牌为长期车是否应该收费
                            if (!clsValidationGateManager.DeptUserInTempUserCharge(modeltc_view_deptuser))
                            {
                                // A department vehicle that is not charged as temporary uses the
                                // department user's own ChargeRuleId.
                                newChargerule = modeltc_view_deptuser.ChargeRuleId;
                            }
                            else
                            {
                                // Charged as temporary: the channel's rule applies, or the current
                                // rule stays if the channel row is missing.
                                if (modeltc_channel != null)
                                {
                                    newChargerule = modeltc_channel.ChargeRuleID;
                                }
                            }

                            Util.LogFile.WriteLogMessage(modeltc_usercrdtm_in.CarCode+"纠正为："+reSetCarCode+";单位长期车用户");
                        }
                        else
                        {
                            //如果是临时用户
                            newUserName = "临时用户";

                            // A temporary vehicle first takes the entry channel's rule. With
                            // plate-colour charging on, the colour rule below replaces it.
                            if (modeltc_channel != null)
                            {
                                newChargerule = modeltc_channel.ChargeRuleID;
                            }

                            if (ConfigInfo.IsPlateColorCharge)
                            {
                                // An unmatched colour maps to 0 and falls back to BlueChargeRule.
                                // For example "黄色" gives YellowChargeRule, while "" or null gives
                                // 0 and therefore BlueChargeRule.
                                newChargerule = PlateColorToChargeRuleId(PlateColor)==0?ConfigInfo.BlueChargeRule:PlateColorToChargeRuleId(PlateColor);
                            }
                        }

                        //如果有车辆登记的话，就修改登记表
                        if (modeltc_usercrdtm != null)
                        {
                            // The registration row keeps the pre-correction plate in OldCarCode
                            // and receives the new plate, name, rule and colour together.
                            modeltc_usercrdtm.OldCarCode = oldCarCode;
                            modeltc_usercrdtm.CarCode = reSetCarCode;
                            modeltc_usercrdtm.UserName = newUserName;
                            modeltc_usercrdtm.ChargeRuleID = newChargerule;
                            modeltc_usercrdtm.Plate_Color = PlateColor;
                            BLLtc_usercrdtm.Update(modeltc_usercrdtm);
                        }

                        #endregion

                        #region 上传到石化的最终场内记录表也要纠正
                        // Only when that upload setting is on. The matching inout row is found by
                        // the old plate and entry time, and only its plate is changed; name, rule
                        // and colour are left as they were.
                        if (ConfigInfo.IsUpLoadSHData)//如果上传数据到石化公司服务器的话
                        {
                            tc_usercrdtm_inout_BLL BLLtc_usercrdtm_inout = new tc_usercrdtm_inout_BLL();
                            tc_usercrdtm_inout modeltc_usercrdtm_inout = BLLtc_usercrdtm_inout.GetModelByCarCodeAndTime(oldCarCode, inTime);

                            if (modeltc_usercrdtm_inout != null)
                            {
                                modeltc_usercrdtm_inout.CarCode = reSetCarCode;
                                BLLtc_usercrdtm_inout.Update(modeltc_usercrdtm_inout);
                            }
                        }
                        #endregion

                        // Always true here because of the earlier RecordID check, so the in-lot
                        // rewrite always runs on this path.
                        if (modeltc_usercrdtm_in != null)
                        {
                            modeltc_usercrdtm_in.CarCode = reSetCarCode;
                            // Keeps the first recognised plate. It is filled with the old plate
                            // only when empty, so corrections A to B and then B to C leave
                            // RecognizeCarCode as A.
                            modeltc_usercrdtm_in.RecognizeCarCode = string.IsNullOrEmpty(modeltc_usercrdtm_in.RecognizeCarCode) ? oldCarCode : modeltc_usercrdtm_in.RecognizeCarCode;
                            modeltc_usercrdtm_in.UserName = newUserName;
                            modeltc_usercrdtm_in.ChargeRuleID = newChargerule;
                            // The note is cleared on every correction.
                            modeltc_usercrdtm_in.Note = string.Empty;

                            modeltc_usercrdtm_in.Plate_Color = PlateColor;//纠正车牌默认修改车牌颜色为最近一次纠正车牌颜色

                            //修改场内记录
                            b = BLLtc_usercrdtm_in.Update(modeltc_usercrdtm_in);

                            //修改为有牌车的时候，需要对之前重复车牌的场内记录进行处理
                            if (reSetCarCode != "无车牌")
                            {
                                // After the update, reads up to 10 in-lot rows carrying the new
                                // plate, oldest entry first, with single quotes doubled so the
                                // plate stays inside the quoted filter. The no-plate placeholder
                                // is skipped, so several plateless rows can coexist. When more
                                // than one row comes back, every row except the last one (latest
                                // Crdtm) is alarmed and deleted; for rows at 08:00, 09:00 and
                                // 10:00, the first two go and 10:00 stays. The row kept is decided
                                // by entry time, so it need not be the record just corrected.
                                List<tc_usercrdtm_in> listtc_usercrdtm_in = BLLtc_usercrdtm_in.GetModelList(10, "CarCode='" + reSetCarCode.Replace("'", "''") + "'", "Crdtm asc");
                                //如果出现2条重复车牌 ，说明进场登记时，不检查重复车牌，
                                if (listtc_usercrdtm_in != null && listtc_usercrdtm_in.Count > 1)
                                {
                                    //倒数第一条为最新插入的记录，之前的有效进场记录删除
                                    for (int i = 0; i < listtc_usercrdtm_in.Count - 1; i++)
                                    {
                                        //原则删除重复出现的记录
                                        #region 1、告警
                                        CarInOutRecords.Save_AlarmInRecord(listtc_usercrdtm_in[i]);
                                        #endregion

                                        #region 2、删除场内记录，增加清除车辆信息定时器

                                        // The operator name is looked up again for each duplicate
                                        // inside the loop.
                                        string operatorName = OperateDataClass.GetOperatorName(operatorID);
                                        // The alarm row is saved before this delete. If the delete
                                        // throws, that alarm remains, the loop stops, and the
                                        // outer catch takes over.
                                        BLLtc_usercrdtm_in.DeleteModelAndAddClearCarInfoRecord(listtc_usercrdtm_in[i],operatorID,operatorName);
                                       
                                        #endregion

                                    }
                                }
                            }


                        }

                        #region 纠正记录
                        // Written whether or not the in-lot update succeeded, and its result is
                        // ignored, so the return value reflects only the in-lot update. The stored
                        // rule is the newly chosen one, and the image path is the original in-lot
                        // image.
                        AddCarCodeCorrectRecord(newUserName, oldCarCode, reSetCarCode, inTime, reSetTime, newChargerule, operatorID, channelID, imagePath);
                        #endregion
                    }
                    else
                    {
                        // Covers a null record and a record with RecordID 0. Nothing is written.
                        Util.LogFile.WriteErrorLogMessage("纠正车牌相关记录失败,不存在场内记录");
                    }
                    

                }
                catch (Exception ex)
                {
                    // Logs the target plate with the exception; no earlier write is undone.
                    Util.LogFile.WriteErrorLogMessage("纠正车牌相关记录异常,新车牌："+reSetCarCode+ex.ToString());
                }

            }
            

            return b;
        }


        /// <summary>
        ///  根据车牌颜色，计算该用哪个收费规则
        /// </summary>
        /// <param name="PlateColor"></param>
        public static int PlateColorToChargeRuleId(string PlateColor)
        {
            // Stays 0 when no colour matches. The temporary-user branch in CorrectCarCode treats 0
            // as "use the blue rule".
            int crID = 0;
            try
            {
                // Exact string match on the Chinese colour names. A null value matches no case and
                // leaves 0.
                switch (PlateColor)
                {
                    case "蓝色":
                        crID = ConfigInfo.BlueChargeRule;
                        break;
                    case "黄色":
                        crID = ConfigInfo.YellowChargeRule;
                        break;
                    case "白色":
                        crID = ConfigInfo.WhiteChargeRule;
                        break;
                    case "黑色":
                        crID = ConfigInfo.BlackChargeRule;
                        break;
                    case "绿色":
                        crID = ConfigInfo.GreenChargeRule;
                        break;
                    case "红色":
                        crID = ConfigInfo.RedChargeRule;
                        break;
                }
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("根据车牌颜色获得收费规则异常：" + PlateColor + ex.ToString());
            }

            // Returns 0 for any unlisted colour, including spacing or spelling variants.
            return crID;
        }


        /// <summary>
        /// 新增车牌纠正记录
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="oldCarCode"></param>
        /// <param name="reSetCarCode"></param>
        /// <param name="inTime"></param>
        /// <param name="reSetTime"></param>
        /// <param name="chargeRuleID"></param>
        /// <param name="operatorID"></param>
        /// <param name="channelID"></param>
        /// <param name="imagePath"></param>
        /// <returns></returns>
        public static bool AddCarCodeCorrectRecord(string userName, string oldCarCode, string reSetCarCode, DateTime inTime, DateTime reSetTime, int chargeRuleID, int operatorID, int channelID, string imagePath)
        {
            bool b = false;

            try
            {
                // Builds one tc_carcode_reset audit row per correction; nothing here checks for an
                // existing row with the same values.
                tc_carcode_reset model = new tc_carcode_reset();
                tc_carcode_reset_BLL bll = new tc_carcode_reset_BLL();

                // The operator name is resolved from the ID so that the row stores both.
                string operatorName = OperateDataClass.GetOperatorName(operatorID);

                // The user name chosen during the correction goes into EmplyName.
                model.EmplyName = userName;
                model.OldCarCode = oldCarCode;
                model.ReSetCarCode = reSetCarCode;
                // Crdtm holds the vehicle's original entry time, and ReSetTime holds the time of
                // the correction.
                model.Crdtm = inTime;
                model.ReSetTime = reSetTime;
                // UserTypeid receives the charge rule ID chosen for the new plate.
                model.UserTypeid = chargeRuleID;
                model.OperatorID = operatorID;
                model.Operator = operatorName;
                model.Channleid = channelID;
                model.ImagePatch = imagePath;
                // Always stored as 0 on this path.
                model.DeviceSysId = 0;

                // b stays false if Add returns false or anything above throws.
                b = bll.Add(model);
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("保存纠正记录异常" + ex.ToString());
            }



            return b;
        }

        /// <summary>
        /// 生成停车场信息
        /// </summary>
        public static CarParkInfoData BulidCarParkInfo()
        {
            // Returned even after an exception, so the caller may get a partly filled object, for
            // example with only the header fields set.
            CarParkInfoData info = new CarParkInfoData();

            try
            {
                tc_parkinglotinfo_BLL BLLtc_parkinglotinfo = new tc_parkinglotinfo_BLL();
                tc_parkingchannel_BLL BLLtc_parkingchannel = new tc_parkingchannel_BLL();
                tc_channel_BLL BLLtc_channel = new tc_channel_BLL();
                pb_station_BLL BLLpb_station = new pb_station_BLL();
                PublicParam publicParam = ConfigInfo.publicParam;
                info.system_version = ConfigInfo.ServiceVersion;
                info.car_park_id = publicParam.xb_car_park_id;
                info.car_park_name = publicParam.xb_car_park_name;
                // Both outs are filled by the call, but only the total size is used in this
                // method.
                int totalParkingLotSize = 0;//要指定类型
                int totalParkingLotSpareBerth = 0;//要指定类型
                BLLtc_parkinglotinfo.GetExternalParkingLotSpareBerth(out totalParkingLotSize, out totalParkingLotSpareBerth);
                // The total berth count from the call above, sent as a string.
                info.parking_space = totalParkingLotSize.ToString();
                // Get_ChannelCounts is called with 0 for entrances and 1 for exits, matching the 0
                // and 1 lane_type values used later.
                info.entrance_num = BLLtc_channel.Get_ChannelCounts(0).ToString();
                info.export_num = BLLtc_channel.Get_ChannelCounts(1).ToString();
                // The local host IP goes out as the service address, together with the configured
                // port and line credentials.
                info.service_host = Host.GetHostIP();
                info.service_port = publicParam.jqrx_service_port;
                info.line_num = publicParam.xb_login_name;
                info.line_pass = publicParam.xb_login_pass;
                info.service_mac = publicParam.xb_machine_code;
                // Starts empty, so an empty or null area lookup still produces an empty list
                // rather than null.
                info.car_park_area = new List<CarParkArea>();
                //当前区域
                List<tc_parkinglotinfo> parkAreaList = BLLtc_parkinglotinfo.GetModelList("");
                // Called with an empty filter string. A null result leaves the area list empty.
                if (parkAreaList != null)
                {
                    foreach (tc_parkinglotinfo area in parkAreaList)
                    {
                        CarParkArea areaData = new CarParkArea();
                        areaData.area_id = area.RecordId.ToString();
                        areaData.area_name = area.ParkingLotName;
                        areaData.car_park_channel = new List<CarParkChannel>();
                        // Areas contain gate groups (tc_parkingchannel), and gates contain lanes
                        // (tc_channel). Gates are not emitted as a level of their own; each lane
                        // only carries its gate ID in door_id.
                        List<tc_parkingchannel> channelList = BLLtc_parkingchannel.GetModelList(" ParkingLotID='" + area.RecordId + "'");
                        if (channelList != null)
                        {
                            foreach (tc_parkingchannel gate in channelList)
                            {
                                // The filter quotes the numeric gate ID. A null result skips that
                                // gate.
                                List<tc_channel> laneList = BLLtc_channel.GetModelList(" ParkingChannelID='" + gate.RecordID + "'");
                                if (laneList != null)
                                {
                                    foreach (tc_channel lane in laneList)
                                    {
                                        CarParkChannel channelData = new CarParkChannel();
                                        channelData.channel_id = lane.ChannelID.ToString();
                                        channelData.channel_name = lane.ChannelName;
                                        // The InOrOut value, as a string, becomes the lane
                                        // direction.
                                        channelData.channel_dir = lane.InOrOut.ToString();
                                        channelData.door_id = gate.RecordID.ToString();
                                        channelData.car_park_device = new List<CarParkDevice>();
                                        // Only the lane's station of type "R" is considered, so
                                        // each lane carries at most one device, always of
                                        // device_type "00".
                                        pb_station station = BLLpb_station.GetModelByChannelIDAndStationType(lane.ChannelID, "R");
                                        if (station != null)
                                        {
                                            CarParkDevice deviceData = new CarParkDevice()
                                            {
                                                device_type = "00",
                                                ip = station.StationIp,
                                                port = station.Port.ToString(),
                                                mid = station.SerialNumber
                                            };
                                            channelData.car_park_device.Add(deviceData);
                                        }
                                        // A lane is added even when it has no station, leaving its
                                        // device list empty.
                                        areaData.car_park_channel.Add(channelData);
                                    }
                                }
                            }
                        }
                        // Each area is added even if none of its gates produced lanes.
                        info.car_park_area.Add(areaData);
                    }
                }
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("生成停车场信息操作异常" + ex.ToString());
            }

            return info;
        }
        /// <summary>
        /// 处理停车场信息
        /// </summary>
        public static bool ProcessCarParkInfo(CarParkInfoData data, bool isUpdateArea)
        {
            // Becomes true whenever the body completes without an exception, even if some station
            // updates or adds return false. A null payload also counts as success.
            bool isOK = false;

            try
            {
                PublicParam publicParam = ConfigInfo.publicParam;
                if (data != null)
                {
                    // The five line settings are rewritten together, and only when at least one of
                    // them differs from the current configuration.
                    if (data.car_park_id != publicParam.xb_car_park_id || data.car_park_name != publicParam.xb_car_park_name || data.line_num != publicParam.xb_login_name || data.line_pass != publicParam.xb_login_pass || data.service_mac != publicParam.xb_machine_code)
                    {
                        //修改参数
                        publicParam.SetXBParam(data.car_park_id, data.car_park_name, data.line_num, data.line_pass, data.service_mac);
                    }
                    // Stations are synced only when the caller asks and the payload has areas;
                    // otherwise only the line settings can change.
                    if (isUpdateArea && data.car_park_area != null)
                    {
                        tc_parkinglotinfo_BLL BLLtc_parkinglotinfo = new tc_parkinglotinfo_BLL();
                        tc_parkingchannel_BLL BLLtc_parkingchannel = new tc_parkingchannel_BLL();
                        tc_channel_BLL BLLtc_channel = new tc_channel_BLL();
                        pb_station_BLL BLLpb_station = new pb_station_BLL();
                        foreach (CarParkArea area in data.car_park_area)
                        {
                            // A non-numeric ID throws, and the catch then returns false, leaving
                            // changes from earlier areas in place.
                            int areaId = int.Parse(area.area_id);
                            // An area unknown to the database is logged and skipped, together with
                            // all its channels.
                            if (!BLLtc_parkinglotinfo.Exists(areaId))
                            {
                                Util.LogFile.WriteLogMessage("区域id:" + areaId + "不存在");
                            }
                            else
                            {
                                if (area.car_park_channel != null)
                                {
                                    foreach (CarParkChannel channel in area.car_park_channel)
                                    {
                                        int channelId = int.Parse(channel.channel_id);
                                        // An unknown channel is logged and skipped with its
                                        // devices. Nothing checks that the channel belongs to this
                                        // area.
                                        if (!BLLtc_channel.Exists(channelId))
                                        {
                                            Util.LogFile.WriteLogMessage("通道id:" + channelId + "不存在");
                                        }
                                        else
                                        {
                                            if (channel.car_park_device != null)
                                            {
                                                foreach (CarParkDevice car_park_device in channel.car_park_device)
                                                {
                                                    string mid = car_park_device.mid;
                                                    // Only "00" devices with a non-empty mid are
                                                    // applied; all others are ignored silently.
                                                    if (car_park_device.device_type == "00")
                                                    {
                                                        if (!string.IsNullOrEmpty(mid))
                                                        {
                                                            string message = "";
                                                            // station is the channel's current "R" station, and
                                                            // midStation is any station already holding the
                                                            // incoming serial number; the two may be the same
                                                            // row.
                                                            pb_station station = BLLpb_station.GetModelByChannelIDAndStationType(channelId, "R");
                                                            pb_station midStation = BLLpb_station.GetModelBySerialNumber(mid);
                                                            if (station != null)
                                                            {
                                                                if (midStation != null)
                                                                {
                                                                    // When another row holds the same serial number,
                                                                    // that row is deleted, so after the update only one
                                                                    // station carries this mid.
                                                                    if (station.RecordID != midStation.RecordID)
                                                                    {
                                                                        //存在mid不同通道序列号一致的情况，服务器编码重复所致
                                                                        BLLpb_station.Delete(midStation.RecordID);
                                                                    }
                                                                }
                                                                station.SerialNumber = mid;
                                                                // An empty port falls back to 9990. A non-numeric
                                                                // port throws and aborts the rest of the sync.
                                                                station.Port = !string.IsNullOrEmpty(car_park_device.port) ? int.Parse(car_park_device.port) : 9990;

                                                                if (BLLpb_station.Update(station))
                                                                {
                                                                    message = "更新机器人成功：通道id：" + channelId + ";机器人mid：" + mid;

                                                                }
                                                                else
                                                                {
                                                                    message = "更新机器人失败：通道id：" + channelId + ";机器人mid：" + mid;
                                                                }

                                                            }
                                                            else
                                                            {
                                                                //清除底层垃圾数据

                                                                if (midStation != null)
                                                                {
                                                                    // No "R" station on this channel: any stray row
                                                                    // holding the mid is removed first, so the new row
                                                                    // does not duplicate the serial number.
                                                                    BLLpb_station.Delete(midStation.RecordID);
                                                                }

                                                                station = new pb_station();
                                                                station.SerialNumber = mid;
                                                                station.Port = !string.IsNullOrEmpty(car_park_device.port) ? int.Parse(car_park_device.port) : 9990;
                                                                // ParkingLotID comes from the payload's enclosing
                                                                // area, not from the channel's own row.
                                                                station.ParkingLotID = areaId;
                                                                station.ChannelID = channelId;
                                                                station.StationType = "R";
                                                                // The next free number is max plus one, and the
                                                                // display name appends it; for a current maximum of
                                                                // 7, the new station gets StationNo "8".
                                                                station.StationNo = BLLpb_station.GetMaxStationNoPlusOne().ToString();
                                                                station.StationName = "机器人" + station.StationNo;
                                                                // New stations start with an empty IP; only the
                                                                // serial number and port identify them here.
                                                                station.StationIp = "";
                                                                if (BLLpb_station.Add(station))
                                                                {
                                                                    message = "添加机器人成功：通道id：" + channelId + ";机器人mid：" + mid;
                                                                }
                                                                else
                                                                {
                                                                    message = "添加机器人失败：通道id：" + channelId + ";机器人mid：" + mid;
                                                                }
                                                            }
                                                            // One log line for each handled device, whether it
                                                            // succeeded or failed.
                                                            Util.LogFile.WriteLogMessage(message);


                                                        }
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
                // Reached only without an exception, so false from this method always means an
                // exception was caught and logged.
                isOK = true;
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("处理停车场信息操作异常" + ex.ToString());
            }

            return isOK;
        }


        /// <summary>
        /// 生成新的停车场信息
        /// </summary>
        public static List<string> BulidNewCarParkInfo()
        {
            // On success, holds one JSON string per lane followed by the root document last; for
            // two areas with three lanes in total, that is four strings.
            List<string> jsonstrs = new List<string>();
            try
            {
                tc_parkinglotinfo_BLL BLLtc_parkinglotinfo = new tc_parkinglotinfo_BLL();
                tc_parkingchannel_BLL BLLtc_parkingchannel = new tc_parkingchannel_BLL();
                tc_channel_BLL BLLtc_channel = new tc_channel_BLL();
                pb_station_BLL BLLpb_station = new pb_station_BLL();
                PublicParam publicParam = ConfigInfo.publicParam;

                int totalParkingLotSize = 0;//要指定类型
                int totalParkingLotSpareBerth = 0;//要指定类型
                // Only the total berth count is used; the spare count is fetched and ignored.
                BLLtc_parkinglotinfo.GetExternalParkingLotSpareBerth(out totalParkingLotSize, out totalParkingLotSpareBerth);


                // The root has the form {series_no, data}. data holds the park fields and the
                // device tree, and the root goes into the list only at the very end.
                JObject jObjectRoot = new JObject();
                JObject jObject = new JObject();
                jObjectRoot.Add("series_no", publicParam.localserial);
                jObjectRoot.Add("data", jObject);//数据部分

                jObject.Add("system_version", ConfigInfo.ServiceVersion);
                jObject.Add("car_park_id", publicParam.xb_car_park_id);
                jObject.Add("car_park_name", publicParam.xb_car_park_name);
                jObject.Add("parking_space", totalParkingLotSize.ToString());
                jObject.Add("entrance_num", BLLtc_channel.Get_ChannelCounts(0).ToString());
                jObject.Add("export_num", BLLtc_channel.Get_ChannelCounts(1).ToString());
                jObject.Add("service_host", Host.GetHostIP());
                jObject.Add("service_port", publicParam.jqrx_service_port);
                jObject.Add("line_num", publicParam.xb_login_name);
                jObject.Add("line_pass", publicParam.xb_login_pass);
                jObject.Add("service_mac", publicParam.xb_machine_code);
                // The image directory settings are sent along so the receiver sees the current
                // upload paths.
                jObject.Add("io_image_dir", publicParam.io_image_dir);

                jObject.Add("in_image_dir", publicParam.aliyun_parkingEntranceDir);
                jObject.Add("out_image_dir", publicParam.aliyun_parkingDepartureDir);

                //设备树
                JObject jObjectRootTree = new JObject(
                    new JProperty("node_id", publicParam.localserial),
                    new JProperty("node_name", publicParam.xb_car_park_name),
                    new JProperty("series_no", publicParam.localserial),
                    new JProperty("node_type_no", ((Int32)CarParkNodeType.CarParkInfo).ToString())
                );

                // The tree root uses the local serial as both node_id and series_no.
                jObject.Add("device_tree", jObjectRootTree);//设备树

                JArray jArrayTree = new JArray();
                // Json.NET attaches a token that has no parent instead of copying it, so later
                // Adds to jArrayTree appear inside the root tree. The same holds for each area and
                // lane array below.
                jObjectRootTree.Add("child_nodes", jArrayTree);

                //当前区域
                List<tc_parkinglotinfo> parkAreaList = BLLtc_parkinglotinfo.GetModelList("");
                // A null area list still yields a root document with an empty child_nodes array.
                if (parkAreaList != null)
                {
                    foreach (tc_parkinglotinfo area in parkAreaList)
                    {
                        string areaId = area.RecordId.ToString();
                        string areaName = area.ParkingLotName;
                        string areaGUID = area.GUID;
                        // An area without a GUID gets a new one that is saved straight away,
                        // because the GUID is the node's series_no and later imports look nodes up
                        // by it.
                        if (string.IsNullOrEmpty(areaGUID))
                        {
                            #region 添加GUID
                            areaGUID = ConfigInfo.GetGUID();
                            area.GUID = areaGUID;
                            // A failed save discards everything built so far and returns an empty
                            // list. GUIDs already saved for earlier areas or lanes stay in the
                            // database.
                            if (BLLtc_parkinglotinfo.Update(area) == false)
                            {
                                //如果修改出现异常，则返回
                                return new List<string>();
                            }
                            #endregion
                        }

                        JObject jObjectArea = new JObject();
                        // node_id carries the database ID, while series_no carries the persistent
                        // GUID.
                        jObjectArea.Add("node_id", areaId);
                        jObjectArea.Add("node_name", areaName);
                        jObjectArea.Add("series_no", areaGUID);
                        jObjectArea.Add("node_type_no", ((Int32)CarParkNodeType.Area).ToString());

                        JArray jArrayArea = new JArray();
                        jObjectArea.Add("child_nodes", jArrayArea);
                        jArrayTree.Add(jObjectArea);

                        // Gate groups are walked only to reach their lanes; they get no node in
                        // the tree.
                        List<tc_parkingchannel> channelList = BLLtc_parkingchannel.GetModelList(" ParkingLotID='" + area.RecordId + "'");
                        if (channelList != null)
                        {
                            foreach (tc_parkingchannel gate in channelList)
                            {
                                List<tc_channel> laneList = BLLtc_channel.GetModelList(" ParkingChannelID='" + gate.RecordID + "'");
                                if (laneList != null)
                                {
                                    foreach (tc_channel lane in laneList)
                                    {
                                        string channelId = lane.ChannelID.ToString();
                                        string channelName = lane.ChannelName;
                                        string channelGUID = lane.GUID;
                                        // Lanes get missing GUIDs in the same way. A robot node's
                                        // parent series_no is this GUID, which is how imports
                                        // match robots to lanes.
                                        if (string.IsNullOrEmpty(channelGUID))
                                        {
                                            #region 添加GUID
                                            channelGUID = ConfigInfo.GetGUID();
                                            lane.GUID = channelGUID;
                                            if (BLLtc_channel.Update(lane) == false)
                                            {
                                                //如果修改出现异常，则返回
                                                return new List<string>();
                                            }
                                            #endregion
                                        }
                                        // The InOrOut value becomes lane_type, following the 0 and
                                        // 1 convention shown below.
                                        string channelDir = lane.InOrOut.ToString();
                                        string gateId = gate.RecordID.ToString();

                                        JObject jObjectChannel = new JObject();
                                        jObjectChannel.Add("node_id", channelId);
                                        jObjectChannel.Add("node_name", channelName);
                                        jObjectChannel.Add("series_no", channelGUID);
                                        jObjectChannel.Add("node_type_no", ((Int32)CarParkNodeType.Lane).ToString());

                                        JArray jArrayChannel = new JArray();
                                        jObjectChannel.Add("child_nodes", jArrayChannel);
                                        jArrayArea.Add(jObjectChannel);

                                        #region 通道示例
                                        /*
"external_obj": {
 "lane_type": "0", //类型：0-入口，1-出口
 "lane_id": "1", //通道ID
 "lane_name": 入口通道2，//通道名称
 "gate_id": "1" //门ID
},
* */

                                        #endregion


                                        pb_station station = BLLpb_station.GetModelByChannelIDAndStationType(int.Parse(channelId), "R");
                                        #region 机器人
                                        // A lane with an "R" station gets one robot child node.
                                        // Its series_no is the station's serial number, and its
                                        // child list stays empty.
                                        if (station != null)
                                        {
                                            JArray jArrayDevice = new JArray();
                                            jArrayChannel.Add(new JObject(
                                                new JProperty("node_id", station.RecordID.ToString()),
                                                new JProperty("node_name", station.StationName),
                                                new JProperty("series_no", station.SerialNumber),
                                                new JProperty("node_type_no", ((Int32)CarParkNodeType.JQRXMachine).ToString()),
                                                new JProperty("child_nodes", jArrayDevice)));
                                        }
                                        #endregion

                                        // A separate per-lane document keyed by the lane GUID,
                                        // carrying type, ID, name and gate ID.
                                        JObject jObjectInternal = new JObject(
                                            new JProperty("series_no", channelGUID),
                                            new JProperty("data", new JObject(
                                                new JProperty("lane_type", channelDir),
                                                new JProperty("lane_id", channelId),
                                                new JProperty("lane_name", channelName),
                                                new JProperty("gate_id", gateId)
                                                 )
                                                )
                                         );

                                        // Lane documents are added as they are met, so they come
                                        // before the root in the list.
                                        jsonstrs.Add(JsonConvert.SerializeObject(jObjectInternal));

                                    }
                                }
                            }
                        }
                    }
                }

                // Appended last. If an exception occurs earlier, the list returns without the root
                // and holds only the lane documents built so far.
                jsonstrs.Add(JsonConvert.SerializeObject(jObjectRoot));
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("生成停车场信息操作(新),异常" + ex.ToString());
            }

            return jsonstrs;
        }
        /// <summary>
        /// 处理停车场信息(新)
        /// </summary>
        public static void ProcessNewCarParkInfo(string inJsonStr)
        {
            try
            {
                // Empty or null input does nothing. Invalid JSON, or JSON that is not an object,
                // throws inside Parse and is only logged.
                if (!string.IsNullOrEmpty(inJsonStr))
                {
                    JObject info_indata = JObject.Parse(inJsonStr);
                    if (info_indata != null)
                    {
                        // The root has no parent, so an empty parent series number is passed in.
                        ProcessNodes("", info_indata);
                    }
                }

            }
            catch (Exception ex)
            {
                LogFileCode.WriteXBCarParkInfoLogMessage("处理停车场信息操作异常" + ex.ToString());
            }
        }

        /// <summary>
        /// Depth-first walk over the tree. Each node passes its own series_no down as the parent
        /// value, so a robot node under a lane receives that lane's GUID.
        /// </summary>
        private static void ProcessNodes(string father_series_no, JObject jObj)
        {
            try
            {
                // These four fields are required: when one is missing, Value throws, and this node
                // and its whole subtree are skipped through the catch below.
                string node_id = jObj["node_id"].Value<string>();
                string node_name = jObj["node_name"].Value<string>();
                string series_no = jObj["series_no"].Value<string>();
                string node_type_no = jObj["node_type_no"].Value<string>();
                JArray child_nodes = jObj["child_nodes"] != null ? jObj["child_nodes"].Value<JArray>() : null;
                // Enum.Parse accepts a name or a number. An undefined number still parses and then
                // matches no case, while an unknown name throws and skips the subtree.
                CarParkNodeType type = (CarParkNodeType)Enum.Parse(typeof(CarParkNodeType), node_type_no);
                // Only park and robot nodes cause writes; area and lane nodes only pass their
                // series_no down to their children.
                switch (type)
                {
                    case CarParkNodeType.CarParkInfo:
                        ProcessCarParkInfoNode(jObj);
                        break;
                    case CarParkNodeType.JQRXMachine:
                        ProcessJQRXMachineNode(father_series_no, jObj);
                        break;
                }
                if (child_nodes != null)
                {
                    foreach (var item in child_nodes)
                    {
                        // The cast runs in this call, so a child that is not an object throws here
                        // and stops the remaining siblings. An exception inside a child's own
                        // processing is caught by that child's call.
                        ProcessNodes(series_no, (JObject)item);
                    }
                }
            }
            catch (Exception ex)
            {
                LogFileCode.WriteXBCarParkInfoLogMessage("处理节点,异常" + ex.ToString());
            }

        }

        /// <summary>
        /// 处理节点
        /// </summary>
        private static void ProcessCarParkInfoNode(JObject jObj)
        {
            try
            {
                if (jObj != null)
                {
                    // Every setting comes from external_obj; a node without it changes nothing.
                    JObject jObjExternalObj = jObj["external_obj"] != null ? jObj["external_obj"].Value<JObject>() : null;
                    if (jObjExternalObj != null)
                    {
                        // Missing keys become empty strings. If any of the five differs from the
                        // current value, all five are written, so a missing field can replace a
                        // stored value with an empty string.
                        string car_park_id = jObjExternalObj["car_park_id"] != null ? jObjExternalObj["car_park_id"].Value<string>() : "";
                        string car_park_name = jObjExternalObj["car_park_name"] != null ? jObjExternalObj["car_park_name"].Value<string>() : "";
                        string line_num = jObjExternalObj["line_num"] != null ? jObjExternalObj["line_num"].Value<string>() : "";
                        string line_pass = jObjExternalObj["line_pass"] != null ? jObjExternalObj["line_pass"].Value<string>() : "";
                        string service_mac = jObjExternalObj["service_mac"] != null ? jObjExternalObj["service_mac"].Value<string>() : "";
                        PublicParam publicParam = ConfigInfo.publicParam;
                        if (car_park_id != publicParam.xb_car_park_id || car_park_name != publicParam.xb_car_park_name || line_num != publicParam.xb_login_name || line_pass != publicParam.xb_login_pass || service_mac != publicParam.xb_machine_code)
                        {
                            //修改参数
                            publicParam.SetXBParam(car_park_id, car_park_name, line_num, line_pass, service_mac);
                        }

                        #region 更新参数
                        // Maps incoming keys to PublicParam property names, for example xb_url to
                        // xb_main_url and fpt_host to ftp_ip, with the key spelled exactly as in
                        // the code.
                        Dictionary<string, string> changeDic = new Dictionary<string, string>();
                        changeDic["xb_main_url"] = jObjExternalObj["xb_url"] != null ? jObjExternalObj["xb_url"].Value<string>() : "";
                        changeDic["po_main_url"] = jObjExternalObj["po_url"] != null ? jObjExternalObj["po_url"].Value<string>() : "";
                        changeDic["io_image_dir"] = jObjExternalObj["io_image_dir"] != null ? jObjExternalObj["io_image_dir"].Value<string>() : "";

                        changeDic["aliyun_accessKeyId"] = jObjExternalObj["key_id"] != null ? jObjExternalObj["key_id"].Value<string>() : "";
                        changeDic["aliyun_accessKeySecret"] = jObjExternalObj["key_secret"] != null ? jObjExternalObj["key_secret"].Value<string>() : "";
                        changeDic["aliyun_endPoint"] = jObjExternalObj["end_point"] != null ? jObjExternalObj["end_point"].Value<string>() : "";
                        changeDic["aliyun_bucketName"] = jObjExternalObj["bucket_name"] != null ? jObjExternalObj["bucket_name"].Value<string>() : "";
                        changeDic["aliyun_parkingEntranceDir"] = jObjExternalObj["in_image_dir"] != null ? jObjExternalObj["in_image_dir"].Value<string>() : "";
                        changeDic["aliyun_parkingDepartureDir"] = jObjExternalObj["out_image_dir"] != null ? jObjExternalObj["out_image_dir"].Value<string>() : "";

                        changeDic["ftp_ip"] = jObjExternalObj["fpt_host"] != null ? jObjExternalObj["fpt_host"].Value<string>() : "";
                        changeDic["ftp_userName"] = jObjExternalObj["ftp_user_name"] != null ? jObjExternalObj["ftp_user_name"].Value<string>() : "";
                        changeDic["ftp_passWord"] = jObjExternalObj["ftp_password"] != null ? jObjExternalObj["ftp_password"].Value<string>() : "";

                        // Uses reflection over PublicParam's public instance properties; only
                        // those whose name is a key in changeDic are considered.
                        System.Reflection.PropertyInfo[] arrInfo = ConfigInfo.publicParam.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                        if (arrInfo.Length > 0)
                        {
                            foreach (System.Reflection.PropertyInfo proper in arrInfo)
                            {
                                // The type check admits value types and types whose name starts
                                // with "String"; the stored value is always the string from
                                // changeDic.
                                if (proper.PropertyType.IsValueType || proper.PropertyType.Name.StartsWith("String"))
                                {
                                    if (changeDic.ContainsKey(proper.Name))
                                    {
                                        object originalValue = proper.GetValue(ConfigInfo.publicParam, null);
                                        // Unlike the five line settings, an empty incoming value
                                        // never overwrites here, and an equal value is skipped;
                                        // for example, io_image_dir going from "img" to "img2" is
                                        // updated, while an empty value leaves "img".
                                        if (!string.IsNullOrEmpty(changeDic[proper.Name]) && (originalValue == null || changeDic[proper.Name] != originalValue.ToString()))
                                        {
                                            // The in-memory property changes only after
                                            // SetValueByName returns true; when it returns false,
                                            // the current value stays.
                                            if (PublicParam.SetValueByName(proper.Name, changeDic[proper.Name]))
                                            {
                                                proper.SetValue(ConfigInfo.publicParam, changeDic[proper.Name], null);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                LogFileCode.WriteXBCarParkInfoLogMessage("处理车场信息节点,异常" + ex.ToString());
            }

        }

        /// <summary>
        /// 处理节点
        /// </summary>
        private static void ProcessJQRXMachineNode(string father_series_no, JObject jObj)
        {
            try
            {
                if (jObj != null)
                {
                    JObject jObjExternalObj = jObj["external_obj"] != null ? jObj["external_obj"].Value<JObject>() : null;
                    // Requires a parent series number, which should be a lane GUID, and an
                    // external_obj; otherwise the node is ignored.
                    if (!string.IsNullOrEmpty(father_series_no) && jObjExternalObj != null)
                    {
                        string message = "";
                        tc_channel_BLL BLLtc_channel = new tc_channel_BLL();
                        pb_station_BLL BLLpb_station = new pb_station_BLL();
                        // The lane is found by GUID. A parent that is not a lane GUID matches
                        // nothing, and no station is touched.
                        tc_channel model_channel = BLLtc_channel.GetModelByGUID(father_series_no);
                        if (model_channel != null)
                        {
                            int channelId = model_channel.ChannelID;
                            // Unlike ProcessCarParkInfo, the area comes from the lane's own row
                            // rather than from the tree.
                            int areaId = model_channel.ParkingLotID;
                            // The robot's mid is the node's own series_no, not a field inside
                            // external_obj.
                            string mid = jObj["series_no"] != null ? jObj["series_no"].Value<string>() : "";
                            // A missing or empty port falls back to 9990. A non-numeric port
                            // throws and is only logged.
                            int port = jObjExternalObj["port"] != null && !string.IsNullOrEmpty(jObjExternalObj["port"].Value<string>()) ? int.Parse(jObjExternalObj["port"].Value<string>()) : 9990;
                            // Needs a non-empty mid and a positive port; for example, port "0"
                            // skips the node silently.
                            if(!string.IsNullOrEmpty(mid) && port>0)
                            { 
                                pb_station midStation = BLLpb_station.GetModelBySerialNumber(mid);
                                // The lane's robot station is fetched with GetJQRXModelByChannelID
                                // here, rather than the type-"R" lookup used in
                                // ProcessCarParkInfo.
                                pb_station laneStation = BLLpb_station.GetJQRXModelByChannelID(channelId);
                                if (laneStation != null)
                                {
                                    if (midStation != null)
                                    {
                                        // When another row already holds the mid, it is deleted so
                                        // that the serial number stays on this lane's station
                                        // only.
                                        if (laneStation.RecordID != midStation.RecordID)
                                        {
                                            //存在mid不同通道序列号一致的情况，服务器编码重复所致
                                            BLLpb_station.Delete(midStation.RecordID);
                                        }
                                    }
                                    string oldMid = laneStation.SerialNumber;
                                    // Writes only when the mid, port, channel or area actually
                                    // changed. Otherwise message stays empty and is still passed
                                    // to both logs below.
                                    if (oldMid != mid || laneStation.Port != port || laneStation.ChannelID != channelId || laneStation.ParkingLotID != areaId)
                                    {
                                        laneStation.SerialNumber = mid;
                                        laneStation.Port = port;
                                        laneStation.ParkingLotID = areaId;
                                        laneStation.ChannelID = channelId;
                                        bool isOK = BLLpb_station.Update(laneStation);
                                        message = string.Format("更新机器人状态：{0},通道id：{1},老mid：{2},新mid：{3}", isOK ? "成功" : "失败", channelId, oldMid, mid);
                                    }
                                }
                                else
                                {
                                    #region 清除底层垃圾数据
                                    if (midStation != null)
                                    {
                                        BLLpb_station.Delete(midStation.RecordID);
                                    }
                                    #endregion
                                    // No station on the lane: any stray row holding the mid is
                                    // removed first, then a new "R" station numbered max plus one
                                    // is added.
                                    laneStation = new pb_station();
                                    laneStation.SerialNumber = mid;
                                    laneStation.Port = port;
                                    laneStation.ParkingLotID = areaId;
                                    laneStation.ChannelID = channelId;
                                    laneStation.StationType = "R";
                                    laneStation.StationNo = BLLpb_station.GetMaxStationNoPlusOne().ToString();
                                    laneStation.StationName = "机器人" + laneStation.StationNo;
                                    laneStation.StationIp = "";
                                    bool isOK = BLLpb_station.Add(laneStation);
                                    message = string.Format("添加机器人状态：{0},通道id：{1},mid：{2}", isOK ? "成功" : "失败", channelId, mid);

                                }
                                // The same message goes to the system error log and the park-info
                                // log.
                                LogFileCode.Write_SystemErrorLogs(message, 0);
                                LogFileCode.WriteXBCarParkInfoLogMessage(message);
                            }
                        }                        
                    }
                }
            }
            catch (Exception ex)
            {
                LogFileCode.WriteXBCarParkInfoLogMessage("处理机器人节点,异常" + ex.ToString());
            }

        }

        /// <summary>
        /// 生成saas_uid
        /// </summary>
        /// <param name="car_park_id"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static string Build_saas_uid(string car_park_id, string guid)
        {
            // Both parts must be non-empty, for example "P01" and "abc" give "P01_abc"; otherwise
            // the result is an empty string.
            if (!string.IsNullOrEmpty(car_park_id) && !string.IsNullOrEmpty(guid))
            {
                return car_park_id + "_" + guid;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 解析saas_uid
        /// </summary>
        /// <param name="saas_uid"></param>
        /// <returns></returns>
        public static string Analyze_saas_uid(string saas_uid)
        {
            string guid = "";
            try
            {
                // Splits on every underscore and takes the second piece. "P01_abc" gives "abc",
                // but a park ID containing an underscore, such as "P_01_abc", gives "01", so a
                // round trip holds only when neither part contains '_'.
                string[] parts = saas_uid.Split('_');
                // A null input or one without an underscore throws, the empty catch swallows it,
                // and the method returns "".
                guid = parts[1];
            }
            catch
            {
            }
            return guid;
        }

        /// <summary>
        /// 处理手控盒操作
        /// </summary>
        /// <param name="channelID"></param>
        /// <param name="operatorID"></param>
        /// <param name="imagePath"></param>
        /// <param name="modeltc_cartriggerrecords"></param>
        public static void ProcessHandControlRecords(int channelID, int operatorID, string imagePath, ref tc_cartriggerrecords modeltc_cartriggerrecords)
        {
            try
            {
                tc_cartriggerrecords_BLL bllcar = new tc_cartriggerrecords_BLL();
                tc_opengaterecord_BLL bllcaropen = new tc_opengaterecord_BLL();
                // The caller's ref variable is replaced with the channel's trigger record, which
                // may be null, so the caller sees whatever this lookup returned.
                modeltc_cartriggerrecords = bllcar.GetModelByChannelID(channelID);

                // Values from the trigger record win when one exists. Without it, the passed
                // image, an empty plate and a null time are used.
                string imgPath = modeltc_cartriggerrecords != null ? modeltc_cartriggerrecords.CarImage : imagePath;
                string carCode = modeltc_cartriggerrecords != null ? modeltc_cartriggerrecords.CarCode : "";
                DateTime? carTime = modeltc_cartriggerrecords != null ? modeltc_cartriggerrecords.TriggerDate : null;
                // Records a gate opening of type HANDCONTROL stamped with the current time; the
                // outcome is only logged, not returned.
                bool isOK = bllcaropen.Add(channelID, (int)OpenGateRecordType.HANDCONTROL, imgPath, operatorID, DateTime.Now, carCode, carTime, "");
                Util.LogFile.WriteLogMessage("处理手控盒开闸," + (isOK ? "成功" : "失败"));
            }
            catch (Exception ex)
            {
                // Exceptions here go to the normal log, not the error log used elsewhere.
                Util.LogFile.WriteLogMessage("处理手控盒开闸,异常" + ex.ToString());
            }

        }

        /// <summary>
        /// 更新工作站状态
        /// </summary>
        /// <param name="state"></param>
        public static void UpdateMStationState(int state)
        {
            try
            {
                // The workstation row is found by the machine's computer name. An empty result
                // means no match, and nothing is changed.
                string pcname = Host.Get_ComputerName();
                pb_mstation_BLL mstationBLL = new pb_mstation_BLL();
                string sid = mstationBLL.GetMStationNoByName(pcname);
                if (sid != "")
                {
                    // Replaces the global OperatorInfo.Model_mstation with the freshly read row,
                    // so other code that reads it sees the updated IP and state.
                    OperatorInfo.Model_mstation = mstationBLL.GetModel(int.Parse(sid));
                    OperatorInfo.Model_mstation.StationIp = Host.GetHostIP();
                    OperatorInfo.Model_mstation.StationRun = state;
                    // The update result is ignored; only exceptions reach the log.
                    mstationBLL.Update(OperatorInfo.Model_mstation);
                }
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("更新工作站状态失败：" + ex.ToString());
            }
        }

    }
}
