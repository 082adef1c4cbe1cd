/*
 * Declares managed mirrors of Dahua SDK data blocks for user accounts, user groups, device system
 * attributes, and network and mail settings, plus a small error-info holder. Fixed-size arrays
 * carry MarshalAs ByValArray sizes so they lay out like fixed native buffers. Fields follow the
 * default sequential struct layout, so reordering or resizing fields changes the native layout.
 * Helper methods turn raw byte buffers into strings: most drop zero bytes and turn each remaining
 * byte into one char. DevSerialNo instead joins decimal byte values, and DevType maps the device
 * type code to a label.
 */
using System;
using System.Runtime.InteropServices;

namespace DAHUASDK
{
    public struct OPERATION_INFO
    {
        public string errCode;                        //错误码
        public string errMessage;                     //错误信息

        /// <summary>
        /// Builds the message from a pattern, and an empty pattern becomes errcode:errmsg!. The
        /// whole pattern is upper-cased before ERRCODE and ERRMSG are replaced, so tokens match in
        /// any case and literal text comes out upper-cased, while inserted values keep their own
        /// case. Example: errCode 5 and errMessage timeout give 5:timeout!. A null pattern throws
        /// when Length is read.
        /// </summary>
        public string ToString(string FormatStyle)
        {
            //错误信息格式化
            string fs = FormatStyle;
            if (fs.Length == 0)
            {
                fs = "errcode:errmsg!";	//默认"errcode:errmsg!"
            }
            fs = fs.ToUpper();
            //----处理参数的大小写
            fs = fs.Replace("ERRCODE", errCode).Replace("ERRMSG", errMessage);
            return fs;
        }

    }

    #region 用户管理  

    public struct USER_INFO{
	
         public UInt32 dwID;		  // 用户特征字
		 public UInt32 dwGroupID;	  // 组ID号
         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		 public Byte[] name;    // 用户名
         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		 public Byte[] passWord;  // 用户密码
		 public UInt32 dwRightNum;	  // 权限个数
         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
		 public UInt32[] rights; // 权限值数组 为 m_dwRight
         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		 public Byte[] memo;    // 备忘录
		 public uint dwReusable;	  // 此用户是否可重用: 0, 不可重用; 1,可以重用

         /// <summary>
         /// A default USER_INFO has null arrays. This constructor zeroes the counters and allocates
         /// each array at its SizeConst length (8, 8, 100 and 32), so the struct matches the fixed
         /// native buffers.
         /// </summary>
         public USER_INFO(string st)
        {
            this.dwID = 0;
            this.dwGroupID = 0;
            this.dwRightNum = 0;
            this.dwReusable = 0;
            name = new Byte[8];
            passWord = new Byte[8];
            rights = new UInt32[100];
            memo = new Byte[32];
        }
    };

