/*
 * Holds one device event as a plain mutable object: a native pointer, an IP string, an event type,
 * four numeric data slots and an event time. Each property reads and writes its backing field
 * directly, with no checks or conversion, so each value means only what its filler put there.
 */
using System;

namespace DormeVo.Commons.VideoRecognition
{
        public class ConBackModel
        {
            /// <summary>
            /// Stored as a bare IntPtr, so copying the object copies just the pointer value, not
            /// what it points to.
            /// </summary>
            private IntPtr param;
            /// <summary>
            /// Stored unchanged; any byte-order reversal described on pcIP is left to the caller.
            /// </summary>
            private string ip;
            private uint eventType;
            private uint eventData1;
            private uint eventData2;
            private uint eventData3;
            private uint eventData4;
            /// <summary>
            /// Stays DateTime.MinValue until EventTime is set, as nothing in the class assigns it.
            /// </summary>
            private DateTime eventTime;
            public IntPtr pvParam
            {
                get { return param; }
                set { param = value; }
            }
            /// <summary>
            /// 设备IP地址（如果为八字节，可以转换为长整型，但是长整型返回的是反向量的字节序，需要做字节序反转）
            /// </summary>
            public string pcIP
            {
                get { return ip; }
                set { ip = value; }
            }
            /// <summary>
            /// 类型
            /// </summary>
            public uint u32EventType
            {
                get { return eventType; }
                set { eventType = value; }
            }
            /// <summary>
            /// 网络端口
            /// </summary>
            public uint u32EventData1
            {
                get { return eventData1; }
                set { eventData1 = value; }
            }
            /// <summary>
            /// RealSock
            /// </summary>
            public uint u32EventData2
            {
                get { return eventData2; }
                set { eventData2 = value; }
            }
            /// <summary>
            /// 设备掉线原因：0 正常断开；1 无交互(检测到超时，可能设备端正常断线);2 网络错误 设备端异常断线
            /// </summary>
            public uint u32EventData3
            {
                get { return eventData3; }
                set { eventData3 = value; }
            }
            /// <summary>
            /// 客户端唯一身份ID(登录句柄)
            /// </summary>
            public uint u32EventData4
            {
                get { return eventData4; }
                set { eventData4 = value; }
            }
            public DateTime EventTime
            {
                get { return eventTime; }
                set { eventTime = value; }
            }
        }
 }
