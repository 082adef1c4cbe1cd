/*
 * Base for barcode reduction handlers used while charging a parked vehicle. A subclass checks a
 * code, works out reduction time and money, refreshes cached state and saves the reduction record.
 * All of this works against state set on the instance: the current and previous charge, pay time,
 * entry record, operator, channel, and the list of reduction rules already in effect. Static
 * helpers turn a stored reduction type into a MallConsumerReliefModel and map reduction result
 * codes to message text. Another static helper creates the online handler by loading a class from
 * another assembly and copying the charge context into it.
 */
using DormeVo.BLL;
using DormeVo.Model;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace DormeVo.Commons.CommonInterface
{
    /// <summary>
    /// 减免抽象类
    /// </summary>
    public abstract class DisCountBarCodeAbstractClass
    {
        /// <summary>
        /// 当前实收金额
        /// </summary>
        public decimal chargeMoney { get; set; }

        /// <summary>
        /// 历史实收金额
        /// </summary>
        public decimal hisChargeMoney { get; set; }

        /// <summary>
        /// 当前减免时间
        /// </summary>
        public decimal totalJMTime { get; set; }

        /// <summary>
        /// 当前减免金额
        /// </summary>
        public decimal totalJMMoney { get; set; }

        /// <summary>
        /// 减免规则集合
        /// </summary>
        private List<MallConsumerReliefModel> _mallConsumerReliefModelList;

        /// <summary>
        /// 减免规则集合
        /// </summary>
        public List<MallConsumerReliefModel> MallConsumerReliefModelList
        {
            // Creates an empty list on first read, so this property never returns null. Assigning
            // null just makes the next read start a fresh list that is not shared with whoever
            // assigned it.
            get
            {
                if (_mallConsumerReliefModelList == null)
                {
                    _mallConsumerReliefModelList = new List<MallConsumerReliefModel>();
                }
                return _mallConsumerReliefModelList;
            }
            set { _mallConsumerReliefModelList = value; }
        }

        /// <summary>
        /// 减免的具体实现
        /// </summary>
        /// <param name="barCode">条码</param>
        /// <param name="realBarCode">实际使用的券条码，用于批量二次减免</param>
        /// <param name="errMsg">错误返回消息</param>
        /// <returns>0 条码有效,并计算出减免时间及金额</returns>
        public abstract string Process_BarCode(string barCode, out string realBarCode, out string errMsg);

        /// <summary>
        /// 本地在redis中更新缓存信息，调用减免接口成功后
        /// </summary>
        public abstract void RefreshTime();

        /// <summary>
        /// 保存减免记录
        /// </summary>
        /// <param name="OperatorDate">操作时间</param>
        /// <param name="chargeRecordID">收费记录ID</param>
        /// <param name="DeviceId">设备ID</param>
        public abstract void SaveJMRecord(DateTime OperatorDate, int chargeRecordID, int DeviceId = 0);

        /// <summary>
        /// 操作员
        /// </summary>
        public int operatorID;

        /// <summary>
        /// 通道ID
        /// </summary>
        public int channelID;

        /// <summary>
        /// 根据减免类型获取规则
        /// </summary>
        /// <param name="JMTypeID">减免类型ID</param>
        /// <param name="operatorID">操作员</param>
        /// <returns></returns>
        public static MallConsumerReliefModel GetReliefByJMTypeID(int JMTypeID, int operatorID
            ,int DeviceSysID)
        {
            // Returns null without a lookup when JMTypeID is 0 or negative. Otherwise it loads the
            // reduction type and passes it on, and the helper returns null if the loaded model is
            // null.
            MallConsumerReliefModel result = null;
            if (JMTypeID > 0)
            {
                Model.tc_Charge_JM tcJMModel = new BLL.tc_Charge_JM().GetModel(JMTypeID);
                result = GetReliefByTC_Charge_JMModel(tcJMModel, operatorID,DeviceSysID);
            }

            return result;
        }

        public static MallConsumerReliefModel GetReliefByTC_Charge_JMModel(Model.tc_Charge_JM tc_Charge_JM,
            int operatorID
            ,int DeviceSysID)
        {
            MallConsumerReliefModel Result = null;
            // Requires a loaded record with a positive JMTypeId; otherwise the result stays null.
            if (tc_Charge_JM != null && tc_Charge_JM.JMTypeId > 0)
            {
                int consumerReliefID = tc_Charge_JM.JMTypeId;           //设置条码所对应的减免类型ID
                int jmKind = tc_Charge_JM.JMKind;                  //减免分类
                string jmName = tc_Charge_JM.JMTypeName;                //减免名称
                string jmCode = tc_Charge_JM.JMCode == null ? "" : tc_Charge_JM.JMCode.ToString();    //减免编号
                // Missing time, money or code fall back to 0, 0 and an empty string, so the model
                // never carries nulls for them; a missing discount falls back to 10 instead.
                decimal jmTime = tc_Charge_JM.JMTime != null ? (decimal)(tc_Charge_JM.JMTime) : 0;      //减免时间
                // Always 0 here: a model built from a stored reduction type starts with no charge
                // history.
                decimal hisChargeMoney = 0;                                                         //历史收费金额
                decimal jmMoney = tc_Charge_JM.JMMoney != null ? (decimal)(tc_Charge_JM.JMMoney) : 0;   //减免金额
                decimal jmDiscount = tc_Charge_JM.JMDiscount != null ? (decimal)(tc_Charge_JM.JMDiscount) : 10;   //减免折扣
                // Only kinds 1 and 5 are flagged as per-use. For example, a record with JMKind 5,
                // JMTime null and JMMoney 20 yields time 0, money 20 and the per-use flag true.
                bool isPayUseNumber = tc_Charge_JM.JMKind == 1 || tc_Charge_JM.JMKind == 5; //是否按次使用
                Result = new MallConsumerReliefModel(consumerReliefID, jmKind, jmName, jmCode, jmTime, hisChargeMoney, jmMoney, jmDiscount, isPayUseNumber, operatorID
                                                                                            , DeviceSysID);
            }
            return Result;
        }

        /// <summary>
        /// 喵街减免返回码错误提示数组,返回负数表示减免失败
        /// </summary>
        /// <param name="code">返回码</param>
        /// <returns>返回错误提示</returns>
        public static string GetErrorCode(string code)
        {
            string result = "";
            // Matches the exact string, so "0" or "1" does not match "00" or "01". Any unlisted
            // code, including null, falls through and returns the empty string.
            switch (code)
            {
                // Codes fall into three groups: 00 to 07 and 98 to 99 for receipts and vouchers,
                // the 1xx codes for member cards, and the 2xx codes for reduction vouchers. Each
                // group ends with a general failure text at 99, 199 or 299.
                case "-1":
                    result = "无效优惠券";
                    break;
                // "00" maps to a valid-coupon message, so a non-empty result does not by itself
                // mean failure.
                case "00":
                    result = "有效优惠券";
                    break;
                case "01":
                    result = "特殊减免凭证不处理";
                    break;
                case "02":
                    result = "此减免凭证已经使用";
                    break;
                case "03":
                    result = "此购物小票不是当天的";
                    break;
                case "04":
                    result = "无法解析错误条码信息";
                    break;
                case "05":
                    result = "该小票单次重复使用";
                    break;
                case "06":
                    result = "购物券：抵扣已达上限";
                    break;
                case "07":
                    result = "购物券：已经被兑换成喵街减免券";
                    break;
                case "98":
                    result = "已减免至0元，无需减免";
                    break;
                case "99":
                    result = "处理购物小票异常";
                    break;

                case "101":
                    result = "此卡号不是会员卡";
                    break;
                case "102":
                    result = "没有找到对应的减免规则";
                    break;
                case "103":
                    result = "已经存在会员减免";
                    break;
                case "104":
                    result = "此会员卡今天已经减免过";
                    break;
                case "105":
                    result = "未知的会员等级";
                    break;
                case "106":
                    result = "此会员卡今天已经被兑换为喵街减免券";
                    break;
                case "199":
                    result = "处理会员异常";
                    break;

                case "201":
                    result = "当前优惠券已经存在列表中";
                    break;
                case "202":
                    result = "当前优惠券已经使用";
                    break;
                case "203":
                    result = "当前减免凭证校验码错误";
                    break;
                case "204":
                    result = "进出时间不在减免有效时间内";
                    break;
                case "205":
                    result = "当前减免凭证不在有效期内";
                    break;
                case "206":
                    result = "当前减免凭证不存在";
                    break;
                case "207":
                    result = "没有找到对应的减免规则";
                    break;
                case "209":
                    result = "减免凭证已锁定";
                    break;
                case "299":
                    result = "无效减免条码";
                    break;
                // The only message built at run time: it reads ConfigInfo.ReductionMaxTime on each
                // call, so a setting of 3 gives the text for 3 hours.
                case "300":
                    result = "减免时间已达最大减免小时" + ConfigInfo.ReductionMaxTime.ToString() + "小时";
                    break;
            }
            return result;
        }

        /// <summary>
        /// 进出记录
        /// </summary>
        public Model.tc_usercrdtm_in model_crdtmIn { get; set; }

        /// <summary>
        /// 收费时间
        /// </summary>
        public DateTime payTime { get; set; }

        /// <summary>
        /// 获取减免类实例
        /// </summary>
        /// <param name="model_crdtmIn">进出记录</param>
        /// <param name="chargeMoney">总实收费,钱要够不要多,不要多收了</param>
        /// <param name="hisChargeMoney">以前交的钱,这次如果要收费要扣除这个,多了不要</param>
        /// <param name="payTime">收费时间</param>
        /// <param name="operatorID">操作员ID</param>
        /// <param name="channelID">通道ID</param>
        /// <param name="MallConsumerReliefModelList">已经有效的减免规则,可能是收费记录查出来的,也可能是正在处理但还没付的减免规则</param>
        /// <returns></returns>
        public static DisCountBarCodeAbstractClass GetNewReliefOnline(Model.tc_usercrdtm_in model_crdtmIn, decimal chargeMoney
            , decimal hisChargeMoney, DateTime payTime, int operatorID,int channelID, List<MallConsumerReliefModel> MallConsumerReliefModelList)
        {
            try
            {
                // The reduction class is loaded by assembly and type name at run time. Any failure
                // ends in the catch, which logs it and returns null, so callers must check for null:
                // the assembly is not found, the type is absent (CreateInstance then gives null), or
                // the type does not derive from this class.
                Assembly assembly = System.Reflection.Assembly.Load("RALNONO_SocketLib");
                DisCountBarCodeAbstractClass disObj = (DisCountBarCodeAbstractClass)assembly.CreateInstance("RALNONO_SocketLib.Entity.ReliefOnline");

                // The new instance receives the caller's charge context field by field. Because
                // the list is assigned by reference, rules the handler adds later also appear in
                // the caller's list. If the caller passed null, the getter instead creates a
                // separate list.
                disObj.model_crdtmIn = model_crdtmIn;
                disObj.chargeMoney = chargeMoney;
                disObj.hisChargeMoney = hisChargeMoney;
                disObj.payTime = payTime;
                disObj.operatorID = operatorID;
                disObj.channelID = channelID;
                disObj.MallConsumerReliefModelList = MallConsumerReliefModelList;
                return disObj;
            }
            catch (Exception ex)
            {
                // Logs the full exception text under an error message and returns null instead of
                // rethrowing, so the caller sees no exception.
                Util.LogFile.WriteErrorLogMessage("获取线上减免类实例异常," + ex.ToString());
                return null;
            }
        }
    }
}
