using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_usercrdtm:车辆识别进出记录
    /// </summary>
    [Serializable]
    public partial class tc_usercrdtm
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordId { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }
        /// <summary>
        /// 第二车牌号
        /// </summary>
        public string CarCode2 { get; set; }
        /// <summary>
        /// 纠正前车牌
        /// </summary>
        public string OldCarCode { get; set; }
        /// <summary>
        /// 用户名称
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string Serial { get; set; }
        /// <summary>
        /// 车辆类型
        /// </summary>
        public int CarType { get; set; }
        /// <summary>
        /// 收费规则ID
        /// </summary>
        public int ChargeRuleID { get; set; }
        /// <summary>
        /// 通道ID
        /// </summary>
        public int ChannelID { get; set; }
        /// <summary>
        /// 区域ID
        /// </summary>
        public int ParkingLotID { get; set; }
        /// <summary>
        /// 0=进，1=出
        /// </summary>
        public int InOrOut { get; set; }
        /// <summary>
        /// 进出时间
        /// </summary>
        public DateTime Crdtm { get; set; }
        /// <summary>
        /// 图片路径
        /// </summary>
        public string ImagePath { get; set; }
        /// <summary>
        /// 车辆颜色
        /// </summary>
        public string CarColor { get; set; }
        /// <summary>
        /// 车辆品牌
        /// </summary>
        public string CarLabel { get; set; }
        /// <summary>
        /// 车型ID
        /// </summary>
        public int CarStyleid { get; set; }
        /// <summary>
        /// GUID
        /// </summary>
        public string GUID { get; set; }
        /// <summary>
        /// 车标
        /// </summary>
        public string CarBrand { get; set; }
        /// <summary>
        /// 车牌颜色
        /// </summary>
        public string Plate_Color { get; set; }
        /// <summary>
        /// 车身颜色
        /// </summary>
        public string Vehicle_Color { get; set; }
        /// <summary>
        /// 车辆类型（相机）
        /// </summary>
        public int Vehicle_Type { get; set; }
        /// <summary>
        /// 识别可信度
        /// </summary>
        public string Reliability { get; set; }
        #endregion Model
    }
}
