/*
 * Device stations keyed by RecordID, with lookups by channel and station type, by serial number,
 * and the next free numeric StationNo. The bool Add wraps the base insert and reports whether the
 * returned key is positive.
 */
using System;

namespace DormeVo.BLL
{
    /// <summary>
    /// pb_station:设备站点（票箱 B、机器人 R、扫码设备 Z …），主键 RecordID
    /// </summary>
    public partial class pb_station : BaseBLL<Model.pb_station>
    {
        /// <summary>
        /// Hides BaseBLL.Add; a call made through a BaseBLL&lt;Model.pb_station&gt; reference still
        /// reaches the base method and gets the int key.
        /// </summary>
        public new bool Add(Model.pb_station model)
        {
            return base.Add(model) > 0;
        }

        /// <summary>
        /// 通道上某一类型的站点
        /// </summary>
        public Model.pb_station GetModelByChannelIDAndStationType(int channelID, string stationType)
        {
            // stationType is compared exactly, for example "R" or "B"; if several stations match,
            // the first row returned is used.
            return SelectOne("ChannelID=@p0 and StationType=@p1", channelID, stationType);
        }

        /// <summary>
        /// 通道上的机器人（StationType R）
        /// </summary>
        public Model.pb_station GetJQRXModelByChannelID(int channelID)
        {
            return GetModelByChannelIDAndStationType(channelID, "R");
        }

        /// <summary>
        /// 按设备序列号（mid）取站点；空序列号为 null
        /// </summary>
        public Model.pb_station GetModelBySerialNumber(string serialNumber)
        {
            // The empty check skips the query entirely, so null and "" never match a row.
            return string.IsNullOrEmpty(serialNumber) ? null : SelectOne("SerialNumber=@p0", serialNumber);
        }

        /// <summary>
        /// 最大站点编号（按数字）+ 1
        /// </summary>
        public int GetMaxStationNoPlusOne()
        {
            // Casting to a number makes "10" larger than "9", so stations "9" and "10" give 11,
            // while a text max would give "9" and then 10; an empty table gives 1.
            return Convert.ToInt32(DbHelperMySQL.GetSingle("select ifnull(max(cast(StationNo as unsigned)),0)+1 from pb_station"));
        }
    }
}
