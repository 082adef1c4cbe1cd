using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_upload_httprequest:待上传的 HTTP 请求
    /// </summary>
    [Serializable]
    public partial class tc_upload_httprequest
    {
        /// <summary>
        /// 上传请求的数据类型（按名称存入 DataType）
        /// </summary>
        public enum UpLoadHttpRequestDataType
        {
            /// <summary>
            /// 行呗优惠券核销订单
            /// </summary>
            行呗订单 = 1
        }

        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 请求（支付）时间
        /// </summary>
        public DateTime RequestTime { get; set; }
        /// <summary>
        /// 请求地址
        /// </summary>
        public string RequestUrl { get; set; }
        /// <summary>
        /// 请求头
        /// </summary>
        public string RequestHeader { get; set; }
        /// <summary>
        /// 内容类型
        /// </summary>
        public string ContentType { get; set; }
        /// <summary>
        /// 数据类型（UpLoadHttpRequestDataType 名称）
        /// </summary>
        public string DataType { get; set; }
        /// <summary>
        /// 请求数据（已加密）
        /// </summary>
        public string RequestData { get; set; }
        /// <summary>
        /// 上传状态，0=未上传
        /// </summary>
        public int UploadState { get; set; }
        /// <summary>
        /// 返回内容
        /// </summary>
        public string ResponseData { get; set; }
        #endregion Model
    }
}
