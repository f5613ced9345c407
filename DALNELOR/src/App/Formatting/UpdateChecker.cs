/*
 * Checks the add-in's licence and update state against a remote endpoint, caches the result in the
 * current user's registry and applies local rules to decide whether the add-in is blocked. A
 * background check and the interactive update dialog both send the MAC address and machine name,
 * then pass the reply to one routine that stores a timestamp, its signature and the block flag.
 * GetBlockStatus reads only that stored state, plus a first-run marker file, so it works offline.
 * It depends on the online check refreshing the timestamp at least every seven days.
 */
using System;
using System.Net;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace App.Formatting
{
    /// <summary>
    /// Thông tin phiên bản và kiểm tra cập nhật Add-in Word.
    /// </summary>
    public class UpdateChecker
    {
        /// <summary>Phiên bản hiện tại</summary>
        public const string Version = "1.1.3";

        /// <summary>Kênh cập nhật</summary>
        public const string Channel = "brirato";
        
        /// <summary>URL kiểm tra cập nhật</summary>
        public const string CheckUrl = "https://updates.example/api/addin/check-update?channel=brirato&version=1.1.3";

        /// <summary>
        /// One registry key holds all cached state. The values below are written by
        /// ProcessOnlineCheckResponse and by the first-run branch of GetBlockStatus, and are read
        /// by RunOnlineCheck and GetBlockStatus.
        /// </summary>
        private const string RegistryPath = @"Software\DALNELOR\TheThucVanBan";
        private const string LastOnlineCheckValue = "LastOnlineCheck";
        private const string LastOnlineCheckSigValue = "LastOnlineCheckSig";
        private const string IsBlockedValue = "IsBlocked";
        private const string BlockReasonValue = "BlockReason";
        private const string LastCheckDateValue = "LastCheckDate";

        /// <summary>
        /// Created on first use and reused, so each background check queues the same delegate
        /// instance.
        /// </summary>
        private static System.Threading.WaitCallback _onlineCheckCallback;

        /// <summary>
        /// Hashes the trimmed name and timestamp, joined with pipes plus a fixed suffix, with
        /// SHA-256 and returns it as Base64. A null argument counts as empty. The writer and the
        /// verifier must pass the same identity and the exact stored timestamp string, or
        /// verification in GetBlockStatus fails.
        /// </summary>
        public static string ComputeSignature(string computerName, string checkDateIso)
        {
            string s = (computerName ?? "").Trim() + "|" + (checkDateIso ?? "").Trim() + "|DC_CHECK_V1";
            using (var sha = SHA256.Create()) { byte[] h = sha.ComputeHash(Encoding.UTF8.GetBytes(s)); return Convert.ToBase64String(h); }
        }

        /// <summary>
        /// Returns at once. The check runs on a thread-pool thread, and a failure to queue it is
        /// ignored.
        /// </summary>
        public static void CheckInBackground()
        {
            try
            {
                if (_onlineCheckCallback == null) _onlineCheckCallback = OnCheckCallback;
                System.Threading.ThreadPool.QueueUserWorkItem(_onlineCheckCallback);
            }
            catch { }
        }

        /// <summary>
        /// Sends a network request only when needed. The request is skipped if the stored timestamp
        /// parses, is under 10 minutes old and the add-in is not flagged as blocked. For example, a
        /// check 9 minutes ago with IsBlocked 0 returns here, but IsBlocked 1 still goes online so
        /// a server-side unblock can be picked up.
        /// </summary>
        private static void RunOnlineCheck()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath, false))
                {
                    if (key != null)
                    {
                        object lastObj = key.GetValue(LastOnlineCheckValue);
                        DateTime lastTime;
                        if (lastObj != null && DateTime.TryParse(lastObj.ToString(), out lastTime))
                        {
                            if ((DateTime.Now - lastTime).TotalMinutes < 10)
                            {
                                object blockedObj = key.GetValue(IsBlockedValue);
                                if (blockedObj == null || Convert.ToInt32(blockedObj) == 0) return;
                            }
                        }
                    }
                }

                // This sets the protocol for the whole process, not just this request.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                string compName = System.Environment.MachineName;
                string macAddr = HardwareId.GetMac();
                string url = string.Format("{0}?id_ad={1}&code_pc={2}", CheckUrl, Uri.EscapeDataString(macAddr), Uri.EscapeDataString(compName));

                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                // Both timeouts are 4 seconds. A timeout or any other failure is swallowed, and
                // the registry keeps its previous values.
                req.Timeout = 4000;
                req.ReadWriteTimeout = 4000;
                req.UserAgent = "BriraTo_User";

                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                using (StreamReader reader = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
                {
                    string response = reader.ReadToEnd();
                    ProcessOnlineCheckResponse(response);
                }
            }
            catch { }
        }

        /// <summary>
        /// Every reply that gets this far refreshes the timestamp, even one without a stop flag.
        /// That restarts the seven-day window enforced by GetBlockStatus.
        /// </summary>
        private static void ProcessOnlineCheckResponse(string response)
        {
            try
            {
                // The MAC address, not the machine name, is the identity bound into the signature.
                // GetBlockStatus must use the same source to verify it.
                string compName = HardwareId.GetMac();
                DateTime now = DateTime.Now;
                // This exact string is both stored and signed. Its format has no time zone, so it
                // parses back as local time.
                string dateIso = now.ToString("yyyy-MM-ddTHH:mm:ss");
                string dateDb = DateTime.Now.ToString("dd/MM/yyyy");

                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath))
                {
                    if (key == null) return;

                    key.SetValue(LastOnlineCheckValue, dateIso, RegistryValueKind.String);
                    key.SetValue(LastCheckDateValue, dateDb, RegistryValueKind.String);

                    // Bind signature with MAC and time
                    key.SetValue(LastOnlineCheckSigValue, ComputeSignature(compName, dateIso), RegistryValueKind.String);

                    // The reply is matched as plain text, not parsed. Only the exact substring
                    // "stop:true", with no space, counts as a block.
                    bool isBlocked = response.Contains("stop:true");

                    if (isBlocked)
                    {
                        key.SetValue(IsBlockedValue, 1, RegistryValueKind.DWord);
                        // Takes the first quoted value after stop_message. If none is found, a
                        // fixed message is stored instead.
                        Match m = Regex.Match(response, @"stop_message:\s*[""']([^""']+)[""']");
                        string reason = m.Success ? m.Groups[1].Value : "Bản quyền Add-in này đã bị khóa trên cơ sở dữ liệu.";
                        key.SetValue(BlockReasonValue, reason, RegistryValueKind.String);
                    }
                    else
                    {
                        // Clearing both values on a non-blocking reply lifts any earlier block.
                        key.SetValue(IsBlockedValue, 0, RegistryValueKind.DWord);
                        key.SetValue(BlockReasonValue, "", RegistryValueKind.String);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failing one returns true with blockReason
        /// set. The order is: tamper markers, then the server flag, then first-run handling, then
        /// the signature, then clock rollback, then staleness. If an exception is thrown, the
        /// method returns false, so an unreadable state does not block.
        /// </summary>
        public static bool GetBlockStatus(out string blockReason)
        {
            blockReason = "";
            try
            {
                string computerName;
                string checkDateIso;
                string tamperDetail;
                // A tamper result blocks only when the returned name contains one of these marker
                // strings. Otherwise the method falls through to the registry checks.
                if (!LicenseGuard.CheckTamper(out computerName, out checkDateIso, out tamperDetail))
                {
                    if (computerName.Contains("GIA_MAO_SO_VA_HACK") || computerName.Contains("TAMPER") || computerName.Contains("HACK") || computerName.Contains("SAI_DINH_DANG"))
                    {
                        blockReason = "Hệ thống phát hiện có người dùng cố tình hack hệ thống để vượt qua ràng buộc tin cậy, key tự động bị chặn: GIẢ MẠO SỐ SERIAL (" + computerName + ")";
                        return true;
                    }
                }

                // CreateSubKey is used even for reading, so the key exists afterwards and the
                // first-run branch can write into it.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath))
                {
                    if (key == null) return false;

                    object isBlockedObj = key.GetValue(IsBlockedValue);
                    if (isBlockedObj != null && Convert.ToInt32(isBlockedObj) == 1)
                    {
                        object reasonObj = key.GetValue(BlockReasonValue);
                        string reason = (reasonObj != null && !string.IsNullOrEmpty(reasonObj.ToString())) ? reasonObj.ToString() : "Bản quyền Add-in này đã bị khóa.";
                        blockReason = "Add-in đã bị khóa trên cơ sở dữ liệu: " + reason;
                        return true;
                    }

                    string compName = HardwareId.GetMac();
                    object dateObj = key.GetValue(LastOnlineCheckValue);
                    object sigObj = key.GetValue(LastOnlineCheckSigValue);

                    string local_appdata = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                    string soft_dir = System.IO.Path.Combine(local_appdata, "TheThucVanBan", "Settings");
                    string attempt_file = System.IO.Path.Combine(soft_dir, "attempt.dat");

                    // Handles the case of no stored timestamp. The marker file keeps the time of
                    // the first run with no timestamp, because it is written only if absent. If
                    // the registry value is later deleted and that first time is over 7 days old,
                    // the add-in is blocked.
                    if (dateObj == null || string.IsNullOrEmpty(dateObj.ToString()))
                    {
                        if (System.IO.File.Exists(attempt_file))
                        {
                            try
                            {
                                string content = System.IO.File.ReadAllText(attempt_file, System.Text.Encoding.UTF8).Trim();
                                DateTime fileAttemptTime;
                                if (DateTime.TryParse(content, out fileAttemptTime))
                                {
                                    TimeSpan span = DateTime.Now - fileAttemptTime;
                                    if (span.TotalDays > 7)
                                    {
                                        blockReason = "Hệ thống phát hiện có người dùng tăng ngày lùi quá 7 ngày. Add-in bị khóa vĩnh viễn.";
                                        return true;
                                    }
                                }
                            }
                            catch { }
                        }

                        // Seeds a signed timestamp so later calls take the normal path. The first
                        // run is not blocked.
                        string nowStr = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                        key.SetValue(LastOnlineCheckValue, nowStr, RegistryValueKind.String);
                        key.SetValue(LastOnlineCheckSigValue, ComputeSignature(compName, nowStr), RegistryValueKind.String);

                        try
                        {
                            if (!System.IO.Directory.Exists(soft_dir)) System.IO.Directory.CreateDirectory(soft_dir);
                            if (!System.IO.File.Exists(attempt_file)) System.IO.File.WriteAllText(attempt_file, nowStr, System.Text.Encoding.UTF8);
                        }
                        catch { }

                        return false;
                    }

                    string lastCheckStr = dateObj.ToString();
                    string expectedSig = ComputeSignature(compName, lastCheckStr);
                    // Compares the stored signature with one recomputed from the current MAC and
                    // the stored timestamp. The check fails if the timestamp is edited, if the
                    // signature is missing, or if the MAC differs from the one used when signing.
                    if (sigObj == null || sigObj.ToString() != expectedSig)
                    {
                        blockReason = "Phát hiện nỗ lực tua lùi ngày hệ thống để qua mặt làm mới trực tuyến.";
                        return true;
                    }

                    DateTime lastCheck;
                    // A timestamp that does not parse but has a valid signature skips both time
                    // checks and does not block.
                    if (DateTime.TryParse(lastCheckStr, out lastCheck))
                    {
                        // Allows one hour of slack. With a last check at 10:00, a clock reading
                        // 9:30 passes but 8:30 blocks.
                        if (DateTime.Now < lastCheck.AddHours(-1))
                        {
                            blockReason = "Hệ thống phát hiện có người dùng tua lùi ngày tháng để bỏ qua hạn kiểm tra trực tuyến.";
                            return true;
                        }

                        TimeSpan totalSpan = DateTime.Now - lastCheck;
                        // Blocks once more than 7 days have passed without a successful online
                        // check refreshing the timestamp.
                        if (totalSpan.TotalDays > 7)
                        {
                            blockReason = "Add-in yêu cầu kết nối Internet để làm mới bản quyền sau mỗi 7 ngày. Vui lòng kết nối mạng để phần mềm tự động duyệt lại.";
                            return true;
                        }
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Hiển thị hộp thoại kiểm tra cập nhật
        /// </summary>
        public static void ShowUpdateDialog(bool showMessage = true)
        {
            // Runs synchronously on the calling thread. A slow server blocks the caller until
            // WebClient gives up.
            try
            {
                // Kích hoạt giao thức bảo mật TLS 1.2 để kết nối HTTPS
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                string compName = System.Environment.MachineName;
                string macAddr = HardwareId.GetMac();
                string url = string.Format("{0}?id_ad={1}&code_pc={2}",
                    CheckUrl, Uri.EscapeDataString(macAddr), Uri.EscapeDataString(compName));

                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.Headers.Add("User-Agent", "BriraTo_User");
                    string response = client.DownloadString(url);

                    // Stores the reply first, so the registry state matches what the dialog then
                    // reports.
                    ProcessOnlineCheckResponse(response);

                    // Kiểm tra lệnh chặn mã (stop:true)
                    bool isBlocked = response.Contains("stop:true");

                    // A block message is shown even when showMessage is false.
                    if (isBlocked)
                    {
                        Match messageMatch = Regex.Match(response, @"stop_message:\s*[""']([^""']+)[""']");
                        string stopMessage = messageMatch.Success ? messageMatch.Groups[1].Value : "Bản quyền Add-in này đã bị khóa.";
                        MessageBox.Show(stopMessage, "Thông báo khóa bản quyền",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // Kiểm tra có bản cập nhật (update:true)
                    bool hasUpdate = response.Contains("update:true");

                    // The update prompt is also shown regardless of showMessage. Only the
                    // up-to-date notice and the connection error are suppressed.
                    if (hasUpdate)
                    {
                        // If no quoted latest_version is found, a fixed placeholder label is shown
                        // instead.
                        Match versionMatch = Regex.Match(response, @"latest_version:\s*[""']([^""']+)[""']");
                        string latestVersion = versionMatch.Success ? versionMatch.Groups[1].Value : "Mới nhất";

                        Match downloadMatch = Regex.Match(response, @"download_url:\s*[""']([^""']+)[""']");
                        string downloadUrl = downloadMatch.Success ? downloadMatch.Groups[1].Value.Replace("\\", "\\\\") : "https://updates.example";

                        DialogResult result = MessageBox.Show(
                            string.Format("Đã có phiên bản mới của DC Word!\n\nPhiên bản: {0}\n\nBạn có muốn tải về ngay bay giờ?", latestVersion, downloadUrl),
                            "Cập nhật DC Word", MessageBoxButtons.YesNo, MessageBoxIcon.Information);

                        if (result == DialogResult.Yes)
                        {
                            // Choosing Yes opens the fixed site address in the default handler.
                            System.Diagnostics.Process.Start("https://updates.example");
                        }
                    }
                    else if (showMessage)
                    {
                        MessageBox.Show("Bạn đang sử dụng phiên bản mới nhất (v" + Version + ").",
                            "Kiểm tra cập nhật", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether network, parsing or registry, ends up here. Without
                // showMessage it is silent.
                if (showMessage)
                {
                    MessageBox.Show("Không thể kết nối đến máy chủ cập nhật:\n" + ex.Message,
                        "Lỗi kết nối", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        public UpdateChecker()
        {
        }

        /// <summary>
        /// Thread-pool entry point; the state argument is unused. The extra catch keeps an
        /// exception from escaping onto the pool thread, where an unhandled exception would end the
        /// process.
        /// </summary>
        private static void OnCheckCallback(object state)
        {
            try
            {
                RunOnlineCheck();
            }
            catch { }
        }
    }
}
