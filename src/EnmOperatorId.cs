namespace DormeVo.Commons
{
    /// <summary>
    /// 系统内置操作员 Id，取值同 ConfigInfo.OperatorId_* 与 OperateDataClass.GetOperatorName
    /// </summary>
    public enum EnmOperatorId
    {
        /// <summary>行呗接口（ConfigInfo.OperatorId_xb）</summary>
        DataApi = ConfigInfo.OperatorId_xb,
        /// <summary>SAAS 接口（ConfigInfo.OperatorId_SAAS）</summary>
        Saas = ConfigInfo.OperatorId_SAAS,
        /// <summary>机器人（ConfigInfo.OperatorId_JQRX）</summary>
        EInvoice = ConfigInfo.OperatorId_JQRX,
        /// <summary>第三方接口（ConfigInfo.OperatorId_Interface）</summary>
        Third = ConfigInfo.OperatorId_Interface,
        /// <summary>自助机（ConfigInfo.OperatorId_sfj）</summary>
        SelfHelpMachine = ConfigInfo.OperatorId_sfj
    }
}
