/*
 * Finds a workstation's RecordId from its StationName and returns it as text, giving "" when
 * nothing matches.
 */
namespace DormeVo.BLL
{
    /// <summary>
    /// pb_mstation:管理工作站（岗亭电脑）
    /// </summary>
    public partial class pb_mstation : BaseBLL<Model.pb_mstation>
    {
        /// <summary>
        /// 按计算机名取工作站编号（RecordId），没有时为 ""
        /// </summary>
        public string GetMStationNoByName(string stationName)
        {
            // limit 1 means that when a name appears more than once, only one of its ids is
            // returned.
            object obj = DbHelperMySQL.GetSingle("select RecordId from pb_mstation where StationName=@p0 limit 1", stationName);
            return obj == null ? "" : obj.ToString();
        }
    }
}
