/*
 * Keeps one reduction-type row per coupon card_id and kind, creating it on first use. Separately,
 * it answers whether a kind has any coupon-backed rows, that is, rows with a non-empty card_id.
 */
using System;

namespace DormeVo.BLL
{
    /// <summary>
    /// tc_Charge_JM:减免类型，主键 JMTypeId
    /// </summary>
    public partial class tc_Charge_JM : BaseBLL<Model.tc_Charge_JM>
    {
        /// <summary>
        /// 行呗优惠券的减免类型：按券的 card_id 和分类（JMKind）找已有的一行，没有时新增，返回 JMTypeId
        /// </summary>
        public int CreateOrGetJMTypeIdByXB_card_id(int discount_type_int, string jMTypeName, string jMNote, int discount_key_int, int discount_value_int, string card_id, string mch_id, string mch_name)
        {
            // Both card_id and JMKind must match, so the same card_id under another kind gets its
            // own row.
            Model.tc_Charge_JM model = SelectOne("card_id=@p0 and JMKind=@p1", card_id, discount_type_int);
            if (model != null)
                return model.JMTypeId;
            // Fields not set here keep their defaults; with a zero key, BaseBLL.Add lets
            // AUTO_INCREMENT choose it and returns the new key.
            return Add(new Model.tc_Charge_JM
            {
                JMKind = discount_type_int,
                JMTypeName = jMTypeName,
                JMNote = jMNote,
                discount_key = discount_key_int,
                discount_value = discount_value_int,
                card_id = card_id,
                mch_id = mch_id,
                mch_name = mch_name
            });
        }

        /// <summary>
        /// 该分类是否是行呗优惠券的减免类型（有 card_id 的减免类型）
        /// </summary>
        public bool IsXBJM(int jMKind)
        {
            // card_id<>'' is false for "" and not true for NULL, so only rows with a real card_id
            // are counted.
            return Convert.ToInt32(DbHelperMySQL.GetSingle("select count(1) from tc_Charge_JM where JMKind=@p0 and card_id<>''", jMKind)) > 0;
        }
    }
}
