/*
 * Defines the base for camera drivers: subclasses implement the connection check, the whitelist
 * lookup and the three gate commands, while static events carry capture results and hand-control
 * triggers to any subscriber. The On... methods raise those events and swallow any exception a
 * handler throws, and the ...Thread variants queue the same call on the task pool so the caller
 * does not wait. OperateGate maps an OpenGateType value to one of the abstract gate commands. Only
 * when that command returns 0 does it save an open/close record through the BLL layer and log the
 * outcome.
 */
using System;
using System.Threading.Tasks;

namespace DormeVo.Commons.VideoRecognition
{
    /// <summary>
    /// 相机抽象类
    /// </summary>
    public abstract class AbstractCamera
    {
        /// <summary>
        /// 相机上传结果事件接口
        /// </summary>
        /// <param name="result">识别结果</param>
        public delegate void TransferFinishedHandler(CameraResult result);

        /// <summary>
        /// Same signature as TransferFinishedHandler, kept as a separate type for the hand-control
        /// trigger event.
        /// </summary>
        public delegate void HandControlHandler(CameraResult result);

        /// <summary>
        /// 相机事件驱动
        /// </summary>
        public static event TransferFinishedHandler TransferFinished;

        /// <summary>
        /// Static and shared by all subclasses and instances; raised through OnHandControlFinished
        /// or its Thread variant.
        /// </summary>
        public static event HandControlHandler HandControlFinished;

        /// <summary>
        /// 相机抓拍图像事件
        /// </summary>
        /// <param name="result"></param>
        public static void OnTransferFinished(CameraResult result)
        {
            // Exceptions from a subscriber are discarded here. A throwing handler stops the
            // remaining handlers in the invocation list, but the exception never reaches the
            // caller.
            try
            {
                // The event is null while nobody has subscribed.
                if (TransferFinished != null)
                {
                    TransferFinished(result);
                }
            }
            catch { }
        }

        /// <summary>
        /// 相机抓拍图像(Task)
        /// </summary>
        /// <param name="result"></param>
        public static void OnTransferFinishedThread(CameraResult result)
        {
            // Returns at once while the handlers run on a pool task. The task is not kept, so its
            // completion and its order relative to other results are not observed.
            Task.Factory.StartNew(() => { AbstractCamera.OnTransferFinished(result); });
        }

        /// <summary>
        /// 相机接收触发事件
        /// </summary>
        /// <param name="result"></param>
        public static void OnHandControlFinished(CameraResult result)
        {
            // As in OnTransferFinished, handler exceptions are swallowed.
            try
            {
                if (HandControlFinished != null)
                {
                    HandControlFinished(result);
                }
            }
            catch { }
        }

        public static void OnHandControlFinishedThread(CameraResult result)
        {
            // Fire-and-forget form of OnHandControlFinished.
            Task.Factory.StartNew(() => { AbstractCamera.OnHandControlFinished(result); });
        }

        /// <summary>
        /// 相机是否可正常通讯
        /// </summary>
        /// <param name="CameraID">相机序列号</param>
        /// <returns></returns>
        public abstract bool IsConnect(string CameraID);

        /// <summary>
        /// 相机是否推送白名单
        /// </summary>
        /// <param name="CarCode"></param>
        /// <param name="CameraID"></param>
        /// <returns></returns>
        public abstract bool FindWhiteItem(string CarCode, int CameraID);

        /// <summary>
        /// 远程开落闸
        /// </summary>
        /// <param name="CameraID">相机ID</param>
        /// <param name="OpenType">开关闸类型</param>
        /// <param name="ChannelID">通道ID</param>
        /// <param name="ImagePath">图片地址</param>
        /// <param name="UserID">用户ID</param>
        /// <returns>0成功 非零失败</returns>
        public abstract int RemoteOpenGate(string CameraID, OpenGateType OpenType, int ChannelID, string ImagePath, int UserID);

        /// <summary>
        /// 紧急开落闸
        /// </summary>
        /// <param name="CameraID">相机ID</param>
        /// <param name="OpenType">开关闸类型</param>
        /// <param name="ChannelID">通道ID</param>
        /// <param name="ImagePath">图片地址</param>
        /// <param name="UserID">用户ID</param>
        /// <returns>0成功 非零失败</returns>
        public abstract int UrgentOpenGate(string CameraID, OpenGateType OpenType, int ChannelID, string ImagePath, int UserID);

        /// <summary>
        /// 解除紧急开关闸状态
        /// </summary>
        /// <param name="CameraID">相机ID</param>
        /// <param name="OpenType">开关闸类型</param>
        /// <returns>0成功 非零失败</returns>
        public abstract int RemoveUrgentState(string CameraID, OpenGateType OpenType);

        /// <summary>
        /// 开关闸操作
        /// </summary>
        /// <param name="CameraID">相机CODE</param>
        /// <param name="OpenType">开关闸类型操作</param>
        /// <param name="ChannelID">通道ID</param>
        /// <param name="ImagePath">图片路径</param>
        /// <param name="UserID">用户ID</param>
        /// <returns>0成功 非零失败</returns>
        public int OperateGate(string CameraID, OpenGateType OpenType, int ChannelID, string ImagePath, int UserID,
            string TriggerCarcode, DateTime? TriggerEvent, string Reasons)
        {
            // -1 remains the result when OpenType matches none of the branches, so no command is
            // sent and no record is saved.
            int r = -1;
            // RemoveUrgent clears an earlier urgent state and needs only the camera and the type.
            if (OpenType == OpenGateType.RemoveUrgent)
            {
                r = RemoveUrgentState(CameraID, OpenType);
            }
            else if (OpenType == OpenGateType.RemoteOpenGate || OpenType == OpenGateType.RemoteCloseGate
                || OpenType == OpenGateType.RecognitionOPenGate)
            {
                // Remote open, remote close and recognition-triggered open all go through
                // RemoteOpenGate, which receives OpenType to tell them apart.
                r = RemoteOpenGate(CameraID, OpenType, ChannelID, ImagePath, UserID);

            }
            else if (OpenType == OpenGateType.UrgentOpenGate || OpenType == OpenGateType.UrgentClosenGate)
            {
                // Urgent open and urgent close both go through UrgentOpenGate.
                r = UrgentOpenGate(CameraID, OpenType, ChannelID, ImagePath, UserID);
            }

            // Recording is kept apart from the gate command: a failure here is only logged and
            // never changes r.
            try
            {
                if (0 == r)
                {
                    // Stores the channel, numeric gate type, image, user, current time, triggering
                    // plate, trigger time and reason; b tells whether the insert succeeded.
                    bool b = new DormeVo.BLL.tc_opengaterecord().Add(ChannelID, (int)OpenType, ImagePath, UserID, DateTime.Now,
                        TriggerCarcode, TriggerEvent, Reasons);
                    Util.LogFile.WriteLogMessage("保存开关闸记录,openType:" + (int)OpenType + " " + (b ? "成功" : "失败"));
                }
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("添加遥控开关闸记录失败," + ex.ToString());
            }

            // 0 means the camera command succeeded, whatever happened to the record.
            return r;
        }
    }
}
