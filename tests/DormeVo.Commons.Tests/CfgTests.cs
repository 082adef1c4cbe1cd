/*
 * Tests the configuration layer against a test database and the process's app settings. Each test
 * seeds rows with TestDb, sets static fields of ConfigInfo, TableDataCache, ModelInfo or
 * OperatorInfo, calls the code under test, and then checks both the static state and the rows
 * written. The classes under test keep their state in static fields, so most tests save the old
 * values first and put them back in a finally block. Most tests also clear the tables they touch
 * at the start and again at the end, so later tests begin with empty tables. TestEnv.WithSetting
 * and TestEnv.WithSecretFile scope a temporary app setting or secret file to a single callback.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using DormeVo.Commons;
using DormeVo.Commons.AppConfig;
using DormeVo.Commons.CommonBusiness;
using Xunit;

namespace DormeVo.Commons.Tests
{
    /// <summary>CFG jobs: settings, logs, cache, identity (jobs.md CFG-01 .. CFG-18).</summary>
    public class CfgTests
    {
        /// <summary>
        /// Inserts one pb_sysparam row. A null intParam or varChar leaves that column empty, which
        /// the CFG-01 tests use to reach the loaders' null handling.
        /// </summary>
        static void Param(int id, string name, int? intParam, string varChar)
        {
            TestDb.Exec("INSERT INTO pb_sysparam (RecordId, ParamName, IntParam, VarCharParam) VALUES (@p0, @p1, @p2, @p3)",
                id, name, intParam, varChar);
        }

        /// <summary>
        /// Swaps a private static field through reflection and returns the previous value, so a
        /// test can restore it in finally by calling Static again with that value. GetField returns
        /// null for a name that is not a non-public static field, and the GetValue call then throws
        /// NullReferenceException, so a renamed field makes the test fail at once.
        /// </summary>
        static object Static(Type t, string field, object value)
        {
            var f = t.GetField(field, BindingFlags.Static | BindingFlags.NonPublic);
            // The old value is read before the write so the caller can restore it exactly, null
            // included.
            object old = f.GetValue(null);
            // The target is null because the field is static.
            f.SetValue(null, value);
            return old;
        }

        // ---------- CFG-01 ----------

        [Fact]
        public void CFG01_Get_ConfigInfo_loads_settings()
        {
            // These are static fields that the load overwrites, so they are saved here and
            // restored in finally.
            var oldSources = ConfigInfo.lst_ChargeSourceVisible;
            string oldKey = ConfigInfo.KeyParam, oldColor = ConfigInfo.LedFristColor;
            int oldSector = ConfigInfo.Sector;
            try
            {
                // The table starts empty, so only the five rows below feed the load.
                TestDb.Clear("pb_sysparam");
                Param(7, "显示LED收费", 1, null);
                Param(1501, "LED第一行颜色", null, "5");
                // Both columns of this row are null. ETCMaxMoney is still expected to end at 200,
                // not the 5 set below, so a null value here gives that fixed amount.
                Param(3001, "ETC扣费最大金额", null, null);
                // One row feeds two settings: IntParam 9 is expected in Sector and the
                // VarCharParam in KeyParam.
                Param(3002, "票箱秘钥", 9, "FFFFFFFFFFFF");
                // The list is split on commas only, so "0, 2" gives "0" and " 2", keeping the
                // space, as the assertion below expects.
                Param(3003, "可见收费来源", null, "0, 2");
                // Each field is set to a value different from what the load should produce. Every
                // assertion therefore shows a write rather than a leftover value: false versus
                // true, 5 versus 200, and 6 versus 9.
                ConfigInfo.IsShowLedCharge = false;
                ConfigInfo.ETCMaxMoney = 5;
                ConfigInfo.Sector = 6;

                // Returns true because rows were found. The next test shows the same call
                // returning false on an empty table.
                Assert.True(ConfigInfo.Get_ConfigInfo(false));

                Assert.True(ConfigInfo.IsShowLedCharge);
                // The VarCharParam "5" is expected back zero-padded as "05".
                Assert.Equal("05", ConfigInfo.LedFristColor);
                Assert.Equal(200, ConfigInfo.ETCMaxMoney);
                Assert.Equal(9, ConfigInfo.Sector);
                Assert.Equal("FFFFFFFFFFFF", ConfigInfo.KeyParam);
                Assert.Equal(new[] { "0", " 2" }, ConfigInfo.lst_ChargeSourceVisible);
                Assert.Equal(60, ConfigInfo.UpdateCacheTime); // UpdateCacheTime missing in the config
                // no system.serviceModel endpoint in the config → the default address
                Assert.Equal("203.0.113.10", ConfigInfo.UpLoadImageWebServiceIP);
            }
            finally
            {
                // Restores the saved statics and empties the table whether or not an assertion
                // failed.
                ConfigInfo.lst_ChargeSourceVisible = oldSources;
                ConfigInfo.KeyParam = oldKey; ConfigInfo.Sector = oldSector; ConfigInfo.LedFristColor = oldColor;
                TestDb.Clear("pb_sysparam");
            }
        }

        /// <summary>
        /// Covers two edge cases of the same loader. An empty table gives false, and a row whose
        /// IntParam is NULL, for a setting read as an integer, throws InvalidOperationException out
        /// of Get_ConfigInfo rather than being skipped.
        /// </summary>
        [Fact]
        public void CFG01_empty_table_false_and_null_IntParam_throws()
        {
            TestDb.Clear("pb_sysparam");
            // No rows at all, so the loader reports false instead of throwing.
            Assert.False(ConfigInfo.Get_ConfigInfo(true));

            Param(3, "每页条数", null, null);
            // Row 3 has a NULL IntParam, and the exception is expected to escape the call.
            Assert.Throws<InvalidOperationException>(() => ConfigInfo.Get_ConfigInfo(true));
            TestDb.Clear("pb_sysparam");
        }

        /// <summary>
        /// GetFilePathConfigInfo reports false on an empty table and true once path rows exist.
        /// Get_ConfigInfoAgain rereads only a few settings and stops at the first one that cannot
        /// be converted.
        /// </summary>
        [Fact]
        public void CFG01_file_paths_and_reread_of_102_104()
        {
            TestDb.Clear("pb_sysparam");
            Assert.False(ConfigInfo.GetFilePathConfigInfo());

            Param(110, "客户端图片路径", null, "/data/photo");
            Param(113, "客户端日志路径", null, null);
            // Seeded with "old" so that the empty-string assertion shows a NULL column clears the
            // path instead of leaving it untouched.
            ConfigInfo.ClientLogPath = "old";
            Assert.True(ConfigInfo.GetFilePathConfigInfo());
            Assert.Equal("/data/photo", ConfigInfo.ClientPhotoPath);
            Assert.Equal("", ConfigInfo.ClientLogPath);

            // 102 is read; the null IntParam of 104 throws into the catch, IsUserPromit stays
            Param(102, "下发数据", 1, null);
            Param(104, "弹出提示", null, null);
            // Both flags are saved here and restored after the assertions.
            bool oldIssued = ConfigInfo.chkIssuedData, oldPromit = ConfigInfo.IsUserPromit;
            // Each flag is set opposite to what a read would give. chkIssuedData turning true
            // shows row 102 was read; IsUserPromit staying true shows row 104 never reached it.
            ConfigInfo.chkIssuedData = false;
            ConfigInfo.IsUserPromit = true;
            ConfigInfo.Get_ConfigInfoAgain();
            Assert.True(ConfigInfo.chkIssuedData);
            Assert.True(ConfigInfo.IsUserPromit);
            ConfigInfo.chkIssuedData = oldIssued; ConfigInfo.IsUserPromit = oldPromit;
            TestDb.Clear("pb_sysparam");
        }

        [Fact]
        public void CFG01_Get_ConfigValueByName_reads_app_settings()
        {
            // The four settings are nested, and each is removed again when its callback returns.
            // The second Get_ConfigValueByName call below therefore runs without them.
            TestEnv.WithSetting("BillingService", "1", () =>
            TestEnv.WithSetting("RepeatRecordTime", "5", () =>
            TestEnv.WithSetting("Remote_CardType", "R", () =>
            TestEnv.WithSetting("WatchHouse", "no", () =>
            {
                ConfigInfo.Get_ConfigValueByName();
                Assert.True(ConfigInfo.IsBillingService);
                Assert.Equal(5, ConfigInfo.RepeatRecordTime);
                // The two similarly named fields are expected to differ: RemoteCardType holds the
                // raw setting "R", while Remote_CardType is "T".
                Assert.Equal("R", ConfigInfo.RemoteCardType);
                Assert.Equal("T", ConfigInfo.Remote_CardType);
                // The value "no" still gives true, so this flag does not follow the text of the
                // setting.
                Assert.True(ConfigInfo.WatchHouse);
            }))));
            // Outside the callbacks the settings are gone, and the fields fall back to false and
            // 60.
            ConfigInfo.Get_ConfigValueByName();
            Assert.False(ConfigInfo.IsBillingService);
            Assert.Equal(60, ConfigInfo.RepeatRecordTime);
        }

        // ---------- CFG-02 ----------

        [Fact]
        public void CFG02_settings_read_on_demand()
        {
            TestDb.Clear("pb_sysparam");
            // Clears the cached backing field so the property has to go to the database. The old
            // value is kept for finally.
            object oldId = Static(typeof(ConfigInfo), "_ParkUniqueID", null);
            try
            {
                // With no row, the property is expected to return empty.
                Assert.True(string.IsNullOrEmpty(ConfigInfo.ParkUniqueID));
                Param(3101, "车场唯一标志", null, "P001");
                // The first read after the insert picks up the row, because the empty result was
                // not cached.
                Assert.Equal("P001", ConfigInfo.ParkUniqueID);
                // The row changes, but the property should keep returning the value it already
                // holds.
                TestDb.Exec("UPDATE pb_sysparam SET VarCharParam='P002' WHERE RecordId=3101");
                Assert.Equal("P001", ConfigInfo.ParkUniqueID); // a non-empty value is kept
            }
            finally { Static(typeof(ConfigInfo), "_ParkUniqueID", oldId); }

            // GetGUID is expected to return 32 lower-case hex digits without dashes, and two calls
            // must differ.
            string guid = ConfigInfo.GetGUID();
            Assert.Matches("^[0-9a-f]{32}$", guid);
            Assert.NotEqual(guid, ConfigInfo.GetGUID());
            TestDb.Clear("pb_sysparam");
        }

        /// <summary>
        /// The getter serves its current value for 300 seconds. Instead of waiting, the test
        /// backdates the private timestamp by 301 seconds to step just outside that window.
        /// </summary>
        [Fact]
        public void CFG02_BoxQRCodeAddress_rereads_param_231_after_300_s()
        {
            TestDb.Clear("pb_sysparam");
            Param(231, "车场车道二维码地址", null, "http://p.example/q?c=");
            // Right after the assignment, the getter returns the assigned text rather than the
            // row.
            ConfigInfo.BoxQRCodeAddress = "set";
            Assert.Equal("set", ConfigInfo.BoxQRCodeAddress); // within the window: not re-read

            // 301 seconds back is just past the 300-second window, so the next read goes to param
            // 231.
            Static(typeof(ConfigInfo), "_boxQRCodeAddressUpdateTime", DateTime.Now.AddSeconds(-301));
            Assert.Equal("http://p.example/q?c=", ConfigInfo.BoxQRCodeAddress);

            TestDb.Clear("pb_sysparam"); // row gone: the old value is kept
            // Backdated again so this read falls outside the window and really looks for the
            // now-missing row. Otherwise the check would pass on the cached value alone.
            Static(typeof(ConfigInfo), "_boxQRCodeAddressUpdateTime", DateTime.Now.AddSeconds(-301));
            Assert.Equal("http://p.example/q?c=", ConfigInfo.BoxQRCodeAddress);
        }

        /// <summary>
        /// Uses the same lazy pattern as ParkUniqueID, but the source is the pb_local_info row
        /// whose ItemKey is PublicSecurity_key.
        /// </summary>
        [Fact]
        public void CFG02_PublicSecurity_key_from_pb_local_info()
        {
            TestDb.Clear("pb_local_info");
            // Empties the cache so the first read has to query the table. The old value is
            // restored in finally.
            object old = Static(typeof(ConfigInfo), "_PublicSecurity_key", null);
            try
            {
                // With no row the property is empty, and, as the next line shows, that empty
                // result is not held on to.
                Assert.True(string.IsNullOrEmpty(ConfigInfo.PublicSecurity_key));
                TestDb.Exec("INSERT INTO pb_local_info (ItemKey, ItemValue) VALUES ('PublicSecurity_key', 'K1')");
                Assert.Equal("K1", ConfigInfo.PublicSecurity_key); // an empty value was not cached
            }
            finally { Static(typeof(ConfigInfo), "_PublicSecurity_key", old); TestDb.Clear("pb_local_info"); }
        }

        // ---------- CFG-03 ----------

        [Fact]
        public void CFG03_SaveVersion_records_and_reads_versions()
        {
            TestDb.Clear("pb_dictype");
            // Application.ProductVersion as the library sees it: the entry assembly's, or under the test host (none) the calling library's
            var asm = Assembly.GetEntryAssembly() ?? typeof(ConfigInfo).Assembly;
            // Takes the informational version attribute and falls back to the assembly's own
            // version when it is missing or empty. This builds the expected text the same way the
            // library is expected to.
            var info = asm.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), true).Cast<AssemblyInformationalVersionAttribute>().FirstOrDefault();
            string version = info != null && info.InformationalVersion != "" ? info.InformationalVersion : asm.GetName().Version.ToString();
            // Cleared so the assertion below shows that SaveVersion itself sets ServiceVersion.
            ConfigInfo.ServiceVersion = "";

            // Kind 2 writes the server-version row that the query below looks up in the version
            // group.
            ConfigInfo.SaveVersion(2);
            Assert.Equal(version, TestDb.Scalar("SELECT ItemValue FROM pb_dictype WHERE ItemTypeName='版本号' AND ItemName='服务端版本'"));
            Assert.Equal(version, ConfigInfo.ServiceVersion);

            // a second save updates the row; GetVersion reads all three kinds
            TestDb.Exec("UPDATE pb_dictype SET ItemValue='0.9' WHERE ItemName='服务端版本'");
            // A plugin-version row added by hand, which SaveVersion should read back into
            // PluginVersion.
            TestDb.Exec("INSERT INTO pb_dictype (ItemTypeName, ItemName, ItemValue, CreateDate) VALUES ('版本号', '外挂端版本', '3.1', NOW())");
            // The row was changed to 0.9, so finding the current version again shows an update. A
            // count of two shows no second server row was inserted.
            ConfigInfo.SaveVersion(2);
            Assert.Equal(2L, Convert.ToInt64(TestDb.Scalar("SELECT COUNT(*) FROM pb_dictype WHERE ItemTypeName='版本号'")));
            Assert.Equal(version, TestDb.Scalar("SELECT ItemValue FROM pb_dictype WHERE ItemName='服务端版本'"));
            Assert.Equal("3.1", ConfigInfo.PluginVersion);
            TestDb.Clear("pb_dictype");
        }

        // ---------- CFG-04 ----------

        [Fact]
        public void CFG04_public_params_from_pb_public_param()
        {
            TestDb.Clear("pb_public_param");
            // One row has a value and one has an empty string. Init is expected to replace the
            // empty string with a built-in default URL.
            TestDb.Exec("INSERT INTO pb_public_param (param_name, param_value) VALUES ('xb_car_park_id', 'P1001'), ('saas_main_url', '')");
            var p = new PublicParam();
            // Init copies the pb_public_param rows into the instance's properties.
            p.Init();
            Assert.Equal("P1001", p.xb_car_park_id);
            Assert.Equal("http://saas.paysvc.example/", p.saas_main_url);

            Assert.Equal("P1001", PublicParam.GetValueByName("xb_car_park_id"));
            // SetValueByName returns true when the write succeeds, and GetValueByName then reads
            // the new value from the table.
            Assert.True(PublicParam.SetValueByName("xb_login_name", "u1"));
            Assert.Equal("u1", PublicParam.GetValueByName("xb_login_name"));

            // SetXBParam: nothing without a park id; otherwise all five in memory and DB
            p.SetXBParam("", "n", "u", "pw", "m");
            Assert.Equal("P1001", p.xb_car_park_id);
            // A null park name is stored as an empty string, while the other four values reach the
            // database.
            p.SetXBParam("88", null, "u2", "pw", "M9");
            Assert.Equal("88", PublicParam.GetValueByName("xb_car_park_id"));
            Assert.Equal("", p.xb_car_park_name);
            Assert.Equal("u2", PublicParam.GetValueByName("xb_login_name"));
            Assert.Equal("pw", PublicParam.GetValueByName("xb_login_pass"));
            Assert.Equal("M9", PublicParam.GetValueByName("xb_machine_code"));

            // a write that fails is logged with the name but without the value
            string secret = "pw" + Guid.NewGuid().ToString("N");
            // Points the connection at a port with no server and a 3-second timeout, so the write
            // fails quickly. The random suffix on the secret means any match in the log could only
            // come from this call.
            TestEnv.WithSetting("ConnectionString", "Server=127.0.0.1;Port=1;Database=parking;Uid=dormevo;Pwd=dormevo;Connection Timeout=3", () =>
                Assert.False(PublicParam.SetValueByName("xb_login_pass", secret)));
            // Error logs are kept as one file per day under LogDir/Error, named by yyyyMMdd, so
            // the check reads today's file.
            string errors = File.ReadAllText(Path.Combine(Util.LogFile.LogDir, "Error", DateTime.Now.ToString("yyyyMMdd") + ".log"));
            Assert.Contains("设置公共参数异常：xb_login_pass", errors);
            Assert.DoesNotContain(secret, errors);
            // Both tables are cleared because the failed write may also have logged to
            // pb_systemerrorlogs.
            TestDb.Clear("pb_public_param", "pb_systemerrorlogs");
        }

        // ---------- CFG-05 ----------

        static PublicParam Bound(string serial)
        {
            // Builds an instance that looks bound to the platform: a stored serial plus all five
            // xb_ fields filled in, giving SelfCheck something to keep or clear.
            return new PublicParam
            {
                localserial = serial, xb_car_park_id = "P1", xb_car_park_name = "A park",
                xb_login_name = "u", xb_login_pass = "pw", xb_machine_code = "M1"
            };
        }

        /// <summary>
        /// SelfCheck compares the stored serial with the first line of the secret file. Here they
        /// differ and is_strong_check is left unset. It is expected to adopt SERIAL-A, blank the
        /// five link fields in memory and in the table, log once, and still run the callback.
        /// </summary>
        [Fact]
        public void CFG05_SelfCheck_mismatch_clears_platform_link()
        {
            // The file ends in a line break, and only the first line, without the break, is taken
            // as the serial.
            TestEnv.WithSecretFile("SERIAL-A\r\n", () =>
            {
                TestDb.Clear("pb_public_param", "pb_systemerrorlogs");
                var p = Bound("SERIAL-B");
                bool after = false;
                // No directory is passed here. The third SelfCheck test passes one that holds
                // AppMobileServer.ini.
                p.SelfCheck(null, () => after = true);

                Assert.True(after);
                Assert.Equal("SERIAL-A", p.localserial);
                Assert.Equal("SERIAL-A", PublicParam.GetValueByName("localserial"));
                foreach (var name in new[] { "xb_car_park_id", "xb_car_park_name", "xb_login_name", "xb_login_pass", "xb_machine_code" })
                {
                    // Reads each property by name through reflection, so one loop covers all five
                    // fields.
                    Assert.Equal("", (string)typeof(PublicParam).GetProperty(name).GetValue(p));
                    Assert.True(string.IsNullOrEmpty(PublicParam.GetValueByName(name)), name);
                }
                // ORDER BY 1 LIMIT 1 takes the row with the lowest value in the first column,
                // which is the only log row here.
                string log = (string)TestDb.Scalar("SELECT ErrorContent FROM pb_systemerrorlogs ORDER BY 1 LIMIT 1");
                Assert.Contains("公共参数自检失败", log);
                Assert.Contains("SERIAL-B", log);
                // The log names the old serial but must leave out the password "pw".
                Assert.DoesNotContain("pw", log);
            });
            TestDb.Clear("pb_public_param", "pb_systemerrorlogs");
        }

        [Fact]
        public void CFG05_SelfCheck_match_weak_check_and_unreadable_serial()
        {
            TestEnv.WithSecretFile("SERIAL-A\r\n", () =>
            {
                TestDb.Clear("pb_public_param", "pb_systemerrorlogs");
                var p = Bound("SERIAL-A"); // same machine: nothing logged, nothing cleared
                int runs = 0;
                p.SelfCheck(null, () => runs++);
                Assert.Equal("P1", p.xb_car_park_id);
                Assert.Equal(0L, Convert.ToInt64(TestDb.Scalar("SELECT COUNT(*) FROM pb_systemerrorlogs")));

                p = Bound("SERIAL-B"); // not strong: logged, kept
                // "0" makes the check weak: the mismatch is logged, but nothing is cleared or
                // replaced.
                p.is_strong_check = "0";
                p.SelfCheck(null, () => runs++);
                Assert.Equal("P1", p.xb_car_park_id);
                Assert.Equal("SERIAL-B", p.localserial);
                Assert.Equal(1L, Convert.ToInt64(TestDb.Scalar("SELECT COUNT(*) FROM pb_systemerrorlogs")));
                // The callback ran in both cases, giving two runs.
                Assert.Equal(2, runs);
            });
            TestEnv.WithSecretFile(null, () => // serial unreadable → "" → treated as a mismatch
            {
                var p = Bound("SERIAL-A");
                // A null callback must be accepted.
                p.SelfCheck(null, null);
                Assert.Equal("", p.xb_car_park_id);
                Assert.Equal("", p.localserial);
            });
            TestDb.Clear("pb_public_param", "pb_systemerrorlogs");
        }

        [Fact]
        public void CFG05_SelfCheck_restores_park_from_AppMobileServer_ini_only_with_old_serial()
        {
            // A scratch directory holds the ini file and is deleted in finally.
            string dir = TestEnv.TempDir("cfg05_");
            // The restore writes into the global ConfigInfo.publicParam, not into p. The global is
            // replaced each round and put back in finally.
            var global = ConfigInfo.publicParam;
            try
            {
                TestEnv.WithSecretFile("SERIAL-A\r\n", () =>
                {
                    // Runs two rounds. The first uses a wrong LocalSerial in the ini; the second
                    // uses the serial GetOldLocalSerial produces on this machine. Only the second
                    // round is expected to restore park 88 and its login.
                    foreach (bool good in new[] { false, true })
                    {
                        TestDb.Clear("pb_public_param", "pb_systemerrorlogs");
                        ConfigInfo.publicParam = new PublicParam();
                        string serial = good ? LocalMachineInfoHelper.GetOldLocalSerial() : "WRONG";
                        // The ini holds one section with the login, machine code, park id and the
                        // serial it was written for.
                        File.WriteAllText(Path.Combine(dir, "AppMobileServer.ini"),
                            "[MobileServerInfo]\r\nloginName=u9\r\nloginPass=p9\r\nmachineCode=M9\r\nparkId=88\r\nLocalSerial=" + serial + "\r\n");
                        var p = Bound("SERIAL-B");
                        bool after = false;
                        p.SelfCheck(dir, () => after = true);
                        Assert.True(after);
                        // Checked both in memory and in pb_public_param. In the failing round both
                        // are empty, because the mismatch cleared them and nothing was restored.
                        Assert.Equal(good ? "88" : "", ConfigInfo.publicParam.xb_car_park_id);
                        Assert.Equal(good ? "88" : "", PublicParam.GetValueByName("xb_car_park_id"));
                        // In the failing round, the rejected ini leaves exactly one log row whose
                        // text contains the check-failure message.
                        if (good) Assert.Equal("u9", ConfigInfo.publicParam.xb_login_name);
                        else Assert.Equal(1L, Convert.ToInt64(TestDb.Scalar("SELECT COUNT(*) FROM pb_systemerrorlogs WHERE ErrorContent LIKE '%校验失败%'")));
                    }
                });
            }
            finally
            {
                ConfigInfo.publicParam = global;
                Directory.Delete(dir, true);
                TestDb.Clear("pb_public_param", "pb_systemerrorlogs");
            }
        }

        // ---------- CFG-06 ----------

        static void Channel(int id, string name)
        {
            // Inserts one tc_channel row with only the id and name set.
            TestDb.Exec("INSERT INTO tc_channel (ChannelID, ChannelName) VALUES (@p0, @p1)", id, name);
        }

        [Fact]
        public void CFG06_TableDataCache_reloads_on_each_read_unless_loaded()
        {
            // Neither client nor server mode is set at the start, and the reload-on-read behaviour
            // below depends on that.
            Assert.False(ConfigInfo.IsClient);
            Assert.False(ConfigInfo.IsServer);
            bool oldLoad = TableDataCache.IsLoad;
            TestDb.Clear("tc_channel", "tc_publicsecurity");
            try
            {
                // With IsLoad false, every read of AllChannelList goes back to the table, so a row
                // added between reads shows up.
                TableDataCache.IsLoad = false;
                Channel(1, "入口1");
                Assert.Single(TableDataCache.AllChannelList);
                Channel(2, "出口1");
                Assert.Equal(2, TableDataCache.AllChannelList.Count); // every read runs GetModelList("")
                // one loader fills both tc_publicsecurity lists: kind 1 tags, kind 101 controlled vehicles
                TestDb.Exec("INSERT INTO tc_publicsecurity (TagType, TagContent) VALUES (1, '使'), (101, '京A1')");
                // Tag type 1 goes to AllPublicsecurity and type 101 to ALLControlVehicle. Single
                // also checks that each list got exactly one row.
                Assert.Equal("使", TableDataCache.AllPublicsecurity.Single().TagContent);
                Assert.Equal("京A1", TableDataCache.ALLControlVehicle.Single().TagContent);

                // With IsLoad true, the list is served from memory, so channel 3 stays hidden
                // until UpdateTableCacle runs.
                TableDataCache.IsLoad = true;
                Channel(3, "出口2");
                Assert.Equal(2, TableDataCache.AllChannelList.Count); // loaded: cached list
                // Lines are counted before and after the call, because today's log may already
                // hold the same line from earlier runs.
                int logged = Regex.Matches(TestEnv.TodayLog(), "tc_channel表修改，【【更新缓存】】").Count;
                TableDataCache.UpdateTableCacle("tc_channel");
                Assert.Equal(logged + 1, Regex.Matches(TestEnv.TodayLog(), "tc_channel表修改，【【更新缓存】】").Count);
                // Sorted before comparing so the check does not depend on row order.
                Assert.Equal(new[] { 1, 2, 3 }, TableDataCache.AllChannelList.Select(c => c.ChannelID).OrderBy(i => i));
            }
            finally { TableDataCache.IsLoad = oldLoad; TestDb.Clear("tc_channel", "tc_publicsecurity"); }
        }

        [Fact]
        public void CFG06_LoadTableCacle_in_client_mode_stops_reloading()
        {
            bool oldLoad = TableDataCache.IsLoad;
            TestDb.Clear("tc_channel");
            Channel(5, "入口5");
            try
            {
                // the loader thread then sleeps an hour between refreshes; left so, as putting back 0 could make it spin
                ConfigInfo.UpdateCacheTime = 3600;
                TableDataCache.IsLoad = false;
                ConfigInfo.IsClient = true;
                // LoadTableCacle starts the background loader. The poll below waits up to 100 ×
                // 100 ms = 10 s for it to set IsLoad.
                TableDataCache.LoadTableCacle();
                for (int i = 0; i < 100 && !TableDataCache.IsLoad; i++) System.Threading.Thread.Sleep(100);
                Assert.True(TableDataCache.IsLoad);
                Channel(6, "入口6");
                // Channel 6 was added after the load, yet only 5 is listed: in client mode the
                // list is not refreshed on read.
                Assert.Equal(new[] { 5 }, TableDataCache.AllChannelList.Select(c => c.ChannelID));
            }
            finally
            {
                // Client mode is switched off again so the other TableDataCache tests read the
                // table directly.
                ConfigInfo.IsClient = false;
                TableDataCache.IsLoad = oldLoad;
                TestDb.Clear("tc_channel");
            }
        }

        // ---------- CFG-07 ----------

        [Fact]
        public void CFG07_error_and_user_action_logs()
        {
            TestDb.Clear("pb_systemerrorlogs", "pb_useractionlogs");
            // Writes error text "x" for module 3.
            LogFileCode.Write_SystemErrorLogs("x", 3);
            var r = TestDb.Table("SELECT * FROM pb_systemerrorlogs").Rows;
            Assert.Equal(1, r.Count);
            // The IP is filled in by the logger from Host.GetHostIP, not passed by the caller.
            Assert.Equal(Host.GetHostIP(), r[0]["ActionIP"]);
            Assert.Equal("x", r[0]["ErrorContent"]);
            Assert.Equal(3, Convert.ToInt32(r[0]["ModuleID"]));
            // ActionDate must be within a minute of now, so the row is stamped at write time.
            Assert.True(Math.Abs((DateTime.Now - Convert.ToDateTime(r[0]["ActionDate"])).TotalMinutes) < 1);

            // User 7, an action text, an action type and mode 2, with no remarks given.
            LogFileCode.Write_UserActionLogs(7, "查询车辆", DormeVo.Model.EnumActionType.检索, 2);
            r = TestDb.Table("SELECT * FROM pb_useractionlogs").Rows;
            Assert.Equal(1, r.Count);
            Assert.Equal(7, Convert.ToInt32(r[0]["UserID"]));
            Assert.Equal("查询车辆", r[0]["ActionContent"]);
            Assert.Equal((int)DormeVo.Model.EnumActionType.检索, Convert.ToInt32(r[0]["ActionType"]));
            Assert.Equal(2, Convert.ToInt32(r[0]["ActionModeID"]));
            // Remarks is stored as an empty string, not NULL.
            Assert.Equal("", r[0]["Remarks"]);
            Assert.Equal(Host.GetHostIP(), r[0]["ActionIP"]);
            TestDb.Clear("pb_systemerrorlogs", "pb_useractionlogs");
        }

        // ---------- CFG-08 ----------

        [Fact]
        public void CFG08_topic_logs_go_to_log4net_and_never_throw()
        {
            // Gets the log4net repository for the library's assembly and attaches an in-memory
            // appender at the root, so every logger's events are captured.
            var h = (log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository(typeof(LogFileCode).Assembly);
            var mem = new log4net.Appender.MemoryAppender();
            bool wasConfigured = h.Configured;
            h.Root.AddAppender(mem);
            // An unconfigured log4net hierarchy treats every level as disabled, so Configured is
            // forced true for the capture. The original flag is restored in finally.
            h.Configured = true;
            try
            {
                LogFileCode.WriteXBCarParkInfoLogMessage("m");
                LogFileCode.WriteSfjErrorLogMessage("e");
                LogFileCode.WriteSHLogMessage("sh");
                LogFileCode.WriteSHCJQLogMessage("cjq");
                // A null message must not throw, and it still yields a fifth event.
                LogFileCode.WriteXBCarParkInfoLogMessage(null);
                var ev = mem.GetEvents();
                // Each topic method writes through its own named logger, in call order.
                Assert.Equal(new[] { "XBCarParkInfo", "SFJ", "SHDT", "SHCJQ", "XBCarParkInfo" }, ev.Select(e => e.LoggerName));
                Assert.Equal(log4net.Core.Level.Info, ev[0].Level);
                Assert.Equal("m", ev[0].RenderedMessage);
                // The SFJ message goes out at Error level, while the XBCarParkInfo one went out at
                // Info.
                Assert.Equal(log4net.Core.Level.Error, ev[1].Level);
            }
            finally { h.Root.RemoveAppender(mem); h.Configured = wasConfigured; }
        }

        // ---------- CFG-09 ----------

        [Fact]
        public void CFG09_ModelInfo_settings_from_app_config()
        {
            int oldIndex = ModelInfo.ServerIpIndex;
            TestDb.Clear("pb_pstation");
            try
            {
                // Write_Logs "1" still leaves GGenLinkLog false, whereas "True" on the next call
                // sets it.
                TestEnv.WithSetting("Write_Logs", "1", () =>
                TestEnv.WithSetting("ClearPicturesAndLogDay", null, () =>
                {
                    ModelInfo.Get_ConfigInfo();
                    Assert.False(ModelInfo.GGenLinkLog);
                    Assert.Equal(30, ModelInfo.ClearPicturesAndLogDay);
                    Assert.Equal(6500, ModelInfo.DeviceServicePort);
                    Assert.True(ModelInfo.RemoteCard_EditCw);
                }));
                TestEnv.WithSetting("Write_Logs", "True", () => { ModelInfo.Get_ConfigInfo(); Assert.True(ModelInfo.GGenLinkLog); });

                // An empty ServiceIP makes the getter query pb_pstation. With no rows it stays
                // empty.
                ModelInfo.ServiceIP = "";
                Assert.Equal("", ModelInfo.ServiceIP); // no station: "" and asked again next time
                // Only rows with StationRun 1 count. The first running station is expected, not
                // the stopped one listed before it.
                TestDb.Exec("INSERT INTO pb_pstation (IpAddress, StationRun) VALUES ('10.0.0.1', 0), ('10.0.0.2', 1), ('10.0.0.3', 1)");
                Assert.Equal("10.0.0.2", ModelInfo.ServiceIP);
            }
            finally { ModelInfo.ServerIpIndex = oldIndex; ModelInfo.ServiceIP = ""; TestDb.Clear("pb_pstation"); }
        }

        // ---------- CFG-10 ----------

        static string EncryptCode(string s)
        {
            // Calls the private static SysInfo.EncryptCode through reflection, so the test can
            // compute the expected registration code itself.
            return (string)typeof(SysInfo).GetMethod("EncryptCode", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { s });
        }

        [Fact]
        public void CFG10_GetRegistrationCode_reads_or_creates_secretfile()
        {
            // Pins the output for a fixed input, so any change to the encoding fails here first.
            Assert.Equal("CE1473CF80C6B3FDA8E3DFC006ADC315", EncryptCode("abc"));

            // Only the first line of the secret file is returned.
            TestEnv.WithSecretFile("0123ABCD\r\nsecond\r\n", () => Assert.Equal("0123ABCD", SysInfo.GetRegistrationCode()));

            // An empty file makes GetRegistrationCode derive a code from FingerPrint.Value, store
            // it as the first line and return it as 32 upper-case hex digits.
            TestEnv.WithSecretFile("", () =>
            {
                string code = SysInfo.GetRegistrationCode();
                Assert.Equal(EncryptCode(FingerPrint.Value()), code);
                Assert.Matches("^[0-9A-F]{32}$", code);
                Assert.Equal(code, File.ReadAllLines(TestEnv.SecretFile)[0]);
                Assert.Equal(code, SysInfo.GetRegistrationCode()); // stored code is returned as is
            });

            // With null content the file cannot be read, and an empty string is expected rather
            // than an exception.
            TestEnv.WithSecretFile(null, () => Assert.Equal("", SysInfo.GetRegistrationCode()));
        }

        [Fact]
        public void CFG10_GetOldLocalSerial_is_a_stable_hash()
        {
            string s = LocalMachineInfoHelper.GetOldLocalSerial();
            Assert.False(string.IsNullOrEmpty(s));
            Assert.Equal(s, LocalMachineInfoHelper.GetOldLocalSerial());
            // The serial is the MD5 of the CPU serial followed by the baseboard text, so it stays
            // the same as long as both do.
            Assert.Equal(Util.MD5Encrypt.StringToMD5Hash(LocalMachineInfoHelper.GetCPUSerialNumber() + LocalMachineInfoHelper.GetBaseboard()), s);
        }

        // ---------- CFG-11 ----------

        const string EncPlain = "server=192.168.1.20;Port=3306;Database=parking;Uid=root;Pwd=secret";

        [Fact]
        public void CFG11_ConString_plain_and_database_ip()
        {
            const string plain = "Server=localhost;Port=3306;Database=parking;Uid=root;Pwd=secret";
            TestEnv.WithSetting("ConnectionString", plain, () =>
            TestEnv.WithSetting("ConStringEncrypt", "false", () =>
            {
                // "false" turns decryption off, so ConString returns the setting unchanged.
                Assert.False(ConntionConfig.IsEncrypt());
                Assert.Equal(plain, ConntionConfig.ConString());
                // The name localhost is reported as the loopback address.
                Assert.Equal("127.0.0.1", Host.GetDatabaseIPAdrress());
            }));
            // GetDatabaseIPAdrress still finds the server entry when the whole string is
            // DES-encrypted.
            TestEnv.WithSetting("ConnectionString", Util.DESEncrypt.Encrypt(EncPlain), () => Assert.Equal("192.168.1.20", Host.GetDatabaseIPAdrress()));
            // A named instance after the backslash is dropped, leaving only the host.
            TestEnv.WithSetting("ConnectionString", "server=db1\\inst;Port=3306", () => Assert.Equal("db1", Host.GetDatabaseIPAdrress()));
            // Without a server entry the result is empty.
            TestEnv.WithSetting("ConnectionString", "Port=3306;Database=parking", () => Assert.Equal("", Host.GetDatabaseIPAdrress()));
            // the server entry anywhere in the string
            TestEnv.WithSetting("ConnectionString", "Port=3306;server=db2;Database=parking", () => Assert.Equal("db2", Host.GetDatabaseIPAdrress()));
            // The key matches in either case, server or Server, and in any position.
            TestEnv.WithSetting("ConnectionString", "Port=3306;Database=parking;Server=db3", () => Assert.Equal("db3", Host.GetDatabaseIPAdrress()));
        }

        [Fact]
        public void CFG11_encrypted_connection_string_reads_the_database()
        {
            // The test config's plain connection string. It is encrypted below, so the database
            // can only be reached through decryption.
            string plain = ConfigurationManager.AppSettings["ConnectionString"];
            bool oldShow = ConfigInfo.IsShowLedCharge;
            TestDb.Clear("pb_sysparam");
            Param(7, "显示LED收费", 1, null);
            ConfigInfo.IsShowLedCharge = false;
            try
            {
                TestEnv.WithSetting("ConStringEncrypt", "true", () =>
                {
                    Assert.True(ConntionConfig.IsEncrypt());
                    TestEnv.WithSetting("ConnectionString", Util.DESEncrypt.Encrypt(plain), () =>
                    {
                        // Called twice, so a repeated call must return the same decrypted text.
                        Assert.Equal(plain, ConntionConfig.ConString());
                        Assert.Equal(plain, ConntionConfig.ConString());
                        // A successful load shows that the decrypted string really reaches the
                        // database.
                        Assert.True(ConfigInfo.Get_ConfigInfo(false));
                        Assert.True(ConfigInfo.IsShowLedCharge);
                    });
                    // Text that does not decrypt gives an empty string rather than an exception.
                    TestEnv.WithSetting("ConnectionString", "not encrypted", () => Assert.Equal("", ConntionConfig.ConString()));
                });
            }
            finally
            {
                ConfigInfo.IsShowLedCharge = oldShow;
                TestDb.Clear("pb_sysparam");
            }
        }

        [Fact]
        public void CFG11_TestConntion()
        {
            // The configured string connects, while a port with no server and a malformed string
            // both give false instead of throwing.
            Assert.True(ConntionConfig.TestConntion(ConntionConfig.ConString()));
            Assert.False(ConntionConfig.TestConntion("Server=127.0.0.1;Port=1;Database=parking;Uid=dormevo;Pwd=dormevo;Connection Timeout=3"));
            Assert.False(ConntionConfig.TestConntion("this is not a connection string"));
        }

        // ---------- CFG-12 ----------

        [Fact]
        public void CFG12_Get_Power_from_role()
        {
            var old = OperatorInfo.Model_role;
            try
            {
                // Get_Power matches whole comma-separated entries. "b" is one of them, "d" is not,
                // and "a,b" is not a single entry.
                OperatorInfo.Model_role = new DormeVo.Model.pb_rolegroup { RolePowerValue = "a,b,c" };
                Assert.True(PublicClass.Get_Power("b"));
                Assert.False(PublicClass.Get_Power("d"));
                Assert.False(PublicClass.Get_Power("a,b"));
                // A role with no RolePowerValue grants nothing.
                OperatorInfo.Model_role = new DormeVo.Model.pb_rolegroup();
                Assert.False(PublicClass.Get_Power("b"));
            }
            finally { OperatorInfo.Model_role = old; }
        }

        // ---------- CFG-13 ----------

        [Fact]
        public void CFG13_operator_name_from_id()
        {
            TestDb.Clear("pb_operator");
            TestDb.Exec("INSERT INTO pb_operator (OperatorID, OperatorName, RoleID) VALUES (7, '张三', 1)");
            // Fixed ids map to fixed labels without a table lookup. Other ids come from
            // pb_operator.
            Assert.Equal("自助机", OperateDataClass.GetOperatorName(999998));
            Assert.Equal("SAAS后台", OperateDataClass.GetOperatorName(999995));
            Assert.Equal("云泊后台", OperateDataClass.GetOperatorName(999994));
            Assert.Equal("张三", OperateDataClass.GetOperatorName(7));

            // The string overload takes the id as text and gives the same kind of result.
            Assert.Equal("行呗接口", PublicClass.GetOperatorName(((int)EnmOperatorId.DataApi).ToString()));
            Assert.Equal("自助机", PublicClass.GetOperatorName(((int)EnmOperatorId.SelfHelpMachine).ToString()));
            Assert.Equal("张三", PublicClass.GetOperatorName("7"));
            // An id with no matching row gives an empty string.
            Assert.Equal("", PublicClass.GetOperatorName("8"));
            TestDb.Clear("pb_operator");
        }

        // ---------- CFG-14 ----------

        [Fact]
        public void CFG14_GetMStationNo_by_computer_name()
        {
            TestDb.Clear("pb_mstation");
            // With no rows the station number is empty.
            Assert.Equal("", Host.GetMStationNo());
            // Only the row whose StationName equals this computer's name counts, and its RecordId
            // is returned as text.
            TestDb.Exec("INSERT INTO pb_mstation (RecordId, StationName) VALUES (3, 'other-pc'), (2, @p0)", Host.Get_ComputerName());
            Assert.Equal("2", Host.GetMStationNo());
            TestDb.Clear("pb_mstation");
        }

        // ---------- CFG-15 ----------

        [Fact]
        public void CFG15_next_bill_and_rule_numbers()
        {
            TestDb.Clear("pb_operator", "pb_local_info", "tc_chargerule");
            // On an empty table the bill number is 1 padded to ten digits, while GetIntNum starts
            // at 10.
            Assert.Equal("0000000001", BillNumAuto.GenerateBillNum("pb_operator", "OperatorID"));
            Assert.Equal("10", BillNumAuto.GetIntNum("pb_operator", "OperatorID"));
            TestDb.Exec("INSERT INTO pb_operator (OperatorID, OperatorName) VALUES (3, 'a')");
            Assert.Equal("10", BillNumAuto.GetIntNum("pb_operator", "OperatorID")); // below 10 → 10
            TestDb.Exec("INSERT INTO pb_operator (OperatorID, OperatorName) VALUES (41, 'b')");
            // The max id 41 + 1 = 42, padded to ten digits as 0000000042. GetIntNum returns the
            // same 42 unpadded.
            Assert.Equal("0000000042", BillNumAuto.GenerateBillNum("pb_operator", "OperatorID"));
            Assert.Equal("42", BillNumAuto.GetIntNum("pb_operator", "OperatorID"));

            // With no ZM row, the prefix is followed by 1 padded to nine digits.
            Assert.Equal("ZM000000001", BillNumAuto.GenerateZMBillNum("pb_local_info", "ItemValue", "ZM"));
            TestDb.Exec("INSERT INTO pb_local_info (ItemKey, ItemValue) VALUES ('bill', 'ZM000000041')");
            // ZM000000041 gives 41 + 1 = 42, which becomes ZM000000042.
            Assert.Equal("ZM000000042", BillNumAuto.GenerateZMBillNum("pb_local_info", "ItemValue", "ZM"));

            // With no rules, the prepaid id starts at 5 and the collection id at 1.
            Assert.Equal("5", BillNumAuto.Get_PrepaidChargeRuleID("tc_chargerule", "IsFixed", "1"));
            Assert.Equal("1", BillNumAuto.GetIntColloctNum("tc_chargerule", "IsFixed", "1"));
            foreach (int id in new[] { 1, 2, 5, 6 })
                TestDb.Exec("INSERT INTO tc_chargerule (ChargeRuleID, ChargeRuleName, IsFixed) VALUES (@p0, 'r', 1)", id);
            // For ids 1, 2, 5 and 6, the prepaid id is max 6 + 1 = 7. The collection number is 3,
            // the lowest id not yet used here.
            Assert.Equal("7", BillNumAuto.Get_PrepaidChargeRuleID("tc_chargerule", "IsFixed", "1"));
            Assert.Equal("3", BillNumAuto.GetIntColloctNum("tc_chargerule", "IsFixed", "1"));
            TestDb.Clear("pb_operator", "pb_local_info", "tc_chargerule");
        }

        // ---------- CFG-16 ----------

        static void Rule(int id, string name, string files)
        {
            // Inserts a charge rule whose AllFilesName carries the encoded rule text.
            TestDb.Exec("INSERT INTO tc_chargerule (ChargeRuleID, ChargeRuleName, AllFilesName) VALUES (@p0, @p1, @p2)", id, name, files);
        }

        [Fact]
        public void CFG16_backup_and_rollback_temporary_rules()
        {
            TestDb.Clear("tc_chargerule", "tc_rollback_backup", "pb_dictype");
            Rule(1, "临时车A", "a");
            Rule(2, "临时车B", "b");
            Rule(5, "月租车", "c"); // only ids below 5 are backed up
            // Its value 3 matches the Type that the backup rows below are read back with.
            TestDb.Exec("INSERT INTO pb_dictype (ItemTypeName, ItemName, ItemValue, CreateDate) VALUES ('回滚备份类型', '临时规则回滚备份', '3', NOW())");
            // Two earlier backups, of Type 3 and 4. After Backup, the Type 3 rows cover only rules
            // 1 and 2, while the Type 4 row is left alone.
            TestDb.Exec("INSERT INTO tc_rollback_backup (Recordid, CreateTime, BackUp, Type, OldRecordid) VALUES (90, NOW(), '{}', 3, 9), (91, NOW(), '{}', 4, 9)");

            var cr = new CommonRollBack();
            Assert.True(cr.Backup("IssuedTempUserRuleInfo"));
            // An unknown backup name returns false.
            Assert.False(cr.Backup("Other"));
            var rows = TestDb.Table("SELECT OldRecordid FROM tc_rollback_backup WHERE Type=3 ORDER BY OldRecordid").Rows;
            Assert.Equal(new[] { 1, 2 }, rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])));
            Assert.Equal(1L, Convert.ToInt64(TestDb.Scalar("SELECT COUNT(*) FROM tc_rollback_backup WHERE Type=4")));

            // Rule 1 is changed and rule 2 deleted, so the rollback has to both update one row and
            // re-insert another.
            TestDb.Exec("UPDATE tc_chargerule SET ChargeRuleName='改了' WHERE ChargeRuleID=1");
            TestDb.Exec("DELETE FROM tc_chargerule WHERE ChargeRuleID=2");
            var ds = new DataSet();
            ds.Tables.Add(TestDb.Table("SELECT * FROM tc_rollback_backup WHERE Type=3"));
            // An unknown rollback name is refused even with valid backups.
            Assert.False(cr.RollBack(ds, "Other"));
            Assert.True(cr.RollBack(ds, "TempRuleInfo"));
            Assert.Equal("临时车A", TestDb.Scalar("SELECT ChargeRuleName FROM tc_chargerule WHERE ChargeRuleID=1"));
            Assert.Equal("临时车B", TestDb.Scalar("SELECT ChargeRuleName FROM tc_chargerule WHERE ChargeRuleID=2"));
            // AllFilesName comes back as well, so the whole row is restored, not just the name.
            Assert.Equal("b", TestDb.Scalar("SELECT AllFilesName FROM tc_chargerule WHERE ChargeRuleID=2"));

            // a later row that fails in the database: the rollback is not reported as done
            var failing = ds.Copy();
            // A 300-character name replaces the second backup row. That row's write then fails in
            // the database, while the first row is still valid.
            failing.Tables[0].Rows[1]["BackUp"] = Util.JSONConvert.GetJson(new DormeVo.Model.tc_chargerule { ChargeRuleID = 2, ChargeRuleName = new string('长', 300) });
            Assert.False(cr.RollBack(failing, "TempRuleInfo"));

            // an empty table of backups rolls nothing back
            var empty = new DataSet();
            // Clone copies the columns without the rows.
            empty.Tables.Add(ds.Tables[0].Clone());
            Assert.False(cr.RollBack(empty, "TempRuleInfo"));
            TestDb.Clear("tc_chargerule", "tc_rollback_backup", "pb_dictype");
        }

        // ---------- CFG-17 ----------

        [Fact]
        public void CFG17_Get_ChargeRule_encodes_rules()
        {
            TestDb.Clear("tc_chargerule");
            // No rules give an empty string.
            Assert.Equal("", new Query_ChargeRule().Get_ChargeRule());
            Rule(1, "临时车", "临时车|0&0&0&1,1,08:00,20:00,0,1,5,20/2,2,20:00,08:00,0,2,0,10&15&2.5&0");
            Rule(1001, "不下发", "bad"); // above 1000: not read
            // The expected text encodes rule 1 alone, and rule 1001 adds nothing to it.
            Assert.Equal("010000000108002000003c01f407d002200008000078000003e80023592359003c000000000023592359003c000000000023592359003c0000000000fa0f",
                new Query_ChargeRule().Get_ChargeRule());
            // hour times (type 1): 0A.5 is 10:30, 14 is 20:00; 1.15 and 2.3 yuan are sent as 115 and 230 hundredths
            TestDb.Clear("tc_chargerule");
            Rule(2, "半点", "半点|1&0&0&1,1,0A.5,14,0,1,1.15,2.3&0&1.15&0");
            // The expected text is built from a leading part, one block repeated four times, and a
            // closing part, which keeps the repeated block readable.
            Assert.Equal("02010000" + "0110302000003c007300e6" + string.Concat(Enumerable.Repeat("0023592359003c00000000", 4)) + "007300",
                new Query_ChargeRule().Get_ChargeRule());
            TestDb.Clear("tc_chargerule");
        }

        // ---------- CFG-18 ----------

        [Fact]
        public void CFG18_LocalSettings_xml_round_trip()
        {
            // The list properties must already be non-null on a new instance, because Add is
            // called on them directly.
            var s = new LocalSettings { SkinName = "Black", JJBProcessID = 4321 };
            s.ServerAddresses.Add("10.0.0.1");
            s.LoginNames.Add("admin");
            s.LoginNames.Add("张三");
            var xs = new XmlSerializer(typeof(LocalSettings));
            var w = new StringWriter();
            xs.Serialize(w, s);
            // Reads the written XML back and compares every property that was set. The non-ASCII
            // login name must survive the round trip.
            var back = (LocalSettings)xs.Deserialize(new StringReader(w.ToString()));
            Assert.Equal("Black", back.SkinName);
            Assert.Equal(new[] { "10.0.0.1" }, back.ServerAddresses);
            Assert.Equal(new[] { "admin", "张三" }, back.LoginNames);
            Assert.Equal(4321, back.JJBProcessID);
        }
    }
}
