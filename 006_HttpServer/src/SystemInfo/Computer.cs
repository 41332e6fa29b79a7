/*
 * Collects machine identifiers through WMI, DNS and the environment into static fields when the
 * class is first used, and checks them against a DES-encrypted file to decide whether the machine
 * is authenticated and inside a trial window. The static fields are filled in textual order, so
 * each hardware value exists before KeyKK copies DiskID and before isRz compares them. isRz reads
 * the file, decrypts it with KeyKK, and sets the shared zfile, timeEnd and isTryTime fields as it
 * goes. getTryDays, GetMD5HashFromFile and GetNetDateTime each handle their own failures and
 * return a fallback value.
 */
using System;
using System.Management;
using System.Net;
using System.IO;
using System.Text;
using System.Security.Cryptography;

using System.Net.Sockets;

using System.Windows.Forms;
namespace SystemInfo
{
    /// <summary>
    /// Every query helper catches its own exceptions and returns null, so a missing WMI class or
    /// value leaves the matching static field null instead of failing the type initializer.
    /// </summary>
    public class Computer
    {
        /// <summary>
        /// CPU序列号
        /// </summary>
        public static string CpuID = GetCpuID();

                /// <summary>
        /// MAC地址
        /// </summary>
        public static string MacAddress = GetMacAddress();

        /// <summary>
        /// 硬盘序列号
        /// </summary>
        public static string DiskID = GetDiskID();


        /// <summary>
        /// IP地址
        /// </summary>
        public static string IpAddress = GetIPAddress();

        /// <summary>
        /// 登录用户名
        /// </summary>
        public static string LoginUserName = GetUserName();

        /// <summary>
        /// 计算机名
        /// </summary>
        public static string ComputerName = GetComputerName();

        /// <summary>
        /// 系统类型
        /// </summary>
        public static string SystemType = GetSystemType();

        /// <summary>
        /// 总物理内存
        /// </summary>
        public static string TotalPhysicalMemory = GetTotalPhysicalMemory();
        
        /// <summary>
        /// Static initializers run in declaration order, so DiskID is already set here; moving this
        /// field above DiskID would leave KeyKK null, and decryption in isRz would then fail.
        /// </summary>
        public static string KeyKK = DiskID;

        /// <summary>
        /// Supplies the IV bytes that DecryptDES passes to the DES decryptor.
        /// </summary>
        private static byte[] Keys = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Holds the decrypted first line of the file after isRz runs, or an empty string when the
        /// file is absent.
        /// </summary>
        public static string zfile;
        
        public static int TryDaysCount;
        /// <summary>
        /// Reset to false at the start of each isRz call and set only when the stored date falls
        /// within the day window.
        /// </summary>
        public static bool isTryTime = false;
        /// <summary>
        /// Holds the second line of the decrypted file as a string, which isRz later parses as a
        /// date.
        /// </summary>
        public static string timeEnd;

