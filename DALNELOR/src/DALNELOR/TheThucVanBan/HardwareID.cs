using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>
    /// Lớp cung cấp mã định danh phần cứng máy tính (Hardware ID / Machine ID) cực kỳ ổn định và chống crash.
    /// Đảm bảo ID không thay đổi ngay cả khi người dùng tắt mở lại Word, di chuyển ổ đĩa hay thay đổi cấu hình.
    /// </summary>
    public static class HardwareID
    {
        private static string _cachedMachineId;
        private static string _cachedLegacyMachineId;

        /// <summary>
        /// Lấy Mã ID máy tính có định dạng mới V2 dựa trên GUID hệ điều hành và Serial ổ đĩa.
        /// ID luôn ổn định vĩnh viễn trên máy (chống thay đổi khi tắt mở Word, đổi chế độ xem, v.v...).
        /// Nếu có lỗi đọc GUID/Serial, tự động quay lại dùng MAC Address vật lý hoặc Fallback cũ.
        /// </summary>
        /// <returns>Chuỗi ID dạng chuẩn "DCW-XXXX-XXXX-XXXX"</returns>
        public static string GetMachineID()
        {
            // The result is cached for the life of the process. Every later call returns the first
            // value, including the fixed value from the catch block.
            if (!string.IsNullOrEmpty(_cachedMachineId))
                return _cachedMachineId;

            try
            {
                string guid = GetRawMachineGuid();
                string volSerial = GetRawVolumeSerial();
                string resolvedRaw;

                // Hierarchical Selection (Fallback Logic)
                if (!string.IsNullOrEmpty(guid) && !string.IsNullOrEmpty(volSerial))
                {
                    // Each branch uses its own prefix, so the same GUID or serial hashed in a
                    // different branch gives a different ID. Editing any prefix text changes the
                    // ID on every machine.
                    resolvedRaw = $"DCW_HWID_V2|{guid}|{volSerial}";
                }
                else if (!string.IsNullOrEmpty(guid))
                {
                    resolvedRaw = $"DCW_HWID_V2_GUID|{guid}";
                }
                else if (!string.IsNullOrEmpty(volSerial))
                {
                    resolvedRaw = $"DCW_HWID_V2_DISK|{volSerial}";
                }
                else
                {
                    // The MAC is read only when both GUID and volume serial are unavailable.
                    string mac = GetPhysicalMacAddress();
                    if (!string.IsNullOrEmpty(mac))
                    {
                        resolvedRaw = $"DCW_HWID_V2_MAC|{mac}";
                    }
                    else
                    {
                        resolvedRaw = $"DCW_HWID_V2_FALLBACK|{Environment.MachineName}|{Environment.ProcessorCount}";
                    }
                }

                string hash = ComputeSha256Hex(resolvedRaw);
                // Only the first 12 of the 64 hex characters are used. For example, a hash
                // starting "A1B2C3D4E5F6" gives "DCW-A1B2-C3D4-E5F6".
                _cachedMachineId = $"DCW-{hash.Substring(0, 4)}-{hash.Substring(4, 4)}-{hash.Substring(8, 4)}";
                return _cachedMachineId;
            }
            catch
            {
                // This fixed ID is cached, so the method does not retry in this process.
                _cachedMachineId = "DCW-DEMO-0000-0001";
                return _cachedMachineId;
            }
        }

        /// <summary>
        /// Lấy Mã ID máy tính có định dạng cũ V1 chứa cả tên máy và cấu trúc registry/ổ đĩa hiện tại (Legacy).
        /// Phục vụ cho việc dò tìm và tự động nâng cấp bản quyền đã kích hoạt từ các phiên bản trước.
        /// </summary>
        public static string GetLegacyMachineID()
        {
            if (!string.IsNullOrEmpty(_cachedLegacyMachineId))
                return _cachedLegacyMachineId;

            try
            {
                // Empty parts stay in the raw string, so the "|" separators keep their positions
                // and the hash stays reproducible.
                string machineGuid = "";
                try
                {
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Cryptography"))
                    {
                        if (key != null)
                        {
                            object val = key.GetValue("MachineGuid");
                            if (val != null)
                            {
                                machineGuid = val.ToString().Trim();
                            }
                        }
                    }
                }
                catch { }

                string volumeInfo = "";
                try
                {
                    string normalRoot = System.IO.Path.GetPathRoot(Environment.SystemDirectory);
                    // "C:\" is assumed when the system directory has no root.
                    if (string.IsNullOrEmpty(normalRoot)) normalRoot = "C:\\";
                    DriveInfo drv = new DriveInfo(normalRoot);
                    // Renaming the volume or resizing it changes this part, and with it the legacy
                    // ID.
                    volumeInfo = drv.VolumeLabel + "_" + drv.TotalSize.ToString();
                }
                catch { }

                string machineName = Environment.MachineName;
                string procCount = Environment.ProcessorCount.ToString();

                string rawString = $"{machineGuid}|{volumeInfo}|{machineName}|{procCount}";
                string hash = ComputeSha256Hex(rawString);
                _cachedLegacyMachineId = $"DCW-{hash.Substring(0, 4)}-{hash.Substring(4, 4)}-{hash.Substring(8, 4)}";
                return _cachedLegacyMachineId;
            }
            catch
            {
                // Failure is not cached, so the next call tries again.
                return "";
            }
        }

        /// <summary>
        /// Lấy vân tay máy tính mức 2 dựa thuần túy vào MachineGuid hệ điều hành Windows.
        /// Giúp nhận diện bản quyền cũ (đổi ổ đĩa), hoặc các máy có Legacy ID bị lỗi.
        /// </summary>
        private static string _cachedGuidFp;
        public static string GetGuidFingerprint()
        {
            // This checks null rather than empty, so an empty result is cached and not retried.
            if (_cachedGuidFp != null)
                return _cachedGuidFp;

            string guid = GetRawMachineGuid();
            if (string.IsNullOrEmpty(guid))
            {
                _cachedGuidFp = "";
                return _cachedGuidFp;
            }

            string fpInput = "DCW_FP_GUID_2026|" + guid;
            string hash = ComputeSha256Hex(fpInput);
            // The first 16 hex characters keep 64 bits of the hash.
            _cachedGuidFp = hash.Substring(0, 16);
            return _cachedGuidFp;
        }

        /// <summary>
        /// Lấy vân tay máy tính mức 2 dựa thuần túy vào Volume Serial ổ đĩa Windows.
        /// Giúp nhận diện bản quyền cũ (đổi cấu trúc Legacy ID, đổi tên máy).
        /// </summary>
        private static string _cachedDiskFp;
        public static string GetDiskFingerprint()
        {
            if (_cachedDiskFp != null)
                return _cachedDiskFp;

            string vol = GetRawVolumeSerial();
            if (string.IsNullOrEmpty(vol))
            {
                _cachedDiskFp = "";
                return _cachedDiskFp;
            }

            string fpInput = "DCW_FP_DISK_2026|" + vol;
            string hash = ComputeSha256Hex(fpInput);
            _cachedDiskFp = hash.Substring(0, 16);
            return _cachedDiskFp;
        }

        /// <summary>
        /// Lấy giá trị MachineGuid thô từ Windows Registry.
        /// </summary>
        public static string GetRawMachineGuid()
        {
            // The 64-bit view is tried first, then 32-bit, then the default view. The first usable
            // value wins.
            string[] viewNames = { "64", "32", "default" };
            foreach (string vn in viewNames)
            {
                try
                {
                    RegistryKey key = null;
                    if (vn == "64") key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    else if (vn == "32") key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                    else key = Registry.LocalMachine;

                    if (key != null)
                    {
                        using (key)
                        using (RegistryKey subkey = key.OpenSubKey("SOFTWARE\\Microsoft\\Cryptography"))
                        {
                            if (subkey != null)
                            {
                                object val = subkey.GetValue("MachineGuid");
                                if (val != null)
                                {
                                    string guidStr = val.ToString().Trim();
                                    // A value that is blank or starts with "00000000" is skipped,
                                    // and the next view is tried.
                                    if (!string.IsNullOrEmpty(guidStr) && !guidStr.StartsWith("00000000"))
                                    {
                                        // The value is lowercased so a change in letter case does
                                        // not change any hash built from it.
                                        return guidStr.ToLowerInvariant();
                                    }
                                }
                            }
                        }
                    }
                }
                catch { }
            }
            return "";
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool GetVolumeInformation(
            string lpRootPathName, System.Text.StringBuilder lpVolumeNameBuffer, int nVolumeNameSize,
            out uint lpVolumeSerialNumber, out uint lpMaximumComponentLength,
            out uint lpFileSystemFlags, System.Text.StringBuilder lpFileSystemNameBuffer, int nFileSystemNameSize);

        /// <summary>
        /// Lấy Serial Number thô của ổ đĩa hệ thống Windows.
        /// </summary>
        public static string GetRawVolumeSerial()
        {
            try
            {
                string normalRoot = System.IO.Path.GetPathRoot(Environment.SystemDirectory);
                if (string.IsNullOrEmpty(normalRoot)) normalRoot = "C:\\";
                // GetVolumeInformation expects a root path ending in a backslash.
                if (!normalRoot.EndsWith("\\")) normalRoot += "\\";

                uint serial, maxNameLen, fileSystemFlags;
                // Null buffers with size 0 skip the label and file system name, since only the
                // serial is used.
                if (GetVolumeInformation(normalRoot, null, 0, out serial, out maxNameLen, out fileSystemFlags, null, 0))
                {
                    // A zero serial counts as unavailable, so callers fall back to other sources.
                    if (serial != 0)
                    {
                        // This gives 8 uppercase hex digits with leading zeros. For example,
                        // 0x00AB12CD becomes "00AB12CD".
                        return serial.ToString("X8");
                    }
                }
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Lấy địa chỉ MAC vật lý của card mạng chính.
        /// </summary>
        public static string GetPhysicalMacAddress()
        {
            try
            {
                var nics = NetworkInterface.GetAllNetworkInterfaces();
                string bestMac = "";
                foreach (var nic in nics)
                {
                    // Loopback and tunnel adapters are skipped.
                    if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                        nic.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                    {
                        string mac = nic.GetPhysicalAddress().ToString();
                        // PhysicalAddress.ToString has no separators, so a 6-byte MAC gives 12 hex
                        // characters. All-zero addresses are rejected.
                        if (!string.IsNullOrEmpty(mac) && mac.Length >= 12 && mac != "000000000000")
                        {
                            // The first valid MAC is kept in case every adapter looks virtual.
                            // Which one it is depends on the enumeration order.
                            if (string.IsNullOrEmpty(bestMac)) bestMac = mac;
                            string descName = ((nic.Description ?? "") + " " + (nic.Name ?? "")).ToUpperInvariant();
                            // The first adapter whose description and name contain none of these
                            // markers is returned at once.
                            if (!descName.Contains("VIRTUAL") && !descName.Contains("VMWARE") && !descName.Contains("VBOX") &&
                                !descName.Contains("HYPER-V") && !descName.Contains("DOCKER") && !descName.Contains("TAP-") &&
                                !descName.Contains("TUNNEL") && !descName.Contains("VPN") && !descName.Contains("BLUETOOTH"))
                            {
                                return mac.ToUpperInvariant();
                            }
                        }
                    }
                }
                return bestMac.ToUpperInvariant();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Hàm băm SHA256 trả về chuỗi Hex in hoa.
        /// </summary>
        private static string ComputeSha256Hex(string input)
        {
            using (SHA256 sha = SHA256.Create())
            {
                // A null input is hashed as the empty string.
                byte[] bytes = sha.ComputeHash(Encoding.UTF8.GetBytes(input ?? ""));
                StringBuilder sb = new StringBuilder(bytes.Length * 2);
                for (int i = 0; i < bytes.Length; i++)
                {
                    sb.Append(bytes[i].ToString("X2"));
                }
                return sb.ToString();
            }
        }
    }
}
