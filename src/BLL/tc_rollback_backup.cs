namespace DormeVo.BLL
{
    /// <summary>
    /// tc_rollback_backup:回滚备份（主键 Recordid 由调用方用 GetMaxId 给出）
    /// </summary>
    public partial class tc_rollback_backup : BaseBLL<Model.tc_rollback_backup>
    {
        public new bool Add(Model.tc_rollback_backup model)
        {
            return base.Add(model) > 0;
        }
    }
}
