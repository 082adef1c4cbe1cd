/*
 * Defines the camera notification kinds and a static event hub that turns capture callbacks into
 * VideoEvent records for subscribers. OnEventCallBak copies an ISdkCaptureObject into a VideoEvent
 * and hands it to OnCameraMessage, which raises CameraMessage. OnUploadCarStop builds its own
 * VideoEvent and raises UploadCarStop. The events are static, so every camera shares one set of
 * handlers, and raising an event with no handlers attached does nothing.
 */
using Dahua.Sdk;
using System;

namespace DormeVo.Commons.VideoRecognition
{
    /// <summary>
    /// 视频相机异常通知类型<br/>
    /// 参数: Context.param1:来自Camera.onError参数message
    /// </summary>
    public enum VideoEventType
    {
        /// <summary>
        /// 重连 NotifierMessage.param2:断线前消息接受time.getTime()
        /// </summary>
        RECONNECT,

        /// <summary>
        /// 断开
        /// </summary>
        DISCONNECT,

        /// <summary>
        /// 连接
        /// </summary>
        CONNECT,

        /// <summary>
        /// 登入
        /// </summary>
        LOGIN,

        /// <summary>
        /// 登出
        /// </summary>
        LOGOUT,

        /// <summary>
        /// 异常
        /// </summary>
        EXCEPTION
    }

    /// <summary>
    /// 事件类
    /// </summary>
    public class VideoEvent
    {
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime Time;

        /// <summary>
        /// 事件类型
        /// </summary>
        public VideoEventType Type; //来自事件类中类型

        /// <summary>
        /// 相机唯一编号
        /// </summary>
        public string CameraID;
    }

    /// <summary>
    /// 视频相机异常通知事件生成类
    /// </summary>
    public class EventHandle
    {
        /// <summary>
        /// 异常事件处理器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public delegate void EventHandler(object sender, VideoEvent args);

        /// <summary>
        /// 相机异常事件
        /// </summary>
        public static event EventHandler CameraMessage;

        /// <summary>
        /// 获得开始采集图像事件
        /// </summary>
        public static event EventHandler CaptureImage;

        /// <summary>
        /// 上报车辆到岗通知事件
        /// </summary>
        public static event EventHandler UploadCarStop;

        public static event EventHandler UploadCarComming;

        /// <summary>
        /// 相机异常事件通知API
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="args">参数</param>
        public static void OnCameraMessage(object sender, VideoEvent args)
        {
            // With no subscribers the event field is null, and invoking it directly would throw a
            // NullReferenceException.
            if (CameraMessage != null)
            {
                CameraMessage(sender, args);
            }


        }


        /// <summary>
        /// 获取动态库版本
        /// </summary>
        /// <param name="sender"></param>
        public static void OnEventCallBak(object sender)
        {
            // A null sender or any other type fails the is test and is silently ignored, so no
            // event is raised.
            if (sender is ISdkCaptureObject)
            {
                ISdkCaptureObject data = (ISdkCaptureObject)sender;
                VideoEvent videoEvent = new VideoEvent();
                videoEvent.CameraID = data.ComeraUniqueCode;
                videoEvent.Time = data.Time;
                // The numeric code maps by position to the enum, so 1 gives DISCONNECT and 5 gives
                // EXCEPTION; a code outside 0 to 5 still casts without error and yields an unnamed
                // enum value.
                videoEvent.Type = (VideoEventType)data.VedioEvent;
                // Handlers receive the raw capture object as sender, with the copied fields in
                // args.
                OnCameraMessage(sender, videoEvent);
            }
        }

        /// <summary>
        /// 上报车辆到岗
        /// </summary>
        /// <param name="packateKey"></param>
        public static void OnUploadCarStop(string packateKey)
        {
            if (UploadCarStop != null)
            {
                var videoEvent = new VideoEvent();
                videoEvent.Time = DateTime.Now;
                // Type is always CONNECT here and CameraID stays null.
                videoEvent.Type = VideoEventType.CONNECT;
                // The package key is passed as the sender, so handlers must cast sender to string
                // to read it.
                UploadCarStop(packateKey, videoEvent);
            }
        }
    }
}
