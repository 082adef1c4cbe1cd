/*
 * Adds, looks up and deletes inner-area vehicle records, keyed by plate.
 */
namespace DormeVo.BLL
{
    /// <summary>
    /// tc_usercrdtm_in_auxiliary:辅通道（内场）场内车辆记录
    /// </summary>
    public partial class tc_usercrdtm_in_auxiliary : BaseBLL<Model.tc_usercrdtm_in_auxiliary>
    {
        /// <summary>
        /// Hides the base Add and turns its count into a bool, which is true when at least one row
        /// was inserted.
        /// </summary>
        public new bool Add(Model.tc_usercrdtm_in_auxiliary model)
        {
            return base.Add(model) > 0;
        }

        /// <summary>
        /// 该车牌最新的内场记录，没有时为 null
        /// </summary>
        public Model.tc_usercrdtm_in_auxiliary GetModelByCarCode(string carCode)
        {
            return SelectOne("CarCode=@p0 order by Crdtm desc", carCode);
        }

        /// <summary>
        /// 删除该车牌的全部内场记录；空车牌不删除
        /// </summary>
        public bool DeleteByCarCode(string carCode)
        {
            // The empty check short-circuits, so a null or empty plate returns false without
            // running any SQL.
            return !string.IsNullOrEmpty(carCode) && DbHelperMySQL.ExecuteSql("delete from tc_usercrdtm_in_auxiliary where CarCode=@p0", carCode) > 0;
        }
    }
}
