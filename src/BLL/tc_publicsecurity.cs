/*
 * Lists special-plate or control rules of one TagType, optionally narrowed by an extra condition.
 */
using System.Collections.Generic;

namespace DormeVo.BLL
{
    /// <summary>
    /// tc_publicsecurity:特殊车牌标识（TagType 1）/ 车辆管制规则（TagType 101）
    /// </summary>
    public partial class tc_publicsecurity : BaseBLL<Model.tc_publicsecurity>
    {
        /// <summary>
        /// 某一类（TagType）的规则，strWhere 为附加条件（可空）
        /// </summary>
        public List<Model.tc_publicsecurity> GetModelList(string strWhere, int tagType)
        {
            // The extra condition is wrapped in parentheses, so "a or b" becomes "TagType=@p0 and
            // (a or b)" and cannot get past the TagType filter.
            return Select("TagType=@p0" + (string.IsNullOrWhiteSpace(strWhere) ? "" : " and (" + strWhere + ")"), tagType);
        }
    }
}
