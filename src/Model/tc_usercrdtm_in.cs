using System;

namespace DormeVo.Model
{
    /// <summary>
    /// tc_usercrdtm_in:场内车辆记录
    /// </summary>
    [Serializable]
    public partial class tc_usercrdtm_in
    {
        #region Model
        /// <summary>
        /// 记录ID
        /// </summary>
        public int RecordID { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }
        /// <summary>
        /// 第二车牌号
        /// </summary>
        public string CarCode2 { get; set; }
        /// <summary>
        /// 识别车牌（纠正前）
        /// </summary>
        public string RecognizeCarCode { get; set; }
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
        /// 入场通道ID
        /// </summary>
        public int ChannelID { get; set; }
        /// <summary>
        /// 区域ID
        /// </summary>
        public int ParkingLotID { get; set; }
        /// <summary>
        /// 入场时间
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
        /// 接口扩展数据
        /// </summary>
        public string InterfaceEx { get; set; }
        /// <summary>
        /// 车辆类型（相机）
        /// </summary>
        public int Vehicle_Type { get; set; }
        /// <summary>
        /// 车身颜色
        /// </summary>
        public string Vehicle_Color { get; set; }
        /// <summary>
        /// 车牌颜色
        /// </summary>
        public string Plate_Color { get; set; }
        /// <summary>
        /// 特征码
        /// </summary>
        public string FeaturesCode { get; set; }
        /// <summary>
        /// 车标
        /// </summary>
        public string CarBrand { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Note { get; set; }
        #endregion Model
    }
}
