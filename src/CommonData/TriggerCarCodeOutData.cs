/*
 * Holds the data passed along when a plate is triggered at a channel: the entry record, the
 * channel ID, the plate text and the exit mode. The constructor fills these four properties. The
 * mode defaults to OpenGate, and isNeedOpenGate stays false until a caller sets it.
 */
using DormeVo.BLL;
using DormeVo.Model;

namespace DormeVo.Commons.CommonData
{
    /// <summary>
    /// 车辆数据传输
    /// </summary>
    public class TriggerCarCodeOutData
    {
        private Model.tc_usercrdtm_in _modeltc_usercrdtm_in;
        /// <summary>
       /// 进场对象
        /// </summary>
        public Model.tc_usercrdtm_in modeltc_usercrdtm_in
        {
            get { return _modeltc_usercrdtm_in; }
            set { _modeltc_usercrdtm_in = value; }
        }

        private int _channelID;
        /// <summary>
        /// 通道ID
        /// </summary>
        public int channelID
        {
            get { return _channelID; }
            set { _channelID = value; }
        }

        private string _triggerCarCode;
        /// <summary>
        /// 车牌
        /// </summary>
        public string triggerCarCode
        {
            get { return _triggerCarCode; }
            set { _triggerCarCode = value; }
        }
        /// <summary>
        /// Nothing in this class acts on these modes. Code that receives the object reads
        /// triggerCarCodeOutMode to decide how the exit is handled.
        /// </summary>
        public enum TriggerCarCodeOutMode
        {
            OpenGate,ReCharge,ReChargeForChange
        }
        private TriggerCarCodeOutMode _triggerCarCodeOutMode;

        /// <summary>
        /// 出场模式
        /// </summary>
        public TriggerCarCodeOutMode triggerCarCodeOutMode
        {
            get { return _triggerCarCodeOutMode; }
            set { _triggerCarCodeOutMode = value; }
        }

        /// <summary>
        /// This is a public field rather than a property. The constructor does not touch it, so it
        /// stays false unless set after construction.
        /// </summary>
        public bool isNeedOpenGate = false;

        /// <summary>
        /// The arguments are stored without validation, so a null record or plate is kept as given.
        /// Omitting the last argument selects OpenGate.
        /// </summary>
        public TriggerCarCodeOutData(Model.tc_usercrdtm_in modeltc_usercrdtm_in, int channelID, string triggerCarCode,TriggerCarCodeOutMode triggerCarCodeOutMode=TriggerCarCodeOutMode.OpenGate)
        {
            this.modeltc_usercrdtm_in = modeltc_usercrdtm_in;
            this.channelID = channelID;
            this.triggerCarCode = triggerCarCode;
            this.triggerCarCodeOutMode = triggerCarCodeOutMode;
        }
    }
}
