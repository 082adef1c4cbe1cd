/*
 * One allow-list entry: a plate and its valid period from StartTime to StopTime.
 */
using System;

namespace DormeVo.Commons.VideoRecognition
{
    /// <summary>
    /// 相机白名单的一项
    /// </summary>
    public class White
    {
        public string CarCode { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime StopTime { get; set; }
    }
}
