namespace DormeVo.Commons.DogHelp
{
    /// <summary>
    /// 加密狗数据区（传给 doghelper.dll 的容器序号）
    /// </summary>
    public enum DogContainerName
    {
        Container3 = 3
    }
}
