/*
 * Queues an outgoing HTTP request by building a model from the given fields and inserting it
 * through BaseBLL.
 */
using System;

namespace DormeVo.BLL
{
    /// <summary>
    /// tc_upload_httprequest:待上传的 HTTP 请求队列
    /// </summary>
    public partial class tc_upload_httprequest : BaseBLL<Model.tc_upload_httprequest>
    {
        /// <summary>
        /// 把一个请求放进上传队列
        /// </summary>
        public bool Add(DateTime requestTime, string requestUrl, string requestHeader, string contentType, string dataType, string requestData, int uploadState, string responseData)
        {
            // This resolves to BaseBLL.Add(model), which returns the key. Fields not set here keep
            // their defaults, so a zero key is generated by AUTO_INCREMENT, and a positive result
            // means the row was queued.
            return Add(new Model.tc_upload_httprequest
            {
                RequestTime = requestTime,
                RequestUrl = requestUrl,
                RequestHeader = requestHeader,
                ContentType = contentType,
                DataType = dataType,
                RequestData = requestData,
                UploadState = uploadState,
                ResponseData = responseData
            }) > 0;
        }
    }
}
