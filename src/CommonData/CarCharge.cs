/*
 * Holds plain data for one vehicle's exit charge. CarChargeData gathers entry and exit details,
 * the charge amounts, gate and charge type, images and related lists into one object, and can
 * carry a list of ArrearData records for unpaid parking. Neither class computes or validates
 * anything: values go in through constructors or setters and come back unchanged. The one
 * exception is ArrearData, which converts its arrears between integer fen and a decimal amount.
 * The shorter CarChargeData constructor delegates to the full one, so all constructor-set state is
 * assigned in one place.
 */
using DormeVo.Model;
using Commons;
using System;
using System.Collections.Generic;

namespace DormeVo.Commons.CommonData
{
    /// <summary>
    /// The amount fields (chargeMoney, paidMoney, JMMoney, ReceivedAmount, ReductionCost, NotCharge
    /// and the two current amounts) are stored independently. Nothing here keeps them consistent
    /// with each other, so any relation between them must be kept by the code that fills them.
    /// </summary>
    public class CarChargeData
    {
        //欠缴列表对象 
        public List<ArrearData> lstArrearData;

        /// <summary>
        /// 入场车
        /// </summary>
        public string carCodeIn{ get; set; }
        /// <summary>
        /// 入场时间。为null时为单向车辆
        /// </summary>
        public DateTime? inTime { get; set; }
        /// <summary>
        /// 出场时间
        /// </summary>
        public DateTime outTime { get; set; }

        /// <summary>
        /// 计费规则ID
        /// </summary>
        public int chargeRuleID { get; set; }

        /// <summary>
        /// 出口通道ID
        /// </summary>
        public int channelID { get; set; }
        /// <summary>
        /// 出口通道名称
        /// </summary>
        public string channelName { get; set; }

        /// <summary>
        /// 触发开闸车牌号
        /// </summary>
        public string triggerCarCode { get; set; }
        /// <summary>
        /// 缴费时间
        /// </summary>
        public DateTime payTime { get; set; }
        /// <summary>
        /// 应交金额
        /// </summary>
        public decimal chargeMoney { get; set; }
        /// <summary>
        /// 已缴费金额
        /// </summary>
        public decimal paidMoney { get; set; }
        /// <summary>
        /// 减免金额
        /// </summary>
        public decimal JMMoney { get; set; }

        /// <summary>
        /// 实交金额
        /// </summary>
        public decimal ReceivedAmount { get; set; }
        /// <summary>
        /// 可用金额
        /// </summary>
        public decimal currentReceivedAmount { get; set; }
        /// <summary>
        /// 可用金额（已使用）
        /// </summary>
        public decimal currentUsedReceivedAmount { get; set; }
        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal ReductionCost { get; set; }
        /// <summary>
        /// 不交金额
        /// </summary>
        public decimal NotCharge { get; set; }

        /// <summary>
        /// 商场消费减免记录
        /// </summary>
        public List<MallConsumerReliefModel> MallConsumerReliefModelList { get; set; }

        /// <summary>
        /// 豁免时段列表
        /// </summary>
        public List<DateTime> ListChargeTime { get; set; }

        /// <summary>
        /// 零收费时出口闸门状态
        /// </summary>
        public GateStatusType zeroOpenGate { get; set; }

        /// <summary>
        /// 计费类型
        /// </summary>
        public CarChargeType carChargeType { get; set; }

        /// <summary>
        /// 出口图片路径
        /// </summary>
        public string outImagePath { get; set; }

        /// <summary>
        /// Has no documented meaning here. It is set only by the full constructor or by direct
        /// assignment, and is 0 when the shorter constructor is used.
        /// </summary>
        public int usertype { get; set; }

        /// <summary>
        /// 入口图片路径
        /// </summary>
        public string inImagePath { get; set; }

        /// <summary>
        /// 入口通道ID
        /// </summary>
        public int inChannelID { get; set; }

        /// <summary>
        /// 入口通道名称
        /// </summary>
        public string inChannelName { get; set; }

        /// <summary>
        /// 车场ID
        /// </summary>
        public int parkinglotID { get; set; }
        /// <summary>
        /// 停车记录对象
        /// </summary>
        public List<tc_chargerecordinfo> lstModeltc_chargerecordinfo { get; set; }
         
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 车辆特征码
        /// </summary>
        public string featuresCode = "";

