namespace DormeVo.Commons.VideoRecognition
{
    /// <summary>
    /// 大华事件的处理信息
    /// </summary>
    public class ProcessDeviceModel
    {
        /// <summary>事件类型：0 卡口（无牌取线圈），1 路口，2 手动抓拍</summary>
        public int EventType { get; set; }
    }
}
