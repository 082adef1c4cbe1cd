/*
 * Network and configuration helpers for the host machine, plus hour arithmetic for relief periods.
 * Host finds the local IP address, looks for a free TCP port, and reads service ports from
 * appSettings, falling back to built-in defaults. It also pulls the server address out of the
 * configured database connection string and checks whether an address can be reached, by ping or
 * by a timed TCP connect. The reachability checks build on each other: TestNetConnected retries
 * TestNetConnectity, which first validates the address with CheckIPAddr. GetReliefHourInfo counts
 * the whole hours a stay overlaps a start–end window.
 */
using System;
using System.Text;
using System.Net;
using System.Data;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Threading;
using DormeVo.Model;
using System.Configuration;


namespace DormeVo.Commons
{
    public class Host
    {
        /// <summary>
        /// 返回可用的端口
        /// </summary>  
        /// <returns></returns>
        public static int ReturnAvaiPort()
        {
            // -1 is returned when no port from 9000 to 9999 can be bound on the host address.
            int Port = -1;

            string strip = GetHostIP();
            IPAddress ip = IPAddress.Parse(strip);

            // Each candidate gets a fresh socket. A successful Bind shows the port is free at that
            // moment, and the socket is closed right away, so the caller has to bind the port
            // again itself.
            for (int i = 9000; i < 10000; i++)
            {
                Socket serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    IPEndPoint iep = new IPEndPoint(ip, i);
                    serverSocket.Bind(iep);
                    serverSocket.Close();
                    Port = i;
                    break;
                }
                catch
                {
                    // Bind throws when the port is in use or the address is not local; the socket
                    // is closed and the next number is tried.
                    serverSocket.Close();
                    continue;
                }
            }
            return Port;

        }

        /// <summary>
        /// 获取本机IP地址
        /// </summary>
        /// <returns>本机IP地址</returns>
        public static string GetHostIP()
        {
            string ip = string.Empty;
            IPHostEntry IPHost = new IPHostEntry();
            IPHost = Dns.Resolve(Dns.GetHostName());//Windows XP True IP Address
            // With one address it is used directly. With more, ModelInfo.ServerIpIndex chooses the
            // entry, and an index outside the list makes the indexer throw, which this method does
            // not catch.
            if (IPHost.AddressList.Length == 1)
            {
                ip = IPHost.AddressList[0].ToString();//缺省IP
            }
            else
            {
                ip = IPHost.AddressList[ModelInfo.ServerIpIndex].ToString();//缺省IP
            }
            return ip;
        }


        /// <summary>
        /// 获取本机计算机名
        /// </summary>
        /// <returns></returns>
        public static string Get_ComputerName()
        {
            string computerName;

            computerName = Dns.GetHostName();
            return computerName;

        }

        /// <summary>
        /// 获取备板识别对讲机端口
        /// </summary>
        /// <returns></returns>
        public static int Get_PM15Sercice_Port()
        {
            // Reads PM15ServicePort. A missing key (ToString on null throws) or a non-numeric
            // value falls back to 6560, and the other port getters below follow the same pattern.
            int Port = 6560;
            try
            {
                Port = Int32.Parse(ConfigurationManager.AppSettings["PM15ServicePort"].ToString());
            }
            catch
            {
                Port = 6560;
            }
            return Port;
        }


        // The response from the remote device.
        private static readonly ManualResetEvent TimeoutObject = new ManualResetEvent(false);
        # region Socket连接测试
        /// <summary>
        /// Starts an asynchronous connect and waits at most timeout milliseconds for CallBackMethod
        /// to signal TimeoutObject; socket.Connected then tells the result. Reset must come first,
        /// so that a signal left over from an earlier call does not end the wait early. The event
        /// is one static instance shared by every call. A timeout or a refused connection returns
        /// false, and the socket is closed either way.
        /// </summary>
        public static bool SocketConnect(IPEndPoint remoteEndPoint, int timeout)
        {
            bool bConnect=false;

            TimeoutObject.Reset();
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.BeginConnect(
              remoteEndPoint,
              new AsyncCallback(CallBackMethod), socket);
            TimeoutObject.WaitOne(timeout, false);
            if (socket.Connected)
            {
                bConnect = true;
                // Shutdown is only called on a connected socket, since it throws on an unconnected
                // one.
                socket.Shutdown(SocketShutdown.Both);
            }
            socket.Close();
            return bConnect;
        }
        /// <summary>
        /// Signals only that the attempt ended, whether it succeeded or not. EndConnect is not
        /// called, so the outcome is read from socket.Connected.
        /// </summary>
        private static void CallBackMethod(IAsyncResult ar)
        {
            TimeoutObject.Set();
        }
        #endregion


