/*
 * Deletes all whitelist cards held by one station.
 */
namespace DormeVo.BLL
{
    /// <summary>
    /// tc_userinfo_station:设备白名单卡
    /// </summary>
    public partial class tc_userinfo_station : BaseBLL<Model.tc_userinfo_station>
    {
        /// <summary>
        /// 删除某站点的全部白名单卡
        /// </summary>
        public bool DeleteAll(string stationNo)
        {
            // Also returns false when the station had no cards, so false alone does not signal an
            // error.
            return DbHelperMySQL.ExecuteSql("delete from tc_userinfo_station where StationNo=@p0", stationNo) > 0;
        }
    }
}
