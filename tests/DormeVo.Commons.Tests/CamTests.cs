/*
 * xUnit tests drive the camera layer (Dahua_Camera, CameraE, CameraHelp, ImageInfo, DoubleCamera,
 * EventHandle) end to end, against SDK device objects created in this process, a test database
 * reset through TestDb, and a folder under the temp path. Each test instance seeds three cameras
 * and two lanes, creates the two SDK devices and runs the brand init only once under a lock, and
 * subscribes three blocking queues to the static plate, hand-control and saved-image events. Tests
 * push input into the devices (DeliverPlate, DeliverIOReport, DropConnection) and read results
 * back through Next and None with timeouts, or inspect device state such as GPIO, AlarmOut and
 * GateState. Dispose unsubscribes the queues and resets the Chinese-character setting, so the next
 * test starts from the same static state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DormeVo.Commons.VideoRecognition;
using Xunit;

namespace DormeVo.Commons.Tests
{
    /// <summary>
    /// CAM jobs: cameras (jobs.md CAM-01 .. CAM-13). The identity check refuses every camera, so the
    /// other jobs run behind it through the brand classes, against the in-process SDK stand-ins.
    /// Camera 3 = Dahua 192.168.1.108:37777 (lane 1), camera 7 = RV140E 192.168.1.100:30000 (lane 2).
    /// </summary>
    public class CamTests : IDisposable
    {
        /// <summary>
        /// Addresses of the two registered SDK devices; they must match the CameraIP values seeded
        /// by Camera, or the brand classes find no device behind a camera row.
        /// </summary>
        const string DhIp = "192.168.1.108", EIp = "192.168.1.100";
        /// <summary>
        /// Root of every saved picture; the code under test builds file paths as PhotoPath plus a
        /// relative path that begins with a backslash, and the tests read them back the same way.
        /// </summary>
        static readonly string Photo = Path.Combine(Path.GetTempPath(), "dormevo_camtests");
        /// <summary>
        /// xUnit builds a new instance for each test, so this lock and the null check make device
        /// creation and brand init happen only once for all tests sharing these statics.
        /// </summary>
        static readonly object initLock = new object();
        /// <summary>
        /// Shared by every test after the first; tests reset the parts they assert on (GPIO,
        /// AlarmOut, GateState, TrafficList) before using them, since an earlier test may have left
        /// them set.
        /// </summary>
        static Dahua_SDK.Device dh;
        static CameraE_SDK.Device ce;

        /// <summary>
        /// One queue per static event; Next blocks on them with a timeout, so an event raised on an
        /// SDK callback thread still reaches the asserting thread.
        /// </summary>
        readonly BlockingCollection<CameraResult> plates = new BlockingCollection<CameraResult>(), hands = new BlockingCollection<CameraResult>(), saved = new BlockingCollection<CameraResult>();
        /// <summary>
        /// The handlers are kept in fields so Dispose removes exactly the delegates the constructor
        /// added; left subscribed, the static events would keep feeding the queues of finished test
        /// instances.
        /// </summary>
        readonly AbstractCamera.TransferFinishedHandler onPlate;
        readonly AbstractCamera.HandControlHandler onHand;
        readonly ImageInfo.SaveOutImageFinishedHandler onSaved;

        public CamTests()
        {
            Util.TerminalInformation.PhotoPath = Photo;
            Directory.CreateDirectory(Photo);
            // Both switched off so plates keep their first character and nothing is uploaded
            // unless a test asks for it.
            ConfigInfo.IsShieldingChineseChar = ConfigInfo.IsUpLoadImage = false;
            // The tables are emptied before reseeding, so IDs 3, 7 and 8 can be inserted again by
            // every test without key clashes.
            TestDb.Clear("tc_recognitioncamera", "tc_channel", "tc_opengaterecord", "tc_systemalarm");
            // Brand 1 is the Dahua path and brand 3 the CameraE path, matching the devices created
            // below; camera 8 has no device behind it and is used only as the second camera of
            // lane 2.
            Camera(3, DhIp, 37777, 1);
            Camera(7, EIp, 30000, 3);
            Camera(8, "192.168.1.101", 30000, 3);
            // Lane 1 has only camera 3; lane 2 pairs cameras 7 and 8, which DoubleCamera in CAM-10
            // relies on.
            Lane(1, 3, null);
            Lane(2, 7, 8);
            lock (initLock)
            {
                if (dh == null)
                {
                    dh = Dahua_SDK.AddDevice(DhIp, 37777, "DH0000SN12345678", 1001, 5001);
                    ce = CameraE_SDK.AddDevice(EIp, 30000, "E000SN87654321");
                    new Dahua_Camera().Video_Init();
                    new CameraE().Camera_Init();
                }
            }
            // Method-group conversions of Add; Add on a BlockingCollection does not block here
            // because the queues are unbounded.
            onPlate = plates.Add; onHand = hands.Add; onSaved = saved.Add;
            AbstractCamera.TransferFinished += onPlate;
            AbstractCamera.HandControlFinished += onHand;
            ImageInfo.SaveOutImageFinished += onSaved;
        }

        public void Dispose()
        {
            AbstractCamera.TransferFinished -= onPlate;
            AbstractCamera.HandControlFinished -= onHand;
            ImageInfo.SaveOutImageFinished -= onSaved;
            // Reset because CAM-03 turns shielding on and would otherwise strip the first
            // character of plates in later tests.
            ConfigInfo.IsShieldingChineseChar = false;
        }

        /// <summary>
        /// Every seeded camera gets the same user name and password and CameraType 0; only ID,
        /// address, port and brand vary.
        /// </summary>
        static void Camera(int id, string ip, int port, int brand)
        {
            TestDb.Exec("INSERT INTO tc_recognitioncamera (CameraID,CameraIP,CameraPort,CameraUserName,CameraUserPwd,CameraType,CameraBrandType) VALUES (@p0,@p1,@p2,'admin','admin',0,@p3)", id, ip, port, brand);
        }

        /// <summary>
        /// camera2 is null for a single-camera lane; inOrOut defaults to 0 for every lane the tests
        /// create.
        /// </summary>
        static void Lane(int id, int camera, int? camera2, int inOrOut = 0)
        {
            TestDb.Exec("INSERT INTO tc_channel (ChannelID,ChannelName,InOrOut,CameraID,CameraID2) VALUES (@p0,'lane',@p1,@p2,@p3)", id, inOrOut, camera, camera2);
        }

        /// <summary>Dahua camera 3 connected through Dahua_Camera.Connect (behind CAM-01).</summary>
        static Dahua_Camera Dh()
        {
            // Connect takes the camera ID as text and looks the camera up in the seeded tables, so
            // camera 3 must have been inserted first.
            var c = new Dahua_Camera();
            Assert.True(c.Connect("3"));
            return c;
        }

        /// <summary>RV140E camera 7 connected through CameraE.ConnectCamera (behind CAM-01).</summary>
        static CameraE Ce()
        {
            var c = new CameraE();
            Assert.True(c.ConnectCamera("7", 1));
            return c;
        }

        /// <summary>
        /// Waits up to ms milliseconds for one item and fails with "event not raised" on timeout;
        /// each call consumes exactly one event, so extra events are left for later checks.
        /// </summary>
        static T Next<T>(BlockingCollection<T> q, int ms = 5000)
        {
            T v;
            Assert.True(q.TryTake(out v, ms), "event not raised");
            return v;
        }

        /// <summary>
        /// The negative check: passes only if nothing arrives within the window, 500 ms by default,
        /// so a late event after the window goes unnoticed.
        /// </summary>
        static void None<T>(BlockingCollection<T> q, int ms = 500)
        {
            T v;
            Assert.False(q.TryTake(out v, ms), "unexpected event");
        }

        /// <summary>
        /// Builds a solid-colour JPEG of the given size in memory; the tests use the size only to
        /// see whether the code under test resized the picture.
        /// </summary>
        static byte[] Jpeg(int w, int h)
        {
            using (var b = new Bitmap(w, h))
            using (var g = Graphics.FromImage(b))
            using (var ms = new MemoryStream())
            {
                g.Clear(Color.SteelBlue);
                b.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Size of a picture the code saved through GDI+, read back through GDI+ at the path the code built.
        /// </summary>
        static Size SizeOf(string file)
        {
            // Retries because the picture may be written on another thread after the event fires:
            // up to 50 failures are caught with 100 ms pauses, about 5 s in all, and on the 51st
            // attempt the exception filter no longer matches, so the error reaches the test.
            for (int i = 0; ; i++)
            {
                try { using (var img = Image.FromFile(file)) return img.Size; }
                catch (Exception) when (i < 50) { Thread.Sleep(100); }   // not written yet
            }
        }

        /// <summary>
        /// The table name is concatenated into the SQL, so only fixed names from the tests are
        /// passed.
        /// </summary>
        static int Rows(string table)
        {
            return Convert.ToInt32(TestDb.Scalar("SELECT COUNT(*) FROM " + table));
        }

        // ---------- CAM-01 ----------
        [Fact]
        public void CAM01_ConnectCamera_refuses_every_camera()
        {
            // Four more cameras, one per identity case: a Dahua with a wrong stored value, two of
            // brand 2 with and without a stored value, and a brand 3 with a wrong stored value.
            Camera(4, "192.168.1.109", 37777, 1);
            Camera(5, "192.168.1.110", 0, 2);
            Camera(6, "192.168.1.111", 30000, 3);
            Camera(9, "192.168.1.112", 0, 2);
            Lane(3, 4, null); Lane(4, 5, null); Lane(5, 6, null); Lane(9, 9, null);
            // A device on the Dahua address of camera 4, so the login itself succeeds and only the
            // identity check can refuse it.
            var dev = Dahua_SDK.AddDevice("192.168.1.109", 37777, "DH0000SN11112222", 1009, 5009);
            dev.MachineName = "0123456789ABCDEF0123456789ABCDEF";   // something stored, but not made with the real key
            // Brand 2 devices are registered through ipcsdk with a MAC-style string instead of a
            // serial; this one stores 16 ASCII bytes in its user area.
            ipcsdk.AddDevice("192.168.1.110", "00:11:22:33:44:55").UserData = Encoding.ASCII.GetBytes("0123456789ABCDEF");
            ipcsdk.AddDevice("192.168.1.112", "00:11:22:33:44:66");          // nothing stored in its user area
            CameraE_SDK.AddDevice("192.168.1.111", 30000, "E000SN33334444").UserData = Encoding.ASCII.GetBytes("0123456789ABCDEF");
            // The INI file sits next to the test executable; its existence is recorded first
            // because an earlier run may already have left it.
            string ini = Application.StartupPath + "\\CameraConfigInfo.ini";
            bool iniBefore = File.Exists(ini);
            var view = new DormeVo.BLL.view_camerabychannel();

            // Each camera is looked up by address through the view, as the application does, and
            // ConnectCamera must return false for all four.
            foreach (var ip in new[] { "192.168.1.109", "192.168.1.110", "192.168.1.111", "192.168.1.112" })
                Assert.False(CameraHelp.ConnectCamera(view.GetModelByCameraIP(ip)));

            Assert.False(dev.LoggedIn);                                   // the Dahua login is closed again
            // The camera still gets an entry in DaHuaCameraList, but with connect false.
            Assert.False(Dahua_Camera.DaHuaCameraList["4"].connect);
            Assert.Equal(iniBefore, File.Exists(ini));                    // INI written only after the check passes
            Assert.DoesNotContain(CameraHelp.GetConnectedCameraList(), id => id >= 4 && id <= 6 || id == 9);
            // Each refused address must appear in today's log line, and the camera with an empty
            // user area adds its own log message.
            string log = TestEnv.TodayLog();
            foreach (var ip in new[] { "192.168.1.109", "192.168.1.110", "192.168.1.111", "192.168.1.112" })
                Assert.Contains(ip + "识别相机没有初始化，无法正常使用。", log);
            Assert.Contains("该rv140b相机未写入过标识符", log);
        }

        // ---------- CAM-02 ----------
        [Fact]
        public void CAM02_connect_reconnect_and_disconnect_cameras()
        {
            // Ce already asserted the connection; a login ID of 0 or more marks a live session,
            // and -1 marks a closed one.
            Ce();
            Assert.True(CameraE.CameraList["7"].connect);
            Assert.True(CameraE.CameraList["7"].loginid >= 0);
            Assert.Equal(EIp, CameraE.CameraList["7"].ip);
            Dh();
            var item = Dahua_Camera.DaHuaCameraList["3"];
            Assert.True(item.connect);
            Assert.Equal(1001, item.loginid);
            Assert.Equal(5001, item.lRet);
            Assert.Equal("DH0000SN12345678", item.Serial);
            Assert.Contains(7, CameraHelp.GetConnectedCameraList());
            Assert.Contains(3, CameraHelp.GetConnectedCameraList());

            // login 1001 drops: alarm row, event, logged in and subscribed again by the poller (every 5 s)
            var lost = new BlockingCollection<string>();
            // The handler is removed in finally so this test's queue does not keep receiving later
            // disconnects.
            Dahua_Camera.DisConnectHandler h = lost.Add;
            Dahua_Camera.EventDisConnect += h;
            try
            {
                // Dropping login 1001 on the device raises EventDisConnect with the camera address
                // and writes an alarm row for lane 1.
                Dahua_SDK.DropConnection(DhIp);
                Assert.Equal(DhIp, Next(lost));
                Assert.Equal(DhIp + "车牌识别器断网", TestDb.Scalar("SELECT AlarmDesc FROM tc_systemalarm WHERE ChannleID=1"));
                // Waits up to 12 s, more than two polling rounds, for both the device login and
                // the camera entry to come back; the login and return values must then match the
                // first connect.
                Assert.True(SpinWait.SpinUntil(() => dh.LoggedIn && Dahua_Camera.DaHuaCameraList["3"].connect, 12000), "not reconnected");
                Assert.Equal(1001, Dahua_Camera.DaHuaCameraList["3"].loginid);
                Assert.Equal(5001, Dahua_Camera.DaHuaCameraList["3"].lRet);
                Assert.Equal(0, Dahua_SDK.DeliverPlate(DhIp, 24, "京A12345", 200, PlateColorEum.Blue, DateTime.Now, null));   // subscription live
                Assert.Equal("3", Next(plates).cameraID);
            }
            finally { Dahua_Camera.EventDisConnect -= h; }

            // cameras not in the configured list are closed; then all of them
            CameraHelp.DeleteNotInCameraList(new List<int> { 7 });
            // Camera 3 is not in the kept list, so it is logged out on the device as well, while
            // camera 7 stays connected.
            Assert.False(Dahua_Camera.DaHuaCameraList["3"].connect);
            Assert.False(dh.LoggedIn);
            Assert.True(CameraE.CameraList["7"].connect);
            CameraHelp.DisAllConnect();
            Assert.False(CameraE.CameraList["7"].connect);
            // DisAllConnect closes the remaining camera and resets its login ID to -1.
            Assert.Equal(-1, CameraE.CameraList["7"].loginid);
            Assert.DoesNotContain(7, CameraHelp.GetConnectedCameraList());
            Assert.DoesNotContain(3, CameraHelp.GetConnectedCameraList());
        }

        // ---------- CAM-03 ----------
        [Fact]
        public void CAM03_plate_results_and_hand_control_reach_the_events()
        {
            Ce();
            // Confidence 87 and colour code 0; the expected values below show 87 written as 0.87
            // and code 0 as the blue name.
            Assert.Equal(0, CameraE_SDK.DeliverPlate(EIp, "粤B12345", 87, 0, Jpeg(640, 480)));
            var r = Next(plates);
            Assert.Equal("7", r.cameraID);
            Assert.Equal("粤B12345", r.pateno);
            Assert.Equal("0.87", r.Reliability);
            Assert.Equal('E', r.CameraBrand);
            Assert.Equal("蓝色", r.Plate_Color);
            // Name and folder are built from the plate and the event time to the millisecond;
            // imagePath is folder plus name, relative to PhotoPath.
            Assert.Equal("粤B12345_" + r.EventDt.ToString("yyyyMMddHHmmssfff") + ".jpg", r.imgName);
            Assert.Equal("\\Capture_Images\\" + r.EventDt.ToString("yyyyMMdd") + "\\粤B12345\\", r.FilePath);
            Assert.Equal(r.FilePath + r.imgName, r.imagePath);
            Assert.Same(r, Next(saved));
            // The 640 by 480 input is saved as 1024 by 768, the same size Save_Image produces from
            // a 1920 by 1080 input in CAM-06.
            Assert.Equal(new Size(1024, 768), SizeOf(Util.TerminalInformation.PhotoPath + r.imagePath));

            // IO report 1 is the input that counts as a hand-control request; report 0 right after
            // must produce nothing.
            Assert.Equal(0, CameraE_SDK.DeliverIOReport(EIp, 1));
            var hc = Next(hands);
            Assert.Equal("7", hc.cameraID);
            Assert.Equal('E', hc.CameraBrand);
            CameraE_SDK.DeliverIOReport(EIp, 0);                          // another IO: no hand control
            None(hands);

            // Dahua: a traffic-gate event with nSequence 2 is reported, nSequence 1 is not
            Dh();
            var t = new DateTime(2024, 5, 1, 8, 30, 0);
            // Event type 24 with confidence 200; the expected 0.7843 matches 200 divided by 255
            // rounded to four places.
            Assert.Equal(0, Dahua_SDK.DeliverPlate(DhIp, 24, "京A12345", 200, PlateColorEum.Blue, t, Jpeg(640, 480)));
            r = Next(plates);
            Assert.Equal("3", r.cameraID);
            Assert.Equal("京A12345", r.pateno);
            Assert.Equal("0.7843", r.Reliability);
            Assert.Equal("蓝色", r.Plate_Color);
            Assert.Equal('D', r.CameraBrand);
            Assert.Equal(t, r.EventDt);
            Assert.Equal(OpenGateType.RecognitionOPenGate, r.openGateType);
            Assert.Same(r, Next(saved));
            // The same event with nSequence 1 is ignored, so no plate result follows.
            Assert.Equal(0, Dahua_SDK.DeliverPlate(DhIp, 24, "京A12346", 200, PlateColorEum.Blue, t, null, nSequence: 1));
            None(plates);

            // snapshot for the gate, answered by a manual-snap event opened by hand: hand control, no saved-image event
            int snaps = dh.ManualSnaps;
            // Asking for a gate snapshot sends one manual snap to the device and marks the camera
            // as opening the gate, so the next snap event is treated as hand control.
            new Dahua_Camera().SnapShot("3", true);
            Assert.Equal(snaps + 1, dh.ManualSnaps);
            Assert.True(Dahua_Camera.DaHuaCameraList["3"].IsOpenGate);
            // Event type 0x118 with the manual open-strobe state answers the snapshot: it becomes
            // a hand-control result whose picture is still saved at 1024 by 768, but neither the
            // plate event nor the saved-image event is raised.
            Dahua_SDK.DeliverPlate(DhIp, 0x118, "京A12345", 200, PlateColorEum.Blue, t, Jpeg(64, 48), openStrobeState: (byte)EM_OPEN_STROBE_STATE.MANUAL);
            hc = Next(hands);
            Assert.Equal("3", hc.cameraID);
            Assert.Equal(OpenGateType.HandControlOpenGate, hc.openGateType);
            Assert.Equal(new Size(1024, 768), SizeOf(Util.TerminalInformation.PhotoPath + hc.imagePath));
            None(plates);
            None(saved);
        }

        [Fact]
        public void CAM03_plate_text_confidence_and_colour_conversions()
        {
            Ce();
            // Confidence 100 with colour code 5: 100 is written as 1.00 with two decimals, and
            // code 5 maps to the green name.
            CameraE_SDK.DeliverPlate(EIp, "粤B12345", 100, 5, null);
            var r = Next(plates);
            Assert.Equal("1.00", r.Reliability);
            Assert.Equal("绿色", r.Plate_Color);
            // The camera's unrecognised text is turned into the no-plate text, and colour code 1
            // gives the yellow name.
            CameraE_SDK.DeliverPlate(EIp, "未识别", 30, 1, null);
            r = Next(plates);
            Assert.Equal("无车牌", r.pateno);
            Assert.Equal("黄色", r.Plate_Color);
            // With shielding on, the first character of the plate is dropped.
            ConfigInfo.IsShieldingChineseChar = true;                  // param 11
            CameraE_SDK.DeliverPlate(EIp, "粤B12345", 87, 0, null);
            Assert.Equal("B12345", Next(plates).pateno);

            // Dahua: plates longer than five characters are reported blue whatever the camera says
            Dh();
            var t = new DateTime(2024, 5, 1, 8, 30, 0);
            // Confidence 255 gives 255/255 = 1, checked as a decimal; the seven-character plate
            // overrides the yellow the camera sent.
            Dahua_SDK.DeliverPlate(DhIp, 23, "京A12345", 255, PlateColorEum.Yellow, t, null);
            r = Next(plates);
            Assert.Equal("A12345", r.pateno);
            Assert.Equal("蓝色", r.Plate_Color);
            Assert.Equal(1m, decimal.Parse(r.Reliability));
            ConfigInfo.IsShieldingChineseChar = false;
            // A five-character plate keeps the camera's colour; 100/255 = 0.39215 rounds to
            // 0.3922, and the direction passes through unchanged.
            Dahua_SDK.DeliverPlate(DhIp, 24, "A1234", 100, PlateColorEum.Yellow, t, null, direction: 1);
            r = Next(plates);
            Assert.Equal("黄色", r.Plate_Color);
            Assert.Equal("0.3922", r.Reliability);
            Assert.Equal(1, r.Direction);
            // An empty plate text under event 0x118 also becomes the no-plate text, reported with
            // the blue name.
            Dahua_SDK.DeliverPlate(DhIp, 0x118, "", 0, PlateColorEum.Yellow, t, null);
            r = Next(plates);
            Assert.Equal("无车牌", r.pateno);
            Assert.Equal("蓝色", r.Plate_Color);
        }

        // ---------- CAM-04 ----------
        [Fact]
        public void CAM04_OperateGate_through_the_camera_and_logged()
        {
            var cam = Ce();
            // Both GPIO outputs are cleared first, since the device object is shared with earlier
            // tests.
            Array.Clear(ce.GPIO, 0, 2);
            var t = new DateTime(2024, 5, 1, 8, 30, 0);
            // A plain remote open returns 0, opens the gate and writes one record carrying lane,
            // type, image, operator, plate, time and reason as given.
            Assert.Equal(0, cam.OperateGate("7", OpenGateType.RemoteOpenGate, 2, "\\a.jpg", 5, "粤B12345", t, "来访"));
            Assert.Equal(1, ce.GateState);
            var row = TestDb.Table("SELECT * FROM tc_opengaterecord").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal(2, Convert.ToInt32(row["ChannelID"]));
            Assert.Equal((int)OpenGateType.RemoteOpenGate, Convert.ToInt32(row["OpenType"]));
            Assert.Equal("\\a.jpg", row["ImagePath"]);
            Assert.Equal(5, Convert.ToInt32(row["OperatorID"]));
            Assert.Equal("粤B12345", row["TriggerCarCode"]);
            Assert.Equal(t, row["TriggerDate"]);
            Assert.Equal("来访", row["Reasons"]);

            // An emergency open drives output 0 and holds it, so the remote close that follows
            // returns 2 and is not sent to the device.
            Assert.Equal(0, cam.OperateGate("7", OpenGateType.UrgentOpenGate, 2, "", 5, "", null, ""));
            Assert.Equal(new[] { 1, 0 }, ce.GPIO);
            Assert.Equal(2, cam.OperateGate("7", OpenGateType.RemoteCloseGate, 2, "", 5, "", null, ""));
            Assert.Equal(1, ce.GateState);                                // held open: the close is not sent
            // Row counts run on through the test: each successful or refused call is checked only
            // through the total at these points.
            Assert.Equal(2, Rows("tc_opengaterecord"));
            Assert.Equal(0, cam.OperateGate("7", OpenGateType.RemoveUrgent, 2, "", 5, "", null, ""));
            Assert.Equal(new[] { 0, 0 }, ce.GPIO);
            // Hand-control open is not a type OperateGate accepts on this brand and returns -1.
            Assert.Equal(-1, cam.OperateGate("7", OpenGateType.HandControlOpenGate, 2, "", 5, "", null, ""));
            Assert.Equal(3, Rows("tc_opengaterecord"));

            // Dahua: a normal open pulses alarm output 0 for 300 ms; an output already on refuses it
            var dc = Dh();
            Array.Clear(dh.AlarmOut, 0, 4);
            bool seen = false, stop = false;
            // Polls output 0 every 5 ms on a separate thread because OperateGate switches it on
            // and off again before it returns; the flag shows the pulse happened.
            var watch = new Thread(() => { while (!Volatile.Read(ref stop)) { if (dh.AlarmOut[0] == 1) seen = true; Thread.Sleep(5); } });
            watch.Start();
            var sw = Stopwatch.StartNew();
            // The call blocks for the pulse, so its duration must reach at least 290 ms, a 300 ms
            // pulse less a small margin for timer resolution.
            Assert.Equal(0, dc.OperateGate("3", OpenGateType.RemoteOpenGate, 1, "", 5, "京A12345", null, ""));
            sw.Stop();
            Volatile.Write(ref stop, true);
            watch.Join();
            Assert.True(seen);
            Assert.True(sw.ElapsedMilliseconds >= 290);
            Assert.Equal(new[] { 0, 0, 0, 0 }, dh.AlarmOut);
            Assert.Equal(4, Rows("tc_opengaterecord"));
            // With output 1 already on, the open is refused with 1, output 0 is left off, and no
            // record is written.
            dh.AlarmOut[1] = 1;
            Assert.Equal(1, dc.OperateGate("3", OpenGateType.RemoteOpenGate, 1, "", 5, "京A12345", null, ""));
            Assert.Equal(0, dh.AlarmOut[0]);
            Assert.Equal(4, Rows("tc_opengaterecord"));
            Array.Clear(dh.AlarmOut, 0, 4);
            // After disconnecting, the state query fails and every output reads as 0 instead of
            // keeping the last known state.
            dc.Disconnect("3");                                           // the state query fails: no output reads as on
            Assert.All(dc.QueryQueryIOControlState("3"), s => Assert.Equal(0, s.state));
        }

        [Fact]
        public void CAM04_emergency_hold_refuses_normal_gate_operations()
        {
            var cam = Ce();
            Array.Clear(ce.GPIO, 0, 2);
            // The gate is set closed so the refused open below can be told apart from an open that
            // happened.
            ce.GateState = 0;
            // An emergency close drives output 1 and holds it.
            Assert.Equal(0, cam.UrgentOpenGate("7", OpenGateType.UrgentClosenGate, 2, "", 5));
            Assert.Equal(new[] { 0, 1 }, ce.GPIO);
            int type;
            // The check reports the held emergency and gives its code 3 through the out parameter.
            Assert.True(cam.CheckGateStateIsUrgent("7", OpenGateType.RemoteOpenGate, out type));
            Assert.Equal(3, type);
            // RemoteOpenGate returns that same code 3 instead of opening the gate.
            Assert.Equal(3, cam.RemoteOpenGate("7", OpenGateType.RecognitionOPenGate, 2, "", 5));
            Assert.Equal(0, ce.GateState);                                // never opened
            // A second emergency request while one is held is refused with -1; only
            // RemoveUrgentState clears the hold.
            Assert.Equal(-1, cam.UrgentOpenGate("7", OpenGateType.RemoteOpenGate, 2, "", 5));
            Assert.Equal(0, cam.RemoveUrgentState("7", OpenGateType.RemoveUrgent));
            Assert.False(cam.CheckGateStateIsUrgent("7", OpenGateType.RemoteOpenGate, out type));
            Assert.Equal(0, cam.RemoteOpenGate("7", OpenGateType.RecognitionOPenGate, 2, "", 5));
            Assert.Equal(1, ce.GateState);
            cam.Disconnect("7");                                           // a camera that is not connected opens nothing
            // Disconnected, RemoteOpenGate returns 1 and the gate keeps the state it had.
            Assert.Equal(1, cam.RemoteOpenGate("7", OpenGateType.RemoteCloseGate, 2, "", 5));
            Assert.Equal(1, ce.GateState);

            // Dahua: an emergency open holds output 0 on; normal opens are refused until it is removed
            var dc = Dh();
            Array.Clear(dh.AlarmOut, 0, 4);
            // The emergency open holds output 0 on, which QueryIOControlState then reports as
            // true, so a normal remote open is refused with 1.
            Assert.Equal(0, dc.UrgentOpenGate("3", OpenGateType.UrgentOpenGate, 1, "", 5));
            Assert.Equal(new[] { 1, 0, 0, 0 }, dh.AlarmOut);
            Assert.True(dc.QueryIOControlState("3"));
            Assert.Equal(1, dc.RemoteOpenGate("3", OpenGateType.RemoteOpenGate, 1, "", 5));
            Assert.Equal(0, dc.RemoveUrgentState("3", OpenGateType.RemoveUrgent));
            Assert.False(dc.QueryIOControlState("3"));
            // After the hold is removed a new emergency is accepted; an emergency close uses
            // output 1 instead of 0.
            Assert.Equal(0, dc.UrgentOpenGate("3", OpenGateType.UrgentClosenGate, 1, "", 5));
            Assert.Equal(new[] { 0, 1, 0, 0 }, dh.AlarmOut);
            Assert.Equal(0, dc.RemoveUrgentState("3", OpenGateType.RemoveUrgent));
        }

        // ---------- CAM-05 ----------
        [Fact]
        public void CAM05_white_list_found_inside_its_period_only()
        {
            var cam = Ce();
            DateTime now = DateTime.Now, day = now.Date;
            // The entry runs from a year before today to a year after, so today falls inside its
            // period.
            Assert.True(CameraE.DownloadWhiteList(7, new White { CarCode = "粤B12345", StartTime = day.AddYears(-1), StopTime = day.AddYears(1) }));
            Assert.True(cam.FindWhiteItem("粤B12345", 7));
            Assert.False(cam.FindWhiteItem("粤B99999", 7));
            // Downloading the same plate again replaces the entry instead of adding one: the list
            // read back holds a single item with the new start and end dates.
            Assert.True(CameraE.DownloadWhiteList(7, new White { CarCode = "粤B12345", StartTime = day.AddYears(-2), StopTime = day.AddDays(-1) }));
            Assert.False(cam.FindWhiteItem("粤B12345", 7));              // after its period
            List<White> list;
            Assert.True(CameraE.GetWhiteItem(7, out list));
            var w = list.Single();
            Assert.Equal("粤B12345", w.CarCode);
            Assert.Equal(day.AddYears(-2), w.StartTime);
            Assert.Equal(day.AddDays(-1), w.StopTime);
            Assert.True(CameraE.DelWhiteList(7, "粤B12345"));
            Assert.True(CameraE.GetWhiteItem(7, out list));
            Assert.Empty(list);
            // true selects mode 2 on the device and false selects mode 3.
            Assert.True(cam.SetWhiteBlackMode(7, true));
            Assert.Equal(2, ce.WhiteListMode);
            Assert.True(cam.SetWhiteBlackMode(7, false));
            Assert.Equal(3, ce.WhiteListMode);
            cam.Disconnect("7");                                           // offline: no list is read
            Assert.False(CameraE.GetWhiteItem(7, out list));

            // Dahua, through LF.LF on the login of camera 3
            var dc = Dh();
            // The list lives on the shared device, so it is emptied under its own lock first.
            lock (dh.TrafficList) dh.TrafficList.Clear();
            // Takes the login of camera 3 from DaHuaCameraList into the static nLoginID, which the
            // LF.LF calls below use.
            LF.LF.GetLoginID("3");
            Assert.Equal(1001, LF.LF.nLoginID);
            Assert.True(LF.LF.InsertRecordFunc("张三", "京A12345", "2024-01-01", "2025-01-01"));
            Assert.True(dc.FindWhiteItem("京A12345", 3));
            // Lookup by plate is exact: a prefix of a stored plate is not found.
            Assert.False(dc.FindWhiteItem("京A1234", 3));
            // FindRecordFunc with "A123" returns the stored record even though the text is only
            // part of the plate; its dates come back split into year fields.
            var rec = LF.LF.FindRecordFunc("A123", false).Single();
            Assert.Equal(2024, rec.stBeginTime.dwYear);
            Assert.Equal(2025, rec.stCancelTime.dwYear);
            // The update keeps the record number but changes the plate, so the old plate is no
            // longer found and the new one is.
            Assert.True(LF.LF.UpdateRecordFunc("张三", "京A54321", "2024-01-01", "2026-01-01", rec.nRecordNo));
            Assert.False(dc.FindWhiteItem("京A12345", 3));
            Assert.True(dc.FindWhiteItem("京A54321", 3));
            Assert.True(LF.LF.RemoveRecordFunc(rec.nRecordNo));
            Assert.False(dc.FindWhiteItem("京A54321", 3));
            // The switch maps to the device's bEnableRedList flag, set on true and cleared on
            // false.
            Assert.True(LF.LF.SetTrafficList(true));
            Assert.True(dh.TrafficGlobal.bEnableRedList);
            Assert.True(LF.LF.SetTrafficList(false));
            Assert.False(dh.TrafficGlobal.bEnableRedList);
        }

        // ---------- CAM-06 ----------
        [Fact]
        public void CAM06_Save_Image_resizes_or_keeps_bytes()
        {
            var info = new ImageInfo();
            // A fresh folder name for each run, relative to PhotoPath and starting with a
            // backslash like the paths the code builds.
            string dir = "\\cam06_" + Guid.NewGuid().ToString("N") + "\\";
            byte[] big = Jpeg(1920, 1080);
            var r = new CameraResult { pateno = "粤B12345", cameraImageResult = new CameraImageResult { bs_img = big, FilePath = dir, imageName = "a.jpg", cameraIp = EIp } };
            // With the default size setting the 1920 by 1080 picture is scaled to 1024 by 768 and
            // the saved-image event fires once.
            info.Save_Image(r);
            string file = Util.TerminalInformation.PhotoPath + dir + "a.jpg";
            Assert.Equal(new Size(1024, 768), SizeOf(file));
            Assert.Same(r, Next(saved, 100));
            None(saved, 100);

            var b = new CameraResult { cameraImageResult = new CameraImageResult { bs_img = big, FilePath = dir, imageName = "b.jpg" } };
            // Size index 0 writes the bytes as given, without decoding or resizing.
            TestEnv.WithSetting("ImageSizeIndex", "0", () =>
            {
                info.Save_Image(b);
                Assert.Equal(big, File.ReadAllBytes(Util.TerminalInformation.PhotoPath + dir + "b.jpg"));
                // Saving again to the same name with other bytes leaves the first file unchanged.
                b.cameraImageResult.bs_img = Jpeg(800, 600);                // an existing file is kept
                info.Save_Image(b);
                Assert.Equal(big, File.ReadAllBytes(Util.TerminalInformation.PhotoPath + dir + "b.jpg"));
            });

            // The deformity path is a full path, not relative to PhotoPath, so it is built with
            // Path.Combine and a trailing separator.
            string defDir = Path.Combine(Photo, "def_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            var d = new DeformityImage { bs_img = big, FilePath = defDir, imageName = "d.jpg" };
            info.Save_DeformityImage(d);
            // Save_DeformityImage renames the picture with an "n" prefix, writes it in the object
            // and saves it resized to 1024 by 768.
            Assert.Equal("nd.jpg", d.imageName);
            Assert.Equal(new Size(1024, 768), SizeOf(defDir + "nd.jpg"));
        }

        // ---------- CAM-07 ----------
        [Fact]
        public void CAM07_image_sent_to_the_server_station()
        {
            // A three-byte file is enough: the content is copied into the frame as it is.
            File.WriteAllBytes(Util.TerminalInformation.PhotoPath + "\\a.jpg", new byte[] { 0xAB, 0xCD, 0xEF });
            // The frame is a byte 1, the path length as three digits, then the path, the file
            // bytes and the end marker; "\a.jpg" has 6 characters, giving "006".
            var expected = new byte[] { 1 }.Concat(Encoding.UTF8.GetBytes("006\\a.jpg")).Concat(new byte[] { 0xAB, 0xCD, 0xEF })
                .Concat(Encoding.UTF8.GetBytes("<Data_EOF>")).ToArray();
            Assert.Equal(expected, new ImageInfo().GetImageByte("1", "\\a.jpg").ToArray());

            TestDb.Clear("pb_pstation");
            // Three station rows, one with StationRun 0; the upload must reach the listener
            // started below.
            TestDb.Exec("INSERT INTO pb_pstation (IpAddress,StationRun) VALUES ('127.0.0.2',0),('127.0.0.1',1),('127.0.0.3',1)");
            // Port 0 lets the system pick a free port, which is then read back and written into
            // ConfigInfo.SerciceTcpPort so UpLoad_Image connects to it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int oldPort = ConfigInfo.SerciceTcpPort;
            ConfigInfo.SerciceTcpPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                // Reads until the received text ends with the end marker, the peer closes, or a
                // read waits more than 5 s, then answers with the OK marker.
                var server = Task.Run(() =>
                {
                    using (var c = listener.AcceptTcpClient())
                    {
                        var s = c.GetStream();
                        s.ReadTimeout = 5000;
                        var got = new List<byte>();
                        var buf = new byte[4096];
                        while (!Encoding.UTF8.GetString(got.ToArray()).EndsWith("<Data_EOF>"))
                        {
                            int n = s.Read(buf, 0, buf.Length);
                            if (n == 0) break;
                            got.AddRange(buf.Take(n));
                        }
                        var ok = Encoding.UTF8.GetBytes("<OK_EOF>");
                        s.Write(ok, 0, ok.Length);
                        return got.ToArray();
                    }
                });
                new ImageInfo().UpLoad_Image("\\a.jpg");
                Assert.True(server.Wait(10000));
                Assert.Equal(expected, server.Result);
            }
            finally
            {
                // The port and station table are restored even when an assertion fails, so later
                // tests do not connect to a stopped listener.
                ConfigInfo.SerciceTcpPort = oldPort;
                listener.Stop();
                TestDb.Clear("pb_pstation");
            }
        }

        // ---------- CAM-08 ----------
        [Fact]
        public void CAM08_ClearPictures_deletes_dated_folders_N_days_old()
        {
            string dir = Path.Combine(Photo, "cam08");
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            // Folder names are dates in yyyyMMdd form: one 30 days back, one 29 days back, and one
            // name that is not a date.
            string old = DateTime.Now.AddDays(-30).ToString("yyyyMMdd"), young = DateTime.Now.AddDays(-29).ToString("yyyyMMdd");
            foreach (var name in new[] { old, young, "abc" }) Directory.CreateDirectory(Path.Combine(dir, name, "x"));
            // With 30 days, the 30-day-old folder and its contents are deleted, while the
            // 29-day-old folder and the non-date folder are kept.
            ImageInfo.ClearPictures(dir, 30);
            Assert.False(Directory.Exists(Path.Combine(dir, old)));
            Assert.True(Directory.Exists(Path.Combine(dir, young)));
            Assert.True(Directory.Exists(Path.Combine(dir, "abc")));
        }

        // ---------- CAM-09 ----------
        [Fact]
        public void CAM09_image_transforms()
        {
            using (var src = new Bitmap(1920, 1080))
            {
                // Cutting from y = 65 to the bottom of a 1080-high picture leaves 1080 - 65 = 1015
                // rows; starting at y = 1080 leaves none, and null is returned.
                using (var cut = ImageInfo.CutImage(src, 0, 65, 1920, 1080)) Assert.Equal(new Size(1920, 1015), cut.Size);
                Assert.Null(ImageInfo.CutImage(src, 0, 1080, 10, 10));
                using (var small = ImageInfo.SizeImageWithOldPercent(src, 1024, 768)) Assert.Equal(new Size(1024, 768), small.Size);
            }
            var info = new ImageInfo();
            using (var img = info.BytesToImage(Jpeg(40, 30)))
            {
                Assert.True(img.RawFormat.Equals(ImageFormat.Jpeg));
                // Without a format the bytes are JPEG, which starts with the FF D8 marker.
                byte[] b = ImageInfo.ImageToBytes(img);
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, b.Take(2).ToArray());
                using (var again = info.BytesToImage(ImageInfo.ImageToBytes(img, ImageFormat.Png)))
                    Assert.Equal(new Size(40, 30), again.Size);
                using (var reduced = info.GetReducedImage(20, 10, img)) Assert.Equal(new Size(20, 10), reduced.Size);
            }
            // A 2 by 2 picture with a red top row and a blue bottom row; after RevPic the top-left
            // pixel is blue and the bottom-right is red, so the rows are swapped.
            using (var bm = new Bitmap(2, 2))
            {
                bm.SetPixel(0, 0, Color.Red); bm.SetPixel(1, 0, Color.Red);
                bm.SetPixel(0, 1, Color.Blue); bm.SetPixel(1, 1, Color.Blue);
                using (var rev = ImageInfo.RevPic(bm, 2, 2))
                {
                    Assert.Equal(Color.Blue.ToArgb(), rev.GetPixel(0, 0).ToArgb());
                    Assert.Equal(Color.Red.ToArgb(), rev.GetPixel(1, 1).ToArgb());
                }
            }
        }

        // ---------- CAM-10 ----------
        [Fact]
        public void CAM10_DoubleCamera_pairs_the_two_cameras_of_a_lane()
        {
            // Emptied so the choice between the two plates depends only on the row this test
            // inserts later.
            TestDb.Clear("tc_userinfo", "tc_deptcarinfo", "tc_usercrdtm_in");
            var cams = new DormeVo.BLL.tc_recognitioncamera().GetModelList("");
            // Lane 2 has two cameras, so DoubleCamera for it reports IsDoubleCamera and waits for
            // a pairing result.
            var dc = new DoubleCamera(2, 300, 2000);
            Assert.True(dc.IsDoubleCamera);
            CameraResult a = new CameraResult { pateno = "粤B12345", cameraip = EIp }, b = new CameraResult { pateno = "粤B12346", cameraip = "192.168.1.101" };
            CameraResult aPair = null;
            bool aOk = false;
            // The first result is processed on its own thread because the call waits for the other
            // camera; its return value and pair are read after Join.
            var first = new Thread(() => { var x = a; aOk = dc.ProcessCameraResult(ref x, out aPair, cams); });
            first.Start();
            Thread.Sleep(100);
            CameraResult bPair;
            var sw = Stopwatch.StartNew();
            // The result from the second camera, 100 ms later, completes the pair: this call
            // returns false with no pair and hands itself to the waiting first call.
            Assert.False(dc.ProcessCameraResult(ref b, out bPair, cams));
            Assert.True(sw.ElapsedMilliseconds < 150);                    // B answers at once
            Assert.Null(bPair);
            first.Join();
            Assert.True(aOk);
            Assert.Same(b, aPair);

            // With a second plate set on the first result, that result is chosen and the other
            // plate is written into it.
            var right = dc.GetRightResult(a, aPair);
            Assert.Same(a, right);
            Assert.Equal("粤B12346", right.secondCarCode);
            // Once the other plate is a registered user's car, the choice switches to its result,
            // which then carries the first plate as secondCarCode.
            TestDb.Exec("INSERT INTO tc_userinfo (UserName,CarCode) VALUES ('u','粤B12346')");
            a.secondCarCode = null;
            right = dc.GetRightResult(a, aPair);
            Assert.Same(b, right);
            Assert.Equal("粤B12345", right.secondCarCode);

            // A new one-camera lane: processing returns true at once with no pair, without
            // waiting.
            Lane(6, 7, null);
            var single = new DoubleCamera(6, 300, 2000);
            CameraResult r2, c = new CameraResult { pateno = "粤B12345", cameraip = EIp };
            sw.Restart();
            Assert.True(single.ProcessCameraResult(ref c, out r2, cams));
            Assert.True(sw.ElapsedMilliseconds < 100);
            Assert.Null(r2);
        }

        [Fact]
        public void CAM10_ChangeDoubleCameraModel_swaps_the_two_plates_of_an_entry()
        {
            TestDb.Clear("tc_usercrdtm_in", "tc_usercrdtm", "tc_usercrdtm_inout");
            var t = new DateTime(2024, 5, 1, 8, 30, 0);
            // The same entry is written to three tables; the inout table has only the first plate.
            TestDb.Exec("INSERT INTO tc_usercrdtm_in (CarCode,CarCode2,Crdtm) VALUES ('粤B12345','粤B12346',@p0)", t);
            TestDb.Exec("INSERT INTO tc_usercrdtm (CarCode,CarCode2,Crdtm) VALUES ('粤B12345','粤B12346',@p0)", t);
            TestDb.Exec("INSERT INTO tc_usercrdtm_inout (CarCode,InTime) VALUES ('粤B12345',@p0)", t);
            var dc = new DoubleCamera(2, 300, 2000);
            bool found;
            // Asking with the second plate swaps the two plates in both entry tables and sets the
            // inout plate to it.
            Assert.True(dc.ChangeDoubleCameraModel("粤B12346", out found));
            Assert.True(found);
            Assert.Equal("粤B12346|粤B12345", TestDb.Scalar("SELECT CONCAT(CarCode,'|',CarCode2) FROM tc_usercrdtm_in"));
            Assert.Equal("粤B12346|粤B12345", TestDb.Scalar("SELECT CONCAT(CarCode,'|',CarCode2) FROM tc_usercrdtm"));
            Assert.Equal("粤B12346", TestDb.Scalar("SELECT CarCode FROM tc_usercrdtm_inout"));
            // The plate is now the entry's first plate, so nothing changes but the entry is still
            // reported as found.
            Assert.False(dc.ChangeDoubleCameraModel("粤B12346", out found));   // already the entry's plate
            Assert.True(found);
            Assert.False(dc.ChangeDoubleCameraModel("粤B00000", out found));
            Assert.False(found);
            Assert.False(dc.ChangeDoubleCameraModel("无车牌", out found));
            Assert.False(found);
        }

        // ---------- CAM-11 ----------
        [Fact]
        public void CAM11_preview_and_snapshot()
        {
            var dc = Dh();
            // A 1920 by 1080 frame on the device, used for the snapshot below.
            dh.Frame = Jpeg(1920, 1080);
            var view = new DormeVo.BLL.view_camerabychannel().GetModelByCameraIP(DhIp);
            DormeVo.Model.view_camerabychannel shown = null;
            CameraHelp.ShowCaremaVideodelegate show = m => shown = m;
            CameraHelp.ShowCaremaVideoEvent += show;
            using (var form = new Form())
            {
                try
                {
                    // Preview stores the form's handle on the camera entry; reading form.Handle
                    // creates the window handle if it did not exist yet.
                    Assert.True(dc.Preview("3", form));
                    Assert.True(Dahua_Camera.DaHuaCameraList["3"].preview);
                    Assert.Equal(form.Handle, Dahua_Camera.DaHuaCameraList["3"].frmHandle);
                    string day = DateTime.Now.ToString("yyyyMMdd");
                    // Without a gate flag the snapshot returns a path with a day folder and a name
                    // of the day followed by nine digits.
                    string path = dc.SnapShot("3");
                    Assert.Matches(@"^\\Capture_Images\\" + day + @"\\" + day + @"\d{9}\.jpg$", path);
                    Assert.Equal(new Size(1024, 768), SizeOf(Util.TerminalInformation.PhotoPath + path));
                    // CaremaVideo only raises ShowCaremaVideoEvent with the model it was given.
                    CameraHelp.CaremaVideo(view);
                    Assert.Same(view, shown);

                    var cam = Ce();
                    // Opening a preview sets the device's video window to the handle, and closing
                    // resets it to zero.
                    Assert.True(cam.Open_VideoPreview("7", form.Handle));
                    Assert.Equal(form.Handle, ce.VideoWnd);
                    Assert.True(CameraE.CameraList["7"].preview);
                    cam.Close_VideoPreview("7");
                    Assert.Equal(IntPtr.Zero, ce.VideoWnd);
                }
                finally { CameraHelp.ShowCaremaVideoEvent -= show; }
            }
        }

        // ---------- CAM-12 ----------
        [Fact]
        public void CAM12_camera_codes_as_text()
        {
            // Colour codes map to names; a code with no match yields the blue name, as does any
            // plate colour the camera does not name.
            Assert.Equal("黄色", Dahua_Camera.GetPlateColor(0xFFFF0000));
            Assert.Equal("白色", Dahua_Camera.GetPlateColor(PlateColorEum.White));
            Assert.Equal("蓝色", Dahua_Camera.GetPlateColor(0x12345600));      // unknown code
            // Vehicle type names map to numbers, and null maps to 0.
            Assert.Equal(3, Dahua_Camera.GetCarType("Bus"));
            Assert.Equal(6, Dahua_Camera.GetCarType("Non-Motor"));
            Assert.Equal(0, Dahua_Camera.GetCarType(null));
            Assert.Equal("灰色", Dahua_Camera.GetCarColor(Color.Gray));
            // Only named colours map; pure red yields an empty string.
            Assert.Equal("", Dahua_Camera.GetCarColor(Color.FromArgb(255, 0, 0)));
            // An empty format gives code, colon, message and an exclamation mark; "code=errcode"
            // gives the format in upper case with the code put in.
            Assert.Equal("5:timeout!", new DAHUASDK.OPERATION_INFO { errCode = "5", errMessage = "timeout" }.ToString(""));
            Assert.Equal("CODE=5", new DAHUASDK.OPERATION_INFO { errCode = "5", errMessage = "timeout" }.ToString("code=errcode"));
            // The serial bytes 1, 23 and 0 are written as their decimal values joined together,
            // giving 1230.
            var attr = new DAHUASDK.DHDEV_SYSTEM_ATTR_CFG { szDevSerialNo = new byte[] { 1, 23, 0 }, byDevType = (byte)DAHUASDK.EdevtypeImpl.DHWERTYPE_DDNS };
            Assert.Equal("1230", attr.DevSerialNo());
            Assert.Equal("DDNS服务器", attr.DevType());
        }

        // ---------- CAM-13 ----------
        class Capture : Dahua.Sdk.ISdkCaptureObject
        {
            /// <summary>
            /// Implements the capture interface so OnEventCallBak receives an object it accepts;
            /// the three properties are all the test fills in.
            /// </summary>
            public string ComeraUniqueCode { get; set; }
            public DateTime Time { get; set; }
            public int VedioEvent { get; set; }
        }

        [Fact]
        public void CAM13_camera_event_notifications()
        {
            // Lists instead of queues: EventHandle raises its events on the calling thread, so
            // they are filled before the call returns.
            var messages = new List<Tuple<object, VideoEvent>>();
            var stops = new List<Tuple<object, VideoEvent>>();
            EventHandle.EventHandler onMessage = (s, e) => messages.Add(Tuple.Create(s, e)), onStop = (s, e) => stops.Add(Tuple.Create(s, e));
            EventHandle.CameraMessage += onMessage;
            EventHandle.UploadCarStop += onStop;
            try
            {
                var t = new DateTime(2024, 5, 1, 8, 30, 0);
                var cap = new Capture { ComeraUniqueCode = "C1", Time = t, VedioEvent = (int)VideoEventType.DISCONNECT };
                // A capture raises CameraMessage once, with the capture as sender and a VideoEvent
                // holding its code, time and event type.
                EventHandle.OnEventCallBak(cap);
                var m = messages.Single();
                Assert.Same(cap, m.Item1);
                Assert.Equal("C1", m.Item2.CameraID);
                Assert.Equal(t, m.Item2.Time);
                Assert.Equal(VideoEventType.DISCONNECT, m.Item2.Type);
                // Any object that is not a capture raises nothing.
                EventHandle.OnEventCallBak("not a capture");
                Assert.Single(messages);

                // OnUploadCarStop raises UploadCarStop with the given sender and a CONNECT event.
                EventHandle.OnUploadCarStop("k");
                var s1 = stops.Single();
                Assert.Equal("k", s1.Item1);
                Assert.Equal(VideoEventType.CONNECT, s1.Item2.Type);
                Assert.Single(messages);                                   // defect c: nothing stray on CameraMessage
            }
            finally
            {
                EventHandle.CameraMessage -= onMessage;
                EventHandle.UploadCarStop -= onStop;
            }
        }
    }
}
