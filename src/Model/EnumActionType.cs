namespace DormeVo.Model
{
    /// <summary>
    /// 用户操作日志的操作类型（pb_useractionlogs.ActionType，存 int）
    /// </summary>
    public enum EnumActionType
    {
        /// <summary>
        /// 检索
        /// </summary>
        检索 = 1
    }
}
