using System;

namespace DormeVo.Commons.VideoRecognition
{
    /// <summary>
    /// The handles start at IntPtr.Zero, and nothing in this class releases them. port is kept as a
    /// string.
    /// </summary>
    public class CameraItem
    {
        public bool init;  //是否初始化
        public bool connect; //是否连接
        public bool preview;  //是否预览
        public string carmeraId;  //摄像机在数据库中的ID
        public string ip;  //摄像机ip
        public string port;  //端口
        public string name;  //设备名称
        public string password;  //密码
        public int carmeraType;  //设备类型
        public int loginid;   //摄像机登录ID

        public int previewHandle;   //预览句柄

        public int lRet; //返回值

        public IntPtr loginPtr = IntPtr.Zero;  //用户句柄 dll

        public IntPtr frmHandle = IntPtr.Zero;  //与前台交互

        public  bool IsOpenGate = false;

        //摄像头序列号
        public string Serial = string.Empty;

        //是否服务或工具启用。0：工具。1：服务
        public int IsExeOrService = 0;

    }
}
