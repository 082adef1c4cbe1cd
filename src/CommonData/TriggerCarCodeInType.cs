namespace DormeVo.Commons.CommonData
{
    /// <summary>
    /// 触发入场的类型。TriggerCarCodeInData.IsAllowIn 按成员名判断：以 "Not" 开头的表示不允许入场
    /// </summary>
    public enum TriggerCarCodeInType
    {
        /// <summary>正常入场</summary>
        In_Normal = 0,
        /// <summary>不允许入场</summary>
        NotAllowIn = 1
    }
}
