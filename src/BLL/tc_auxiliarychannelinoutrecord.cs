/*
 * Inner-channel entry and exit records stored through BaseBLL, with a bool Add on top.
 */
namespace DormeVo.BLL
{
    /// <summary>
    /// tc_auxiliarychannelinoutrecord:辅通道（内场）进出记录
    /// </summary>
    public partial class tc_auxiliarychannelinoutrecord : BaseBLL<Model.tc_auxiliarychannelinoutrecord>
    {
        /// <summary>
        /// Hides BaseBLL.Add, which returns the key; calls through a base reference still get the
        /// int.
        /// </summary>
        public new bool Add(Model.tc_auxiliarychannelinoutrecord model)
        {
            // True when the key is positive: the generated id, or the id the model already
            // carried.
            return base.Add(model) > 0;
        }
    }
}
