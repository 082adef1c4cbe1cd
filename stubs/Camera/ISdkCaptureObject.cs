// Stand-in for the vendor's Dahua.Sdk assembly (only ISdkCaptureObject is used); not the real device.
using System;

namespace Dahua.Sdk
{
    /// <summary>
    /// SDK 上报的相机事件。VedioEvent 是事件类型的整数值，调用方把它转成自己的 VideoEventType。
    /// </summary>
    public interface ISdkCaptureObject
    {
        string ComeraUniqueCode { get; set; }
        DateTime Time { get; set; }
        int VedioEvent { get; set; }
    }
}
