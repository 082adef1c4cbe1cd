namespace DormeVo.Commons.CommonData
{
    /// <summary>
    /// 出场缴费类型（CarChargeData.carChargeType）。本库只传递该值、不使用任何成员，取值由调用程序约定
    /// </summary>
    public enum CarChargeType
    {
    }
}
