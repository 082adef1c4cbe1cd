namespace DormeVo.Commons.CommonData
{
    /// <summary>
    /// 零收费时出口闸门状态（CarChargeData.zeroOpenGate）。本库只传递该值、不使用任何成员，取值由调用程序约定
    /// </summary>
    public enum GateStatusType
    {
    }
}
