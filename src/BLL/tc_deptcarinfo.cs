/*
 * Tells whether a plate is registered as a unit vehicle.
 */
namespace DormeVo.BLL
{
    /// <summary>
    /// tc_deptcarinfo:单位车辆
    /// </summary>
    public partial class tc_deptcarinfo : BaseBLL<Model.tc_deptcarinfo>
    {
        /// <summary>
        /// 车牌是否登记为单位车辆
        /// </summary>
        public bool IsExist_CarCode(string carCode)
        {
            // Null or "" returns false without querying; otherwise the plate must match CarCode
            // exactly.
            return !string.IsNullOrEmpty(carCode) && SelectOne("CarCode=@p0", carCode) != null;
        }
    }
}
