/*
 * Reads hardware identifiers through WMI and hashes the processor ID plus the baseboard details
 * with MD5 to form a machine serial. Each reader catches any exception and returns a fixed
 * fallback string instead, so the hash is still produced from those fallbacks. The methods share
 * no state and can be called in any order.
 */
using System.Linq;

namespace DormeVo.Commons
{
    public class LocalMachineInfoHelper
    {
        public static string GetOldLocalSerial()
        {
            // The two values are joined with no separator, so a failed CPU read contributes "abc"
            // followed by the baseboard text.
            return Util.MD5Encrypt.StringToMD5Hash(GetCPUSerialNumber() + GetBaseboard());
        }
        public static string GetCPUSerialNumber()
        {
            try
            {
                string cpuInfo = string.Empty;//CPU序列号
                var managCpu = new System.Management.ManagementClass("Win32_Processor");
                var cpu = managCpu.GetInstances();
                foreach (System.Management.ManagementObject info in cpu)//遍历寻找
                {
                    //获取 CPU的属性值，本质是以WMI的方式读取出来的。
                    cpuInfo = info.Properties["ProcessorId"].Value.ToString();//读取属性 ProcessorId, 即CPU的ID，唯一。
                    // Only the first processor instance is read, even on multi-socket machines.
                    break;//只取一个值
                }
                managCpu.Dispose();
                cpu.Dispose();

                return cpuInfo;
            }
            catch
            {
                return "abc";
            }
        }

        /// <summary>
        /// 获取硬盘型号
        /// </summary>
        /// <returns></returns>
        public static string GetHardDiskID()
        {
            try
            {
                string deviceId = string.Empty;//硬盘型号
                var mgmt = new System.Management.ManagementClass("win32_DiskDrive");
                var devices = mgmt.GetInstances();
                // No break here, so each drive overwrites the previous one: the last drive's model
                // wins, and with no drives the result stays empty.
                foreach (System.Management.ManagementObject info in devices)//遍历寻找
                {
                    deviceId = info.Properties["Model"].Value.ToString();
                }
                mgmt.Dispose();
                devices.Dispose();

                return deviceId;
            }
            catch
            {
                return "reformer";
            }
        }

        /// <summary>
        /// 获取主板序列号
        /// </summary>
        /// <returns></returns>
        public static string GetBaseboard()
        {
            string szRetu = string.Empty;
            try
            {
                System.Management.ManagementObjectSearcher ManBaseBoard = new System.Management.ManagementObjectSearcher("select * from Win32_baseboard");
                string strSerialNumber = string.Empty;
                string strManufacturer = string.Empty;
                string strProduct = string.Empty;
                foreach (System.Management.ManagementObject ManOne in ManBaseBoard.Get())
                {
                    // A null property makes ToString throw, which the catch turns into the
                    // fallback string.
                    strSerialNumber = ManOne["SerialNumber"].ToString();
                    strManufacturer = ManOne["Manufacturer"].ToString();
                    strProduct = ManOne["Product"].ToString();
                }
                // With no baseboard instances all three parts stay empty and the result is "--".
                szRetu = strSerialNumber + "-" + strManufacturer + "-" + strProduct;
                return szRetu;
            }
            catch
            {
                return "reformer";
            }
        }
    }
}
