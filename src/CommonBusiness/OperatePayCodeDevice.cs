/*
 * Keeps a set of screen-equipped code-scanning devices keyed by channel ID, forwards each device's
 * callbacks to one manager-level event, and polls device status on a timer. AddStations builds,
 * initialises and registers the devices, but only while IsInit is false, so it has to run before
 * Init. Init then starts the timer, and each CheckStatus pass compares every device's polled
 * status with its stored Status and raises PayCodeDeviceStatusChanged when they differ. Close
 * detaches the callback handlers, stops the timer and calls PayCodeDevice.Close. The dictionary is
 * shared between callers and the timer thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using DormeVo.Model;
using Util;

namespace DormeVo.Commons.CommonBusiness
{
    /// <summary>
    /// 带屏扫码设备操作类
    /// </summary>
    public class OperatePayCodeDevice
    {
        /// <summary>
        /// Keyed by the station's ChannelID as a string. A ConcurrentDictionary lets the timer
        /// thread enumerate it while callers read or set entries.
        /// </summary>
        private ConcurrentDictionary<string, PayCodeDevice> dicPayCodeDevice = new ConcurrentDictionary<string, PayCodeDevice>();

        /// <summary>
        /// Null until Init runs, and Close checks for that before disposing it.
        /// </summary>
        private System.Threading.Timer localTimer;

        private bool _isInit = false;

        /// <summary>
        /// Set to true by Init. Once it is true, AddStations does nothing.
        /// </summary>
        public bool IsInit
        {
            get { return this._isInit; }
            set { this._isInit = value; }
        }

        public PayCodeDevice this[string id]
        {
            get
            {
                // An unknown id gives null rather than an exception. The setter overwrites, so a
                // second station with the same ChannelID replaces the first.
                if (this.dicPayCodeDevice.ContainsKey(id))
                {
                    return this.dicPayCodeDevice[id];
                }
                return null;
            }
            set { this.dicPayCodeDevice[id] = value; }
        }

        /// <summary>
        /// Raised on the timer thread with the device as sender, and only when its polled status
        /// differs from the stored one.
        /// </summary>
        public event EventHandler<PayCodeDeviceStatusEventArgs> PayCodeDeviceStatusChanged;

        /// <summary>
        /// Re-raises each device's PayCodeCallbackEvent with that device's own sender and args.
        /// </summary>
        public event EventHandler<PayCodeDevice.PayCodeCallbackEventArgs> PayCodeDeviceCallbackEvent;

        /// <summary>
        /// 初始化液晶收费软件
        /// </summary>
        public void Init()
        {
            if (!this.IsInit)
            {
                try
                {
                    // The flag is set before the timer is built, so a failure while creating the
                    // timer still leaves IsInit true and AddStations disabled.
                    IsInit = true;

                    localTimer = new System.Threading.Timer(new System.Threading.TimerCallback(CheckStatus));
                    // The first check fires 5 seconds after Init, then every 30 minutes.
                    localTimer.Change(TimeSpan.FromSeconds(5), TimeSpan.FromMinutes(30));
                }
                catch
                {
                }
            }
        }

        public void AddStations(List<pb_station> modelList)
        {
            if (!this.IsInit)
            {
                try
                {
                    if (modelList != null && modelList.Count > 0)
                    {
                        foreach (pb_station model in modelList)
                        {
                            // Only stations whose StationType matches the pay-code device type
                            // become devices; the others are skipped.
                            if (ConfigInfo.StationType_PayCodeDevice.Equals(model.StationType))
                            {
                                PayCodeDevice device = new PayCodeDevice(model.ChannelID.ToString(), model.StationIp,
                                    model.SubnetMask, model.DefaultGateway, model.Port, model.StationNo);
                                // Subscribed here and removed again in Close.
                                device.PayCodeCallbackEvent += OnPayCodeDeviceCallback;
                                device.Init();
                                this[model.ChannelID.ToString()] = device;
                            }
                        }
                    }
                    else
                    {
                        // A null or empty list is only logged; nothing is added.
                        LogFile.WriteLogMessage("添加扫码设备,传入实体不能为空");
                    }
                }
                catch (Exception ex)
                {
                    // An exception ends the loop, so stations after the failing one are not added,
                    // while the earlier ones stay registered.
                    LogFile.WriteLogMessage("添加扫码设备,异常" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// 结束
        /// </summary>
        public void Close()
        {
            try
            {
                if (dicPayCodeDevice != null && dicPayCodeDevice.Count > 0)
                {
                    foreach (var el in dicPayCodeDevice)
                    {
                        el.Value.PayCodeCallbackEvent -= OnPayCodeDeviceCallback;
                    }
                }

                // If Init was never called, localTimer is null and there is no timer to dispose.
                if (localTimer != null)
                    localTimer.Dispose();
                PayCodeDevice.Close();
            }
            catch
            {
            }
        }

        private void CheckStatus(object state)
        {
            try
            {
                if (dicPayCodeDevice != null)
                {
                    int newStatus;
                    string msg;
                    foreach (var el in dicPayCodeDevice)
                    {
                        newStatus = el.Value.GetStatus();
                        // For example, with stored 0 and polled 2, the event is raised with 2 and
                        // its message, then Status becomes 2. A later pass that polls 2 again
                        // raises nothing.
                        if (newStatus != el.Value.Status)
                        {
                            msg = PayCodeDevice.GetStatusMessage(newStatus);
                            OnPayCodeDeviceStatusChanged(el.Value, newStatus, msg);
                            // Status is stored after the event. OnPayCodeDeviceStatusChanged
                            // swallows handler exceptions, so the new status is kept even when a
                            // handler fails.
                            el.Value.Status = newStatus;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from any device ends this pass, so the remaining devices are
                // checked only on the next tick.
                LogFile.WriteErrorLogMessage("检测设备状态,异常" + ex.ToString());
            }
        }

        private void OnPayCodeDeviceStatusChanged(object sender, int status, string msg)
        {
            try
            {
                if (PayCodeDeviceStatusChanged != null)
                {
                    this.PayCodeDeviceStatusChanged(sender, new PayCodeDeviceStatusEventArgs(status, msg));
                }
            }
            catch
            {
            }
        }

        private void OnPayCodeDeviceCallback(object sender, PayCodeDevice.PayCodeCallbackEventArgs args)
        {
            if (PayCodeDeviceCallbackEvent != null)
            {
                // The sender passed on is the device, not this manager.
                this.PayCodeDeviceCallbackEvent(sender, args);
            }
        }

        /// <summary>
        /// Carries the new status code and the text that PayCodeDevice.GetStatusMessage gives for
        /// it.
        /// </summary>
        public class PayCodeDeviceStatusEventArgs : EventArgs
        {
            private int _status;
            /// <summary>
            /// 状态
            /// </summary>
            public int status
            {
                get { return _status; }
                set { _status = value; }
            }

            private string _msg;
            /// <summary>
            /// 消息
            /// </summary>
            public string msg
            {
                get { return _msg; }
                set { _msg = value; }
            }

            public PayCodeDeviceStatusEventArgs(int status, string msg)
            {
                this.status = status;
                this.msg = msg;
            }
        }
    }
}
