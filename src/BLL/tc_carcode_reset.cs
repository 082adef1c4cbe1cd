/*
 * Plate correction records stored through BaseBLL, with a bool Add wrapper.
 */
namespace DormeVo.BLL
{
    /// <summary>
    /// tc_carcode_reset:纠正车牌记录
    /// </summary>
    public partial class tc_carcode_reset : BaseBLL<Model.tc_carcode_reset>
    {
        /// <summary>
        /// Hides BaseBLL.Add; it is true when the returned key is greater than 0.
        /// </summary>
        public new bool Add(Model.tc_carcode_reset model)
        {
            return base.Add(model) > 0;
        }
    }
}