        /// <summary>
        /// 获取数据库IP信息
        /// </summary>
        /// <returns></returns>
        public static string GetDatabaseIPAdrress()
        {
            string ip = string.Empty;
            string str = string.Empty;

            // Any exception, such as a missing ConnectionString setting reaching ToLower as null,
            // is swallowed and leaves the result empty.
            try
            {
                //已加密数据库连接字符串
                try
                {
                    // The part after the last ';' is passed through Util.DESEncrypt.Decrypt and
                    // appended back to the prefix. If that throws, the raw setting is used as it
                    // is.
                    str = ConfigurationManager.AppSettings["ConnectionString"];
                    int lastSemicolon = str.LastIndexOf(";");
                    // For "a=1;b=2;XYZ" the prefix is "a=1;b=2;" and the suffix is "XYZ". With no
                    // ';', lastSemicolon is -1, so the prefix is empty and the whole string is
                    // decrypted.
                    string t_prefix = str.Substring(0, lastSemicolon + 1);
                    string t_endfix = str.Substring(lastSemicolon + 1);
                    string t_decrytment = Util.DESEncrypt.Decrypt(t_endfix);
                    str = t_prefix + t_decrytment;
                }
                //未加密数据库连接字符串
                catch (System.Exception)
                {
                    str = ConfigurationManager.AppSettings["ConnectionString"];
                }

                // This takes the text between "server=" (matched in any case) and the next ';',
                // or the end of the string. Without "server=", or with an empty value, the result
                // is empty.
                int serverStart = str.ToLower().IndexOf("server=");
                if (serverStart != -1)
                {
                    // 7 is the length of "server=", so serverStart now points at the value itself.
                    serverStart += 7;
                }
                // Math.Max keeps the search start at 0 or above when "server=" was not found.
                int serverEnd = str.IndexOf(";", Math.Max(serverStart, 0));
                if (serverEnd == -1) serverEnd = str.Length;

                if (serverStart == -1 || serverEnd == -1 || serverStart >= serverEnd)
                {
                    return string.Empty;
                }
                ip = str.Substring(serverStart, serverEnd - serverStart);

                // "." and "localhost" become the loopback address. Otherwise an instance name
                // after '\' or a suffix after '/' is dropped. The comparison is case-sensitive, so
                // "LocalHost" passes through unchanged.
                if (".".Equals(ip) || "localhost".Equals(ip))
                {
                    ip = "127.0.0.1";
                }
                else
                {
                    if (ip.IndexOf("\\") != -1)
                    {
                        ip = ip.Substring(0, ip.IndexOf("\\"));
                    }
                    else if (ip.IndexOf("/") != -1)
                    {
                        ip = ip.Substring(0, ip.IndexOf("/"));
                    }
                }

            }
            catch
            {

            }
            return ip;
        }

        /// <summary>
        /// ping ip
        /// </summary>
        /// <param name="ip">ip，超时时间500毫秒</param>
        public static bool PingIP(string ip)
        {
            bool reachable = false;
            Ping ping = new System.Net.NetworkInformation.Ping();
            
                try
                {
                    // Send blocks for up to 500 ms. Only IPStatus.Success counts as reachable, and
                    // any exception thrown by Send yields false.
                    PingReply pingR = ping.Send(ip, 500);
                    if (pingR.Status == IPStatus.TimedOut)
                    {
                        reachable = false;
                    }
                    if (pingR.Status == IPStatus.Success)
                    {
                        reachable = true;
                    }
                    else
                    {
                        reachable = false;
                    }
                }
                catch
                {
                    reachable = false;
                }
            
            return reachable;
        }

        /// <summary>
        /// Same as the one-argument overload, but with a caller-chosen timeout in milliseconds.
        /// </summary>
        public static bool PingIP(string ip, int timeout)
        {
            bool reachable = false;

            Ping ping = new System.Net.NetworkInformation.Ping();
            
                try
                {
                    PingReply pingR = ping.Send(ip, timeout);
                    if (pingR.Status == IPStatus.TimedOut)
                    {
                        reachable = false;

                    }
                    if (pingR.Status == IPStatus.Success)
                    {
                        reachable = true;
                    }
                    else
                    {
                        reachable = false;
                    }
                }
                catch
                {
                    reachable = false;
                }
            
            return reachable;
        }



