/*
 * Updates and sums parking lot space counters in SQL. Each vehicle movement adjusts one lot's
 * occupied and reserved counts in a single statement, and the outer lot totals add up every
 * top-level lot.
 */
using System;
using System.Data;

namespace DormeVo.BLL
{
    /// <summary>
    /// tc_parkinglotinfo:停车区域
    /// </summary>
    public partial class tc_parkinglotinfo : BaseBLL<Model.tc_parkinglotinfo>
    {
        /// <summary>
        /// 车辆进（inOrOut 0）出一次：在场车位数 StopCw 加减 1，预留空位数 PrepCw 反向加减 1（不截断，调用方截断）
        /// </summary>
        public bool UpdatePrepCw(int inOrOut, int parkingLotID)
        {
            // Only 0 counts as entry; any other value is treated as exit.
            int d = inOrOut == 0 ? 1 : -1;
            // Both counters change in one statement using the same @p0; an entry turns StopCw 10
            // and PrepCw 5 into 11 and 4, and an exit does the reverse.
            return DbHelperMySQL.ExecuteSql("update tc_parkinglotinfo set StopCw=StopCw+@p0, PrepCw=PrepCw-@p0 where RecordId=@p1", d, parkingLotID) > 0;
        }

        /// <summary>
        /// 外场（顶层区域，ParentId 0）的总车位数与剩余车位数
        /// </summary>
        public void GetExternalParkingLotSpareBerth(out int totalParkingLotSize, out int totalParkingLotSpareBerth)
        {
            // An aggregate without group by always returns exactly one row, and ifnull makes the
            // sums 0 when no top-level lot exists, so Rows[0] is always present.
            DataRow row = DbHelperMySQL.Query("select ifnull(sum(CountCw),0), ifnull(sum(PrepCw),0) from tc_parkinglotinfo where ParentId=0").Tables[0].Rows[0];
            totalParkingLotSize = Convert.ToInt32(row[0]);
            totalParkingLotSpareBerth = Convert.ToInt32(row[1]);
        }
    }
}
