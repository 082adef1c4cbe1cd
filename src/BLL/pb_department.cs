namespace DormeVo.BLL
{
    /// <summary>
    /// pb_department:单位（主键 RecordId = view_deptuser.DeptId）
    /// </summary>
    public partial class pb_department : BaseBLL<Model.pb_department>
    {
    }
}
