/*
 * Stores and checks records of long-term cars switched to temporary charging. The check matches
 * one exact entry time, while the delete removes every record up to a given time.
 */
using System;

namespace DormeVo.BLL
{
    /// <summary>
    /// tc_longusertocasualuser:一位多车中转为临时计费的长期车
    /// </summary>
    public partial class tc_longusertocasualuser : BaseBLL<Model.tc_longusertocasualuser>
    {
        /// <summary>
        /// Hides BaseBLL.Add; it is true when the returned key is positive.
        /// </summary>
        public new bool Add(Model.tc_longusertocasualuser model)
        {
            return base.Add(model) > 0;
        }

        /// <summary>
        /// 删除该车牌在 inTime 及以前进场的一位多车记录（调用方传入当前时间，即删除该车牌的全部记录）
        /// </summary>
        public bool DeleteByCarCodeInTime(string carCode, DateTime inTime)
        {
            // InTime<=inTime removes every earlier entry of the plate too, not just one; returns
            // false when nothing matched.
            return DbHelperMySQL.ExecuteSql("delete from tc_longusertocasualuser where CarCode=@p0 and InTime<=@p1", carCode, inTime) > 0;
        }

        /// <summary>
        /// 该车牌这一次进场（进场时间 inTime）是否已有一位多车记录
        /// </summary>
        public bool Is_ExistByCarCode(string carCode, DateTime inTime)
        {
            // InTime must equal the given time exactly, so the same plate's other entries do not
            // count.
            return SelectOne("CarCode=@p0 and InTime=@p1", carCode, inTime) != null;
        }
    }
}
