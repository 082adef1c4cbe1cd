using System;

namespace DormeVo.BLL
{
    /// <summary>
    /// tc_channel:通道（车道），主键 ChannelID
    /// </summary>
    public partial class tc_channel : BaseBLL<Model.tc_channel>
    {
        /// <summary>
        /// 按上报给平台的 GUID 取通道；空 GUID 为 null
        /// </summary>
        public Model.tc_channel GetModelByGUID(string guid)
        {
            return string.IsNullOrEmpty(guid) ? null : SelectOne("GUID=@p0", guid);
        }

        /// <summary>
        /// 某一方向（0 入口，1 出口）的通道数
        /// </summary>
        public int Get_ChannelCounts(int inOrOut)
        {
            return Convert.ToInt32(DbHelperMySQL.GetSingle("select count(1) from tc_channel where InOrOut=@p0", inOrOut));
        }
    }
}
