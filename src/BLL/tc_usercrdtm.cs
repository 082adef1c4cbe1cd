/*
 * Recognition entry/exit records. They are found by plate and time, can have their two plates
 * swapped, and are checked for a recent duplicate, which gets its image refreshed.
 */
using System;

namespace DormeVo.BLL
{
    /// <summary>
    /// tc_usercrdtm:车辆识别进出记录
    /// </summary>
    public partial class tc_usercrdtm : BaseBLL<Model.tc_usercrdtm>
    {
        /// <summary>
        /// 某车牌在 inTime 的进场记录
        /// </summary>
        public Model.tc_usercrdtm GetModelByCarCodeAndTime(string carCode, DateTime inTime)
        {
            // InOrOut=0 limits the match to entry records at exactly this Crdtm.
            return SelectOne("CarCode=@p0 and Crdtm=@p1 and InOrOut=0", carCode, inTime);
        }

        /// <summary>
        /// 双相机切换车牌：把 crdtm 时刻以 carCode 为主车牌的记录的 CarCode 与 CarCode2 对调
        /// </summary>
        public bool ChangeDoubleCarCodeByCarCode1(string carCode, DateTime crdtm)
        {
            // MySQL applies single-table assignments left to right, so CarCode takes CarCode2
            // first and CarCode2 then takes @p0, which equals the old CarCode; A/B becomes B/A.
            return DbHelperMySQL.ExecuteSql("update tc_usercrdtm set CarCode=CarCode2, CarCode2=@p0 where CarCode=@p0 and Crdtm=@p1", carCode, crdtm) > 0;
        }

        /// <summary>
        /// 重复记录时间（repeatRecordTime 秒）内，同一车牌同一方向同一区域是否已有记录；有时把该记录的图片换成最新的
        /// </summary>
        public bool OutTimeInOneMintuesByCarCode(string carCode, string imagePath, int repeatRecordTime, string isIn, int parkingLotID)
        {
            // The window starts repeatRecordTime seconds before now, so 60 covers the last minute.
            // isIn is passed as text for InOrOut, and the newest matching record is taken.
            Model.tc_usercrdtm model = SelectOne("CarCode=@p0 and InOrOut=@p1 and ParkingLotID=@p2 and Crdtm>=@p3 order by Crdtm desc",
                carCode, isIn, parkingLotID, DateTime.Now.AddSeconds(-repeatRecordTime));
            if (model == null)
                return false;
            model.ImagePath = imagePath;
            // Update rewrites every column of that record by its key; only ImagePath has changed.
            Update(model);
            // Returns true because a duplicate was found; the update result does not affect it.
            return true;
        }
    }
}
