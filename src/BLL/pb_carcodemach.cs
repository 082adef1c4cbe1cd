namespace DormeVo.BLL
{
    /// <summary>
    /// pb_carcodemach:车牌易混淆字符对照
    /// </summary>
    public partial class pb_carcodemach : BaseBLL<Model.pb_carcodemach>
    {
    }
}
