namespace DormeVo.Commons.DogHelp
{
    /// <summary>
    /// doghelper.dll 的返回码
    /// </summary>
    public enum DogStatus
    {
        STATUS_OK = 0
    }
}
