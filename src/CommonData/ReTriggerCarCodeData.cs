/*
 * Holds the data for one repeated trigger on a channel as plain settable properties. Nothing here
 * checks, converts or parses a value.
 */
namespace DormeVo.Commons.CommonData
{
    public class ReTriggerCarCodeData
    {
        private int _channelID;
        private int _triggerRecordID;
        private string _carCode;
        /// <summary>
        /// Kept as text rather than a date type, so its format is whatever the code that fills it
        /// writes.
        /// </summary>
        private string _evetTime;
        private int _allowHasPlateNoScanCodeIn;//是否允许有车牌扫码进入

        public int channelID
        {
            get { return _channelID; }
            set { _channelID = value; }
        }
        public int triggerRecordID
        {
            get { return _triggerRecordID; }
            set { _triggerRecordID = value; }
        }
        public string carCode
        {
            get { return _carCode; }
            set { _carCode = value; }
        }
        public string evetTime
        {
            get { return _evetTime; }
            set { _evetTime = value; }
        }
        public int allowHasPlateNoScanCodeIn
        {
            get { return _allowHasPlateNoScanCodeIn; }
            set { _allowHasPlateNoScanCodeIn = value; }
        }
    }
}
