/*
 * Carries one plate-entry event (camera serial, plate, channel, entry time, trigger type, user
 * type) and decides from the trigger type whether entry is allowed. Both value constructors end in
 * the full one, which copies every argument into its property; no constructor sets isNeedOpenGate,
 * so it stays false until a caller changes it.
 */
using System;

namespace DormeVo.Commons.CommonData
{
    /// <summary>
    /// 触发车牌入场的数据
    /// </summary>
    public class TriggerCarCodeInData
    {
        /// <summary>
        /// 相机序列号
        /// </summary>
        public string serial { get; set; }
        /// <summary>
        /// 车牌
        /// </summary>
        public string carCode { get; set; }
        /// <summary>
        /// 通道ID
        /// </summary>
        public int channelID { get; set; }
        /// <summary>
        /// 进场时间
        /// </summary>
        public DateTime inTime { get; set; }
        /// <summary>
        /// 触发类型
        /// </summary>
        public TriggerCarCodeInType triggerCarCodeInType { get; set; }

        //该属性用来标记该数据是否需要开闸
        public bool isNeedOpenGate = false;

        public int usertype { get; set; }

        /// <summary>
        /// 触发车牌入场的数据
        /// </summary>
        public TriggerCarCodeInData()
        {

        }

        /// <summary>
        /// 触发车牌入场的数据
        /// </summary>
        /// <param name="inTime">进场时间</param>
        /// <param name="carCode">车牌</param>
        /// <param name="channelID">通道ID</param>
        public TriggerCarCodeInData(string carCode, int channelID, DateTime inTime,int usertype = 0, string serial = "")
            :this(carCode,channelID,inTime,TriggerCarCodeInType.In_Normal, usertype,serial)
        {

        }

        /// <summary>
        /// 触发车牌入场的数据
        /// </summary>
        /// <param name="inTime">进场时间</param>
        /// <param name="carCode">车牌</param>
        /// <param name="channelID">通道ID</param>
        public TriggerCarCodeInData(string carCode, int channelID, DateTime inTime, TriggerCarCodeInType triggerCarCodeInType, int usertype, string serial = "")
        {
            // The shorter constructor reaches here with trigger type In_Normal, and there serial
            // defaults to an empty string and usertype to 0.
            this.carCode = carCode;
            this.channelID = channelID;
            this.inTime = inTime;
            this.triggerCarCodeInType = triggerCarCodeInType;
            this.usertype = usertype;
            this.serial = serial;
        }

        public static bool IsAllowIn(TriggerCarCodeInType type)
        {
            // Allowed unless the enum member's name begins with "Not" in any letter case, so
            // In_Normal passes; a value with no named member prints as its number and therefore
            // passes too.
            return !type.ToString().StartsWith("Not", true, System.Globalization.CultureInfo.InvariantCulture);
        }

    }
}
