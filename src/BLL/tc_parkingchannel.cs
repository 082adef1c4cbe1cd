namespace DormeVo.BLL
{
    /// <summary>
    /// tc_parkingchannel:道闸（区域下的出入口）
    /// </summary>
    public partial class tc_parkingchannel : BaseBLL<Model.tc_parkingchannel>
    {
    }
}
