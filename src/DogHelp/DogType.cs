namespace DormeVo.Commons.DogHelp
{
    /// <summary>
    /// 加密狗数据类型（狗数据前两位）；0 表示未初始化，由 DogInfoHelp 单独处理
    /// </summary>
    public enum DogType
    {
        /// <summary>试用</summary>
        TrialSetup = 1,
        /// <summary>正式安装（注册类型 2）</summary>
        OnSetup = 2,
        /// <summary>未安装</summary>
        UnSetup = 3
    }
}
