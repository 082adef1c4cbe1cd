/*
 * Reads the newest trigger record of a channel through BaseBLL.
 */
namespace DormeVo.BLL
{
    /// <summary>
    /// tc_cartriggerrecords:车辆触发（识别）记录
    /// </summary>
    public partial class tc_cartriggerrecords : BaseBLL<Model.tc_cartriggerrecords>
    {
        /// <summary>
        /// 通道上最新的一条触发记录，没有时为 null
        /// </summary>
        public Model.tc_cartriggerrecords GetModelByChannelID(int channelID)
        {
            // SelectOne appends limit 1 after this order by; RecordId desc decides between records
            // that share a TriggerDate.
            return SelectOne("ChannelID=@p0 order by TriggerDate desc, RecordId desc", channelID);
        }
    }
}
