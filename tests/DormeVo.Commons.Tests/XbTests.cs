using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using BlowJobs;
using DormeVo.Commons.CommonBusiness;
using DormeVo.Commons.CommonData;
using DormeVo.Commons.CommonInterface;
using DormeVo.Commons.Extensions.StorageClass;
using DormeVo.Model;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DormeVo.Commons.Tests
{
    /// <summary>XB jobs (jobs.md XB-01 .. XB-16): cloud platform, discounts, registration, clean-up, OSS, descriptors, update.</summary>
    public class XbTests
    {
        // ---------- shared set-up ----------

        /// <summary>
        /// Puts the platform values (xb_*, plus any name/value pairs given) in pb_public_param and loads
        /// them into a fresh ConfigInfo.publicParam; the global instance is put back after the body.
        /// </summary>
        static void WithPlatform(Action body, params string[] nameValues)
        {
            // Defaults every platform test relies on. The name/value pairs from the caller are
            // applied over them, so a test can replace a default as well as add a value.
            var values = new Dictionary<string, string>
            {
                { "xb_car_park_id", "88" }, { "xb_car_park_name", "P88" },
                { "xb_login_name", "u1" }, { "xb_login_pass", "pw" }, { "xb_machine_code", "MC" }, { "xb_main_url", "http://xb.test/" }
            };
            // nameValues is read in pairs. An odd count throws IndexOutOfRangeException on the
            // last name, before anything is written to the table.
            for (int i = 0; i < nameValues.Length; i += 2) values[nameValues[i]] = nameValues[i + 1];
            // Clearing first matters because the inserts below would otherwise add to rows left by
            // an earlier test, and Init would load those too.
            TestDb.Clear("pb_public_param", "pb_systemerrorlogs");
            foreach (var kv in values)
                TestDb.Exec("INSERT INTO pb_public_param (param_name, param_value) VALUES (@p0, @p1)", kv.Key, kv.Value);
            // The global instance is held here and restored in finally, so later tests get it back
            // even when an assertion in the body throws.
            var global = ConfigInfo.publicParam;
            try
            {
                // A fresh PublicParam is installed before Init so that Init fills this instance
                // from the rows just written, not the global one.
                var p = new PublicParam();
                ConfigInfo.publicParam = p;
                p.Init();
                body();
            }
            finally
            {
                ConfigInfo.publicParam = global;
                TestDb.Clear("pb_public_param", "pb_systemerrorlogs");
            }
        }

        /// <summary>Area 1 A区 (GUID gA), gate 10, entrance lane 3 入口1 (GUID gL) with robot station 7 (M001).</summary>
        static void Layout()
        {
            // The layout always starts from empty tables, so RecordIDs 1, 10, 3 and 7 are fixed
            // and the tests can assert on them.
            TestDb.Clear("tc_parkinglotinfo", "tc_parkingchannel", "tc_channel", "pb_station");
            TestDb.Exec("INSERT INTO tc_parkinglotinfo (RecordId, ParkingLotName, CountCw, GUID) VALUES (1, 'A区', 100, 'gA')");
            TestDb.Exec("INSERT INTO tc_parkingchannel (RecordID, ParkingLotID) VALUES (10, 1)");
            // InOrOut 0 makes lane 3 an entrance. XB01 counts it in entrance_num = 1 with
            // export_num = 0.
            TestDb.Exec("INSERT INTO tc_channel (ChannelID, ChannelName, InOrOut, ParkingLotID, ParkingChannelID, GUID) VALUES (3, '入口1', 0, 1, 10, 'gL')");
            TestDb.Exec("INSERT INTO pb_station (RecordID, StationNo, StationName, StationType, StationIp, Port, SerialNumber, ChannelID, ParkingLotID) " +
                "VALUES (7, '5', '机器人5', 'R', '192.168.1.50', 9990, 'M001', 3, 1)");
        }

        static DataTable Stations()
        {
            // Rows are ordered by RecordID so tests that read several stations get them in a
            // stable order.
            return TestDb.Table("SELECT * FROM pb_station ORDER BY RecordID");
        }

        /// <summary>
        /// Database integers can come back as different numeric types. Convert.ToInt32 makes them
        /// comparable with int literals, and it throws on DBNull.
        /// </summary>
        static int I(object o) { return Convert.ToInt32(o); }

        // ---------- XB-01, XB-02: old layout format ----------

        [Fact]
        public void XB01_BulidCarParkInfo_reports_layout()
        {
            Layout();
            string version = ConfigInfo.ServiceVersion;
            try
            {
                // ServiceVersion is a static setting. It is set to a known value here and put back
                // in finally so other tests keep theirs.
                ConfigInfo.ServiceVersion = "V9";
                WithPlatform(() =>
                {
                    CarParkInfoData info = OperateRecordsClass.BulidCarParkInfo();
                    Assert.Equal("V9", info.system_version);
                    // These five fields are the xb_* defaults from WithPlatform, in the order car
                    // park id, name, login name, password, machine code.
                    Assert.Equal(new[] { "88", "P88", "u1", "pw", "MC" }, new[] { info.car_park_id, info.car_park_name, info.line_num, info.line_pass, info.service_mac });
                    Assert.Equal("100", info.parking_space);
                    Assert.Equal("1", info.entrance_num);
                    Assert.Equal("0", info.export_num);
                    var area = Assert.Single(info.car_park_area);
                    Assert.Equal("1", area.area_id);
                    Assert.Equal("A区", area.area_name);
                    var lane = Assert.Single(area.car_park_channel);
                    Assert.Equal(new[] { "3", "入口1", "0", "10" }, new[] { lane.channel_id, lane.channel_name, lane.channel_dir, lane.door_id });
                    var dev = Assert.Single(lane.car_park_device);
                    // Station 7 has type 'R' and is reported as device_type "00", with its IP,
                    // port and serial number passed through as strings.
                    Assert.Equal(new[] { "00", "192.168.1.50", "9990", "M001" }, new[] { dev.device_type, dev.ip, dev.port, dev.mid });
                });
            }
            finally { ConfigInfo.ServiceVersion = version; }
        }

        [Fact]
        public void XB02_ProcessCarParkInfo_applies_robot_mid()
        {
            Layout();
            WithPlatform(() =>
            {
                CarParkInfoData data = OperateRecordsClass.BulidCarParkInfo();
                CarParkDevice dev = data.car_park_area[0].car_park_channel[0].car_park_device[0];
                dev.mid = "M002";
                // An empty port in the pushed data leaves the stored port unchanged: station 7
                // keeps 9990 while its mid becomes M002.
                dev.port = "";
                Assert.True(OperateRecordsClass.ProcessCarParkInfo(data, true));
                DataRow r = Stations().Rows.Cast<DataRow>().Single();
                Assert.Equal(7, I(r["RecordID"]));
                Assert.Equal("M002", r["SerialNumber"]);
                Assert.Equal(9990, I(r["Port"]));

                // An area id that is not a number makes ProcessCarParkInfo return false.
                data.car_park_area[0].area_id = "x";
                Assert.False(OperateRecordsClass.ProcessCarParkInfo(data, true));
            });
        }

        static CarParkArea Area(string id, params CarParkChannel[] lanes)
        {
            return new CarParkArea { area_id = id, car_park_channel = lanes.ToList() };
        }

        static CarParkChannel Lane(string id, string type, string mid, string port)
        {
            return new CarParkChannel { channel_id = id, car_park_device = new List<CarParkDevice> { new CarParkDevice { device_type = type, mid = mid, port = port } } };
        }

        [Fact]
        public void XB02_old_format_branches()
        {
            Layout();
            // A second lane, 4, an exit, with no robot. The push below gives it one.
            TestDb.Exec("INSERT INTO tc_channel (ChannelID, ChannelName, InOrOut, ParkingLotID, ParkingChannelID) VALUES (4, '出口1', 1, 1, 10)");
            WithPlatform(() =>
            {
                // isUpdateArea false: only the connection values are applied
                CarParkInfoData data = OperateRecordsClass.BulidCarParkInfo();
                data.car_park_id = "89";
                data.line_num = "u2";
                data.car_park_area[0].car_park_channel[0].car_park_device[0].mid = "M009";
                // With isUpdateArea false, only the connection values change. The mid M009 is
                // ignored, so station 7 keeps M001.
                Assert.True(OperateRecordsClass.ProcessCarParkInfo(data, false));
                Assert.Equal("89", PublicParam.GetValueByName("xb_car_park_id"));
                Assert.Equal("u2", ConfigInfo.publicParam.xb_login_name);
                Assert.Equal("M001", TestDb.Scalar("SELECT SerialNumber FROM pb_station WHERE RecordID=7"));

                // unknown area and lane, other device types: passed over; a lane with no robot gets one,
                // and the station that held its mid is deleted
                var push = new CarParkInfoData
                {
                    car_park_area = new List<CarParkArea>
                    {
                        Area("9", Lane("3", "00", "M010", "")),
                        Area("1", Lane("99", "00", "M011", ""), Lane("3", "01", "M012", ""), Lane("4", "00", "M001", "9991"))
                    }
                };
                // Area 9 and lane 99 are unknown, and lane 3's device has type "01", so all three
                // are skipped. Only lane 4's "00" device is applied.
                Assert.True(OperateRecordsClass.ProcessCarParkInfo(push, true));
                Assert.Equal("89", PublicParam.GetValueByName("xb_car_park_id")); // no park id: connection values kept
                DataRow r = Stations().Rows.Cast<DataRow>().Single();
                // Station 7 held M001 and is deleted. The new robot on lane 4 is numbered 1, named
                // 机器人1, with port 9991 from the push and an empty IP.
                Assert.Equal(new object[] { "M001", 9991, 4, 1, "R", "1", "机器人1", "" }, // numbered after the delete
                    new object[] { r["SerialNumber"], I(r["Port"]), I(r["ChannelID"]), I(r["ParkingLotID"]), r["StationType"], r["StationNo"], r["StationName"], r["StationIp"] });

                // a lane that has a robot takes a mid held by another station: that station goes
                TestDb.Exec("INSERT INTO pb_station (RecordID, StationType, SerialNumber, ChannelID, ParkingLotID, Port) VALUES (20, 'R', 'M030', 3, 1, 9990)");
                // Station 20 is lane 3's robot. Taking M001 removes the lane-4 station that held
                // it, so exactly one row is left.
                push = new CarParkInfoData { car_park_area = new List<CarParkArea> { Area("1", Lane("3", "00", "M001", "9995")) } };
                Assert.True(OperateRecordsClass.ProcessCarParkInfo(push, true));
                r = Stations().Rows.Cast<DataRow>().Single();
                Assert.Equal(new object[] { 20, "M001", 9995 }, new object[] { I(r["RecordID"]), r["SerialNumber"], I(r["Port"]) });
            });
        }

        // ---------- XB-03, XB-04: device tree format ----------

        static string Type(CarParkNodeType t) { return ((int)t).ToString(); }

        /// <summary>
        /// The lane messages come first, one per lane, and the device tree is the last message. It
        /// carries the "localserial" value as its root node id and series_no.
        /// </summary>
        [Fact]
        public void XB03_BulidNewCarParkInfo_device_tree()
        {
            Layout();
            WithPlatform(() =>
            {
                List<string> msgs = OperateRecordsClass.BulidNewCarParkInfo();
                // One lane in the layout gives one lane message, plus the tree.
                Assert.Equal(2, msgs.Count);
                Assert.Equal("{\"series_no\":\"gL\",\"data\":{\"lane_type\":\"0\",\"lane_id\":\"3\",\"lane_name\":\"入口1\",\"gate_id\":\"10\"}}", msgs[0]);
                JObject root = JObject.Parse(msgs[1]);
                const string serial = "LS01";
                Assert.Equal(serial, (string)root["series_no"]);
                JToken data = root["data"];
                Assert.Equal("88", (string)data["car_park_id"]);
                Assert.Equal("1", (string)data["entrance_num"]);
                JToken tree = data["device_tree"];
                Assert.Equal(new[] { serial, "P88", serial, Type(CarParkNodeType.CarParkInfo) },
                    new[] { (string)tree["node_id"], (string)tree["node_name"], (string)tree["series_no"], (string)tree["node_type_no"] });
                JToken area = Assert.Single(tree["child_nodes"]);
                Assert.Equal(new[] { "1", "A区", "gA", Type(CarParkNodeType.Area) },
                    new[] { (string)area["node_id"], (string)area["node_name"], (string)area["series_no"], (string)area["node_type_no"] });
                JToken lane = Assert.Single(area["child_nodes"]);
                Assert.Equal(new[] { "3", "入口1", "gL", Type(CarParkNodeType.Lane) },
                    new[] { (string)lane["node_id"], (string)lane["node_name"], (string)lane["series_no"], (string)lane["node_type_no"] });
                JToken robot = Assert.Single(lane["child_nodes"]);
                Assert.Equal(new[] { "7", "机器人5", "M001", Type(CarParkNodeType.JQRXMachine) },
                    new[] { (string)robot["node_id"], (string)robot["node_name"], (string)robot["series_no"], (string)robot["node_type_no"] });
                Assert.Empty(robot["child_nodes"]);

                // empty GUIDs get one, which is saved and kept
                TestDb.Exec("UPDATE tc_parkinglotinfo SET GUID=''");
                // Blank GUIDs on the area and the lane must be replaced with 32 lowercase hex
                // characters and written back to the tables.
                TestDb.Exec("UPDATE tc_channel SET GUID=''");
                msgs = OperateRecordsClass.BulidNewCarParkInfo();
                string laneGuid = (string)TestDb.Scalar("SELECT GUID FROM tc_channel WHERE ChannelID=3");
                string areaGuid = (string)TestDb.Scalar("SELECT GUID FROM tc_parkinglotinfo WHERE RecordId=1");
                Assert.Matches("^[0-9a-f]{32}$", laneGuid);
                Assert.Matches("^[0-9a-f]{32}$", areaGuid);
                Assert.Equal(laneGuid, (string)JObject.Parse(msgs[0])["series_no"]);
                Assert.Equal(areaGuid, (string)JObject.Parse(msgs[1])["data"]["device_tree"]["child_nodes"][0]["series_no"]);
                // A third build must reuse the saved GUID, not generate a new one.
                msgs = OperateRecordsClass.BulidNewCarParkInfo();
                Assert.Equal(laneGuid, (string)JObject.Parse(msgs[0])["series_no"]);
            }, "localserial", "LS01");
        }

        /// <summary>
        /// Every test node gets node_id "1" and name "n". Only the type, the series_no and the
        /// optional external_obj and children vary.
        /// </summary>
        static JObject Node(CarParkNodeType type, string seriesNo, JObject external, params JObject[] children)
        {
            var o = new JObject { ["node_id"] = "1", ["node_name"] = "n", ["series_no"] = seriesNo, ["node_type_no"] = Type(type) };
            // external_obj is left out entirely when null, as a node without it would arrive.
            if (external != null) o["external_obj"] = external;
            if (children.Length > 0) o["child_nodes"] = new JArray(children);
            return o;
        }

        [Fact]
        public void XB04_ProcessNewCarParkInfo_applies_device_tree()
        {
            Layout();
            WithPlatform(() =>
            {
                var park = new JObject { ["car_park_id"] = "88", ["car_park_name"] = "P88", ["line_num"] = "u", ["line_pass"] = "pw", ["service_mac"] = "MC", ["key_id"] = "KID" };
                JObject tree = Node(CarParkNodeType.CarParkInfo, "s", park,
                    Node(CarParkNodeType.Area, "gA", null,
                        Node(CarParkNodeType.Lane, "gL", null,
                            Node(CarParkNodeType.JQRXMachine, "M003", new JObject { ["port"] = "9991" }))));
                // The preset xb_car_park_id of 1 is overwritten with 88 from the root's
                // external_obj. key_id is stored as aliyun_accessKeyId both in the table and in
                // memory.
                OperateRecordsClass.ProcessNewCarParkInfo(tree.ToString());
                Assert.Equal("88", PublicParam.GetValueByName("xb_car_park_id"));
                Assert.Equal("u", PublicParam.GetValueByName("xb_login_name"));
                Assert.Equal("KID", PublicParam.GetValueByName("aliyun_accessKeyId"));
                Assert.Equal("KID", ConfigInfo.publicParam.aliyun_accessKeyId);
                DataRow r = Stations().Rows.Cast<DataRow>().Single();
                // The robot is matched through its lane's GUID gL to lane 3. Station 7 is updated
                // in place, keeping RecordID 7, with mid M003 and port 9991.
                Assert.Equal(new object[] { 7, "M003", 9991, 3 }, new object[] { I(r["RecordID"]), r["SerialNumber"], I(r["Port"]), I(r["ChannelID"]) });
            }, "xb_car_park_id", "1");
        }

        [Fact]
        public void XB04_tree_branches_unknown_types_and_bad_nodes()
        {
            Layout();
            TestDb.Exec("INSERT INTO tc_channel (ChannelID, ChannelName, InOrOut, ParkingLotID, ParkingChannelID, GUID) VALUES (4, '出口1', 1, 1, 10, 'gL4')");
            WithPlatform(() =>
            {
                // This node has no node_type_no. The robot M021 under it is not added, as the
                // single remaining station shows.
                var noType = new JObject { ["node_id"] = "x", ["node_name"] = "x", ["series_no"] = "gL",
                    ["child_nodes"] = new JArray(Node(CarParkNodeType.JQRXMachine, "M021", new JObject())) };
                // an unknown node type is walked through; a robot finds its lane by the parent's GUID
                JObject tree = Node((CarParkNodeType)99, "gX", null,
                    Node(CarParkNodeType.Lane, "gL4", null, Node(CarParkNodeType.JQRXMachine, "M001", new JObject())),
                    Node(CarParkNodeType.Lane, "nolane", null, Node(CarParkNodeType.JQRXMachine, "M020", new JObject { ["port"] = "9992" })),
                    noType,
                    Node(CarParkNodeType.CarParkInfo, "s", new JObject { ["car_park_id"] = "88", ["car_park_name"] = "P88", ["line_num"] = "u1",
                        ["line_pass"] = "pw", ["service_mac"] = "MC", ["xb_url"] = "http://xb2/" }));
                // A root of type 99 is still walked. The lane with series_no "nolane" matches no
                // GUID, so its robot M020 is dropped.
                OperateRecordsClass.ProcessNewCarParkInfo(tree.ToString());
                // A robot node with no lane above it is not applied either.
                OperateRecordsClass.ProcessNewCarParkInfo(Node(CarParkNodeType.JQRXMachine, "M022", new JObject()).ToString()); // robot at the root

                // Lane 4's robot took M001, removing station 7. The new row is numbered 1 and its
                // port is 9990, though the node gave none.
                DataRow r = Stations().Rows.Cast<DataRow>().Single(); // station 7 gave up M001 to lane 4's new robot
                Assert.Equal(new object[] { "M001", 9990, 4, 1, "R", "1" },
                    new object[] { r["SerialNumber"], I(r["Port"]), I(r["ChannelID"]), I(r["ParkingLotID"]), r["StationType"], r["StationNo"] });
                Assert.Equal("http://xb2/", ConfigInfo.publicParam.xb_main_url);
                Assert.Equal("http://xb2/", PublicParam.GetValueByName("xb_main_url"));
                // Without key_id in external_obj, aliyun_accessKeyId keeps the value it already
                // had.
                Assert.Equal("YOUR_ACCESS_KEY_ID", ConfigInfo.publicParam.aliyun_accessKeyId); // key_id absent: kept
                // xb_url in external_obj goes to xb_main_url. The park id 88 is applied even
                // though the CarParkInfo node is the last child.
                Assert.Equal("88", ConfigInfo.publicParam.xb_car_park_id);
            });
        }

        // ---------- XB-05 ----------

        [Fact]
        public void XB05_platform_ids_and_QR_links()
        {
            WithPlatform(() =>
            {
                // The order number has the form park id _ record id _ pay time as yyyyMMddHHmmss.
                // For example, 88, 1234 and 2024-01-05 10:00:00 give 88_1234_20240105100000.
                Assert.Equal("88_1234_20240105100000", OperateDataClass.GetJQRXDiscountWriteOffOrderNo("1234", new DateTime(2024, 1, 5, 10, 0, 0)));
                // The park GUID is the park id, an underscore and 32 lowercase hex characters.
                Assert.Matches("^88_[0-9a-f]{32}$", OperateDataClass.GetParkGUID());
                var inTime = new DateTime(2024, 1, 5, 8, 0, 0);
                // Under Mono, in xunit's AppDomain, the first read of System.Web's HttpEncoder.Current (by
                // HttpUtility.UrlEncode) swaps in the web configuration system, after which every appSettings key,
                // ConnectionString too, reads empty. Setting the encoder first keeps the test's settings.
                var encoder = System.Type.GetType("System.Web.Util.HttpEncoder, System.Web, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
                // The default encoder is assigned before the first UrlEncode runs, so Current is
                // never read uninitialised.
                encoder.GetProperty("Current").SetValue(null, encoder.GetProperty("Default").GetValue(null));
                // The plate is UTF-8 and percent-encoded in lowercase hex. in_time uses
                // yyyyMMddHHmmss.
                Assert.Equal("http://q/x?park_id=88&license_plate_number=%e7%b2%a4A12345&in_time=20240105080000",
                    OperateDataClass.BuildInvoiceQRCode("粤A12345", inTime));
                Assert.Equal("cancel_" + BJNetComm.encString_SIMPLE_CHANGE("{\"mid\":\"M001\",\"start_time\":\"2024-01-05 08:00:00\",\"end_time\":\"2024-01-05 09:00:00\"}"),
                    OperateDataClass.BuildRobotOpenQRCode(inTime, inTime.AddHours(1), "M001"));
                // An empty mid gives an empty string, not a code.
                Assert.Equal("", OperateDataClass.BuildRobotOpenQRCode(inTime, inTime, ""));
                ConfigInfo.publicParam.qrcode_main_url = "";
                // With no qrcode_main_url, no invoice link is built.
                Assert.Equal("", OperateDataClass.BuildInvoiceQRCode("粤A12345", inTime));
            }, "qrcode_main_url", "http://q/x");
        }

        // ---------- XB-06, XB-07, XB-08: platform coupons ----------

        static DiscountClass Coupon(string code, string type, string key, string value)
        {
            return new DiscountClass
            {
                discount_code = code, discount_type = type, discount_key = key, discount_value = value,
                discount_name = "券", mch_id = "m1", mch_name = "M", card_id = "K1", card_name = "K"
            };
        }

        [Fact]
        public void XB06_BuildXBCalcReliefModelList_time_coupon()
        {
            TestDb.Clear("tc_Charge_JM");
            // A time coupon with discount_key 2 and value 90 gives JMTime 1.5: 90 minutes is 1.5
            // hours. JMDiscount stays at 10, meaning no rate discount.
            var m = Assert.Single(OperateDiscountClass.BuildXBCalcReliefModelList(new List<DiscountClass> { Coupon("C1", "1000001", "2", "90") }, 3));
            Assert.Equal(1000001, m.JMKind);
            // The name is card_name followed by mch_name in parentheses: "K(M)".
            Assert.Equal("K(M)", m.JMName);
            Assert.Equal("C1", m.JMNumber);
            Assert.Equal(1.5m, m.JMTime);
            Assert.Equal(10m, m.JMDiscount);
            Assert.False(m.IsFreeOver);
            Assert.Equal((int)MallConsumerReliefModel.JMType.讯宝, m.JMSource);
            Assert.Equal(3, m.ChannelID);
            DataRow jm = TestDb.Table("SELECT * FROM tc_Charge_JM").Rows.Cast<DataRow>().Single();
            Assert.Equal(m.JMTypeID, I(jm["JMTypeId"]));
            // Building the model also saves a relief type in tc_Charge_JM, and the model's
            // JMTypeID points to that row.
            Assert.Equal(new object[] { 1000001, "K1", "m1", "M", 2 }, new object[] { I(jm["JMKind"]), jm["card_id"], jm["mch_id"], jm["mch_name"], I(jm["discount_key"]) });
            TestDb.Clear("tc_Charge_JM");
        }

        [Fact]
        public void XB06_coupon_kinds_3_4_1_and_skipped_ones()
        {
            TestDb.Clear("tc_Charge_JM");
            var coupons = new List<DiscountClass>
            {
                Coupon("C2", "1000001", "3", "85"), Coupon("C3", "1000001", "4", "1250"), Coupon("C4", "1000001", "1", "0"),
                Coupon("C5", "1000001", "5", "1"), Coupon("C6", "1000001", "", "1"), Coupon("", "1000001", "2", "30"), Coupon("C7", "x", "2", "30")
            };
            var list = OperateDiscountClass.BuildXBCalcReliefModelList(coupons, 3);
            // C5 has an unknown key 5, C6 an empty key, the next coupon has no code, and C7 has
            // type "x". All four are skipped.
            Assert.Equal(new[] { "C2", "C3", "C4" }, list.Select(m => m.JMNumber));
            // Key 3 is a rate, so 85 becomes 0.85. Key 4 is money in cents, so 1250 becomes 12.50.
            // Key 1 is free-over, shown by IsFreeOver true.
            Assert.Equal(new[] { 0.85m, 10m, 10m }, list.Select(m => m.JMDiscount));
            Assert.Equal(new[] { 0m, 12.50m, 0m }, list.Select(m => m.JMMoney));
            Assert.Equal(new[] { 0m, 0m, 0m }, list.Select(m => m.JMTime));
            Assert.Equal(new[] { false, false, true }, list.Select(m => m.IsFreeOver));
            // C2, C3 and C4 share card K1 and kind 1000001, so only one relief type row is
            // created.
            Assert.Equal(1, I(TestDb.Scalar("SELECT COUNT(*) FROM tc_Charge_JM"))); // one relief type per card and kind
            TestDb.Clear("tc_Charge_JM");
        }

        [Fact]
        public void XB07_BuildXBSaveReliefModelList_settled_coupon()
        {
            TestDb.Clear("tc_Charge_JM");
            TestDb.Exec("INSERT INTO tc_Charge_JM (JMTypeId, JMTypeName, JMKind, JMDiscount) VALUES (17, '会员', 3, 8.5)");
            var c = Coupon("C7", "3", "", "");
            // Settled values override the coupon's own: time 30 min becomes 0.5 h, amount 500
            // becomes 5.00, and theoretical amount 600 becomes 6.00.
            c.discount_rule_id = "17"; c.discount_time = "30"; c.discount_amount = "500"; c.discount_amount_theory = "600";
            var m = Assert.Single(OperateDiscountClass.BuildXBSaveReliefModelList(new List<DiscountClass> { c }, 3));
            // The type id, kind and name come from relief type 17, not from the coupon.
            Assert.Equal(new object[] { 17, 3, "会员", "C7" }, new object[] { m.JMTypeID, m.JMKind, m.JMName, m.JMNumber });
            // JMDiscount 8.5 is copied from the rule row.
            Assert.Equal(new[] { 0.5m, 5.00m, 6.00m, 8.5m }, new[] { m.JMTime, m.JMMoney, m.JMMoneyLY, m.JMDiscount });
            Assert.False(m.IsFreeOver);
            TestDb.Clear("tc_Charge_JM");
        }

        [Fact]
        public void XB07_settled_merchant_rules_no_rule_and_missing_rule()
        {
            TestDb.Clear("tc_Charge_JM");
            // Rule 18 has key 3 with value 85, so its discount is 0.85. Rule 19 has key 1, so it
            // is free-over. Both have JMDiscount 7, which the asserts show is not used.
            TestDb.Exec("INSERT INTO tc_Charge_JM (JMTypeId, JMTypeName, JMKind, discount_key, discount_value, JMDiscount) VALUES (18, '商户', 1000001, 3, 85, 7), (19, '全免', 1000001, 1, 0, 7)");
            Func<string, string, DiscountClass> settled = (code, rule) =>
            {
                var c = Coupon(code, "1000001", "2", "60");
                c.discount_rule_id = rule; c.discount_time = "45"; c.discount_amount = "300"; c.discount_amount_theory = "400";
                return c;
            };
            var list = OperateDiscountClass.BuildXBSaveReliefModelList(
                new List<DiscountClass> { settled("A", "18"), settled("B", "19"), settled("C", ""), settled("D", "77") }, 3);
            // Rule id 77 has no row, so coupon D is dropped.
            Assert.Equal(new[] { "A", "B", "C" }, list.Select(m => m.JMNumber));
            Assert.Equal(new[] { 0.85m, 10m, 10m }, list.Select(m => m.JMDiscount));      // merchant: the rule's key decides
            Assert.Equal(new[] { false, true, false }, list.Select(m => m.IsFreeOver));
            // Time 45 becomes 0.75 h, amount 300 becomes 3, and theoretical amount 400 becomes 4,
            // whatever the rule says.
            Assert.Equal(new[] { 0.75m, 0.75m, 0.75m }, list.Select(m => m.JMTime));        // settled values, not the rule's
            Assert.Equal(new[] { 3m, 3m, 3m }, list.Select(m => m.JMMoney));
            Assert.Equal(new[] { 4m, 4m, 4m }, list.Select(m => m.JMMoneyLY));
            // no rule id: rebuilt as unsettled, which made a relief type for card K1
            Assert.Equal(I(TestDb.Scalar("SELECT JMTypeId FROM tc_Charge_JM WHERE card_id='K1'")), list[2].JMTypeID);

            // a 停车券 (type 203) names its issuing rule in the code; a rule with no department is kept, department 0
            TestDb.Clear("tc_Charge_JM", "tc_discountrule");
            TestDb.Exec("INSERT INTO tc_Charge_JM (JMTypeId, JMTypeName, JMKind, discount_key, discount_value) VALUES (20, '停车券', 203, 2, 60)");
            TestDb.Exec("INSERT INTO tc_discountrule (id, name, deptid) VALUES (31, '券规则', NULL), (32, '部门券', 7)");
            // The row is deleted first so the insert cannot leave two 车场唯一标志 rows.
            TestDb.Exec("DELETE FROM pb_sysparam WHERE ParamName='车场唯一标志'");
            TestDb.Exec("INSERT INTO pb_sysparam (ParamName, IntParam, VarCharParam) VALUES ('车场唯一标志', 0, 'P001')");
            // The park unique ID is cached in a static field. It is cleared so the next read picks
            // up P001, and cleared again in finally so later tests reread their own value.
            var cache = typeof(ConfigInfo).GetField("_ParkUniqueID", BindingFlags.NonPublic | BindingFlags.Static);
            cache.SetValue(null, null);
            try
            {
                Func<string, DiscountClass> tcq = code => { var c = Coupon(code, "203", "2", "60"); c.discount_rule_id = "20"; c.discount_time = "60"; return c; };
                // After P001, the next eight characters read as hex give the rule id: 0000001F is
                // 31 and 00000020 is 32.
                list = OperateDiscountClass.BuildXBSaveReliefModelList(new List<DiscountClass> { tcq("P0010000001FXYZ"), tcq("P00100000020XYZ") }, 3);
                Assert.Equal(new[] { "P0010000001FXYZ", "P00100000020XYZ" }, list.Select(m => m.JMNumber));
                Assert.Equal(new[] { 31, 32 }, list.Select(m => m.SalesmanID));
                Assert.Equal(new[] { "券规则", "部门券" }, list.Select(m => m.SalesmanName));
                // Rule 31 has a NULL deptid and comes out as department 0. Rule 32 keeps
                // department 7.
                Assert.Equal(new[] { 0, 7 }, list.Select(m => m.DeptId));
            }
            finally
            {
                cache.SetValue(null, null);
                TestDb.Exec("DELETE FROM pb_sysparam WHERE ParamName='车场唯一标志'");
            }
            TestDb.Clear("tc_Charge_JM", "tc_discountrule");
        }

        [Fact]
        public void XB08_SaveXBDiscountWriteOffRecords_queues_platform_coupons_only()
        {
            TestDb.Clear("tc_Charge_JM", "tc_upload_httprequest");
            WithPlatform(() =>
            {
                MallConsumerReliefModel xb = OperateDiscountClass.BuildXBCalcReliefModel(0, 3, "1000001", "券", "C1", "2", "90", "m1", "M", "K1", "K");
                var local = new MallConsumerReliefModel(5, 2, "2小时券", "100", 2, 0, 0, 10, false, 1, 3);
                var payTime = new DateTime(2024, 1, 5, 10, 0, 0);
                // Only the platform coupon is queued. The local relief model adds no row, as the
                // Single below requires.
                OperateDiscountClass.SaveXBDiscountWriteOffRecords(1234, payTime, 1500, new List<MallConsumerReliefModel> { xb, local });
                DataRow r = TestDb.Table("SELECT * FROM tc_upload_httprequest").Rows.Cast<DataRow>().Single();
                Assert.Equal("http://xb.test/CardSystem/verify/verifyCardToRALNONO.do", r["RequestUrl"]);
                Assert.Equal("行呗订单", r["DataType"]);
                // RequestTime is the pay time, not the time of the call, and UploadState 0 leaves
                // the row waiting for upload.
                Assert.Equal(payTime, r["RequestTime"]);
                Assert.Equal(0, I(r["UploadState"]));
                Assert.Equal(BJNetComm.encString_SIMPLE_CHANGE("{\"discount_code\":\"C1\",\"discount_value\":\"90\",\"order_amount\":1500," +
                    "\"order_no\":\"88_1234_20240105100000\",\"plate_no\":\"\",\"service_provider_id\":\"ralnono\"}"), r["RequestData"]);
                Assert.True(OperateDiscountClass.SaveXBDiscountWriteOffRecord(1234, payTime, 1500, xb, "粤A1"));
                // A null model returns false and adds no row. The count of 2 comes from the first
                // row and the "粤A1" call only.
                Assert.False(OperateDiscountClass.SaveXBDiscountWriteOffRecord(1234, payTime, 1500, null));
                Assert.Equal(2, I(TestDb.Scalar("SELECT COUNT(*) FROM tc_upload_httprequest")));
                // a settled coupon rebuilt from its rule id queues the rule's whole-number value
                TestDb.Exec("INSERT INTO tc_Charge_JM (JMTypeId, JMTypeName, JMKind, discount_key, discount_value, card_id) VALUES (9, '满减', 1000001, 2, 120, 'K2')");
                // The rule 9 row gives discount_value 120. That value is queued, not the coupon's
                // own discount fields.
                MallConsumerReliefModel settled = OperateDiscountClass.BuildXBSaveReliefModel("9", "60", "500", "500", 0, 3, "1000001", "券", "C2", "2", "120", "m1", "M", "K2", "K");
                Assert.True(OperateDiscountClass.SaveXBDiscountWriteOffRecord(1234, payTime, 1500, settled));
                Assert.Equal(BJNetComm.encString_SIMPLE_CHANGE("{\"discount_code\":\"C2\",\"discount_value\":\"120\",\"order_amount\":1500," +
                    "\"order_no\":\"88_1234_20240105100000\",\"plate_no\":\"\",\"service_provider_id\":\"ralnono\"}"),
                    TestDb.Scalar("SELECT RequestData FROM tc_upload_httprequest ORDER BY RecordId DESC LIMIT 1"));
            });
            TestDb.Clear("tc_Charge_JM", "tc_upload_httprequest");
        }

        // ---------- XB-09, XB-10, XB-11: discount bar-code handler ----------

        [Fact]
        public void XB09_GetNewReliefOnline_null_without_plugin()
        {
            // Without a plugin, the online lookup returns null.
            Assert.Null(DisCountBarCodeAbstractClass.GetNewReliefOnline(new tc_usercrdtm_in(), 10m, 0m, DateTime.Now, 1, 3, null));
        }

        [Fact]
        public void XB10_GetReliefByJMTypeID_from_relief_type()
        {
            TestDb.Clear("tc_Charge_JM");
            TestDb.Exec("INSERT INTO tc_Charge_JM (JMTypeId, JMTypeName, JMKind, JMCode, JMTime) VALUES (5, '2小时券', 2, '100', 2)");
            MallConsumerReliefModel m = DisCountBarCodeAbstractClass.GetReliefByJMTypeID(5, 7, 9);
            // Kind 2 is not used per count. JMCode becomes the number, and OperatorID and
            // DeviceSysID are passed through.
            Assert.Equal(new object[] { 5, 2, "2小时券", "100", false, 7, 9 }, new object[] { m.JMTypeID, m.JMKind, m.JMName, m.JMNumber, m.IsPayUseNumber, m.OperatorID, m.DeviceSysID });
            Assert.Equal(new[] { 2m, 0m, 0m, 10m }, new[] { m.JMTime, m.HisChargeMoney, m.JMMoney, m.JMDiscount });
            // Id 0 and an id with no row both give null.
            Assert.Null(DisCountBarCodeAbstractClass.GetReliefByJMTypeID(0, 7, 9));
            Assert.Null(DisCountBarCodeAbstractClass.GetReliefByJMTypeID(6, 7, 9));
            // kinds 1 and 5 are used per count; money and discount come from the record
            m = DisCountBarCodeAbstractClass.GetReliefByTC_Charge_JMModel(new Model.tc_Charge_JM { JMTypeId = 8, JMKind = 5, JMMoney = 3, JMDiscount = 8 }, 7, 9);
            // Kind 5 is used per count, so the number is empty and the time is 0. Money 3 and
            // discount 8 come from the record.
            Assert.Equal(new object[] { true, "", 0m, 3m, 8m }, new object[] { m.IsPayUseNumber, m.JMNumber, m.JMTime, m.JMMoney, m.JMDiscount });
            TestDb.Clear("tc_Charge_JM");
        }

        [Fact]
        public void XB11_GetErrorCode_texts()
        {
            TestDb.Clear("pb_sysparam");
            TestDb.Exec("INSERT INTO pb_sysparam (RecordId, ParamName, IntParam, VarCharParam) VALUES (61, '最大减免小时', 3, '')");
            // The reload is forced so the limit of 3 hours from 最大减免小时 appears in the message for
            // code 300.
            Assert.True(ConfigInfo.Get_ConfigInfo(true));
            Assert.Equal("此减免凭证已经使用", DisCountBarCodeAbstractClass.GetErrorCode("02"));
            Assert.Equal("减免时间已达最大减免小时3小时", DisCountBarCodeAbstractClass.GetErrorCode("300"));
            Assert.Equal("没有找到对应的减免规则", DisCountBarCodeAbstractClass.GetErrorCode("207"));
            // Unknown codes and null give an empty string, not an exception.
            Assert.Equal("", DisCountBarCodeAbstractClass.GetErrorCode("-2"));
            Assert.Equal("", DisCountBarCodeAbstractClass.GetErrorCode(null));
            // pb_public_param is cleared too, since the reload may have written to it.
            TestDb.Clear("pb_sysparam", "pb_public_param");
        }

        // ---------- XB-12: registration check (stays in force) ----------

        [Fact]
        public void XB12_registration_check_refuses_with_placeholder_key()
        {
            TestDb.Clear("pb_local_info");
            int days, counts;
            Assert.Null(RegisterClass.GetRegisterData());
            Assert.False(RegisterClass.CheckRegisterCode(out days, out counts));
            // Refusal always sets both out values to -1.
            Assert.Equal(-1, days);
            Assert.Equal(-1, counts);
            // a stored registerinfo that was not made with the product's key is refused the same way
            TestDb.Exec("INSERT INTO pb_local_info (ItemKey, ItemValue) VALUES ('registerinfo', @p0)", Convert.ToBase64String(new byte[48]));
            Assert.Null(RegisterClass.GetRegisterData());
            Assert.False(RegisterClass.CheckRegisterCode(out days, out counts));
            Assert.Equal(-1, days);
            Assert.Equal(-1, counts);
            // Text that is not a registration gives null, and a null RegisterData is refused.
            Assert.Null(RegisterClass.GetRegisterData("not a registration"));
            Assert.False(RegisterClass.CheckRegisterCode(null, out days, out counts));
            TestDb.Clear("pb_local_info");
        }

        [Fact]
        public void XB12_registration_rules_refuse_decoded_data()
        {
            // register_time is 3 days and 1 hour ago, inside valid_days 10, so only the rule under
            // test can cause a refusal.
            var rd = new RegisterData { lists_localserial = new List<string> { "OTHER" }, ralnono_type = ConfigInfo.RALNONOType, code_type = 1, valid_days = 10,
                register_time = DateTime.Now.AddDays(-3).AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss") };
            int days = 0, counts;
            // The secret file supplies SN-XB as this machine's serial.
            TestEnv.WithSecretFile("SN-XB\n", () =>
            {
                Assert.False(RegisterClass.CheckRegisterCode(rd, out days, out counts)); // machine not listed
                Assert.Equal(-1, days);
                rd.lists_localserial.Add("SN-XB");
                // The serial is listed from here on, so each later refusal comes from the one
                // value changed.
                rd.ralnono_type = ConfigInfo.RALNONOType + 1;
                Assert.False(RegisterClass.CheckRegisterCode(rd, out days, out counts)); // other software type
                rd.ralnono_type = ConfigInfo.RALNONOType;
                rd.code_type = 2;
                Assert.False(RegisterClass.CheckRegisterCode(rd, out days, out counts)); // unknown code type
            });
        }

        // ---------- XB-13: daily clean-up ----------

        [Fact]
        public void XB13_ClearPictureAndLogs_timer_and_purge_step()
        {
            string photo = TestEnv.TempDir("xbtests_"), oldPhoto = Util.TerminalInformation.PhotoPath;
            string capture = Path.Combine(photo, "Capture_Images");
            // A folder 40 days old is past the 30-day limit and must go. The one-day-old folder
            // must stay.
            string oldDir = Path.Combine(capture, DateTime.Now.AddDays(-40).ToString("yyyyMMdd"));
            string keptDir = Path.Combine(capture, DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
            string oldLog = Path.Combine(Util.LogFile.LogDir, DateTime.Now.AddDays(-40).ToString("yyyyMMdd") + ".log");
            Action makeOld = () => { Directory.CreateDirectory(oldDir); Directory.CreateDirectory(Util.LogFile.LogDir); File.WriteAllText(oldLog, "x"); };
            Timer timer = null;
            try
            {
                Util.TerminalInformation.PhotoPath = photo;
                Directory.CreateDirectory(keptDir);
                makeOld();
                TestDb.Clear("pb_sysparam");
                TestDb.Exec("INSERT INTO pb_sysparam (RecordId, ParamName, IntParam, VarCharParam) VALUES (33, '自动删除图片', 1, ''), (34, '自动删除日志', 1, '')");
                // Both purge switches are on. ClearPicturesAndLogDay reads 30.
                ModelInfo.Get_ConfigInfo();
                Assert.Equal(30, ModelInfo.ClearPicturesAndLogDay);

                // The hour is read before Start. If the clock passes an hour boundary in between,
                // the due time matches the later hour, hence two accepted values.
                int hour = DateTime.Now.Hour;
                var c = new ClearPictureAndLogsClass();
                c.Start();
                timer = (Timer)typeof(ClearPictureAndLogsClass).GetField("timerClear", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);
                // Mono's Timer keeps its times and callback in these fields: first run after (26 - hour) h, then daily
                Func<string, object> field = n => typeof(Timer).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(timer);
                // For example, at 10:xx the due time is 16 h, so the first run is at about 02:00
                // the next day.
                Assert.Contains((long)field("due_time_ms"), new[] { (26 - hour) * 3600000L, (26 - DateTime.Now.Hour) * 3600000L });
                // 86,400,000 ms is 24 hours.
                Assert.Equal(86400000L, (long)field("period_ms"));
                // The callback is invoked directly so the purge runs now instead of waiting for
                // the timer.
                var purge = (TimerCallback)field("callback");

                purge(null);
                Assert.False(Directory.Exists(oldDir));
                Assert.True(Directory.Exists(keptDir));
                Assert.False(File.Exists(oldLog));

                // purge switched off (33, 34 not 1): nothing goes
                makeOld();
                // The old folder and log are recreated first, so their survival shows the switch
                // is honoured.
                TestDb.Exec("UPDATE pb_sysparam SET IntParam=0");
                purge(null);
                Assert.True(Directory.Exists(oldDir));
                Assert.True(File.Exists(oldLog));
            }
            finally
            {
                // The timer is disposed so its daily callback cannot run after PhotoPath is
                // restored.
                if (timer != null) timer.Dispose();
                Util.TerminalInformation.PhotoPath = oldPhoto;
                Directory.Delete(photo, true);
                File.Delete(oldLog);
                TestDb.Clear("pb_sysparam");
            }
        }

        // ---------- XB-14: OSS upload ----------

        [Fact]
        public void XB14_AliyunOSS_PutObject_stores_picture()
        {
            string dir = TestEnv.TempDir("xbtests_");
            // Uploads for bucket "xbtest" land under %Temp%/OssLocal/xbtest, in folders that
            // follow the object key.
            string stored = Path.Combine(Path.GetTempPath(), "OssLocal", "xbtest");
            try
            {
                WithPlatform(() =>
                {
                    string file = Path.Combine(dir, "a.jpg");
                    // The GUID makes the contents unique, so a file left by an earlier run cannot
                    // pass the comparison.
                    byte[] bytes = Encoding.UTF8.GetBytes("jpeg " + Guid.NewGuid());
                    File.WriteAllBytes(file, bytes);
                    Assert.True(AliyunOSS.PutObject(file, "temporary/parking_entrance/a.jpg"));
                    Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(stored, "temporary", "parking_entrance", "a.jpg")));
                    // a file that can't be opened: false
                    Assert.False(AliyunOSS.PutObject(Path.Combine(dir, "none", "b.jpg"), "temporary/parking_entrance/b.jpg"));
                    Assert.False(File.Exists(Path.Combine(stored, "temporary", "parking_entrance", "b.jpg")));
                    // a missing picture: false, nothing stored, no file created
                    Assert.False(AliyunOSS.PutObject(Path.Combine(dir, "c.jpg"), "temporary/parking_entrance/c.jpg"));
                    Assert.False(File.Exists(Path.Combine(stored, "temporary", "parking_entrance", "c.jpg")));
                    Assert.False(File.Exists(Path.Combine(dir, "c.jpg")));
                }, "aliyun_bucketName", "xbtest");
            }
            finally
            {
                Directory.Delete(dir, true);
                if (Directory.Exists(stored)) Directory.Delete(stored, true);
            }
        }

        // ---------- XB-15: message descriptors ----------

        [Fact]
        public void XB15_message_descriptors_bound_to_their_classes()
        {
            // building each descriptor binds its accessor table to the properties of MyRequest and MyResponse
            // and their builders, or throws
            var req = ProtoMyRequest.Descriptor.MessageTypes[0];
            Assert.Equal("ACS_Parking.Commons.MyRequest", req.FullName);
            // 129 and 90 are the field counts of the two messages. Adding or removing a field
            // changes them.
            Assert.Equal(129, req.Fields.Count);
            var resp = ProtoMyResponse.Descriptor.MessageTypes[0];
            Assert.Equal("ACS_Parking.Commons.MyResponse", resp.FullName);
            Assert.Equal(90, resp.Fields.Count);
            foreach (var t in new[] { typeof(ProtoMyRequest), typeof(ProtoMyResponse) })
                Assert.NotNull(t.GetFields(BindingFlags.Static | BindingFlags.NonPublic).Single(f => f.Name.EndsWith("__FieldAccessorTable")).GetValue(null));
        }

        // ---------- XB-16: update check ----------

        static string UpdateList(string url, int version, string autoUpdateVer)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><AutoUpdater><Url>" + url + "</Url><Application applicationId=\"XbTest\"/><Versoin>" + version +
                "</Versoin><Files><File Ver=\"1.0\" Name=\"a.dll\"/><File Ver=\"" + autoUpdateVer + "\" Name=\"AutoUpdate.exe\"/></Files></AutoUpdater>";
        }

        /// <summary>Runs the body on its own thread (a message box would block it) and returns what it threw.</summary>
        static Exception RunWithin(Action body, int seconds)
        {
            Exception error = null;
            // IsBackground lets the process exit even if the body never returns.
            var t = new Thread(() => { try { body(); } catch (Exception e) { error = e; } }) { IsBackground = true };
            t.Start();
            // If the thread is still running after the limit, the test fails, but the thread is
            // not stopped.
            Assert.True(t.Join(seconds * 1000), "still running after " + seconds + " s (a message box?)");
            return error;
        }

        [DllImport("libc")] static extern int symlink(string target, string linkPath);
        [DllImport("libc")] static extern int unlink(string path);

        /// <summary>
        /// Splitting on the text gives one more piece than it has occurrences. Empty text gives 0.
        /// </summary>
        static int Occurrences(string text, string of) { return text.Split(new[] { of }, StringSplitOptions.None).Length - 1; }

        [Fact]
        public void XB16_CheckIsUpdate_compares_lists_and_starts_AutoUpdate()
        {
            // The code joins Windows paths with '\', a file-name character on Linux, and XmlDocument.Load reads a
            // path as a URI, where '\' is '/'. Links make both spellings name the same files: the local list
            // in the test's folder, %Temp%\_XbTest_y_x_m_\ (a folder under %Temp% here) and its UpdateList.xml,
            // and StartupPath\AutoUpdate.exe as downloaded.
            string sp = System.Windows.Forms.Application.StartupPath, dir = TestEnv.TempDir("xbtests_");
            string list = Path.Combine(dir, "UpdateList.xml"), marker = Path.Combine(dir, "ran.txt");
            string temp = Path.Combine(dir, "temp"), down = Path.Combine(temp, "_XbTest_y_x_m_"), exePath = sp + "\\AutoUpdate.exe";
            string[] links = { sp + "/UpdateList.xml", sp + "\\UpdateList.xml", sp + "/AutoUpdate.exe", temp + "\\_XbTest_y_x_m_\\", temp + "\\_XbTest_y_x_m_\\UpdateList.xml" };
            string[] targets = { list, list, exePath, down, Path.Combine(down, "UpdateList.xml") };
            // The links below cannot be created over existing files, and the clean-up would delete
            // real ones, so both names must be absent.
            Assert.False(File.Exists(links[0]) || File.Exists(links[1]) || File.Exists(exePath), "leave StartupPath's UpdateList.xml and AutoUpdate.exe absent");

            // the AutoUpdate.exe served: a tiny program that leaves a mark when it runs
            var cp = new CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(dir, "served.exe") };
            // A compile error fails the test here, before any download is attempted.
            Assert.False(CodeDomProvider.CreateProvider("CSharp").CompileAssemblyFromSource(cp,
                "class P { static void Main() { System.IO.File.WriteAllText(@\"" + marker + "\", \"ran\"); } }").Errors.HasErrors);
            byte[] exe = File.ReadAllBytes(cp.OutputAssembly);

            int port;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            // Binding port 0 yields a free port. The probe is stopped so HttpListener can take
            // that port.
            probe.Start(); port = ((IPEndPoint)probe.LocalEndpoint).Port; probe.Stop();
            string url = "http://127.0.0.1:" + port;
            string serverList = UpdateList(url, 3, "1.0");
            var requests = new List<string>();
            var http = new HttpListener();
            http.Prefixes.Add(url + "/");
            http.Start();
            AsyncCallback serve = null;
            serve = ar =>
            {
                try
                {
                    HttpListenerContext ctx = http.EndGetContext(ar);
                    // The listener is re-armed before this request is handled, so a following
                    // request is accepted while this one is served.
                    http.BeginGetContext(serve, null);
                    string path = ctx.Request.Url.AbsolutePath;
                    lock (requests) requests.Add(path);
                    byte[] body = path == "/UpdateList.xml" ? Encoding.UTF8.GetBytes(serverList) : path == "/AutoUpdate.exe" ? exe : new byte[0];
                    // Any path other than the two served files gets an empty 404.
                    ctx.Response.StatusCode = body.Length > 0 ? 200 : 404;
                    ctx.Response.ContentLength64 = body.Length;
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
                catch { }
            };
            http.BeginGetContext(serve, null);
            string oldTemp = Environment.GetEnvironmentVariable("Temp");
            try
            {
                Directory.CreateDirectory(down);
                // symlink returns 0 on success, so a link that cannot be made fails the test at
                // once.
                for (int i = 0; i < links.Length; i++) Assert.Equal(0, symlink(targets[i], links[i]));
                // %Temp% points into the test folder so the downloaded list goes into down.
                Environment.SetEnvironmentVariable("Temp", temp);
                // The local list matches the server's, version 3 with AutoUpdate 1.0, so the first
                // check finds nothing to update.
                File.WriteAllText(list, UpdateList(url, 3, "1.0"));
                var cu = new CheckUpdate();

                // no changes: the server's list is fetched (probed, then downloaded), and the program is up to date
                int upToDate = Occurrences(TestEnv.TodayLog(), "当前已是最新版本，无需更新!");
                Assert.Null(RunWithin(cu.CheckIsUpdate, 60));
                Assert.Equal(upToDate + 1, Occurrences(TestEnv.TodayLog(), "当前已是最新版本，无需更新!"));
                Assert.Equal(serverList, File.ReadAllText(Path.Combine(down, "UpdateList.xml")));
                // Two requests for the list and none for AutoUpdate.exe.
                lock (requests) Assert.Equal(new[] { "/UpdateList.xml", "/UpdateList.xml" }, requests);

                // a newer list: AutoUpdate.exe is downloaded, its local entry updated, and it is started
                serverList = UpdateList(url, 4, "2.0");
                // Version 4 with AutoUpdate 2.0 makes the second check download the exe.
                Assert.Null(RunWithin(cu.CheckIsUpdate, 60));
                lock (requests) Assert.Equal(new[] { "/UpdateList.xml", "/UpdateList.xml", "/UpdateList.xml", "/UpdateList.xml", "/AutoUpdate.exe" }, requests);
                Assert.Equal(exe, File.ReadAllBytes(exePath));
                var saved = new System.Xml.XmlDocument();
                saved.Load(list);
                // Only the AutoUpdate.exe entry is rewritten. The list version stays 3 and a.dll
                // stays 1.0.
                Assert.Equal(new[] { "3", "1.0", "2.0" }, new[] { saved.SelectSingleNode("//Versoin").InnerText,
                    saved.SelectSingleNode("//File[@Name='a.dll']/@Ver").Value, saved.SelectSingleNode("//File[@Name='AutoUpdate.exe']/@Ver").Value });
                // The exe runs as a separate process. The test waits up to 300 × 100 ms = 30 s for
                // its marker.
                for (int i = 0; i < 300 && !File.Exists(marker); i++) Thread.Sleep(100);
                Assert.True(File.Exists(marker), "AutoUpdate.exe did not run");
                // The up-to-date message was not logged on this run.
                Assert.Equal(upToDate + 1, Occurrences(TestEnv.TodayLog(), "当前已是最新版本，无需更新!"));
            }
            finally
            {
                // Temp is restored before the files are removed, so nothing else resolves into a
                // folder about to be deleted.
                Environment.SetEnvironmentVariable("Temp", oldTemp);
                http.Close();
                // unlink removes the links themselves, not the files they point to.
                foreach (string l in links) unlink(l);
                File.Delete(exePath);
                Directory.Delete(dir, true);
            }
        }
    }
}
