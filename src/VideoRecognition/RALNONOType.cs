namespace DormeVo.Commons.VideoRecognition
{
    /// <summary>
    /// 服务类型常量，与 int 型的 ConfigInfo.RALNONOType（默认 1）比较
    /// </summary>
    public static class RALNONOType
    {
        /// <summary>出口（场外）</summary>
        public const int OutPark = 2;
    }
}
