/*
 * Checks whether a card number already has a remote card issue record.
 */
namespace DormeVo.BLL
{
    /// <summary>
    /// tc_remotecard:远程发卡记录
    /// </summary>
    public partial class tc_remotecard : BaseBLL<Model.tc_remotecard>
    {
        /// <summary>
        /// 卡号是否已远程发过卡
        /// </summary>
        public bool IsExistBySerial(string serial)
        {
            // serial is compared with the CardNo column.
            return SelectOne("CardNo=@p0", serial) != null;
        }
    }
}
