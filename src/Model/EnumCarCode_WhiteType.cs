namespace DormeVo.Model.GuestCarType
{
    /// <summary>
    /// 特殊车牌判断结果（ValidationGateClass.IsPublic_Security），与车辆类型（CarType）共用一套整数。
    /// 12、13 之外的结果直接作为车辆类型；4（黑名单）不在此枚举中，不能与之重复。
    /// </summary>
    public enum EnumCarCode_WhiteType
    {
        /// <summary>
        /// 武警、军队等特殊车牌（是否免费看 ConfigInfo.IsMilitaryCharge）
        /// </summary>
        JWXC = 12,
        /// <summary>
        /// 一般车辆：没有规则匹配
        /// </summary>
        JYCFS = 13,
        /// <summary>
        /// 警车（车牌含“警”）
        /// </summary>
        JJC = 14,
        /// <summary>
        /// 领馆车辆（车牌含“领”）
        /// </summary>
        Tempmonth = 15
    }
}
