using DormeVo.Commons.VideoRecognition;

namespace DormeVo.Commons.CommonData
{
    /// <summary>
    /// 开闸数据
    /// </summary>
    public class OperateGateData
    {
        /// <summary>
        /// 通道ID
        /// </summary>
        public int channelID { get; set; }
        /// <summary>
        /// 操作人
        /// </summary>
        public int operatorID { get; set; }
        /// <summary>
        /// 开闸方式
        /// </summary>
        public OpenGateType openType { get; set; }
        /// <summary>
        /// 开闸操作原因
        /// </summary>
        public string reason { get; set; }
        /// <summary>
        /// 错误信息
        /// </summary>
        public string error_message { get; set; }

        /// <summary>
        /// error_message is not set here and stays null until assigned. openType comes from the
        /// VideoRecognition namespace.
        /// </summary>
        public OperateGateData(int channelID, int operatorID, OpenGateType openType, string reason)
        {
            this.channelID = channelID;
            this.operatorID = operatorID;
            this.openType = openType;
            this.reason = reason;
        }
    }
}
