using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DormeVo.Commons.Tests
{
    /// <summary>Settings and folders the tests share.</summary>
    public static class TestEnv
    {
        /// <summary>
        /// The appSettings behind ConfigurationManager.AppSettings. Under Mono each read of AppSettings is a new
        /// read-only copy of this collection, so a test changes the collection itself.
        /// </summary>
        static KeyValueConfigurationCollection AppSettingsStore()
        {
            object sys = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var cfg = (Configuration)sys.GetType().GetProperty("Configuration", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(sys, null);
            return cfg.AppSettings.Settings;
        }

        /// <summary>Sets an appSettings key for the body (null removes it), then puts back what was there.</summary>
        public static void WithSetting(string key, string value, Action body)
        {
            var s = AppSettingsStore();
            var old = s[key];
            string oldValue = old == null ? null : old.Value;
            try { s.Remove(key); if (value != null) s.Add(key, value); body(); }
            finally { AppSettingsStore().Remove(key); if (old != null) AppSettingsStore().Add(key, oldValue); }
        }

        /// <summary>Today's run log ("" before anything is logged today).</summary>
        public static string TodayLog()
        {
            string f = Path.Combine(Util.LogFile.LogDir, DateTime.Now.ToString("yyyyMMdd") + ".log");
            return File.Exists(f) ? File.ReadAllText(f) : "";
        }

        public static string SecretFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Reformer", "secretfile"); }
        }

        /// <summary>Puts content in the machine's secretfile (a folder in its place when content is null) and restores it after.</summary>
        public static void WithSecretFile(string content, Action body)
        {
            string file = SecretFile, dir = Path.GetDirectoryName(file);
            bool dirExisted = Directory.Exists(dir);
            byte[] old = File.Exists(file) ? File.ReadAllBytes(file) : null;
            try
            {
                Directory.CreateDirectory(dir);
                if (content == null) { File.Delete(file); Directory.CreateDirectory(file); }
                else File.WriteAllText(file, content);
                body();
            }
            finally
            {
                if (Directory.Exists(file)) Directory.Delete(file, true);
                if (old != null) File.WriteAllBytes(file, old); else File.Delete(file);
                if (!dirExisted && !Directory.EnumerateFileSystemEntries(dir).Any()) Directory.Delete(dir);
            }
        }

        /// <summary>A new empty folder under the temp folder.</summary>
        public static string TempDir(string prefix)
        {
            string dir = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