        /// <summary>
        /// 获取磁盘卷序列号
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetDiskVolumeSerialNumber()
        {
            try
            {
                // Queries the logical disk whose device id is c: directly by its WMI key path
                // instead of enumerating all disks.
                ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"c:\"");
                disk.Get();
                string VolumeSerialNumber = disk.GetPropertyValue("VolumeSerialNumber").ToString();
                return VolumeSerialNumber;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取cpu序列号
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetCpuID()
        {
            try
            {
                ManagementClass mc = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = mc.GetInstances();
                string strCpuID = null;
                // Takes the ProcessorId of the first processor only; if that value is null,
                // ToString throws and the method returns null.
                foreach (ManagementObject mo in moc)
                {
                    strCpuID = mo.Properties["ProcessorId"].Value.ToString();
                    break;
                }
                return strCpuID;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取Mac网卡地址
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetMacAddress()
        {
            try
            {
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                string MacAddress = null;
                foreach (ManagementObject mo in moc)
                {
                    // Skips adapters without IP enabled, so the result is the MAC of the first
                    // adapter that has IP; it stays null when none qualifies.
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        MacAddress = mo["MacAddress"].ToString();
                        break;
                    }
                }
                return MacAddress;
            }
            catch (Exception e)
            {
                return null;
            }
        }
                /// <summary>
        /// 获取硬盘ID
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetDiskID()
        {
            try
            {
                String HDid = null;
                // Each pass overwrites HDid, so the value kept is the Model of the last drive
                // enumerated, or null when there are none.
                foreach (System.Management.ManagementObject mo in new System.Management.ManagementClass("Win32_DiskDrive").GetInstances())
                {
                    HDid = (string)mo.Properties["Model"].Value;
                }

                return HDid;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取IP地址
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetIPAddress()
        {
            try
            {
                //获取本地的IP地址
                string AddressIP = string.Empty;
                // Keeps overwriting AddressIP, so the last IPv4 address in the host's list wins;
                // with no IPv4 entry the result is the empty string, not null.
                foreach (IPAddress _IPAddress in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
                {
                    if (_IPAddress.AddressFamily.ToString() == "InterNetwork")
                    {
                        AddressIP = _IPAddress.ToString();
                    }
                }
                return AddressIP;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取当前用户名
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetUserName()
        {
            try
            {
                return Environment.UserName;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取计算机名
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetComputerName()
        {
            try
            {
                return System.Net.Dns.GetHostName();
            }
            catch (Exception ex)
            {
                return null;
            }

        }

        /// <summary>
        /// 系统类型
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetSystemType()
        {
            try
            {
                return null;
            }
            catch (Exception e)
            {
                return null;
            }

            
            
        }

        /// <summary>
        /// 获取物理内存
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetTotalPhysicalMemory()
        {
            try
            {
                return null;
            }
            catch (Exception e)
            {
                return null;
            }
            
        }

        #region 加密

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string EncryptDES(string encryptString, string encryptKey)
        {
            return null;
        }

        #endregion

        #region 解密

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string DecryptDES(string decryptString, string decryptKey)
        {
            try
            {
                // DES needs a key of exactly eight bytes, so a decryptKey whose UTF-8 form has any
                // other length throws, and the method returns null.
                byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey);

                byte[] rgbIV = Keys;

                byte[] inputByteArray = Convert.FromBase64String(decryptString);

                DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();

                MemoryStream mStream = new MemoryStream();

                CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);

                // FlushFinalBlock processes the last block and checks its padding; a wrong key or
                // corrupt input usually fails here and also ends in null.
                cStream.FlushFinalBlock();

                return Encoding.UTF8.GetString(mStream.ToArray());
            }

            catch (Exception e)
            {
                return null;
            }
        }

        #endregion

        #region 获取 MD5 校验

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetMD5HashFromFile(string fileName)
        {
            try
            {
                FileStream file = new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read);

                System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

                byte[] retVal = md5.ComputeHash(file);

                file.Close();

                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < retVal.Length; i++)
                {
                    // Each hash byte becomes two lowercase hex digits, for example 0x0a becomes
                    // "0a", so the 16-byte MD5 result gives a 32-character string.
                    sb.Append(retVal[i].ToString("x2"));
                }

                return sb.ToString();

            }
            catch
            {
                // Returns "0" on any failure, such as a missing or locked file. Callers cannot
                // tell this apart from a real hash by its length.
                return "0";
            }
        }

        #endregion

        #region 判断是否认证

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool isRz()
        {
            try
            {
                isTryTime = false;

                zfile = "";

                // A missing file means not authenticated, and zfile is left as the empty string
                // set just above.
                if (File.Exists(Env.path0 + @"velrovel.dat") == false)
                    return false;

                zfile = File.ReadAllText(Env.path0 + @"velrovel.dat");

                // If decryption fails, zfile becomes null and the Split below throws, which the
                // catch turns into false.
                zfile = Computer.DecryptDES(zfile, Computer.KeyKK);

                string[] sd = zfile.Split('\n');

                // Drops the final character of the first line (with CRLF text, the carriage return
                // left over after splitting on '\n'). An empty first line makes Substring throw
                // and gives false.
                zfile = sd[0].Substring(0, sd[0].Length - 1);

                if (sd.Length <= 1)
                    return false;

                // The second line, minus its last character, must parse as a base-10 Int64;
                // otherwise the exception path returns false.
                timeEnd = ((Int64)Convert.ToInt64(sd[1].Substring(0, sd[1].Length - 1), 10)).ToString();

                // 判断试用天数是否超过30天
                if (System.Math.Abs((DateTime.Now.Date - DateTime.Parse(timeEnd).Date).TotalDays) <= 31)
                {
                    if (true)
                        isTryTime = true;
                }

                // The first line is expected as pipe-separated fields: disk value, then MAC, then
                // CPU id. Fewer than three fields throws and gives false.
                sd = zfile.Split('|');

                // All three stored values must equal the ones read from this machine; isTryTime
                // may already be true even when this check returns false.
                if ((sd[0] == Computer.DiskID && sd[2] == Computer.CpuID && sd[1] == Computer.MacAddress) ==false )
                    return false;

                return true;
            }
            catch
            {
                return false;
            }

        }

        #endregion

        #region 获取 获取试用天数

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int getTryDays()
        {
            try
            {
                // 获取在系统中标识文件的全部是性；
                FileInfo finfo = new FileInfo(Env.path0 + @"velrovel.dat");

                // 获取创建时间
                DateTime DTCreation = finfo.CreationTime;

                // 盘算程序用于执行的天数
                return (int)(System.Math.Abs((DateTime.Now.Date - DTCreation.Date).TotalDays));
            }
            catch
            {
                return 0;
            }
        }
        #endregion


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetNetDateTime()
        {
            WebRequest wrt = default(WebRequest);
            WebResponse wrp = default(WebResponse);
            string strDateTime = string.Empty;

            try
            {
                // The response is fetched and then closed. It serves only as a reachability step,
                // and a network failure here sends control to the local-date fallback.
                wrt = WebRequest.Create("http://www.baidu.com");
                wrp = wrt.GetResponse();

                strDateTime = evriRex.Date.ntp.Get();

                DateTime dt = DateTime.Parse(strDateTime);
                dt = dt.ToLocalTime();
                wrp.Close();
                wrt.Abort();
                strDateTime =  dt.ToShortDateString();
                // ToShortDateString follows the current culture, so this string only matches under
                // cultures whose short date format produces this form. When it matches, the local
                // date replaces it.
                if (strDateTime == "1999-12-31")
                    strDateTime = DateTime.Now.ToShortDateString();
                return strDateTime;
            }
            catch (Exception exp)
            {
            }
            // Reached only after an exception, and returns the local machine date in the same
            // short format.
            return DateTime.Now.ToShortDateString(); ;
        }

    }
}
