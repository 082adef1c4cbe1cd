namespace DormeVo.Commons.VideoRecognition
{
    /// <summary>
    /// 视频识别及消息结果
    /// </summary>
    public class Result
    {
        public uint CarID;                ///车辆UID
        public string strcolor;               ///车牌颜色
        public string strplateno;             ///车牌
        /// <summary>
        /// Each length is stored apart from its byte array, and nothing here keeps the two in
        /// agreement.
        /// </summary>
        public int PlateImageLen;        ///小图长度
        public byte[] S_image;       ///小图数据
        public int BigImage1Len;         ///大图1长度
        public byte[] B_image1;      ///大图1数据
        public int BigImage2Len;         ///大图2长度
        public byte[] B_image2;      ///大图2数据
        public string strTime;                 ///识别时间
        public string info;				//自定义信息
    }
}
