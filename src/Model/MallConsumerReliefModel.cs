using System;

namespace DormeVo.Model
{
    /// <summary>
    /// 减免（优惠券）计算模型：收费时使用的一条减免，不对应数据表
    /// </summary>
    [Serializable]
    public class MallConsumerReliefModel
    {
        /// <summary>
        /// 减免来源
        /// </summary>
        public enum JMType
        {
            /// <summary>
            /// 讯宝（行呗平台）优惠券。0 = 其他来源
            /// </summary>
            讯宝 = 1
        }

        /// <summary>
        /// 由减免类型（tc_Charge_JM）生成
        /// </summary>
        public MallConsumerReliefModel(int consumerReliefID, int jmKind, string jmName, string jmCode, decimal jmTime, decimal hisChargeMoney,
            decimal jmMoney, decimal jmDiscount, bool isPayUseNumber, int operatorID, int deviceSysID)
        {
            JMTypeID = consumerReliefID;
            JMKind = jmKind;
            JMName = jmName;
            JMNumber = jmCode;
            JMTime = jmTime;
            HisChargeMoney = hisChargeMoney;
            JMMoney = jmMoney;
            JMDiscount = jmDiscount;
            IsPayUseNumber = isPayUseNumber;
            OperatorID = operatorID;
            DeviceSysID = deviceSysID;
        }

        /// <summary>
        /// 由行呗优惠券生成。p14、p16 调用方恒传 0，不保存
        /// </summary>
        public MallConsumerReliefModel(int jMTypeID, int discount_type_int, string jMNote, string jMNumber, decimal jMTime, decimal jMMoney,
            decimal jMMoneyLY, decimal jMDiscount, bool isfreeover, int operatorID, int channelID, int discount_key_int, decimal discount_value,
            int p14, int jMSource, int p16, int salesmanID, string salesmanName, int dept_id)
        {
            JMTypeID = jMTypeID;
            JMKind = discount_type_int;
            JMName = jMNote;
            JMNumber = jMNumber;
            JMTime = jMTime;
            JMMoney = jMMoney;
            JMMoneyLY = jMMoneyLY;
            JMDiscount = jMDiscount;
            IsFreeOver = isfreeover;
            OperatorID = operatorID;
            ChannelID = channelID;
            DiscountKey = discount_key_int;
            DiscountValue = discount_value;
            JMSource = jMSource;
            SalesmanID = salesmanID;
            SalesmanName = salesmanName;
            DeptId = dept_id;
        }

        /// <summary>
        /// 减免类型ID（tc_Charge_JM.JMTypeId）
        /// </summary>
        public int JMTypeID { get; set; }
        /// <summary>
        /// 减免分类（行呗：优惠券类型 discount_type）
        /// </summary>
        public int JMKind { get; set; }
        /// <summary>
        /// 减免名称（行呗：卡名(商户名)）
        /// </summary>
        public string JMName { get; set; }
        /// <summary>
        /// 减免编号 / 优惠券码
        /// </summary>
        public string JMNumber { get; set; }
        /// <summary>
        /// 减免时间（小时）
        /// </summary>
        public decimal JMTime { get; set; }
        /// <summary>
        /// 历史收费金额
        /// </summary>
        public decimal HisChargeMoney { get; set; }
        /// <summary>
        /// 减免金额（元）
        /// </summary>
        public decimal JMMoney { get; set; }
        /// <summary>
        /// 理论减免金额（元）
        /// </summary>
        public decimal JMMoneyLY { get; set; }
        /// <summary>
        /// 减免折扣（10 = 不打折）
        /// </summary>
        public decimal JMDiscount { get; set; }
        /// <summary>
        /// 是否全免
        /// </summary>
        public bool IsFreeOver { get; set; }
        /// <summary>
        /// 是否按次使用
        /// </summary>
        public bool IsPayUseNumber { get; set; }
        /// <summary>
        /// 操作员ID
        /// </summary>
        public int OperatorID { get; set; }
        /// <summary>
        /// 通道ID
        /// </summary>
        public int ChannelID { get; set; }
        /// <summary>
        /// 设备系统编号
        /// </summary>
        public int DeviceSysID { get; set; }
        /// <summary>
        /// 行呗优惠值类型：1全免，2按时间，3按比例，4按金额
        /// </summary>
        public int DiscountKey { get; set; }
        /// <summary>
        /// 行呗优惠值
        /// </summary>
        public decimal DiscountValue { get; set; }
        /// <summary>
        /// 减免来源（JMType 的值，0 = 其他）
        /// </summary>
        public int JMSource { get; set; }
        /// <summary>
        /// 业务员（停车券发放规则）ID
        /// </summary>
        public int SalesmanID { get; set; }
        /// <summary>
        /// 业务员（停车券发放规则）名称
        /// </summary>
        public string SalesmanName { get; set; }
        /// <summary>
        /// 发放单位ID
        /// </summary>
        public int DeptId { get; set; }
    }
}
