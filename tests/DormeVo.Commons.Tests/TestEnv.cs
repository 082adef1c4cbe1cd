using System;
using System.Configuration;
using System.IO;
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

        /// <summary>A new empty folder under the temp folder.</summary>
        public static string TempDir(string prefix)
        {
            string dir = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
