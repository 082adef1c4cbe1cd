using System;

namespace DormeVo.BLL
{
    /// <summary>
    /// tc_shm1cardrecords:上海交通卡扣款记录，没有 Model 类
    /// </summary>
    public partial class tc_shm1cardrecords
    {
        /// <summary>
        /// 本站点下一笔扣款用的本地交易流水号：已记录的最大 LocalTxnSeq + 1（没有记录时为 1）
        /// </summary>
        public int SearchLocalTxnSeq(string stationNo)
        {
            return Convert.ToInt32(DbHelperMySQL.GetSingle("select ifnull(max(LocalTxnSeq),0)+1 from tc_shm1cardrecords where StationNo=@p0", stationNo));
        }
    }
}
