namespace DormeVo.BLL
{
    /// <summary>
    /// tc_channelcontrol:通道管制
    /// </summary>
    public partial class tc_channelcontrol : BaseBLL<Model.tc_channelcontrol>
    {
    }
}
