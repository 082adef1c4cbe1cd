/*
 * Resolves long-term users by plate or card serial. The bool helpers wrap these lookups, so an
 * empty plate or serial yields false.
 */
namespace DormeVo.BLL
{
    /// <summary>
    /// tc_userinfo:长期用户（一个用户可登记 CarCode、CarCode1 … CarCode4 五个车牌）
    /// </summary>
    public partial class tc_userinfo : BaseBLL<Model.tc_userinfo>
    {
        /// <summary>
        /// 车牌是其 CarCode…CarCode4 之一的用户；空车牌为 null
        /// </summary>
        public Model.tc_userinfo GetModelByCarCode(string carCode)
        {
            if (string.IsNullOrEmpty(carCode))
                return null;
            // @p0 is compared against all five plate columns. Ordering by RecordId puts the user
            // with the lowest RecordId first when a plate is registered to several users.
            return SelectOne("(CarCode=@p0 or CarCode1=@p0 or CarCode2=@p0 or CarCode3=@p0 or CarCode4=@p0) order by RecordId", carCode);
        }

        /// <summary>
        /// 按卡号取用户；空卡号为 null
        /// </summary>
        public Model.tc_userinfo GetModelBySerial(string serial)
        {
            return string.IsNullOrEmpty(serial) ? null : SelectOne("Serial=@p0", serial);
        }

        /// <summary>
        /// 车牌是否属于某个长期用户
        /// </summary>
        public bool Get_UserInfo(string carCode)
        {
            return GetModelByCarCode(carCode) != null;
        }

        public bool IsExistBySerial(string serial)
        {
            return GetModelBySerial(serial) != null;
        }

        /// <summary>
        /// 取消该卡的白名单（IsWhiteList 置 0）
        /// </summary>
        public bool Delete_WhiteBySerial(string serial)
        {
            // The serial is passed straight through. Every row with that Serial is updated, and
            // false means no row changed.
            return DbHelperMySQL.ExecuteSql("update tc_userinfo set IsWhiteList=0 where Serial=@p0", serial) > 0;
        }
    }
}
