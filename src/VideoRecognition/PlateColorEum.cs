/*
 * Plate color constants held as public static uint fields of a sealed class; Black is 0, and no
 * two fields share a value.
 */
namespace DormeVo.Commons.VideoRecognition
{
    public sealed class PlateColorEum
    {
        public static uint Red = 0xFF000000;
        public static uint Green = 0x00FF0000;
        public static uint Blue = 0x0000FF00;
        public static uint Yellow = 0xFFFF0000;
        public static uint White = 0xFFFFFF00;
        public static uint Black = 0x00000000;
    }
}
