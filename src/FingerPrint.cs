/*
 * Builds the machine identifier once per process: Value caches the combined string in a static
 * field, and MachineId tries file, registry and network-adapter sources in turn, returning the
 * first non-empty result.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace DormeVo.Commons
{
    /// <summary>
    /// 本机标识："计算机名|机器 Id"。机器 Id 依次取 /etc/machine-id、/var/lib/dbus/machine-id（Linux），
    /// 注册表 HKLM\SOFTWARE\Microsoft\Cryptography\MachineGuid（Windows），
    /// 都没有时取各非回环网卡 MAC 地址（排序后以 "-" 连接）。第一次计算后缓存，进程内每次相同。
    /// </summary>
    public static class FingerPrint
    {
        /// <summary>
        /// Null until the first call to Value. After that the cached text is returned as-is, so
        /// later changes on the machine are not picked up.
        /// </summary>
        private static string value;

        public static string Value()
        {
            if (value == null)
            {
                value = Environment.MachineName + "|" + MachineId();
            }
            return value;
        }

        private static string MachineId()
        {
            foreach (string file in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
            {
                try
                {
                    if (File.Exists(file))
                    {
                        string id = File.ReadAllText(file).Trim();
                        // An empty or whitespace-only file falls through to the next source, and
                        // read errors are swallowed the same way.
                        if (id.Length > 0) return id;
                    }
                }
                catch { }
            }
            try
            {
                // The explicit 64-bit view reads the same key from both 32-bit and 64-bit
                // processes. If opening the key fails, the exception is swallowed and the MAC
                // fallback runs.
                using (var hklm = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64))
                using (var key = hklm.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                {
                    string id = key == null ? null : key.GetValue("MachineGuid") as string;
                    if (!string.IsNullOrEmpty(id)) return id;
                }
            }
            catch { }
            try
            {
                // Empty and all-zero addresses are dropped. Ordinal sorting makes the joined text
                // independent of adapter enumeration order.
                return string.Join("-", NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(n => n.GetPhysicalAddress().ToString())
                    .Where(m => m.Length > 0 && m.Trim('0').Length > 0)
                    .OrderBy(m => m, StringComparer.Ordinal));
            }
            catch
            {
                // An empty result leaves the fingerprint as the machine name followed by "|".
                return "";
            }
        }
    }
}
