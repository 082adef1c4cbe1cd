/*
 * Inserts a gate-opening row directly with SQL, with no model class.
 */
using System;

namespace DormeVo.BLL
{
    /// <summary>
    /// tc_opengaterecord:开闸记录，没有 Model 类
    /// </summary>
    public partial class tc_opengaterecord
    {
        /// <summary>
        /// 新增一条开闸记录（openType 为 OpenGateType / OpenGateRecordType 的 int）
        /// </summary>
        public bool Add(int channelID, int openType, string imagePath, int operatorID, DateTime openDate, string triggerCarCode, DateTime? triggerDate, string reasons)
        {
            // The eight values bind to @p0–@p7 in the order listed; a null triggerDate or string
            // is stored as NULL through DBNull.
            return DbHelperMySQL.ExecuteSql("insert into tc_opengaterecord(ChannelID,OpenType,ImagePath,OperatorID,OpenDate,TriggerCarCode,TriggerDate,Reasons) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7)",
                channelID, openType, imagePath, operatorID, openDate, triggerCarCode, triggerDate, reasons) > 0;
        }
    }
}
