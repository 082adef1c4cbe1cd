/*
 * Looks up and rewrites entry/exit pairing rows, each identified by plate plus exact entry time.
 */
using System;

namespace DormeVo.BLL
{
    /// <summary>
    /// tc_usercrdtm_inout:进出场配对记录（上海直传）
    /// </summary>
    public partial class tc_usercrdtm_inout : BaseBLL<Model.tc_usercrdtm_inout>
    {
        /// <summary>
        /// 按车牌和进场时间取配对记录
        /// </summary>
        public Model.tc_usercrdtm_inout GetModelByCarCodeAndTime(string carCode, DateTime inTime)
        {
            return SelectOne("CarCode=@p0 and InTime=@p1", carCode, inTime);
        }

        /// <summary>
        /// 双相机切换车牌：inTime 进场、车牌为 carCode 的配对记录改为 newCarCode
        /// </summary>
        public bool ChangeDoubleCarCode(string carCode, string newCarCode, DateTime inTime)
        {
            // Parameters bind in order as @p0 old plate, @p1 new plate and @p2 entry time. Returns
            // false when no row matches that plate at that exact time.
            return DbHelperMySQL.ExecuteSql("update tc_usercrdtm_inout set CarCode=@p1 where CarCode=@p0 and InTime=@p2", carCode, newCarCode, inTime) > 0;
        }
    }
}
