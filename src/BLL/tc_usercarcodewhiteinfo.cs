/*
 * Plate list lookups in SQL. One checks membership in a given list, including the blacklist at
 * WhiteType 0. The others find the whitelist type valid at a moment, together with its validity
 * period. When no list applies, the result is type 13.
 */
using System;
using System.Data;

namespace DormeVo.BLL
{
    /// <summary>
    /// tc_usercarcodewhiteinfo:车牌黑白名单（WhiteType 0 黑名单，其他为白名单车辆类型），没有 Model 类
    /// </summary>
    public partial class tc_usercarcodewhiteinfo
    {
        /// <summary>
        /// 车牌是否在某一类名单中（whiteType 0 为黑名单），remark 带回该行备注
        /// </summary>
        public bool IsExist(string carCode, int whiteType, ref string remark)
        {
            // limit 1 returns one remark even if the plate is on the same list more than once.
            DataTable dt = DbHelperMySQL.Query("select Remark from tc_usercarcodewhiteinfo where CarCode=@p0 and WhiteType=@p1 limit 1", carCode, whiteType).Tables[0];
            // remark is left unchanged when there is no match.
            if (dt.Rows.Count == 0)
                return false;
            // A NULL Remark becomes "".
            remark = dt.Rows[0][0].ToString();
            return true;
        }

        /// <summary>
        /// 在给定时间（"yyyy-MM-dd HH:mm:ss"）有效的白名单车辆类型；没有时为 13（普通临时车）
        /// </summary>
        public int getWhilteType(string carCode, string time)
        {
            DateTime start, end;
            // The validity dates are worked out and then discarded.
            return getMyWhilteType(carCode, time, out start, out end);
        }

        /// <summary>
        /// 同 getWhilteType，并带回该白名单的有效期；没有时为 13，起止都为当前时间
        /// </summary>
        public int getMyWhilteType(string carCode, string inTime, out DateTime start, out DateTime end)
        {
            // The same @p1 bounds both ends, so the time must fall within StartTime..EndTime
            // inclusive. WhiteType<>0 leaves out the blacklist. When periods overlap, the newest
            // RecordId wins.
            DataTable dt = DbHelperMySQL.Query("select WhiteType,StartTime,EndTime from tc_usercarcodewhiteinfo where CarCode=@p0 and WhiteType<>0 and StartTime<=@p1 and EndTime>=@p1 order by RecordId desc limit 1", carCode, inTime).Tables[0];
            // Both out values are set before the early return, so they are assigned on every path.
            start = end = DateTime.Now;
            if (dt.Rows.Count == 0)
                return 13;
            start = Convert.ToDateTime(dt.Rows[0]["StartTime"]);
            end = Convert.ToDateTime(dt.Rows[0]["EndTime"]);
            return Convert.ToInt32(dt.Rows[0]["WhiteType"]);
        }
    }
}
