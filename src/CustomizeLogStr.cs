namespace DormeVo.Commons
{
    /// <summary>
    /// 自定义日志主题，成员名即 log4net 日志器名称（LogFileCode.WriteCustomizeLogMessage）
    /// </summary>
    public enum CustomizeLogStr
    {
        /// <summary>收费机</summary>
        SFJ,
        /// <summary>上海直传</summary>
        SHDT,
        /// <summary>上海采集器</summary>
        SHCJQ,
        HzData,
        HttpData,
        /// <summary>物联数据</summary>
        Package,
        XBCarParkInfo,
        XBUpLoadImage
    }
}