        /// <summary>
        /// 现金缴费记录编号
        /// </summary>
        public int cashChargeRecordID = 0;
        /// <summary>
        /// 非现金缴费记录编号
        /// </summary>
        public int notCashChargeRecordID = 0;

        /// <summary>
        /// 是否缴费追查，默认false
        /// </summary>
        public bool isNeedPursue = false;

        /// <summary>
        /// Leaves every property at its type default: strings and lists null, amounts 0, and inTime
        /// null, which the property comment treats as a one-way vehicle. The fields with
        /// initializers still start as featuresCode "", both record IDs 0 and isNeedPursue false.
        /// </summary>
        public CarChargeData()
        { }

        /// <summary>
        /// Forwards to the full constructor with usertype 0, null mall relief and exemption lists,
        /// and empty entry image path and channel name with entry channel 0. The rest come from
        /// that constructor's defaults: parkinglotID 0, no charge records, isNeedPursue false, no
        /// arrears and an empty remark.
        /// </summary>
        public CarChargeData(string carCodeIn, DateTime? inTime, DateTime outTime, int chargeRuleID, int channelID, string channelName, string triggerCarCode, DateTime payTime, decimal chargeMoney, decimal paidMoney, decimal JMMoney, decimal ReceivedAmount, decimal ReductionCost, decimal NotCharge, GateStatusType zeroOpenGate, CarChargeType carChargeType, string outImagePath,
            decimal currentReceivedAmount, decimal currentUsedReceivedAmount)
            : this(carCodeIn, inTime, outTime, chargeRuleID, channelID, channelName, triggerCarCode, payTime, chargeMoney, paidMoney, JMMoney, ReceivedAmount, ReductionCost, NotCharge, zeroOpenGate, carChargeType, outImagePath,
            currentReceivedAmount, currentUsedReceivedAmount, 0, null, null, "", 0, "")
        { }
        /// <summary>
        /// 车辆缴费类
        /// </summary>
        /// <param name="carCodeIn">入场车车牌</param>
        /// <param name="inTime">入场时间</param>
        /// <param name="outTime">出场时间</param>
        /// <param name="chargeRuleID">收费规则</param>
        /// <param name="channelID">出场通道编号</param>
        /// <param name="channelName">出场通道名称</param>
        /// <param name="triggerCarCode">出场时触发开闸的车牌号</param>
        /// <param name="payTime">出场缴费时间</param>
        /// <param name="chargeMoney">出场应交金额</param>
        /// <param name="paidMoney">已缴费金额</param>
        /// <param name="JMMoney">出场减免金额</param>
        /// <param name="ReceivedAmount">出场实交金额</param>
        /// <param name="ReductionCost">出场优惠金额</param>
        /// <param name="NotCharge">出场不交金额</param>
        /// <param name="zeroOpenGate">出场零收费抬杆命令</param>
        /// <param name="carChargeType">出场缴费类型（现金、免费、非现金等）</param>
        /// <param name="outImagePath">出场抓拍图片路径</param>
        public CarChargeData(string carCodeIn, DateTime? inTime, DateTime outTime, int chargeRuleID, int channelID, string channelName, string triggerCarCode, DateTime payTime, decimal chargeMoney, decimal paidMoney, decimal JMMoney, decimal ReceivedAmount, decimal ReductionCost, decimal NotCharge, GateStatusType zeroOpenGate, CarChargeType carChargeType, string outImagePath,
            decimal currentReceivedAmount, decimal currentUsedReceivedAmount, int usertype, List<MallConsumerReliefModel> MallConsumerReliefModelList, List<DateTime> ListChargeTime, string inImagePath = "", int inChannelID = 0, string inChannelName = "", int parkinglotID = 0, List<tc_chargerecordinfo> lstModeltc_chargerecordinfo = null, bool isNeedPursue = false, List<ArrearData> lstArrearData = null, string remark = "")
        {
            // Copies each argument to the member of the same name. featuresCode,
            // cashChargeRecordID and notCashChargeRecordID are not parameters, so they keep their
            // field initializer values ("" and 0).
            this.carCodeIn = carCodeIn;
            this.inTime = inTime;
            this.outTime = outTime;
            this.chargeRuleID = chargeRuleID;
            this.channelID = channelID;
            this.channelName = channelName;
            this.triggerCarCode = triggerCarCode;
            this.payTime = payTime;
            this.chargeMoney = chargeMoney;
            this.paidMoney = paidMoney;
            this.JMMoney = JMMoney;
            this.ReceivedAmount = ReceivedAmount;
            this.ReductionCost = ReductionCost;
            this.NotCharge = NotCharge;
            this.zeroOpenGate = zeroOpenGate;
            this.carChargeType = carChargeType;
            this.outImagePath = outImagePath;
            this.usertype = usertype;
            // Stores the caller's list references rather than copies, so later changes to those
            // lists by the caller show through this object. Any of them may be null.
            this.MallConsumerReliefModelList = MallConsumerReliefModelList;
            this.ListChargeTime = ListChargeTime;
            this.inImagePath = inImagePath;
            this.inChannelID = inChannelID;
            this.inChannelName = inChannelName;
            this.parkinglotID = parkinglotID;
            this.lstModeltc_chargerecordinfo = lstModeltc_chargerecordinfo;
            // Overwrites the field initializer with the argument, which is false unless the caller
            // passes true.
            this.isNeedPursue = isNeedPursue;
            // lstArrearData is a public field rather than a property. It stays null unless arrears
            // are passed in here or assigned later.
            this.lstArrearData = lstArrearData;
            this.remark = remark;
            // The two current amounts are assigned last but are independent of the other fields,
            // so this order has no effect on the result.
            this.currentReceivedAmount = currentReceivedAmount;
            this.currentUsedReceivedAmount = currentUsedReceivedAmount;
        }
    }
     
