namespace DormeVo.BLL
{
    /// <summary>
    /// pb_holidayinfo:节假日收费时段
    /// </summary>
    public partial class pb_holidayinfo : BaseBLL<Model.pb_holidayinfo>
    {
    }
}
