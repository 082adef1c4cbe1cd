/*
 * Holds one plate recognition that is handed to AbstractCamera.OnTransferFinishedThread.
 * NewIdentify_Camera.OnPlate sets the camera identity, plate, paths, event time, brand 'B',
 * reliability and plate colour. It attaches an image only when the event brought picture data.
 */
using System;

namespace DormeVo.Commons.VideoRecognition
{
    /// <summary>
    /// 一次车牌识别结果
    /// </summary>
    public class CameraResult
    {
        public string cameraID { get; set; }
        public string cameraip { get; set; }
        /// <summary>
        /// OnPlate sets this to 1 for BJ cameras.
        /// </summary>
        public int channelid { get; set; }
        /// <summary>车牌</summary>
        public string pateno { get; set; }
        /// <summary>双相机时另一台相机的车牌</summary>
        public string secondCarCode { get; set; }
        /// <summary>相对目录，如 \Capture_Images\20240501\粤B12345\</summary>
        public string FilePath { get; set; }
        /// <summary>FilePath + imgName</summary>
        public string imagePath { get; set; }
        public string imgName { get; set; }
        public DateTime EventDt { get; set; }
        /// <summary>相机品牌：'E' RV140E，'D' 大华 …</summary>
        public char CameraBrand { get; set; }
        /// <summary>可信度，如 "0.87"</summary>
        public string Reliability { get; set; }
        public string Plate_Color { get; set; }
        public string CarColor { get; set; }
        public string CarBrand { get; set; }
        public int CarType { get; set; }
        /// <summary>行驶方向</summary>
        public byte Direction { get; set; }
        /// <summary>开闸类型，默认识别开闸</summary>
        public OpenGateType openGateType { get; set; }
        public CameraImageResult cameraImageResult { get; set; }
        /// <summary>
        /// Not set by OnPlate, which fills only cameraImageResult.
        /// </summary>
        public CameraImageResult cameraImageResult2 { get; set; }
    }
}