    /// <summary>
    /// Describes one unpaid parking record. The times and parking lot ID are kept as raw strings
    /// with no parsing or format check, so the formats in the comments are not enforced. The amount
    /// owed is held as whole fen in arrearage, and arrearage_real exposes it as a decimal.
    /// </summary>
    public class ArrearData
    {
        //停车场编号（卡系统definesiteinfo表停车场ID）
        //类型: string
        private string _car_park_id;
        /// <summary>
        /// Plain wrapper over the backing field: any string, including null, is accepted and
        /// returned as is.
        /// </summary>
        public string car_park_id
        {
            get { return this._car_park_id; }
            set { this._car_park_id = value; }
        }
        //停车场名称 
        //类型: string
        private string _car_park_name;
        public string car_park_name
        {
            get { return this._car_park_name; }
            set { this._car_park_name = value; }
        }
        //停车场入场时间： 2019-11-22 08:08:08
        //类型: string
        private string _in_time;
        /// <summary>
        /// Kept as text; nothing here checks that it matches the shown format or comes before
        /// leave_time.
        /// </summary>
        public string in_time
        {
            get { return this._in_time; }
            set { this._in_time = value; }
        }
        //离场时间：2019-11-22 08:08
        //类型: string
        private string _leave_time;
        public string leave_time
        {
            get { return this._leave_time; }
            set { this._leave_time = value; }
        }
        //停车场离场车牌：京A.88888
        //类型: string
        private string _plate_number;
        public string plate_number
        {
            get { return this._plate_number; }
            set { this._plate_number = value; }
        }
        //停车场托管车图片（1Mb）
        //类型: string
        private string _image_url;
        public string image_url
        {
            get { return this._image_url; }
            set { this._image_url = value; }
        }
        //欠缴停车费（分）
        //类型: int
        private int _arrearage;
        /// <summary>
        /// This integer is the single stored amount; arrearage_real reads and writes through it, so
        /// both views always agree.
        /// </summary>
        public int arrearage
        {
            get { return this._arrearage; }
            set { this._arrearage = value; }
        }
        public decimal arrearage_real
        {
            // Scales fen to a decimal amount, for example 1234 gives 12.34. Because 0.01m is
            // decimal, the result is exact with no floating-point rounding.
            get { return this.arrearage * 0.01m; }
            // Multiplies by 100 and casts to int, which truncates toward zero. For example, 12.345
            // becomes 1234.5 and then 1234, so fractions of a fen are lost, and -1.239 becomes
            // -123. A value whose times-100 result is outside the int range makes the
            // decimal-to-int cast throw OverflowException.
            set { this.arrearage = (int)(value * 100); }
        }

        //停车场托管车停车位： 3001
        //类型: string
        private string _car_seat_number;
        /// <summary>
        /// Seat number is stored as a string, so leading zeros or letters are kept as given.
        /// </summary>
        public string car_seat_number
        {
            get { return this._car_seat_number; }
            set { this._car_seat_number = value; }
        }
    }
}
