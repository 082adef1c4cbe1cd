/*
 * Data dictionary lookups filtered by ItemTypeName, one returning a single item by type and item
 * name and one returning every item of a type, both through BaseBLL's parameterised Select.
 */
using System.Collections.Generic;

namespace DormeVo.BLL
{
    /// <summary>
    /// pb_dictype:数据字典
    /// </summary>
    public partial class pb_dictype : BaseBLL<Model.pb_dictype>
    {
        /// <summary>
        /// 按类型名和项名取一项，没有时为 null
        /// </summary>
        public Model.pb_dictype GetDicTypeModelByItemTypeName(string itemTypeName, string itemName)
        {
            // Both names must match exactly; if several rows match, whichever row the database
            // returns first is used.
            return SelectOne("ItemTypeName=@p0 and ItemName=@p1", itemTypeName, itemName);
        }

        /// <summary>
        /// 某一类型名下的全部项
        /// </summary>
        public List<Model.pb_dictype> GetModelListByItemTypeName(string itemTypeName)
        {
            // Returns an empty list when the type name has no items.
            return Select("ItemTypeName=@p0", itemTypeName);
        }
    }
}
