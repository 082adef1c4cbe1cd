namespace DormeVo.Commons.Extensions.StorageClass
{
    /// <summary>
    /// 车场设备树节点类型，以 int 文本作为 node_type_no 收发（OperateRecordsClass）
    /// </summary>
    public enum CarParkNodeType
    {
        /// <summary>车场</summary>
        CarParkInfo = 0,
        /// <summary>区域</summary>
        Area = 1,
        /// <summary>车道</summary>
        Lane = 2,
        /// <summary>机器人</summary>
        JQRXMachine = 3
    }
}
