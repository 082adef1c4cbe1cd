/*
 * Carries one captured picture from a plate callback to the image-saving thread.
 * NewIdentify_Camera.OnPlate fills cameraIp, carCode, bs_img, FilePath and imageName, and leaves
 * isplate false.
 */
namespace DormeVo.Commons.VideoRecognition
{
    /// <summary>
    /// 一张待保存的识别图片：保存到 TerminalInformation.PhotoPath + FilePath + imageName
    /// </summary>
    public class CameraImageResult
    {
        public string cameraIp { get; set; }
        public string carCode { get; set; }
        /// <summary>图片字节</summary>
        public byte[] bs_img { get; set; }
        /// <summary>相对目录，如 \Capture_Images\20240501\粤B12345\</summary>
        public string FilePath { get; set; }
        public string imageName { get; set; }
        /// <summary>车牌小图：按原字节保存，不缩放</summary>
        public bool isplate { get; set; }
    }
}