    //用户组信息
    public struct USER_GROUP_INFO{
        public UInt32 dwID;	//组特征字
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]    
        public Byte[] name;			//组名
        public UInt32 dwRightNum; 	//权限个数
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]  
        public UInt32[] rights; //权限值数组 为 m_dwRight
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]  
        public Byte[] memo;		//备忘录

        /// <summary>
        /// Follows the same pattern as USER_INFO, with arrays sized 8, 100 and 32 to match their
        /// SizeConst values.
        /// </summary>
        public USER_GROUP_INFO(string strP)
        {
            this.dwID = 0;
            name = new Byte[8];
            this.dwRightNum = 0;
            rights = new UInt32[100];
            memo = new Byte[32];
        }
    };

    #endregion

    #region  系统属性

    public struct DHDEV_SYSTEM_ATTR_CFG{
        public UInt32 dwSize;
        /// <summary>
        /// The nested version and DSP capability structs are embedded inline, so their layouts also
        /// determine this struct's size and the offsets of every later field.
        /// </summary>
        public DH_VERSION_INFO stVersion;
        public DH_DSP_ENCODECAP stDspEncodeCap;    //Dsp能力描述
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]        
        public Byte[] szDevSerialNo;    //序列号
        public Byte byDevType;	        //设备类型, 见枚举NET_DEVICE_TYPE
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]        
        public Byte[] szDevType;        //设备型号
        public Byte byVideoCaptureNum;    //视频口数
        public Byte byAudioCaptureNum;    //语音对讲输入口数
        public Byte byTalkInChanNum;       //语音对讲输入口数
        public Byte byTalkOutChanNum;      //语音对讲输出口数       
        public Byte byDecodeChanNum;//解码器个数
        public Byte byAlarmInNum;         //报警输入个数
        
        public Byte byAlarmOutNum;        //报警输出个数

        public Byte byNetIONum;        //网络I/O个数
        public Byte byUsbIONum;        //USB口个数
        public Byte byIdeIONum;        //IDE口个数
        public Byte byComIONum;        //COM口个数
        public Byte byLPTIONum;        //LPT口个数
        public Byte byVgaIONum;        //视频输出口个数

        public Byte byIdeControlNum;	//IDE控制器个数
        public Byte byIdeControlType;   //IDE控制器类型 0--PATA, 1-SATA
        public Byte byCapability;      //DSP能力描述 0-表示无此项,定义中不存在

        public Byte byMatrixOutNum;      //矩阵输出口数        
        public Byte byOverWrite;  	//报警录象覆盖时覆盖方式 见枚举 OVER_WRITE_TYPE

        public Byte byRecordLen;    // 打包长度
        public Byte byStartChanNo;      // 起始通道号,默认为0,有些设备起始通道号为1

        public UInt16 wDevNo;                // 视频综合平台或者键盘解码器中该设备的编号
        public Byte	byVideoStandard;    //视频制式,见枚举:CAPTURE_STANDARD_TYPE
        public Byte	byDateFormat;       //日期格式,见枚举:DATE_FORMAT_TYPE
        public Byte byDateSprtr;        //日期分隔符,见枚举:DATE_SPERATOR_TYPE
        public Byte byTimeFmt;          //时间格式,见枚举:TIME_FORMAT_TYPE
        public Byte byReserved;          //保留



        /// <summary>
        /// Appends each byte as a decimal number with no separators, zeros included; bytes 49, 50,
        /// 0 give 49500. A null array, as in a default struct, makes foreach throw.
        /// </summary>
        public String DevSerialNo()
        {
            //设备序列号
            String sstdevid = "";
            foreach (Byte bp in szDevSerialNo)
            {
                sstdevid += bp.ToString("D");
            }
            return sstdevid;
        }

        public String DevType()
        {
            //设备类型
            String sstdevtype = "";
            // Codes not listed return an empty string, and DHWERTYPE_NVR and DHWERTYPE_NVS_H map
            // to the same label.
            switch (byDevType)
            {
                case (int)EdevtypeImpl.DHWERTYPE_DDNS : sstdevtype = "DDNS服务器"; break;
                case (int)EdevtypeImpl.DHWERTYPE_MPEG4_SDIP : sstdevtype = "MPEG4视豪录像机"; break;
                case (int)EdevtypeImpl.DHWERTYPE_MPEG4_SX : sstdevtype = "MPEG4视通录像机"; break;
                case (int)EdevtypeImpl.DHWERTYPE_NVD : sstdevtype = "MPEG1二路录像机"; break;
                case (int)EdevtypeImpl.DHWERTYPE_NVR : sstdevtype = "MPEG4八路录像机"; break;
                case (int)EdevtypeImpl.DHWERTYPE_NVS_B : sstdevtype = "MPEG4十六录像机"; break;
                case (int)EdevtypeImpl.DHWERTYPE_NVS_H : sstdevtype = "MPEG4八路录像机"; break;
                case (int)EdevtypeImpl.DHWERTYPE_NVS_S : sstdevtype = "MPEG4视通二代增强型录像机"; break;
                case (int)EdevtypeImpl.DHWERTYPE_NVS_C : sstdevtype = "MPEG4网络视频服务器II代"; break;
                case (int)EdevtypeImpl.DHWERTYPE_NVS_SDII : sstdevtype = "MPEG4视新十六路录像机"; break;
                case (int)EdevtypeImpl.DHWERTYPE_PC_NVR : sstdevtype = "非实时"; break;
                case (int)EdevtypeImpl.DHWERTYPE_PC_NVR_H : sstdevtype = "非实时MACE"; break;
                case (int)EdevtypeImpl.DHWERTYPE_STDCFG : sstdevtype = "新标准配置协议"; break;
                case (int)EdevtypeImpl.DHWERTYPE_VS : sstdevtype = "网络视频服务器"; break;
                case (int)EdevtypeImpl.DHWERTYPE_UNKNOWN : sstdevtype = "无"; break;
            }
            return sstdevtype;
        }
    };

    #endregion

    #region  网络配置

    //邮件
    public struct DH_MAIL_CFG{
		
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] sMailIPAddr;  //邮件服务器IP 
        public UInt16 wMailPort;    //邮件服务器端口
        public UInt16 wReserved;    //保留

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] sSenderAddr;  //发送地址
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] sUserName;   //发送邮件服务器的用户名
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] sUserPsw;    //发送邮件服务器的用户密码
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] sDestAddr;   //目的地址         
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] sCcAddr;     //抄送地址，可以为空 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] sBccAddr;    //密送地址，可以为空 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public Byte[] sSubject;    //邮件主题

        /// <summary>
        /// foreach with a char variable converts each byte to the char with the same code, so
        /// multi-byte text is split into separate chars. Every zero byte is skipped, not just a
        /// trailing terminator, so bytes a, 0, b give ab.
        /// </summary>
        public string CcAddr()
        {
            //抄送地址，可以为空
            String s = "";
            foreach (char c in sCcAddr)
            {
                if (c != '\0')
                {
                    s += c.ToString();
                }
            }
            return s;
        }

        public string BccAddr()
        {
            //密送地址，可以为空
            String s = "";
            foreach (char c in sBccAddr)
            {
                if (c != '\0')
                {
                    s += c.ToString();
                }
            }
            return s;
        }

        /// <summary>
        /// Gives the same result as CcAddr using an explicit cast, and reads all 64 bytes instead
        /// of stopping at the first zero.
        /// </summary>
        public string Subject()
        {
            String s = "";
            foreach (Byte c in sSubject)
            {
                if (c != '\0')
                {
                    s += (char)c;
                }
            }
            return s; //邮件主题
        }
    };

    public struct DHDEV_NET_CFG{
        public UInt32 dwSize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] sDevName;		    //设备名称
        public UInt16 wTcpMaxConnectNum;  //TCP服务器最大连接数:目前支持的最大连接数
        public UInt16 wTcpPort; 	    //TCP端口:DEFAULT_TCP_PORT
        public UInt16 wUdpPort; 	    //UDP端口，语音对讲
        public UInt16 wHttpPort; 	    //HTTP端口
        public UInt16 wHttpsPort; 	    //HTTPS端口
        public UInt16 wSslPort; 	    //SSL端口（保留)

        /// <summary>
        /// Two Ethernet entries, fixed by SizeConst 2 so the array occupies exactly two native
        /// slots.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public DH_ETHERNET[] stEtherNet;

        public DH_REMOTE_HOST struAlarmHost;  //报警服务器
        public DH_REMOTE_HOST struLogHost; 	  //日志服务器
        public DH_REMOTE_HOST struSmtpHost;   //发邮件服务器
        public DH_REMOTE_HOST struMultiCast;  //多播组
        public DH_REMOTE_HOST struNfs;		  //NFS
        public DH_REMOTE_HOST struPppoe;	  //Pppoe
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] sPppoeIP;			  //获取到的Pppoe IP。以'.'分隔的四字节无符号十进制数表示的IP地址

        public DH_REMOTE_HOST struDdns;       //动态域名服务器
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public Byte[] sDdnsHostName; 		  //从DDNS服务器获取的主机名 
    
        public DH_REMOTE_HOST struDns;		  // Dns服务器
        public DH_MAIL_CFG struMail;		  // 邮件功能配置

        /// <summary>
        /// Uses the same byte-to-char conversion as the mail helpers, over the 16-byte device name,
        /// dropping every zero byte.
        /// </summary>
        public String DevName()
        {
            String s = "";
            foreach (char c in sDevName)
            {
                if (c != '\0')
                {
                    s += c.ToString();
                }
            }
            return s;
        }
    };
    #endregion

}
