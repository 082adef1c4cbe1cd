/*
 * Turns coupon entries from an online coupon feed into relief models for the parking charge
 * calculation, turns computed relief models back into coupon entries, and queues write-off
 * requests for used coupons. Coupons that are not yet settled go through BuildXBCalcReliefModel,
 * which gets or creates a relief type record from the coupon's key and value. Settled coupons go
 * through BuildXBSaveReliefModel, which keeps the amounts already computed and only reads the
 * stored rule when a rule id is present. The list builders call these once per entry and log and
 * skip any entry that throws. Amounts arrive as integer hundredths of a yuan and times as minutes,
 * are held as yuan and hours, and BuildXBCalcDiscountClassList converts them back.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

using DormeVo.Commons.CommonData;

using DormeVo.Model;
using DormeVo.BLL;

using Util;
using BlowJobs;
using Newtonsoft.Json;

namespace DormeVo.Commons.CommonBusiness
{
    /// <summary>
    /// 优惠券（优惠券在开始操作前，优先从数据库中获取原始优惠券信息处理；抛出异常，不做处理；）
    /// </summary>
    public class OperateDiscountClass
    {
        /// <summary>
        /// Builds a relief model for an unsettled coupon from its raw key and value. It throws when
        /// the key or value is empty or the relief type can't be got or created, and it returns
        /// null for an unknown key.
        /// </summary>
        public static MallConsumerReliefModel BuildXBCalcReliefModel(int operatorID, int channelID, string discount_type, string discount_name, string discount_code, string discount_key, string discount_value, string mch_id, string mch_name, string card_id, string card_name)
        {
            if (string.IsNullOrEmpty(discount_key) || string.IsNullOrEmpty(discount_value))
            {
                throw new Exception("处理行呗优惠券（未结算）异常：优惠值的类型（key）和优惠值(value)不可为空");
            }

            MallConsumerReliefModel mallConsumerReliefModel = null;

            string JMNumber = discount_code;
            string JMTypeName = discount_name;
            string JMNote = card_name + "(" + mch_name + ")";
            // Convert.ToInt32 returns 0 for a null string and throws FormatException for
            // non-numeric text. Key and value were checked above, but a null discount_type becomes
            // 0 here.
            int discount_type_int = Convert.ToInt32(discount_type);
            int discount_key_int = Convert.ToInt32(discount_key);
            int discount_value_int = Convert.ToInt32(discount_value);

            DormeVo.BLL.tc_Charge_JM tc_Charge_JM = new DormeVo.BLL.tc_Charge_JM();
            //定义 JMMoney 减免时间（小时）
            decimal JMMoney = 0;
            //定义 JMMoneyLY 减免理论金额（元）
            decimal JMMoneyLY = 0;
            //定义 JMDiscount 折扣 -7为7折 
            decimal JMDiscount = 10;
            //定义 freeover 全免，是1;
            bool isfreeover = false;

            // Looks up or creates the relief type record for this card and merchant; a result of 0
            // or less counts as failure and leads to the exception below.
            int JMTypeID = tc_Charge_JM.CreateOrGetJMTypeIdByXB_card_id(discount_type_int, JMTypeName, JMNote, discount_key_int, discount_value_int,card_id,mch_id,mch_name);

            if (JMTypeID > 0)
            {
                switch (discount_key_int)
                {
                    case 1: //1-全免，2-折时，3-折比例
                        isfreeover = true;
                        break;
                    case 2://按时间
                        // Key 2 carries minutes and dividing by 60 stores hours, so 90 becomes
                        // 1.5.
                        JMMoney = discount_value_int * 1.0m / 60;
                        break;
                    case 3: //按比例  
                        // Key 3 divides by 100, so a value of 700 gives a discount of 7.00; for
                        // every other key JMDiscount stays at 10.
                        JMDiscount = discount_value_int * 1.0m / 100;
                        break;
                    case 4://按金额
                        // Key 4 carries hundredths of a yuan, so 1500 becomes 15.00.
                        JMMoneyLY = discount_value_int * 1.0m / 100;
                        break;
                    // Any other key, 0 included, yields null instead of an exception, so callers
                    // must check for null.
                    default:
                        //异常值，不处理
                        return null;
                }
                // JMMoneyLY is passed for both amount arguments that follow JMMoney, and the
                // relief kind is fixed to MallConsumerReliefModel.JMType.讯宝.
                mallConsumerReliefModel = new MallConsumerReliefModel(JMTypeID, discount_type_int, JMNote, JMNumber, JMMoney, JMMoneyLY, JMMoneyLY, JMDiscount, isfreeover, operatorID, channelID, discount_key_int, discount_value_int, 0, (int)MallConsumerReliefModel.JMType.讯宝, 0, 0, "", 0);
            }
            else
            {
                throw new Exception("处理行呗优惠券（未结算）异常：自动添加减免失败" + JMNote + discount_type_int);
            }

            return mallConsumerReliefModel;
        }

        /// <summary>
        /// Builds a relief model for a coupon that is already settled: its time and amounts are
        /// taken as given, not recalculated. Each numeric string goes through int.Parse, so an
        /// empty one becomes 0 but non-numeric text throws.
        /// </summary>
        public static MallConsumerReliefModel BuildXBSaveReliefModel(string discount_rule_id, string discount_time, string discount_amount, string discount_amount_theory, int operatorID, int channelID, string discount_type, string discount_name, string discount_code, string discount_key, string discount_value, string mch_id, string mch_name, string card_id, string card_name)
        {
            MallConsumerReliefModel mallConsumerReliefModel = null;

            int discount_type_int = !string.IsNullOrEmpty(discount_type) ? int.Parse(discount_type) : 0;
            // Same scaling as BuildXBCalcReliefModel: a discount_time of 30 gives 0.5 hours and a
            // discount_amount of 250 gives 2.50.
            decimal discount_time_int = !string.IsNullOrEmpty(discount_time) ? int.Parse(discount_time) * 1.0m / 60 : 0;
            decimal discount_amount_int = !string.IsNullOrEmpty(discount_amount) ? int.Parse(discount_amount) * 1.0m / 100 : 0;
            decimal discount_amount_theory_int = !string.IsNullOrEmpty(discount_amount_theory) ? int.Parse(discount_amount_theory) * 1.0m / 100 : 0;
            int discount_rule_id_int = !string.IsNullOrEmpty(discount_rule_id) ? int.Parse(discount_rule_id) : 0;
            string JMNumber=discount_code;

            // With a rule id the stored relief type is used as it is; without one the coupon is
            // rebuilt through BuildXBCalcReliefModel.
            if (discount_rule_id_int > 0)//存在就是ID所以直接获取
            {
                DormeVo.BLL.tc_Charge_JM tc_Charge_JM = new DormeVo.BLL.tc_Charge_JM();
                DormeVo.Model.tc_Charge_JM jmInfo = tc_Charge_JM.GetModel(discount_rule_id_int);
                // If no relief type has that id, the method returns null.
                if (jmInfo != null)
                {
                    //定义 JMDiscount 折扣 -7为7折 
                    decimal JMDiscount = 10.0m;
                    //定义 freeover 全免，是1;
                    bool isfreeover = false;
                    int SalesmanID = 0;
                    string SalesmanName = "";
                    int dept_id = 0;
                    // && binds tighter than ||, so this reads as a type from 1000000 to 1999999,
                    // or a type of exactly 203. On this path the full-free flag and the ratio come
                    // from the stored record's discount key.
                    if (discount_type_int >= 1000000 && discount_type_int < 2000000 || discount_type_int == 203)//非会员充值，商户优惠，按发行单位区分
                    {
                        if (jmInfo.discount_key == 3)
                        {
                            // Same scaling as key 3 in BuildXBCalcReliefModel: 800 gives 8.00.
                            JMDiscount = jmInfo.discount_value * 1.0m / 100;
                        }
                        else if (jmInfo.discount_key == 1)
                        {
                            isfreeover = true;
                        }

                        if (discount_type_int == 203)
                        {
                            //从库中直接取优惠信息
                            int tcqDiscountruleID = GetTCQDiscountruleID(discount_code);
                            if (tcqDiscountruleID > 0)
                            {
                                DormeVo.Model.tc_discountrule tc_discountrule = new DormeVo.BLL.tc_discountrule().GetModel(tcqDiscountruleID);

                                if (tc_discountrule != null)
                                {
                                    // The rule's id and name go into the model's salesman fields.
                                    SalesmanID = tc_discountrule.id;
                                    SalesmanName = tc_discountrule.name;
                                    // A rule with no department set leaves dept_id at 0.
                                    dept_id = tc_discountrule.deptid.HasValue ? tc_discountrule.deptid.Value : 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        //该系统的优惠都指向按比例，只有会员充值业务（停车消费账户充值：3可以做全免，2：可以做时间减免）
                        if (discount_type_int == 3)
                        {
                            // Other types are decided by the coupon's own type, not the record's
                            // key. Type 3 takes the stored JMDiscount, or 10 when it has none;
                            // type 1 marks full free; any other type sets neither.
                            JMDiscount = jmInfo.JMDiscount.HasValue ? jmInfo.JMDiscount.Value : 10.0m;
                        }
                        else if (discount_type_int == 1)
                        {
                            isfreeover = true;
                        }
                    }

                    // The rule id becomes the relief type id, and name, key and value come from
                    // the stored record. Time and amounts are the settled values parsed above.
                    mallConsumerReliefModel = new MallConsumerReliefModel(discount_rule_id_int, discount_type_int, jmInfo.JMTypeName, JMNumber, discount_time_int, discount_amount_int, discount_amount_theory_int, JMDiscount, isfreeover, operatorID, channelID, jmInfo.discount_key ,jmInfo.discount_value, 0, 0, 0, SalesmanID, SalesmanName, dept_id);
                }
            }
            else
            {
                // This path can throw or return null just as BuildXBCalcReliefModel does;
                // afterwards the computed time and amounts are replaced by the settled ones.
                mallConsumerReliefModel = BuildXBCalcReliefModel(operatorID, channelID, discount_type, discount_name, discount_code, discount_key, discount_value, mch_id, mch_name, card_id, card_name);
                if (mallConsumerReliefModel != null)
                {
                    mallConsumerReliefModel.JMTime = discount_time_int;
                    mallConsumerReliefModel.JMMoney = discount_amount_int;
                    mallConsumerReliefModel.JMMoneyLY = discount_amount_theory_int;
                }
            }

            return mallConsumerReliefModel;
        }
 
        /// <summary>
        /// Builds unsettled relief models for each entry that has a non-empty code. An entry that
        /// throws, for example on a bad number or a failed type lookup, is logged and skipped so
        /// the others still go through. Entries that yield null are left out, and a null input
        /// gives an empty list.
        /// </summary>
        public static List<MallConsumerReliefModel> BuildXBCalcReliefModelList(List<DiscountClass> lstDiscountClass,int channelID)
        {
            List<MallConsumerReliefModel> List_MallConsumerReliefModel = new List<MallConsumerReliefModel>(); 

            if (lstDiscountClass != null)
            {
                foreach (DiscountClass item in lstDiscountClass)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(item.discount_code))
                        {
                            // An empty operator id becomes 0; non-numeric text throws and drops
                            // only this entry.
                            int discount_operator_id = !string.IsNullOrEmpty(item.discount_operator_id) ? int.Parse(item.discount_operator_id) : 0;
                            DormeVo.Model.MallConsumerReliefModel mallConsumerReliefModel = BuildXBCalcReliefModel(discount_operator_id ,channelID,item.discount_type, item.discount_name, item.discount_code, item.discount_key, item.discount_value, item.mch_id, item.mch_name, item.card_id, item.card_name);
                            if (mallConsumerReliefModel != null)
                            {
                                List_MallConsumerReliefModel.Add(mallConsumerReliefModel);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogFile.WriteErrorLogMessage("线上下发优惠券请求,生成减免列表（未结算）,异常" + ex.ToString());
                    }
                }
            }

            return List_MallConsumerReliefModel;
        }
        /// <summary>
        /// Same per-entry handling as BuildXBCalcReliefModelList, but it goes through
        /// BuildXBSaveReliefModel, so each entry keeps its settled time and amounts.
        /// </summary>
        public static List<MallConsumerReliefModel> BuildXBSaveReliefModelList(List<DiscountClass> lstDiscountClass, int channelID)
        {
            List<MallConsumerReliefModel> List_MallConsumerReliefModel = new List<MallConsumerReliefModel>();

            if (lstDiscountClass != null) 
            {
                foreach (DiscountClass item in lstDiscountClass)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(item.discount_code))
                        {
                            int discount_operator_id = !string.IsNullOrEmpty(item.discount_operator_id) ? int.Parse(item.discount_operator_id) : 0;
                            DormeVo.Model.MallConsumerReliefModel mallConsumerReliefModel = BuildXBSaveReliefModel(item.discount_rule_id,item.discount_time,item.discount_amount,item.discount_amount_theory, discount_operator_id, channelID,item.discount_type, item.discount_name, item.discount_code, item.discount_key, item.discount_value, item.mch_id, item.mch_name, item.card_id, item.card_name);
                            if (mallConsumerReliefModel != null)
                            {
                                List_MallConsumerReliefModel.Add(mallConsumerReliefModel);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogFile.WriteErrorLogMessage("线上下发优惠券请求,生成减免列表（已结算,不能再计算，只做保存）,异常" + ex.ToString());
                    }
                }
            }

            return List_MallConsumerReliefModel;
        }

        /// <summary>
        /// 将原始优惠信息，基础上，添加优惠金额，生成下发优惠具体项列表（不改变原始具体项的优惠券，只修改未知值）。
        /// </summary>
        /// <param name="lstDiscountClassIn"></param>
        /// <param name="lstMallConsumerReliefModel"></param>
        /// <returns></returns>
        public static List<DiscountClass> BuildXBCalcDiscountClassList(List<DiscountClass> lstDiscountClassIn,List<MallConsumerReliefModel>  lstMallConsumerReliefModel)
        {
            // The result holds new objects and the input entries are not changed. An entry with no
            // matching relief model is left out, and so is every entry when the relief list is
            // null or empty.
            List<DiscountClass> lstDiscountClass=new List<DiscountClass>();

            if (lstDiscountClassIn != null && lstMallConsumerReliefModel != null && lstMallConsumerReliefModel.Count > 0)
            {
                foreach (DiscountClass item in lstDiscountClassIn)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(item.discount_code))
                        {
                            // Matches the coupon code against JMNumber. Find returns the first
                            // match, so two models with the same code both map to that first one.
                            MallConsumerReliefModel reliefModel =lstMallConsumerReliefModel.Find(m=>m.JMNumber==item.discount_code);
                            if (reliefModel != null)
                            {
                                DiscountClass ditem = new DiscountClass();
                                ditem.card_id =item.card_id;
	                            ditem.card_name =item.card_name;
	                            // Converts yuan back to hundredths, truncated by the int cast:
	                            // 12.345 gives 1234.
	                            ditem.discount_amount =((int)(reliefModel.JMMoney * 100)).ToString();
                                ditem.discount_amount_theory = ((int)(reliefModel.JMMoneyLY * 100)).ToString();
	                            ditem.discount_code =item.discount_code;
	                            ditem.discount_key =item.discount_key;
	                            ditem.discount_name =item.discount_name;
                                ditem.discount_operator_id = item.discount_operator_id;
                                // Rule id and type come from the model, so the output carries the
                                // resolved relief type id and kind rather than the incoming
                                // values.
                                ditem.discount_rule_id = reliefModel.JMTypeID.ToString();
	                            // Converts back from hours to whole minutes, rounded: 1.5 gives 90,
	                            // and 20/60 hours gives 20.
	                            ditem.discount_time =((int)Math.Round(reliefModel.JMTime*60)).ToString();
                                ditem.discount_type = reliefModel.JMKind.ToString();
	                            ditem.discount_value =item.discount_value;
	                            ditem.mch_id =item.mch_id;
	                            ditem.mch_name =item.mch_name;
                                lstDiscountClass.Add(ditem);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogFile.WriteErrorLogMessage("线上下发优惠券请求,将优惠具体项赋值,异常" + ex.ToString());
                    }
                }
            }

            return lstDiscountClass;
        }

        /// <summary>
        /// After payment, queues a write-off for each model whose kind tc_Charge_JM.IsXBJM accepts;
        /// other relief kinds are ignored. The result of each save is not checked, and an exception
        /// from the kind check ends the loop and is only logged.
        /// </summary>
        public static void SaveXBDiscountWriteOffRecords(int chargeRecordID, DateTime payTime, int order_amount, List<MallConsumerReliefModel> lstMallConsumerReliefModel)
        {
            try
            {
                if (lstMallConsumerReliefModel != null && lstMallConsumerReliefModel.Count > 0)
                {
                    List<MallConsumerReliefModel> lstXBJM = lstMallConsumerReliefModel.FindAll(
                        (m) =>
                        {
                            // A new business object is created for every model that is checked.
                            return new DormeVo.BLL.tc_Charge_JM().IsXBJM(m.JMKind);
                        });

                    if (lstXBJM != null)
                    {
                        foreach (MallConsumerReliefModel model in lstXBJM)
                        {
                            SaveXBDiscountWriteOffRecord(chargeRecordID, payTime, order_amount, model);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("保存行呗优惠券核销记录,严重异常" + ex.ToString());
            }
        }

        /// <summary>
        /// 保存行呗优惠券核销记录
        /// </summary>
        /// <param name="chargeRecordID"></param>
        /// <param name="payTime"></param>
        /// <param name="order_amount"></param>
        /// <param name="mallConsumerReliefModel"></param>
        /// <param name="plate_no"></param>
        /// <returns></returns>
        public static bool SaveXBDiscountWriteOffRecord(int chargeRecordID, DateTime payTime, int order_amount, MallConsumerReliefModel mallConsumerReliefModel, string plate_no = "")
        {
            // Returns true only when the upload record was added; a missing order number, a null
            // model or any exception gives false.
            bool queued = false;
            try
            {
                // The order number is derived from the charge record id and the pay time, and an
                // empty result ends the method here.
                string order_no = OperateDataClass.GetJQRXDiscountWriteOffOrderNo(chargeRecordID.ToString(), payTime);

                if (!string.IsNullOrEmpty(order_no) && mallConsumerReliefModel != null)
                {
                    DormeVo.BLL.tc_upload_httprequest tc_upload_httprequest_bll = new DormeVo.BLL.tc_upload_httprequest();
                    // The body carries the coupon code, its discount value, the order amount in
                    // the caller's integer units, the order number, the plate and a fixed service
                    // provider id.
                    JObject req_data = new JObject(
                          new JProperty("discount_code", mallConsumerReliefModel.JMNumber),
                          new JProperty("discount_value", mallConsumerReliefModel.DiscountValue.ToString()),
                          new JProperty("order_amount", order_amount),
                          new JProperty("order_no", order_no),
                          new JProperty("plate_no", plate_no),
                          new JProperty("service_provider_id", "ralnono")
                          );
                    // Adds an upload request stamped with the pay time, with the verify-card URL
                    // built from two config values, the 行呗订单 data type, and the serialized body
                    // passed through BJNetComm.encString_SIMPLE_CHANGE.
                    queued = tc_upload_httprequest_bll.Add(payTime, ConfigInfo.publicParam.xb_main_url + ConfigInfo.publicParam.xb_card_system_verifycard, "", "", DormeVo.Model.tc_upload_httprequest.UpLoadHttpRequestDataType.行呗订单.ToString(), BJNetComm.encString_SIMPLE_CHANGE(JsonConvert.SerializeObject(req_data)), 0, "");
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("保存单张行呗优惠券核销记录,异常" + ex.ToString());
            }
            return queued;
        }

        public static string GetTCQParam(string code)
        {
            // Appends a fixed suffix to the code and hashes it with MD5Encrypt.GetMd5Str16, so the
            // same code always gives the same result.
            return MD5Encrypt.GetMd5Str16(code+"YOUR_TCQ_SALT");
        }

        public static int GetTCQDiscountruleID(string code)
        {
            try
            {
                // Skips as many characters as ConfigInfo.ParkUniqueID has and reads the next 8 as
                // hex. With a 4-character park id, a code whose characters 4 to 11 are 000000FF
                // gives 255. FFFFFFFF gives -1, because base-16 conversion wraps instead of
                // overflowing, and the caller treats anything of 0 or less as not found.
                return Convert.ToInt32(code.Substring(ConfigInfo.ParkUniqueID.Length, 8), 16);
            }
            catch
            {
                // A null or too-short code, or text that isn't hex, gives 0.
                return 0;
            }
        }
    }
}
