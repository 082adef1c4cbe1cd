/*
 * Checks whether a newer release is available and hands the update work to a separate
 * AutoUpdate.exe. CheckIsUpdate first loads the local UpdateList.xml and reads the server address
 * from its //Url node. DownAutoUpdateFile then copies the server's UpdateList.xml into a
 * per-application folder under Temp. CheckForUpdate compares the two lists, returns how many files
 * differ and, when AutoUpdate.exe is among them, records its server version in a hashtable.
 * ChangeUpdaterExe re-downloads the updater and writes that version into the local list, using the
 * updateUrl field, which only CheckIsUpdate sets. Finally the updater is started, or its open
 * window is brought to the front.
 */
using System;
using System.Xml;
using System.Net;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

using Util;
using System.Runtime.InteropServices;
using System.Collections;
using Commons.Forms;

namespace DormeVo.Commons
{
    /// <summary>
    /// Not thread-safe: CheckIsUpdate stores the server URL and temp path in instance fields that
    /// ChangeUpdaterExe reads later in the same call.
    /// </summary>
    public class CheckUpdate
    {
        /// <summary>
        /// Win32 call used to bring an already running updater window to the foreground.
        /// </summary>
        [DllImport("user32", EntryPoint = "SetForegroundWindow")]
        private static extern int SetForegroundWindow(IntPtr hwnd);

        /// <summary>
        /// Win32 lookup of a top-level window by title; the class name is passed as null, so only
        /// the title is matched.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "FindWindow")]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);


        /// <summary>
        /// Parsed local UpdateList.xml, loaded at the start of CheckIsUpdate.
        /// </summary>
        private XmlFiles updaterXmlFiles = null;  

        /// <summary>
        /// Base address of the update server, taken from the local list's //Url node; file names
        /// are appended as "/UpdateList.xml" or "/AutoUpdate.exe".
        /// </summary>
        private string updateUrl = string.Empty;
        private string tempUpdatePath = string.Empty; //服务器更新路径地址;
   

        private int availableUpdate = 0;   //有可用的升级程序程序;


        private bool UpdaterChange = false;


        /// <summary>
        /// Every failure ends with a message box and no exception, so callers cannot tell "up to
        /// date" apart from "check failed".
        /// </summary>
        public void CheckIsUpdate()
        {
            string localXmlFilePath = Application.StartupPath + "\\UpdateList.xml";

            string serverXmlFilePath = string.Empty;
            try
            {
                // A missing or unreadable local list is reported as a configuration error, and the
                // check stops.
                updaterXmlFiles = new XmlFiles(localXmlFilePath);
            }
            catch
            {
                DevMessageBox.Error("配置文件出错!");
                return;
            }
            //连接服务器
            updateUrl = updaterXmlFiles.GetNodeValue("//Url");      //升级服务器地址;
            // Any exception in this block shows the connection-timeout message, including a
            // missing //Application node or applicationId attribute, not only network errors.
            try
            {
                tempUpdatePath = System.Environment.GetEnvironmentVariable("Temp") + "\\_" + updaterXmlFiles.FindNode("//Application").Attributes["applicationId"].Value  + "_y_x_m_\\";
                // DownAutoUpdateFile shows its own web errors and does not rethrow them, so a
                // failed download falls through to the File.Exists check below.
                DownAutoUpdateFile(updateUrl + "/UpdateList.xml", tempUpdatePath);
            }
            catch
            {
                DevMessageBox.Info("与服务器连接失败,操作超时!");
                return;
            }
            serverXmlFilePath = tempUpdatePath + "UpdateList.xml";   //服务器XML文件;
            // No server list (for example, a download that was skipped) ends the check silently.
            if (!System.IO.File.Exists(serverXmlFilePath)) return;

            // Filled by CheckForUpdate with at most one key, "AutoUpdate.exe", whose value is the
            // server's version of the updater.
            Hashtable AutoUpdateHt = new Hashtable();

            availableUpdate = this.CheckForUpdate(serverXmlFilePath, localXmlFilePath, ref AutoUpdateHt);  //判断是否要升级，availableUpdate=1的时候没有升级列表；
            // A count of 1 with a hashtable entry means the only changed file is the updater
            // itself, because CheckForUpdate counts that entry too; the updater is refreshed and
            // the user is told no update is needed.
            if (availableUpdate == 1 && AutoUpdateHt.Count > 0)
            {

                ChangeUpdaterExe(AutoUpdateHt);

                DevMessageBox.Info("当前已是最新版本，无需更新!");
                return;
            }
            else if (availableUpdate > 0)
            {
                // The updater is re-downloaded when its version changed, or when it is missing
                // from the startup folder, so the launch below has a file to run.
                if (AutoUpdateHt.Count > 0 || !System.IO.File.Exists(Application.StartupPath + "\\AutoUpdate.exe"))
                 ChangeUpdaterExe(AutoUpdateHt);
                bool updaterRunning = false;
                // ProcessName has no ".exe" extension, so "AutoUpdate" matches AutoUpdate.exe;
                // this keeps a second updater instance from starting.
                Process[] processes = Process.GetProcesses();
                foreach (Process pro in processes)
                {
                    if (pro.ProcessName == "AutoUpdate")
                    {
                        updaterRunning = true;
                        break;
                    }
                }
                if (!updaterRunning)
                {
                    AppShell(Application.StartupPath + "\\AutoUpdate.exe");  
                }
                else
                {
                    // When the process exists but no window has this exact title, nothing is done.
                    IntPtr hWnd = FindWindow(null, "自动更新");
                    if (!hWnd.Equals(IntPtr.Zero))
                    {
                        SetForegroundWindow(hWnd);
                    }
                }
            }
            else
            {
                DevMessageBox.Info("当前已是最新版本，无需更新!");
                return;
            }
        }

