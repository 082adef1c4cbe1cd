/*
 * Supplies a batch code fixed when the instance is created, and business serial numbers built from
 * the current time plus a per-instance counter.
 */
using System;
using System.Threading;

namespace Util
{
    /// <summary>
    /// 上海直传数据的批次号与业务流水号
    /// </summary>
    public class ShCommonData
    {
        private int bizSnSeq = 0;

        /// <summary>
        /// 当前批次号，默认为创建时刻 yyyyMMddHHmmss，可由上传程序改写
        /// </summary>
        public string batchCodeDT { get; set; } = DateTime.Now.ToString("yyyyMMddHHmmss");

        /// <summary>
        /// 新的业务流水号：yyyyMMddHHmmssfff + 4 位序号（0000–9999 循环），同一实例内不重复
        /// </summary>
        public string GetBizSn()
        {
            // Interlocked gives concurrent callers distinct counts; the first call yields 0001,
            // and after 9999 the modulo wraps to 0000.
            int seq = Interlocked.Increment(ref bizSnSeq) % 10000;
            return DateTime.Now.ToString("yyyyMMddHHmmssfff") + seq.ToString("D4");
        }
    }
}