        /// <summary>
        /// 测试网络连接
        /// </summary>
        /// <param name="strIP"></param>
        /// <param name="WaitSecond"></param>
        /// <param name="iTestTimes"></param>
        /// <returns></returns>
        public static bool TestNetConnected(string strIP, int WaitSecond, int iTestTimes)
        {
            // Tries TestNetConnectity up to iTestTimes times and stops at the first success. After
            // each failure it sleeps WaitSecond, which Thread.Sleep reads as milliseconds: three
            // tries with 500 that all fail cost three pings plus 1.5 s of sleep. Zero tries, or an
            // exception from a ping, returns false.
            bool bret = false;
            try
            {
                for (int i = 0; i < iTestTimes; i++)
                {
                    if (Host.TestNetConnectity(strIP))
                    {
                        bret = true;
                        break;
                    }
                    else
                        System.Threading.Thread.Sleep(WaitSecond);  
                }
            }
            catch
            {
                return false;
            }
            return bret;
        }

        /// <summary>
        /// 测试网络连通性
        /// </summary>
        /// <param name="strIP">网络连通性</param>
        /// <returns></returns>
        static public bool TestNetConnectity(string strIP)
        {
            //检测IP地址合法性
            if (!CheckIPAddr(strIP))
                return false;

            //创建一个ping进程
            Ping pingSender = new Ping();


            //创建ping的选项，做一些配置
            PingOptions pingOption = new PingOptions();
            // Host names are refused by CheckIPAddr above and are never pinged. The echo goes out
            // with DontFragment, the 32-byte ASCII payload below and a 1000 ms timeout. Exceptions
            // from Send pass to the caller, and TestNetConnected catches them.
            pingOption.DontFragment = true;

            string data = "testtesttesttesttesttesttesttest";

            //序列化的时候将一个字符串data转化为一个bype数组
            byte[] buffer = System.Text.Encoding.ASCII.GetBytes(data);

            //指定最大的超时时间
            int iTimeOut = 1000;

            //尝试ping这个ip地址
            PingReply pingReply = pingSender.Send(strIP, iTimeOut, buffer, pingOption);

            //判断是否ping成功
            return pingReply.Status == IPStatus.Success;

        }

        /// <summary>
        /// 检查IP地址是否符合规范
        /// </summary>
        /// <param name="strIP">待检测的ip地址</param>
        /// <returns></returns>
        static public bool CheckIPAddr(string strIP)
        {
            if (string.IsNullOrEmpty(strIP))
                return false;

            bool bIsIPAddr = true;
            int nIp = 0;
            string[] strArrayIPSegment;
            strArrayIPSegment = strIP.Split('.');
            if (strArrayIPSegment.Length < 4 ||
                string.IsNullOrEmpty(strArrayIPSegment[0]) ||
                string.IsNullOrEmpty(strArrayIPSegment[1]) ||
                string.IsNullOrEmpty(strArrayIPSegment[2]) ||
                string.IsNullOrEmpty(strArrayIPSegment[3]))
            {
                bIsIPAddr = false;
            }
            else
            {
                for (int i = 0; i < strArrayIPSegment.Length; i++)
                {
                    if (!int.TryParse(strArrayIPSegment[i], out nIp) ||
                        nIp < 0 || nIp > 255)
                    {
                        bIsIPAddr = false;
                        break;
                    }
                }
            }
            return bIsIPAddr;
        }

        /// <summary>
        /// 获取UDP通信端口
        /// </summary>
        /// <returns></returns>
        public static int Get_ServicePort_Udp()
        {
            // Defaults to 6550 when ServicePort_Udp is missing or not a number.
            int Port = 6550;//默认端口号
            try
            {
                Port = Int32.Parse(ConfigurationManager.AppSettings["ServicePort_Udp"].ToString());
            }
            catch
            {
                Port = 6550;
            }
            return Port;
        }

        /// <summary>
        /// 获取客户端访问监听端口
        /// </summary>
        /// <returns></returns>
        public static int Get_Client_Port()
        {
            // Starts at 0, but a failed read of ClientPort sets 6448, so 0 comes back only when
            // the setting itself is 0.
            int Port = 0;

            try
            {
                Port = Int32.Parse(ConfigurationManager.AppSettings["ClientPort"].ToString());
            }
            catch
            {
                Port = 6448;//默认端口号
            }
            return Port;
        }


