/*
 * Decides whether the add-in may run from a license record kept under the current user's registry
 * key and copied to a rescue file in local app data. IsLicenseValid stamps the time, restores a
 * missing registry record from the rescue file, then checks machine ID, token, signature, blocked
 * status, expiry and a 15-day re-verify window in that order. VerifyOnline refreshes the record
 * from a server, and ActivateOffline from a hashed key typed by the user. Both store it through
 * SaveLicenseToRegistry. Keys, tokens and signatures are SHA-256 hashes of '|'-joined fields plus
 * SALT_KEY.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Net;
using System.IO;
using System.Windows.Forms;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>
    /// Quản lý bản quyền và kích hoạt (Online API & Offline Secret Key)
    /// </summary>
    public static class LicenseManager
    {
        /// <summary>
        /// Relative to HKEY_CURRENT_USER. Holds the license fields written by
        /// SaveLicenseToRegistry, and may hold an optional ServerUrl value that VerifyOnline reads.
        /// </summary>
        private const string REG_KEY = @"Software\BriraTo\License";
        /// <summary>
        /// Mixed into three hashes, each with its own form: plain in offline keys, "TOKEN_" in
        /// tokens and "SIG_" in signatures, so the three differ for the same fields. Changing it
        /// invalidates every stored token, signature and issued key.
        /// </summary>
        private const string SALT_KEY = "YOUR_SALT_KEY_HERE"; // Khóa bí mật sinh băm máy tính
        /// <summary>Phiên bản offline - luôn kích hoạt vĩnh viễn, không cần Internet.</summary>
        public const bool IS_OFFLINE_EDITION = false;

        /// <summary>
        /// Tried in order. The second is reached only when the first throws, since VerifyOnline
        /// returns on the first server that answers.
        /// </summary>
        private static readonly string[] VERIFY_URLS = new string[] {
            "https://license.example/api/addin/license/verify",
            "https://license-backup.example/api/addin/license/verify"
        };

        private static readonly string[] ACTIVATE_URLS = new string[] {
            "https://license.example/api/addin/license/activate",
            "https://license-backup.example/api/addin/license/activate"
        };

        /// <summary>
        /// Lấy mã định danh máy tính duy nhất (delegates to HardwareID for backward compatibility).
        /// </summary>
        public static string MachineID
        {
            // HardwareID caches the ID after its first computation, so repeated reads here cost
            // nothing and return the same string for the life of the process.
            get { return HardwareID.GetMachineID(); }
        }

        /// <summary>
        /// Kiểm tra bản quyền ngầm định, chống bẻ khóa Registry bắt buộc. Offline thì kiểm tra Dùng thử offline.
        /// </summary>
        public static bool IsLicenseValid(out string statusText, out string expireDate, out string customerName)
        {
            // These defaults are what callers get on every false return that sets no text of its
            // own, such as a missing registry key or a machine-ID mismatch.
            statusText = "Chưa kích hoạt (Dùng thử miễn phí theo máy)";
            expireDate = "--";
            customerName = "";

            // Any exception in the registry reads below falls through to the final return false,
            // keeping the defaults or whatever fields were already read.
            try
            {
                // 1. CHỐNG LÙI NGÀY: Ghi nhận thời gian hiện tại vào file ẩn AppData
                try
                {
                    // Any failure in this block is swallowed, so an unreadable or unwritable time
                    // file simply skips the clock check.
                    string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    string path = System.IO.Path.Combine(localAppData, "Microsoft", "Word");
                    if (!System.IO.Directory.Exists(path)) System.IO.Directory.CreateDirectory(path);
                    string timeFile = System.IO.Path.Combine(path, "brirato_time.dat");

                    if (System.IO.File.Exists(timeFile))
                    {
                        string lastTimeStr = System.IO.File.ReadAllText(timeFile, Encoding.UTF8).Trim();
                        DateTime lastTime;
                        if (DateTime.TryParse(lastTimeStr, out lastTime))
                        {
                            // Rejects only when now is more than an hour behind the stored stamp.
                            // For example, with a stamp at 10:00, a clock reading 09:30 passes and
                            // 08:59 fails. On rejection the stamp is not rewritten.
                            if (DateTime.Now < lastTime.AddHours(-1))
                            {
                                statusText = "Lỗi: Phát hiện ngày giờ hệ thống bị điều chỉnh lùi về quá khứ!";
                                return false;
                            }
                        }
                    }
                    // Runs on every call that was not rejected, so the stamp moves forward with
                    // each check. The format is one that TryParse above reads back.
                    System.IO.File.WriteAllText(timeFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Encoding.UTF8);
                }
                catch { }

                // Tự động phục hồi từ file dự phòng nếu Registry bị xóa
                try
                {
                    // Restores only when the key is absent or its MachineID is empty. The rescue
                    // file is parsed as mid|status|exp|cust|token|sig and accepted only if its
                    // signature matches. Saving it rewrites both copies and resets LastVerified to
                    // now.
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REG_KEY, false))
                    {
                        if (key == null || string.IsNullOrEmpty((string)key.GetValue("MachineID", "")))
                        {
                            string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                            string licPath = System.IO.Path.Combine(localAppData, "Microsoft", "Word", "brirato_lic.dat");
                            if (System.IO.File.Exists(licPath))
                            {
                                string fileData = System.IO.File.ReadAllText(licPath, Encoding.UTF8).Trim();
                                string[] parts = fileData.Split('|');
                                if (parts.Length >= 6)
                                {
                                    string mid = parts[0], sts = parts[1], exp = parts[2], cst = parts[3], tok = parts[4], sig = parts[5];
                                    if (ValidateSignature(mid, sts, exp, cst, tok, sig))
                                    {
                                        SaveLicenseToRegistry(mid, sts, exp, cst, tok);
                                    }
                                }
                            }
                        }
                    }
                }
                catch { }

                // Reopened after the restore step so any restored values are the ones read here.
                // Missing values read as empty strings.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REG_KEY, false))
                {
                    if (key != null)
                    {
                        string mid = (string)key.GetValue("MachineID", "");
                        string status = (string)key.GetValue("Status", "");
                        expireDate = (string)key.GetValue("ExpireDate", "");
                        customerName = (string)key.GetValue("CustomerName", "");
                        string token = (string)key.GetValue("Token", "");
                        string sig = (string)key.GetValue("Signature", "");
                        string lastVerifiedStr = (string)key.GetValue("LastVerified", "");

                        string currentMid = MachineID;
                        // Empty when the legacy computation failed. A stored ID that equals this,
                        // but not the current ID, is treated as a legacy match and upgraded below
                        // after its token checks out.
                        string legacyMid = HardwareID.GetLegacyMachineID();

                        // Kiểm tra xem giấy phép cũ có phải của máy này không (auto-upgrade)
                        bool isLegacyMatch = !string.IsNullOrEmpty(legacyMid) && (mid == legacyMid) && (mid != currentMid);

                        // 1. Kiểm tra khớp Machine ID
                        if (mid == currentMid || isLegacyMatch)
                        {
                            // Kiểm tra Token xác thực máy
                            if (ValidateToken(mid, expireDate, token))
                            {
                                // Kiểm tra chữ ký chống bẻ khóa Registry thủ công
                                if (!string.IsNullOrEmpty(sig))
                                {
                                    // Runs only when a Signature value is stored. The token check
                                    // above is required in every case, and an empty token fails
                                    // it.
                                    if (!ValidateSignature(mid, status, expireDate, customerName, token, sig))
                                    {
                                        statusText = "Dữ liệu bản quyền bị can thiệp trái phép!";
                                        return false;
                                    }
                                }

                                // Tự động nâng cấp bản quyền cũ lên Machine ID V2 vĩnh viễn
                                if (isLegacyMatch)
                                {
                                    try
                                    {
                                        // Re-derives the token for the current ID with the same
                                        // expiry and rewrites the record, which also gets a fresh
                                        // signature and LastVerified. If this throws, the legacy
                                        // record stays and is still accepted on this call.
                                        string upgradedToken = GenerateToken(currentMid, expireDate);
                                        SaveLicenseToRegistry(currentMid, status, expireDate, customerName, upgradedToken);
                                        mid = currentMid;
                                        token = upgradedToken;
                                    }
                                    catch { }
                                }

                                // 2. Trạng thái Admin Khóa (blocked)
                                if (status == "blocked")
                                {
                                    // Checked only after ID and token have matched. A mismatched
                                    // ID reaches its own blocked check in the else branch.
                                    statusText = "Thiết bị đã bị khóa bởi quản trị viên";
                                    return false;
                                }

                                // 3. Kiểm tra ngày hết hạn
                                DateTime exp;
                                // An unparseable expiry skips this check. The comparison is with
                                // today's date, so an expiry equal to today still passes.
                                if (DateTime.TryParse(expireDate, out exp))
                                {
                                    if (exp < DateTime.Today)
                                    {
                                        statusText = (status == "trial" ? "Hết hạn dùng thử (" : "Đã hết hạn (") + expireDate + ")";
                                        return false;
                                    }
                                }

                                // Records stored by ActivateOffline carry this customer name and
                                // "active". They return here, before the 15-day check, so they
                                // never need a server round trip.
                                if (customerName == "Bản quyền Offline" && status == "active")
                                {
                                    statusText = "Đã kích hoạt bản quyền Offline" + (expireDate == "2099-12-31" ? " (Vĩnh viễn theo máy)" : " (Hạn đến " + expireDate + ")");
                                    return true;
                                }

                                // A missing or unparseable LastVerified skips this check.
                                // Otherwise a gap of 15.5 days gives TotalDays 15.5 > 15 and
                                // fails, while exactly 15 days passes.
                                if (DateTime.TryParse(lastVerifiedStr, out DateTime lastVerified))
                                {
                                    TimeSpan timeSinceLastVerify = DateTime.Now - lastVerified;
                                    if (timeSinceLastVerify.TotalDays > 15)
                                    {
                                        statusText = "Cần kết nối mạng để xác thực lại (quá 15 ngày offline)";
                                        return false;
                                    }
                                }

                                if (status == "trial")
                                {
                                    DateTime dtExp;
                                    if (DateTime.TryParse(expireDate, out dtExp))
                                    {
                                        // Counts whole days between the dates. An expiry three
                                        // days after today gives 3, and the final day gives 0,
                                        // which is still accepted.
                                        int daysLeft = (dtExp.Date - DateTime.Today).Days;
                                        if (daysLeft >= 0)
                                        {
                                            statusText = $"Dùng thử miễn phí (Còn {daysLeft} ngày)";
                                            return true;
                                        }
                                        else
                                        {
                                            statusText = "Hết hạn dùng thử (" + expireDate + ")";
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        statusText = "Dùng thử miễn phí (Hạn đến " + expireDate + ")";
                                        return true;
                                    }
                                }

                                // Any other status, such as the "pending" default VerifyOnline
                                // stores when the server omits one, falls through to the final
                                // false.
                                if (status == "active")
                                {
                                    statusText = "Đã kích hoạt bản quyền" + (expireDate == "2099-12-31" ? " (Vĩnh viễn theo máy)" : " (Hạn đến " + expireDate + ")");
                                    return true;
                                }
                            }
                        }
                        else
                        {
                            // Máy tính bị thay đổi trình điều khiển, bo mạch, thiết bị mạng ảo
                            if (status == "blocked")
                            {
                                // A blocked record is reported even when the machine ID no longer
                                // matches, so changing hardware does not hide the block.
                                statusText = "Thiết bị đã bị khóa bởi quản trị viên";
                                return false;
                            }
                            // Nếu MachineID không khớp, coi như chưa kích hoạt
                        }
                    }
                }
            }
            catch { }

            // Nếu không có Registry hoặc chưa kích hoạt thì trả false
            return false;
        }

        /// <summary>
        /// Đồng bộ kiểm tra trạng thái bản quyền phía server.
        /// </summary>
        public static bool VerifyOnline(out string message, out string customerName, out string expireDate)
        {
            // Discards the status and updatedAt outputs of the full overload.
            string statusDummy, updatedAtDummy;
            return VerifyOnline(out message, out customerName, out expireDate, out statusDummy, out updatedAtDummy);
        }

        /// <summary>
        /// Đồng bộ kiểm tra trạng thái bản quyền phía server (bản đầy đủ có trả về status và updatedAt).
        /// </summary>
        public static bool VerifyOnline(out string message, out string customerName, out string expireDate, out string statusOut, out string updatedAtOut)
        {
            // Cleared first so callers see empty strings, not stale values, when every server
            // fails.
            message = "";
            customerName = "";
            expireDate = "";
            statusOut = "";
            updatedAtOut = "";

            Exception lastEx = null;
            // Giá trị "ServerUrl" trong Registry (nếu có) thay cho các máy chủ mặc định, ví dụ http://127.0.0.1:18080
            string serverUrl = Registry.GetValue("HKEY_CURRENT_USER\\" + REG_KEY, "ServerUrl", null) as string;
            // A ServerUrl value replaces both default servers with one address. Trailing slashes
            // are trimmed and the verify path appended, so a value with or without a final '/'
            // yields the same URL.
            foreach (string url in string.IsNullOrEmpty(serverUrl) ? VERIFY_URLS : new string[] { serverUrl.TrimEnd('/') + "/api/addin/license/verify" })
            {
                try
                {
                    // This sets the protocol for the whole process, not just this request.
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                    string mid = MachineID;
                    string legacyId = HardwareID.GetLegacyMachineID();
                    string guidFp = HardwareID.GetGuidFingerprint();
                    string diskFp = HardwareID.GetDiskFingerprint();
                    string pcName = Environment.MachineName;
                    // Doubled braces are literal JSON braces. Besides the current ID, the legacy
                    // ID and both fingerprints are sent in one request.
                    string postData = string.Format(
                        "{{\"machine_id\":\"{0}\",\"pc_name\":\"{1}\",\"app_name\":\"brirato\",\"version\":\"1.1.9\",\"legacy_id\":\"{2}\",\"fp_guid\":\"{3}\",\"fp_disk\":\"{4}\"}}",
                        mid, pcName, legacyId, guidFp, diskFp);

                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                    req.Method = "POST";
                    req.ContentType = "application/json";
                    // Each server attempt is bounded to about five seconds for connect and for
                    // read/write, so two failing servers cost roughly ten seconds or more.
                    req.Timeout = 5000;
                    req.ReadWriteTimeout = 5000;
                    req.UserAgent = "BriraTo-Client/1.1.9";

                    byte[] data = Encoding.UTF8.GetBytes(postData);
                    req.ContentLength = data.Length;
                    using (Stream stream = req.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                    }

                    // GetResponse throws a WebException on error status codes, so an HTTP error is
                    // handled like a network failure and moves on to the next URL.
                    using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                    using (StreamReader sr = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
                    {
                        string respBody = sr.ReadToEnd();
                        // Plain substring test: the field must appear exactly as "valid":true with
                        // no space after the colon, or the result is false.
                        bool success = respBody.Contains("\"valid\":true");

                        var matchStatus = System.Text.RegularExpressions.Regex.Match(respBody, "\"status\":\"([^\"]+)\"");
                        var matchCust = System.Text.RegularExpressions.Regex.Match(respBody, "\"customer_name\":\"([^\"]+)\"");
                        var matchExp = System.Text.RegularExpressions.Regex.Match(respBody, "\"expire_date\":\"([^\"]+)\"");
                        var matchUpdated = System.Text.RegularExpressions.Regex.Match(respBody, "\"updated_at\":\"([^\"]*)\"");
                        var matchToken = System.Text.RegularExpressions.Regex.Match(respBody, "\"token\":\"([^\"]+)\"");
                        var matchMsg = System.Text.RegularExpressions.Regex.Match(respBody, "\"message\":\"([^\"]+)\"");

                        // Fallbacks when a field is absent: "pending" status, a generic customer
                        // name, and the lifetime expiry that elsewhere means permanent. updated_at
                        // alone may be empty.
                        string status = matchStatus.Success ? matchStatus.Groups[1].Value : "pending";
                        statusOut = status;
                        customerName = matchCust.Success ? matchCust.Groups[1].Value : "Khách hàng";
                        expireDate = matchExp.Success ? matchExp.Groups[1].Value : "2099-12-31";
                        updatedAtOut = matchUpdated.Success ? matchUpdated.Groups[1].Value : "";
                        string token = matchToken.Success ? matchToken.Groups[1].Value : "";
                        message = matchMsg.Success ? matchMsg.Groups[1].Value : "";

                        // Lưu lại trạng thái cache cục bộ chống bẻ khóa sau khi cập nhật cloud.
                        SaveLicenseToRegistry(mid, status, expireDate, customerName, token);

                        // The record is saved whether success is true or false, so a reply with
                        // valid false still overwrites the local status, for example with
                        // "blocked". The first server that answers ends the loop.
                        return success;
                    }
                }
                catch (Exception ex)
                {
                    lastEx = ex;
                }
            }

            // Reached only when every URL threw. The text comes from the last exception.
            message = "Không thể kết nối máy chủ: " + (lastEx != null ? lastEx.Message : "Lỗi mạng");
            return false;
        }

        /// <summary>
        /// Kích hoạt bản quyền offline bằng Secret Key.
        /// </summary>
        public static bool ActivateOffline(string offlineKey, out string message)
        {
            message = "";
            try
            {
                if (string.IsNullOrEmpty(offlineKey))
                {
                    message = "Vui lòng nhập mã kích hoạt!";
                    return false;
                }

                // Upper-casing lets lowercase input match the upper-case hex that
                // GenerateOfflineKey emits.
                offlineKey = offlineKey.Trim().ToUpper();

                // Cấu trúc Key linh hoạt:
                // - DCW-YYYYMMDD-XXXXXXXX (Định dạng với ngày cụ thể)
                // - DCW-LIFETIME-XXXXXXXX (Dùng trọn đời trên máy tính này, 2099-12-31)
                string expireDate = "2099-12-31";
                // An eight-character second segment is sliced 4/2/2 into year-month-day. Keys
                // containing LIFETIME, keys without a dash, and segments of any other length keep
                // the lifetime expiry.
                if (offlineKey.Contains("-") && !offlineKey.Contains("LIFETIME"))
                {
                    string[] parts = offlineKey.Split('-');
                    if (parts.Length >= 3 && parts[1].Length == 8)
                    {
                        string yyyy = parts[1].Substring(0, 4);
                        string mm = parts[1].Substring(4, 2);
                        string dd = parts[1].Substring(6, 2);
                        expireDate = $"{yyyy}-{mm}-{dd}";
                    }
                }

                // Sinh mã hash chứng thực dựa trên Hardware ID (Current V2 or Legacy V1)
                string expectedKey = GenerateOfflineKey(MachineID, expireDate);
                // The key is accepted if it was issued for either the current ID or the legacy ID.
                // An empty legacy ID produces no legacy key, so empty input cannot match it.
                string legacyMachineId = HardwareID.GetLegacyMachineID();
                string expectedLegacyKey = !string.IsNullOrEmpty(legacyMachineId) ? GenerateOfflineKey(legacyMachineId, expireDate) : "";

                if (offlineKey == expectedKey || (!string.IsNullOrEmpty(expectedLegacyKey) && offlineKey == expectedLegacyKey))
                {
                    // Always stored under the current ID, even when the legacy key matched, so
                    // IsLicenseValid later matches it directly without the upgrade path.
                    string token = GenerateToken(MachineID, expireDate);
                    SaveLicenseToRegistry(MachineID, "active", expireDate, "Bản quyền Offline", token);
                    message = "Kích hoạt bản quyền thành công! Hạn dùng: " + (expireDate == "2099-12-31" ? "Vĩnh viễn (Trọn đời máy)" : expireDate);
                    return true;
                }
                else
                {
                    message = "Mã kích hoạt không đúng hoặc không khớp với mã máy này!";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // SaveLicenseToRegistry swallows its own errors, so reaching here needs a failure
                // elsewhere in the checks above.
                message = "Lỗi kích hoạt: " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Công cụ sinh mã DCW (Dùng cho người bán hoặc support sinh key cho khách hàng)
        /// </summary>
        public static string GenerateOfflineKey(string machineId, string expireDate)
        {
            // Key cấu trúc: DCW-[YYYYMMDD/LIFETIME]-[Hash8]
            string dateStr = expireDate == "2099-12-31" ? "LIFETIME" : expireDate.Replace("-", "");
            // The date segment is either LIFETIME or the expiry with dashes removed. This mirrors
            // the parsing in ActivateOffline, so a generated key round-trips to the same expiry.
            string rawString = $"{machineId.Trim()}|{dateStr}|{SALT_KEY}";
            using (SHA256 sha = SHA256.Create())
            {
                byte[] bytes = sha.ComputeHash(Encoding.UTF8.GetBytes(rawString));
                StringBuilder sb = new StringBuilder();
                // Only the first four hash bytes are used, giving eight upper-case hex characters
                // as the key's last segment.
                for (int i = 0; i < 4; i++) // Lấy 8 ký tự hex
                {
                    sb.Append(bytes[i].ToString("X2"));
                }
                return $"DCW-{dateStr}-{sb.ToString()}";
            }
        }

        /// <summary>
        /// Sinh mã Token xác thực tức thời, dùng để đối chiếu khi khởi động
        /// </summary>
        private static string GenerateToken(string machineId, string expireDate)
        {
            // Unlike GenerateSignature, the inputs are not trimmed here. The result is the Base64
            // form of the full 32-byte hash, which is 44 characters.
            string rawString = $"{machineId}|{expireDate}|TOKEN_{SALT_KEY}";
            using (SHA256 sha = SHA256.Create())
            {
                byte[] bytes = sha.ComputeHash(Encoding.UTF8.GetBytes(rawString));
                return Convert.ToBase64String(bytes);
            }
        }

        /// <summary>
        /// Kiểm tra Token lục soát thông tin
        /// </summary>
        private static bool ValidateToken(string machineId, string expireDate, string token)
        {
            // An empty or missing token always fails, so a record without a token never validates
            // in IsLicenseValid.
            if (string.IsNullOrEmpty(token)) return false;
            string expectedToken = GenerateToken(machineId, expireDate);
            return token == expectedToken;
        }

        /// <summary>
        /// Băm chữ ký chống bẻ khóa registry trực tiếp
        /// </summary>
        public static string GenerateSignature(string mid, string status, string exp, string cust, string token)
        {
            // Null fields become empty and all fields are trimmed, so surrounding whitespace in
            // stored values does not change the signature.
            string rawString = $"{(mid ?? "").Trim()}|{(status ?? "").Trim()}|{(exp ?? "").Trim()}|{(cust ?? "").Trim()}|{(token ?? "").Trim()}|SIG_{SALT_KEY}";
            using (SHA256 sha = SHA256.Create())
            {
                byte[] bytes = sha.ComputeHash(Encoding.UTF8.GetBytes(rawString));
                return Convert.ToBase64String(bytes);
            }
        }

        /// <summary>
        /// Exact ordinal comparison of Base64 strings. An empty signature always fails, which is
        /// why the rescue-file restore needs a signature.
        /// </summary>
        public static bool ValidateSignature(string mid, string status, string exp, string cust, string token, string sig)
        {
            if (string.IsNullOrEmpty(sig)) return false;
            string expectedSig = GenerateSignature(mid, status, exp, cust, token);
            return sig == expectedSig;
        }

        /// <summary>
        /// Lưu thông tin bản quyền vào Registry bao gồm cả Chữ ký chống bẻ khóa
        /// </summary>
        private static void SaveLicenseToRegistry(string mid, string status, string exp, string cust, string token)
        {
            // All failures are swallowed and the caller is not told whether anything was written.
            try
            {
                // Computed from the same five values written below, so the stored fields and
                // signature agree at write time.
                string sig = GenerateSignature(mid, status, exp, cust, token);
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_KEY))
                {
                    if (key != null)
                    {
                        key.SetValue("MachineID", mid, RegistryValueKind.String);
                        key.SetValue("Status", status, RegistryValueKind.String);
                        key.SetValue("ExpireDate", exp, RegistryValueKind.String);
                        key.SetValue("CustomerName", cust, RegistryValueKind.String);
                        key.SetValue("Token", token, RegistryValueKind.String);
                        key.SetValue("Signature", sig, RegistryValueKind.String);
                        // Set on every save, which restarts the 15-day window that IsLicenseValid
                        // enforces.
                        key.SetValue("LastVerified", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), RegistryValueKind.String);
                    }
                }

                // Ghi file rescue dự phòng AppData
                try
                {
                    string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    string path = System.IO.Path.Combine(localAppData, "Microsoft", "Word");
                    if (!System.IO.Directory.Exists(path)) System.IO.Directory.CreateDirectory(path);
                    string licFile = System.IO.Path.Combine(path, "brirato_lic.dat");
                    // The same six fields, in the order IsLicenseValid splits them back out. The
                    // file is overwritten on each save.
                    string encoded = $"{mid}|{status}|{exp}|{cust}|{token}|{sig}";
                    System.IO.File.WriteAllText(licFile, encoded, Encoding.UTF8);
                }
                catch { }
            }
            catch { }
        }
    }
}
