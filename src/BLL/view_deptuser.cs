/*
 * Resolves a plate to its unit-vehicle view row. Empty plates return null without a query.
 */
namespace DormeVo.BLL
{
    /// <summary>
    /// view_deptuser:单位车辆及其单位（视图）
    /// </summary>
    public partial class view_deptuser : BaseBLL<Model.view_deptuser>
    {
        /// <summary>
        /// 车牌所在的单位用户；空车牌为 null
        /// </summary>
        public Model.view_deptuser GetModelByCarCode(string carCode)
        {
            return string.IsNullOrEmpty(carCode) ? null : SelectOne("CarCode=@p0", carCode);
        }
    }
}
