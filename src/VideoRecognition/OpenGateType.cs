namespace DormeVo.Commons.VideoRecognition
{
    /// <summary>
    /// 开闸类型；其 int 值作为开闸记录类型存入 tc_opengaterecord（与 DormeVo.Model.OpenGateRecordType 一致）
    /// </summary>
    public enum OpenGateType
    {
        /// <summary>识别开闸</summary>
        RecognitionOPenGate = 0,
        /// <summary>远程开闸</summary>
        RemoteOpenGate = 1,
        /// <summary>远程关闸</summary>
        RemoteCloseGate = 2,
        /// <summary>紧急开闸（常开）</summary>
        UrgentOpenGate = 3,
        /// <summary>紧急关闸（常关）</summary>
        UrgentClosenGate = 4,
        /// <summary>解除紧急状态</summary>
        RemoveUrgent = 5,
        /// <summary>手控盒开闸</summary>
        HandControlOpenGate = 6
    }
}
