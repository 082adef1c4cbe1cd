/*
 * Plain holder for a plate string, image bytes, and related path and name strings.
 */
namespace DormeVo.Commons.VideoRecognition
{
    public class DeformityImage
    {
        public string carCode;
        public byte[] bs_img;
        public string FilePath;
        public string currentFilePath;
        public string imageName;
    }
}
