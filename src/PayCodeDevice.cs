/*
 * Drives a payment-code scanning device through static TWClientsSDK calls and passes scanned codes
 * to subscribers. The constructor builds an XML identity string from lane, IP, mask, gateway and
 * port. Every instance call passes that string to the SDK to address this device. Init registers
 * ProcessPayCodeCallback; scan results then arrive as XML, are matched against this instance's IP
 * and lane ID, and are raised as PayCodeCallbackEvent. The usual order is Init, StartScan with
 * amount and plate, receiving the event, then StopScan. SDK exceptions are logged, and the methods
 * return false, an empty string or their default status.
 */
using DormeVo.Model;
using Commons.Forms;
using Google.ProtocolBuffers.FieldAccess;
using System;
using System.Text;
using System.Xml;
using Util;

namespace DormeVo.Commons
{
    /// <summary>
    /// 支付宝扫码设备
    /// </summary>
    public class PayCodeDevice
    {
        /// <summary>
        /// 扫码回调
        /// </summary>
        TWClientsSDK.TH_COMMON_SCAN_INFO_CALLBACK funcPayCodeCallBack;
        /// <summary>
        /// 对象ID
        /// </summary>
        string KeyInfo;
        #region 对外属性
        public string StationNo { get; set; }
        public string LaneID { get; set; }
        public string IP { get; set; }
        public string Mask { get; set; }
        public string GateWay { get; set; }
        public int Port { get; set; }
        /// <summary>
        /// IsInit and IsScaned mirror the last results of Init, StartScan and StopScan. They are
        /// not read back from the device.
        /// </summary>
        public bool IsInit { get; set; }
        public bool IsScaned { get; set; }
        public int Status = 1;
        #endregion

        #region 事件
        /// <summary>
        /// 扫码返回付款码
        /// </summary>
        public event EventHandler<PayCodeCallbackEventArgs> PayCodeCallbackEvent;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="LaneID">通道ID</param>
        /// <param name="IP">设备IP</param>
        /// <param name="Mask">掩码</param>
        /// <param name="GateWay">网关</param>
        /// <param name="Port">端口</param>
        public PayCodeDevice(string LaneID, string IP, string Mask, string GateWay, int Port,string StationNo)
        {
            this.LaneID = LaneID;
            this.IP = IP;
            this.Mask = Mask;
            this.GateWay = GateWay;
            this.Port = Port;
            this.StationNo = StationNo;
            // KeyInfo is built once, here. Changing IP or LaneID afterwards does not change the
            // device the SDK addresses. It does change the values the callback compares against,
            // so incoming scans may no longer match.
            KeyInfo = string.Format("<?xml version=\"1.0\"?><InitInfo><sLaneID>{0}</sLaneID><sIP>{1}</sIP><sMask>{2}</sMask><sGateWay>{3}</sGateWay><nPort>{4}</nPort></InitInfo>", LaneID, IP, Mask, GateWay, Port);
        }
        #endregion
        #region 函数

