/*
 * Produces a per-machine registration code and caches it in a file under the common application
 * data folder. The first call hashes the string from FingerPrint.Value() with MD5 and writes the
 * hex result; later calls return the stored first line. Private helpers read the processor id and
 * baseboard details through WMI, and DES-encrypt or decrypt text with a key taken from the
 * processor id. Every call to GetRegistrationCode logs the code it returns, which is empty after
 * any exception.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Windows.Forms;
using System.Management;

namespace DormeVo.Commons
{
    public class SysInfo
    {
        /// <summary>
        /// 获得设备序列号
        /// </summary>
        /// <returns></returns>
        public static string GetRegistrationCode()
        {
            var serialNumber = "";
            try
            {
                string bardir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Reformer");
                string file = Path.Combine(bardir, "secretfile");
                Directory.CreateDirectory(bardir);
                // OpenOrCreate with shared read-write access turns a missing file into an empty
                // one instead of failing, so the first call falls through to generating a code.
                using (FileStream configfile = new FileStream(file, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    StreamReader reader = new StreamReader(configfile);
                    var tempCode = reader.ReadLine();
                    if (!string.IsNullOrEmpty(tempCode))
                        serialNumber = tempCode;
                    else
                    {
                        serialNumber = EncryptCode(FingerPrint.Value());
                        StreamWriter writer = new StreamWriter(configfile);
                        writer.WriteLine(serialNumber);
                        // The Flush is required: the writer is never disposed, and disposing the
                        // FileStream alone would drop the writer's buffered text.
                        writer.Flush();
                    }
                }
            }
            catch (Exception ex)
            {
                serialNumber = "";
                Util.LogFile.WriteLogMessage("获取电脑序列号异常" + ex.ToString());
            }
            finally
            {
                Util.LogFile.WriteLogMessage("+++++++++------------电脑序列号：【" + serialNumber + "】--------------++++++++++++");
            }
            return serialNumber;
        }
        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        private static string EncryptCode(string message)
        {
            byte[] data = new UnicodeEncoding().GetBytes(message);
            byte[] hash = ((HashAlgorithm)CryptoConfig.CreateFromName("MD5")).ComputeHash(data);
            // MD5 of the UTF-16 bytes gives 16 bytes; BitConverter renders them as "AB-CD-..." and
            // removing the hyphens leaves 32 uppercase hex characters.
            String destString = BitConverter.ToString(hash).Replace("-", "");
            return destString;
        }
        /// <summary>
        /// 获取设备标识
        /// </summary>
        /// <returns></returns>
        private static string GetProcessID()
        {
            try
            {
                string strCpu = string.Empty;
                ManagementClass mc = new ManagementClass("win32_Processor");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // With several processors only the last one's value is kept. An id shorter
                    // than 8 characters or a missing property throws and is caught, returning the
                    // fallback.
                    strCpu = mo["Processorid"].ToString().Trim().Substring(0, 8);
                }
                return strCpu;
            }
            catch (Exception)
            {
                return "reformer";
            }
        }

        private static string GetBaseboard()
        {
            string baseboard = string.Empty;

            try
            {
                ManagementObjectSearcher query = new ManagementObjectSearcher("select * from Win32_baseboard");
                string serializeNumber = string.Empty;
                string Manufacturer = string.Empty;
                string Product = string.Empty;
                foreach (ManagementObject mo in query.Get())
                {
                    serializeNumber = mo["SerialNumber"].ToString();
                    Manufacturer = mo["Manufacturer"].ToString();
                    Product = mo["Product"].ToString();
                }
                // Fields are joined with "&"; with no baseboard rows the result is "&&".
                baseboard = serializeNumber + "&" + Manufacturer + "&" + Product;
                return baseboard;

            }
            catch
            {
                return "reformer";
            }
        }

        private static string Encode(string data)
        {
            // Key and IV are the same bytes. DES needs an 8-byte key, which both the 8-character
            // id prefix and the 8-letter fallback supply; an empty id from a machine with no
            // processor rows makes CreateEncryptor throw.
            byte[] key = System.Text.Encoding.ASCII.GetBytes(GetProcessID());
            byte[] iv = System.Text.Encoding.ASCII.GetBytes(GetProcessID());

            using (var des = new DESCryptoServiceProvider())
            {
                var ms = new MemoryStream();
                var cs = new CryptoStream(ms, des.CreateEncryptor(key, iv), CryptoStreamMode.Write);
                var sw = new StreamWriter(cs);

                sw.Write(data);
                sw.Flush();

                // FlushFinalBlock writes the last padded block; the length argument limits the
                // Base64 text to the written bytes, since GetBuffer can return a larger array.
                cs.FlushFinalBlock();
                sw.Flush();

                return Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
            }
        }

        private static string Decode(string data)
        {
            byte[] key = System.Text.Encoding.ASCII.GetBytes(GetProcessID());
            byte[] iv = System.Text.Encoding.ASCII.GetBytes(GetProcessID());

            byte[] byEnc;
            try
            {
                byEnc = Convert.FromBase64String(data);
            }
            catch
            {
                // Text that is not valid Base64 gives null; a wrong key or bad padding surfaces
                // later as an exception from ReadToEnd, which is not caught.
                return null;
            }

            var des = new DESCryptoServiceProvider();
            var ms = new MemoryStream(byEnc);
            var cs = new CryptoStream(ms, des.CreateDecryptor(key, iv), CryptoStreamMode.Read);
            var sr = new StreamReader(cs);
            return sr.ReadToEnd();
        }
    }
}
