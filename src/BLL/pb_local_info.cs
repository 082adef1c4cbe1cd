namespace DormeVo.BLL
{
    /// <summary>
    /// pb_local_info:本机信息键值（ItemKey → ItemValue），没有 Model 类
    /// </summary>
    public partial class pb_local_info
    {
        /// <summary>
        /// 按键取值，没有时为 ""
        /// </summary>
        public string GetItemValueByKey(string itemKey)
        {
            object obj = DbHelperMySQL.GetSingle("select ItemValue from pb_local_info where ItemKey=@p0 limit 1", itemKey);
            return obj == null ? "" : obj.ToString();
        }
    }
}
