/*
 * Declares the exported functions of doghelper.dll as static P/Invoke methods with no wrapping
 * logic, so callers must check each returned int status themselves. Strings are marshaled with the
 * default ANSI character set, and each StringBuilder is an output buffer the native side fills.
 */
using System.Runtime.InteropServices;
using System.Text;



namespace DormeVo.Commons.DogHelp
{
    public class DogUtil
    {
        

        #region doghelper.dll的使用
        [DllImport("doghelper.dll")]
        public static extern int CheckDogDriver();
        [DllImport("doghelper.dll")]
        public static extern int init_install();
        [DllImport("doghelper.dll")]
        public static extern int InstallDogDriver();
        [DllImport("doghelper.dll")]
        public static extern int free_install();
        /// <summary>
        /// Count only receives a value written by the native side; nothing is passed in.
        /// </summary>
        [DllImport("doghelper.dll")]
        public static extern int DogOpen( out int Count);
        [DllImport("doghelper.dll")]
        public static extern int DogClose();
        [DllImport("doghelper.dll")]
        public static extern int DogOperPass(string Password);
        [DllImport("doghelper.dll")]
        public static extern int DogCheckExists(int Order);
        /// <summary>
        /// Give Serial enough capacity before the call, since the marshaler hands the function a
        /// native buffer of that capacity to fill.
        /// </summary>
        [DllImport("doghelper.dll")]
        public static extern int DogGetSerial(int Order, StringBuilder Serial);
        [DllImport("doghelper.dll")]
        public static extern int DogChangePassword(int Order, string NewPass);
        [DllImport("doghelper.dll")]
        public static extern int DogCreateFile(int Order, int FileId);
        [DllImport("doghelper.dll")]
        public static extern int DogDeleteFile(int Order, int FileId);
        [DllImport("doghelper.dll")]
        public static extern int DogReadData(int Order, int FileId, StringBuilder Data);
        [DllImport("doghelper.dll")]
        public static extern int DogWriteData(int Order, int FileId, string Data, int len);
        [DllImport("doghelper.dll")]
        public static extern int DogVerifyPassword(int Order, string Password, out int VerifyCount);
        /// <summary>
        /// Overloads here and for DogReadData and DogWriteData each bind to one export name, as the
        /// entry point defaults to the method name; only the argument list differs.
        /// </summary>
        [DllImport("doghelper.dll")]
        public static extern int DogChangePassword(int Order, string OldPass, string NewPass);
        [DllImport("doghelper.dll")]
        public static extern int DogChangeOrder(int Order, int NewOrder);
        [DllImport("doghelper.dll")]
        public static extern int DogReadData(int Order, StringBuilder Data);
        [DllImport("doghelper.dll")]
        public static extern int DogWriteData(int Order, string Data, int len);
        #endregion



    }
}
