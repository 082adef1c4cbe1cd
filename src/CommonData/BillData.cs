/*
 * Holds the data of one toll payment that is handed back to the front end. It carries the
 * operator, serial, plate code, entry, pay and previous exit times, and the charge rule ID. It
 * also carries the fee, the amount paid, the reduction amount and the list of reduction rules
 * applied. Apart from two public record-ID fields, every value is a plain property over a private
 * field with no checks. The object is filled either by the full constructor or by setting
 * properties after the parameterless one.
 */
using DormeVo.Model;
using System;
using System.Collections.Generic;

namespace DormeVo.Commons.CommonData
{
    /// <summary>
    /// 收费时返给前台的数据模型(Toll)
    /// </summary>
    public class BillData
    {
        /// <summary>
        /// 操作员
        /// </summary>
        private string _userName;
        public string userName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        /// <summary>
        /// 收费流水
        /// </summary>
        private string _serial;
        public string serial
        {
            get { return _serial; }
            set { _serial = value; }
        }

        /// <summary>
        /// 车牌CODE
        /// </summary>
        private string _carCode;
        public string carCode
        {
            get { return _carCode; }
            set { _carCode = value; }
        }

        /// <summary>
        /// 入场时间
        /// </summary>
        private DateTime _inTime;
        public DateTime inTime
        {
            get { return _inTime; }
            set { _inTime = value; }
        }

        /// <summary>
        /// 收费规则ID
        /// </summary>
        private int _chargeRuleID;
        public int chargeRuleID
        {
            get { return _chargeRuleID; }
            set { _chargeRuleID = value; }
        }
        /// <summary>
        /// Public fields rather than properties, starting at 0; the full constructor leaves them
        /// untouched, so they stay 0 until a caller sets them.
        /// </summary>
        public int cashChargeRecordID = 0;

        public int notCashChargeRecordID = 0;
        /// <summary>
        /// 收费时间
        /// </summary>
        private DateTime _payTime;
        public DateTime payTime
        {
            get { return _payTime; }
            set { _payTime = value; }
        }

        /// <summary>
        /// 前次出场时间
        /// </summary>
        private DateTime? _lastOutTime;
        /// <summary>
        /// Nullable, so a bill with no earlier exit can carry null here instead of a placeholder
        /// date.
        /// </summary>
        public DateTime? lastOutTime
        {
            get { return _lastOutTime; }
            set { _lastOutTime = value; }
        }

        /// <summary>
        /// 停车费
        /// </summary>
        private decimal _chargeMoney;
        public decimal chargeMoney
        {
            get { return _chargeMoney; }
            set { _chargeMoney = value; }
        }

        /// <summary>
        /// 实收
        /// </summary>
        private decimal _paidMoney;
        public decimal paidMoney
        {
            get { return _paidMoney; }
            set { _paidMoney = value; }
        }

        /// <summary>
        /// 折价
        /// </summary>
        private decimal _JMMoney;
        public decimal JMMoney
        {
            get { return _JMMoney; }
            set { _JMMoney = value; }
        }

        /// <summary>
        /// 减免模型 
        /// </summary>
        private List<MallConsumerReliefModel> _MallConsumerReliefModelList;

        /// <summary>
        /// Unlike the reduction list in the abstract reduction class, this getter has no lazy
        /// creation: it returns null until a list is assigned. A list passed in is stored as the
        /// same reference, so later changes made through either holder show in both.
        /// </summary>
        public List<MallConsumerReliefModel> MallConsumerReliefModelList
        {
            get 
            { 
                return _MallConsumerReliefModelList; 
            }
            set { _MallConsumerReliefModelList = value; }
        }

        /// <summary>
        /// Leaves every property at its default: null strings and list, DateTime.MinValue for the
        /// two times, null for lastOutTime and 0 for the amounts and rule ID.
        /// </summary>
        public BillData()
        {
        }

        /// <summary>
        /// Assigns each argument through its property in parameter order; the two record-ID fields
        /// are not parameters and stay 0.
        /// </summary>
        public BillData(string userName, string serial, string carCode, DateTime inTime, int chargeRuleID,
            DateTime payTime, DateTime? lastOutTime, decimal chargeMoney, decimal paidMoney,
            decimal JMMoney, List<MallConsumerReliefModel> MallConsumerReliefModelList)
        {
            this.userName = userName;
            this.serial = serial;
            this.carCode = carCode;
            this.inTime = inTime;
            this.chargeRuleID = chargeRuleID;
            this.payTime = payTime;
            this.lastOutTime = lastOutTime;
            this.chargeMoney = chargeMoney;
            this.paidMoney = paidMoney;
            this.JMMoney = JMMoney;
            this.MallConsumerReliefModelList = MallConsumerReliefModelList;
        }
    }
}