        /// <summary>
        /// 获取移动服务端口
        /// </summary>
        public static int Get_MobileService_Port()
        {
            // Defaults to 6551 when ServicePort_Mobile is missing or not a number.
            int Port = 6551;
            try
            {
                Port = Int32.Parse(ConfigurationManager.AppSettings["ServicePort_Mobile"].ToString());
            }
            catch
            {
                Port = 6551;
            }
            return Port;
        }

        public static int Get_JQRXMachineService_Port()
        {
            // Defaults to 6582 when JQRXMachinePort is missing or not a number.
            int Port = 6582;
            try
            {
                Port = Int32.Parse(ConfigurationManager.AppSettings["JQRXMachinePort"].ToString());
            }
            catch
            {
                Port = 6582;
            }
            return Port;
        }

        /// <summary>
        /// 获取终端编号
        /// </summary>
        /// <returns></returns>
        public static string GetMStationNo()
        {
            try
            {
                // Looks up the terminal number by this machine's name through BLL.pb_mstation. Any
                // failure is written to both error logs, and an empty string is returned.
                string pc = Get_ComputerName();
                DormeVo.BLL.pb_mstation mstationbll = new BLL.pb_mstation();
                string MStationNo = mstationbll.GetMStationNoByName(pc);
                return MStationNo;
            }
            catch (Exception ex)
            {
                LogFileCode.Write_SystemErrorLogs("获取终端编号错误" + ex.Message.ToString(), 0);
                Util.LogFile.WriteErrorLogMessage("获取终端编号错误" + ex.Message.ToString());
              

                return "";
            }
        }



    }

    public class GetReliefHourInfo
    {
        public static int GetReliefHour(DateTime inTime, DateTime stratTime, DateTime endTime, DateTime outTime)
        {


            int ReliefHour = 0;
            // The current time, cut to the minute by formatting it and parsing it back with the
            // current culture.
            DateTime time = DateTime.Parse(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
            // Relief is given only when the stay begins before the window and ends inside it;
            // every other stay gets 0.
            if (inTime < stratTime)
            {
                if (outTime > stratTime && outTime < endTime)
                {

                    // Window 08:00–10:00 with entry at 07:00. If exit and now are both 09:30, 2.5
                    // h exceeds the 2 h window, so 2 is returned. If exit and now are both 08:40,
                    // 1 h 40 min does not exceed it, so 08:40−08:00 truncates to 0 and +1 gives 1.
                    if ((time - inTime > endTime - stratTime))
                    {
                        ReliefHour = (int)(endTime - stratTime).TotalHours;


                    }
                    else
                    {

                        ReliefHour = (int)(outTime - stratTime).TotalHours + 1;
                    }
                }
            }

            return ReliefHour;

        }

        public static int GetTimeRangesReliefHour(DateTime inTime, DateTime stratTime, DateTime endTime, DateTime outTime, int couponReliefHour)
        {
            int ReliefHour = 0;
            // The int casts truncate hours to whole numbers.
            int MyHour = (int)(endTime - stratTime).TotalHours;
            int MyOutHour = (int)(outTime - inTime).TotalHours;
            // Three cases measure the overlap with the window. A stay matching none of them, such
            // as one wholly before the window, keeps its full length from the line above.
            if (inTime < stratTime && outTime > stratTime)
            {
                MyOutHour = (int)(outTime - stratTime).TotalHours;

            }
            else if (inTime < endTime && outTime > endTime)
            {
                MyOutHour = (int)(endTime - inTime).TotalHours;
            }
            else if (inTime >= stratTime && outTime <= endTime)
            {
                MyOutHour = (int)(outTime - inTime).TotalHours;
            }

            // A partial overlap is rounded up by adding one hour, a full overlap gives the window
            // length, and the coupon caps the result. Window 08:00–12:00 (4 h), stay 09:00–10:30:
            // the overlap truncates to 1 h, giving 2; with couponReliefHour 1 the result is 1.
            if (MyOutHour < MyHour)
            {
                ReliefHour = MyOutHour + 1;
            }
            else
            {
                ReliefHour = MyHour;
            }

            if (ReliefHour > couponReliefHour)
            {
                ReliefHour = couponReliefHour;
            }
            return ReliefHour;
        }

        
    }
}
