/*
 * Reads and removes in-park vehicle records through SelectOne and raw SQL sent to DbHelperMySQL.
 * The delete method also writes an audit row into tc_clearcarinfo in the same SQL call.
 */
using System;

namespace DormeVo.BLL
{
    /// <summary>
    /// tc_usercrdtm_in:场内车辆记录，主键 RecordID
    /// </summary>
    public partial class tc_usercrdtm_in : BaseBLL<Model.tc_usercrdtm_in>
    {
        /// <summary>
        /// 该车牌最新的场内记录，没有时为 null
        /// </summary>
        public Model.tc_usercrdtm_in GetModelByCarCode(string carCode)
        {
            // Sorting by Crdtm in descending order puts the newest entry first when a plate has
            // several records.
            return SelectOne("CarCode=@p0 order by Crdtm desc", carCode);
        }

        /// <summary>
        /// 该车牌以 inTime 进场的记录是否还在场内
        /// </summary>
        public bool IsExistByCarCodeAndInTime(string carCode, DateTime inTime)
        {
            return SelectOne("CarCode=@p0 and Crdtm=@p1", carCode, inTime) != null;
        }

        /// <summary>
        /// 删除场内记录，并记一条清除车辆信息记录（tc_clearcarinfo）
        /// </summary>
        public bool DeleteModelAndAddClearCarInfoRecord(Model.tc_usercrdtm_in model, int operatorID, string operatorName)
        {
            // @p0 is shared by both statements, so the deleted RecordID becomes InRecordID.
            // ClearTime comes from the local clock at the moment of the call.
            return DbHelperMySQL.ExecuteSql("delete from tc_usercrdtm_in where RecordID=@p0;"
                + "insert into tc_clearcarinfo(InRecordID,CarCode,Crdtm,ChannelID,ParkingLotID,OperatorID,OperatorName,ClearTime) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7)",
                model.RecordID, model.CarCode, model.Crdtm, model.ChannelID, model.ParkingLotID, operatorID, operatorName, DateTime.Now) > 0;
        }
    }
}