        /// <summary>
        /// 初始化设备
        /// </summary>
        public bool Init()
        {
            bool result = false;
            try
            {

                // The method is stored in the field before it is passed, so the instance
                // registered with the SDK is the one that stays referenced.
                funcPayCodeCallBack = ProcessPayCodeCallback;
                result = IsInit = TWClientsSDK.IF_InitEnvironment(KeyInfo, funcPayCodeCallBack);

            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("支付宝扫码设备,初始化,异常" + ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <returns></returns>
        public static bool Close()
        {
            // Close is static and passes no KeyInfo, so it is not scoped to a single device
            // instance.
            bool result = false;
            try
            {
                result = TWClientsSDK.IF_Destroy();
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("支付宝扫码设备,关闭,异常" + ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// 开始扫描
        /// </summary>
        public bool StartScan(int Money, string carCode, int color = 0)
        {
            bool result = false;
            try
            {
                // For example, Money 500, carCode "X" and color 0 produce <Money>500</Money>,
                // <License>X</License> and <VColor>0</VColor> inside MMI/Data. The length passed
                // next is the string's character count.
                string paramContext = "<?xml version=\"1.0\"?><MMI> <Data>  <Money>" + Money + "</Money>  <License>" + carCode + "</License> <VColor>" + color + "</VColor> </Data></MMI>";
                result = IsScaned = TWClientsSDK.IF_StartScan(paramContext, paramContext.Length, 1, KeyInfo);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("支付宝扫码设备,启动扫码,异常" + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// 停止扫描
        /// </summary>
        public bool StopScan()
        {
            bool result = false;
            try
            {
                // The SDK is asked to stop only if this object recorded a started scan; otherwise
                // the result is false. IsScaned is cleared only when the stop succeeds, so a
                // failed stop can be retried.
                if (IsScaned)
                {
                    result = TWClientsSDK.IF_StopScan(KeyInfo);
                    IsScaned = !result;
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("支付宝扫码设备,停止扫码,异常" + ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// 设置扫码设备文字和语音
        /// </summary>
        public bool SetWordVoice(string word, string voice)
        {
            bool result = false;
            try
            {
                // The SDK takes voice before word, the reverse of this method's parameter order.
                // Each length is a character count. A null word or voice throws, which is caught,
                // so the result is false.
                result = TWClientsSDK.IF_SetMMI(new StringBuilder(voice), voice.Length, new StringBuilder(word), word.Length, KeyInfo);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("支付宝扫码设备,设置语音文字,异常" + ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// 获取序列号
        /// </summary>
        /// <returns></returns>
        public string GetSerialNumber()
        {
            string serial = "";
            try
            {
                // size starts at the buffer's capacity, the room the SDK may write into. The text
                // is trimmed to the size the SDK reports.
                StringBuilder serialBuffer = new StringBuilder(64);
                int size = serialBuffer.Capacity;
                if (TWClientsSDK.IF_GetSerialNum(serialBuffer, ref size, KeyInfo) && size > 0)
                {
                    // If the SDK reports a size larger than the text actually written, Substring
                    // throws. The catch logs it and an empty serial is returned.
                    serial = serialBuffer.ToString().Substring(0, size);
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("支付宝扫码设备,获取序列号,异常" + ex.ToString());
            }
            return serial;
        }
        /// <summary>
        /// 获取状态
        /// </summary>
        /// <returns></returns>
        public int GetStatus()
        {
            // status starts at 1, so if the SDK call throws, the caller gets 1. GetStatusMessage
            // shows 1 as a network communication fault.
            int status = 1;
            try
            {
                TWClientsSDK.IF_GetComponentStatus(ref status, KeyInfo);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("支付宝扫码设备,获取设备状态,异常" + ex.ToString());
            }
            return status;
        }
        #endregion

        #region 处理设备回调
        /// <summary>
        /// 处理支付宝扫码器扫码回调
        /// </summary>
        /// <param name="option"></param>
        /// <param name="result"></param>
        public void ProcessPayCodeCallback(int option, StringBuilder result)
        {
            try
            {
                // Only option 1 is processed. Callbacks with any other option value are ignored.
                if (1 == option)
                {
                    string payInfo = result.ToString();
                    if (!string.IsNullOrEmpty(payInfo))
                    {
                        LogFile.WriteLogMessage("支付宝扫码设备,处理扫码设备回调：" + payInfo);
                        XmlDocument xml = new XmlDocument();
                        xml.LoadXml(payInfo);
                        // The payload must have a ScanInfo root with sIP, sLaneID and sQRCode
                        // children. A missing element throws NullReferenceException, which is
                        // caught and logged, and no event is raised.
                        string ip = xml["ScanInfo"]["sIP"].InnerText;
                        string laneID = xml["ScanInfo"]["sLaneID"].InnerText;
                        string payCode = xml["ScanInfo"]["sQRCode"].InnerText;
                        // Scans whose IP or lane ID differ from this instance are dropped. Only a
                        // matching scan reaches subscribers.
                        if (this.IP == ip && this.LaneID == laneID)
                        {
                            OnPayCodeCallback(payCode);//向外传付款码
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("处理支付宝扫码设备返回,异常" + ex.ToString());
            }
        }
        private void OnPayCodeCallback(string payCode)
        {
            // With no subscriber attached, the payment code is discarded.
            if (this.PayCodeCallbackEvent != null)
            {
                PayCodeCallbackEvent(this, new PayCodeCallbackEventArgs(payCode));
            }
        }
        public class PayCodeCallbackEventArgs : EventArgs
        {
            /// <summary>
            /// 支付码
            /// </summary>
            public string PayCode { get; set; }
            public PayCodeCallbackEventArgs(string PayCode)
            {
                this.PayCode = PayCode;
            }
        }

        /// <summary>
        /// 获取支付宝扫码器状态显示
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static string GetStatusMessage(int status)
        {
            // Maps status codes 0 to 4 to display text. Any other value yields an empty string.
            string msg = "";
            switch (status)
            {
                case 0: msg = "通讯正常"; break;
                case 1: msg = "网络通讯故障"; break;
                case 2: msg = "扫码器故障"; break;
                case 3: msg = "显示屏故障"; break;
                case 4: msg = "语音模块故障"; break;
                default: break;
            }
            return msg;
        }
        #endregion
    }
}