        /// <summary>
        /// Callers must have run CheckIsUpdate first so that updateUrl is set. An empty hashtable
        /// only replaces the executable and leaves UpdateList.xml unchanged.
        /// </summary>
        private void ChangeUpdaterExe(Hashtable AutoUpdateHt)
        {
            try
            {
                if (System.IO.File.Exists(Application.StartupPath + "\\AutoUpdate.exe"))
                {
                    // The old copy is deleted before the download, so a failed download leaves no
                    // AutoUpdate.exe; the next check then sees it as missing and downloads it
                    // again.
                    System.IO.File.Delete(Application.StartupPath + "\\AutoUpdate.exe");
                }
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(updateUrl + "/AutoUpdate.exe", Application.StartupPath + "\\AutoUpdate.exe");

                    XmlDocument doc = new XmlDocument();
                    doc.Load(Application.StartupPath + "\\UpdateList.xml");
                    // Attributes are read by position below: index 0 is taken as the version and
                    // index 1 as the file name, so the order of attributes in the XML matters.
                    XmlNodeList nodelst = doc.GetElementsByTagName("File");

                    if (AutoUpdateHt.Count == 0) return;

                    // Walks the File nodes and updates the updater's entry in place. If the last
                    // node is reached without a match, it appends a new entry instead. With no
                    // File nodes at all the loop never runs and the list is saved unchanged.
                    for (int i = 0; i < nodelst.Count; i++)
                    {
                        if (nodelst[i].Attributes[1].Value == "AutoUpdate.exe")
                        {
                            string autoUpdaterversion = AutoUpdateHt["AutoUpdate.exe"].ToString();
                            nodelst[i].Attributes[0].Value = autoUpdaterversion;
                            break;
                        }


                        // Reached only on the last node after no earlier match; the new element is
                        // added with Ver before Name, so later positional reads still work.
                        if (i == nodelst.Count - 1 && nodelst[nodelst.Count - 1].Attributes[1].Value != "AutoUpdate.exe")
                        {
                            //没有相应节点，添加到文件上
                            XmlElement node = doc.CreateElement("File");
                            node.SetAttribute("Ver", AutoUpdateHt["AutoUpdate.exe"].ToString());
                            node.SetAttribute("Name", "AutoUpdate.exe");

                            XmlNodeList list = doc.GetElementsByTagName("Files");
                            list[0].AppendChild(node);
                            // Pushes i past the end so the loop stops after the append.
                            i++;
                        }
                    }
                    doc.Save(Application.StartupPath + "\\UpdateList.xml");

                }
            }
            catch (WebException webEx)
            {
                // Only web, IO and access errors are caught here; an XML parse error in the local
                // list propagates to the caller.
                MessageBox.Show(webEx.Message.ToString(), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //下载AutoUpdate.exe升级文件;
        public void DownAutoUpdateFile(string UpdaterUr, string downpath)
        {
            // The download target folder is created on demand; any stale UpdateList.xml there is
            // deleted first, so an old copy never survives a failed download.
            if (!Directory.Exists(downpath)) Directory.CreateDirectory(downpath);
            string dir = downpath + "/UpdateList.xml";
            File.Delete(dir);
            try
            {
                // This request only probes the server. The file is fetched by WebClient only when
                // the response reports a positive ContentLength, so a length of 0 or an unknown
                // length (-1) downloads nothing.
                WebRequest wReq = WebRequest.Create(UpdaterUr);
                WebResponse wResp = wReq.GetResponse();
                if (wResp.ContentLength > 0)
                {
                    try
                    {
                        using (WebClient client = new WebClient())
                        {
                            client.DownloadFile(UpdaterUr, dir);
                        }
                    }
                    catch (WebException webEx)
                    {
                        MessageBox.Show(webEx.Message.ToString(), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // The probe response is closed on both paths so its connection is
                        // released.
                        wResp.Close();
                        return;
                    }
                }
                wResp.Close();
            }
            catch (WebException webEx)
            {
                MessageBox.Show(webEx.Message.ToString(), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //比较服务器端的文件、本地端的文件;显示升级列表;
        public int CheckForUpdate(string serverXmlFile, string localXmlFile, ref Hashtable AutoUpdateHt)
        {
            // Returns -1 when either list is missing; CheckIsUpdate treats -1 the same as 0.
            if (!File.Exists(localXmlFile) || !File.Exists(serverXmlFile))
            {
                return -1;
            }

            XmlFiles xmlServerFiles = new XmlFiles(serverXmlFile);
            XmlFiles xmlLocalFiles = new XmlFiles(localXmlFile);

            // Each entry returned here is read for Name and Ver attributes, which are trimmed
            // before any comparison.
            XmlNodeList xnlServer = xmlServerFiles.GetNodeList("AutoUpdater/Files");
            XmlNodeList xnlLocal = xmlLocalFiles.GetNodeList("AutoUpdater/Files");


            string serverVersion = string.Empty;
            string localVersion = string.Empty;

            // The node name "//Versoin" must match the XML exactly. Both values go through
            // int.Parse, so a non-numeric version throws to the caller.
            serverVersion = xmlServerFiles.GetNodeValue("//Versoin");
            localVersion = xmlLocalFiles.GetNodeValue("//Versoin");

            int availableUpdate = 0;

            // A higher overall server version counts every server file as an update without
            // comparing per-file versions. Example: server 5 against local 4 with three listed
            // files returns 3.
            if (int.Parse(serverVersion) > int.Parse(localVersion))  //主版本号大于主目录下的UpdateList.xml时;
            {
                for (int i = 0; i < xnlServer.Count; i++)
                {
                    string serverName = xnlServer.Item(i).Attributes["Name"].Value.Trim();
                    string serverVer = xnlServer.Item(i).Attributes["Ver"].Value.Trim();

                    if (serverName == "AutoUpdate.exe")
                    {
                        // Keeps the server's updater version so ChangeUpdaterExe can write it into
                        // the local list.
                        AutoUpdateHt["AutoUpdate.exe"] = serverVer;
                    }
                    availableUpdate++;
                }
                return availableUpdate;
            }
            // Otherwise each server file is compared against the local entry of the same name.
            for (int i = 0; i < xnlServer.Count; i++)
            {
                string serverName = xnlServer.Item(i).Attributes["Name"].Value.Trim();
                string serverVer = xnlServer.Item(i).Attributes["Ver"].Value.Trim();

                // Flat list of name, version, name, version…, so a name found at index k has its
                // version at k + 1.
                ArrayList localVersions = new ArrayList();
                for (int j = 0; j < xnlLocal.Count; j++)
                {
                    string localName = xnlLocal.Item(j).Attributes["Name"].Value.Trim();
                    string localVer = xnlLocal.Item(j).Attributes["Ver"].Value.Trim();
                    localVersions.Add(localName);
                    localVersions.Add(localVer);
                }


                // Example: local entries A 1 and B 1 give [A, 1, B, 1]; server B 2 finds index 2,
                // compares "2" with "1", and counts one update.
                int index = localVersions.IndexOf(serverName);
                //两个版本ing;
                if (index == -1)
                {
                    //没有该文件 add、必需更新机制(当AutoUpdate有更新时,强制更新文件);
                    if (serverName == "AutoUpdate.exe") AutoUpdateHt["AutoUpdate.exe"] = serverVer;
                    availableUpdate++;
                }
                else if (index > -1)
                {
                    // This is string inequality, not an ordering, so an older server version also
                    // counts as an update.
                    if (!serverVer.Equals(localVersions[index + 1].ToString()))//比较版本不相同update
                    {
                        if (serverName == "AutoUpdate.exe") AutoUpdateHt["AutoUpdate.exe"] = serverVer;
                        availableUpdate++;
                    }
                }
            }

            return availableUpdate;
        }
        //调用程序;
        public void AppShell(string p_AppPath)
        {
            try
            {
                // Launches the updater through the shell; a failure to start is only shown to the
                // user and is not rethrown.
                Process p = new Process();
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.FileName = p_AppPath;
                p.Start();
            }
            catch (Exception exShell)
            {
                MessageBox.Show(exShell.Message);
            }
        }
    }
}
