/*
 * Looks up, from shift handover rows, the highest charge record id already settled, either per
 * operator or per device. Callers can then treat charge ids above it as not yet handed over.
 */
using System;

namespace DormeVo.BLL
{
    /// <summary>
    /// shiftinfo:交班记录（交班时已结算到的最大收费记录ID），没有 Model 类
    /// </summary>
    public partial class shiftinfo
    {
        /// <summary>
        /// 收费员上次交班时的最大收费记录ID，没有交班时为 0
        /// </summary>
        public int GetMaxOperID(int collectorID)
        {
            // Filters on OperatorID; ifnull gives 0 when the operator has no handover rows.
            return Convert.ToInt32(DbHelperMySQL.GetSingle("select ifnull(max(MaxChargeID),0) from shiftinfo where OperatorID=@p0", collectorID));
        }

        /// <summary>
        /// 设备（自助缴费机）上次交班时的最大收费记录ID，没有交班时为 0
        /// </summary>
        public int GetMaxChargeID(int collectorID)
        {
            // Same query as GetMaxOperID but filtered on DeviceId, so the argument here is a
            // device id despite its name.
            return Convert.ToInt32(DbHelperMySQL.GetSingle("select ifnull(max(MaxChargeID),0) from shiftinfo where DeviceId=@p0", collectorID));
        }
    }
}
