/*
 * Builds SQL WHERE fragments that select charge records newer than a collector's last handled
 * record, where the collector is either a person or a device. The starting record id comes from
 * the shared static shiftinfo business object. The out overload also returns that id so callers
 * can reuse it as the shift's starting point.
 */
using DormeVo.BLL;

namespace DormeVo.Commons.CommonBusiness
{
    /// <summary>
    /// 操作班次信息类
    /// </summary>
    public class OperateShiftinfo
    {
        public static shiftinfo bllshiftinfo = new shiftinfo();
        /// <summary>
        /// 采集器类型
        /// </summary>
        public enum CollectorType
        {
            Man,     
            Device
        }

        /// <summary>
        /// 获取班次信息
        /// </summary>
        /// <param name="collectorType">采集器类型</param>
        /// <param name="collectorId">采集器ID</param>
        /// <returns></returns>
        public static string GetShiftInfoSqlWhere(CollectorType collectorType, int collectorID)
        {
            int chargeId;
             // The starting record id is discarded here; callers that need it use the overload
             // with the out parameter.
             return GetShiftInfoSqlWhere( collectorType,  collectorID,out chargeId);
        }

         /// <summary>
        /// 获取班次信息
        /// </summary>
        /// <param name="collectorType">采集器类型</param>
        /// <param name="collectorId">采集器ID</param>
        /// <returns></returns>
        public static string GetShiftInfoSqlWhere(CollectorType collectorType, int collectorID,out int chargeId)
        {
            string sqlWhere = "";
            // For an enum value outside the two cases (for example a cast integer), chargeId stays
            // 0 and the returned filter is an empty string.
            chargeId = 0; 
            switch (collectorType)
            {
                case CollectorType.Man:
                    chargeId = bllshiftinfo.GetMaxOperID(collectorID);
                    // Example: person 7 whose highest handled id is 120 gives " RecordId>120 and
                    // AmountType in(0,1,4) and ChargeType in (0,1,3,1000) and ChargeUserID=7". The
                    // device case below instead uses ChargeType=2 and matches on DeviceId.
                    sqlWhere = " RecordId>" + chargeId + " and AmountType in(0,1,4) and ChargeType in (0,1,3,1000) and ChargeUserID=" + collectorID;
                    break;
                case CollectorType.Device:
                    chargeId = bllshiftinfo.GetMaxChargeID(collectorID);
                    sqlWhere = " RecordId>" + chargeId + " and AmountType in(0,1,4) and ChargeType=2 and DeviceId=" + collectorID;
                    break;
            }
            return sqlWhere;
        }
    }
}
