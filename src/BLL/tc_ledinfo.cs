namespace DormeVo.BLL
{
    /// <summary>
    /// tc_ledinfo:LED 显示屏
    /// </summary>
    public partial class tc_ledinfo : BaseBLL<Model.tc_ledinfo>
    {
    }
}
