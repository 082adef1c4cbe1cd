namespace DormeVo.Model
{
    /// <summary>
    /// 开闸记录类型（tc_opengaterecord 存其 int）。取值与 DormeVo.Commons.VideoRecognition.OpenGateType 一致。
    /// </summary>
    public enum OpenGateRecordType
    {
        /// <summary>
        /// 手控盒开闸（= OpenGateType.HandControlOpenGate）
        /// </summary>
        HANDCONTROL = 6
    }
}
