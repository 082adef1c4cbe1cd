namespace DormeVo.BLL
{
    /// <summary>
    /// pb_similarcarcode:相似车牌对照
    /// </summary>
    public partial class pb_similarcarcode : BaseBLL<Model.pb_similarcarcode>
    {
    }
}
