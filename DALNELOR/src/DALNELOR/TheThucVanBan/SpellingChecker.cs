/*
 * Provides Vietnamese spelling support from shared static data: a case-insensitive syllable set, a
 * map of misspelled to correct forms, and bigram frequencies keyed as "w1_w2". GetSyllables builds
 * the syllable set once, from an embedded base64 gzip resource plus an optional local text file.
 * EnsureSqliteLoaded searches several folders for a large encrypted dictionary file, decrypts and
 * decompresses it, and ParseActiveCorpus fills the pair and bigram tables and adds extra words
 * into that same syllable set. Both loaders use a lock with a check before and inside it, and
 * built-in lists fill any table left empty. IsPhonotacticallyInvalid uses the syllable set,
 * whitelists, IsTechnicalOrElectricalTerm and Vietnamese spelling rules to accept a word or give a
 * reason, and DamerauLevenshteinDistance measures edit distance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace DALNELOR.TheThucVanBan
{
    public partial class SpellingChecker
    {
        /// <summary>
        /// Builds the set once and then returns the same instance. The unlocked check lets later
        /// callers skip the lock, and the second check inside the lock stops two threads that both
        /// saw null from building the set twice.
        /// </summary>
        public static HashSet<string> GetSyllables()
        {
            if (_syllables != null) return _syllables;
            lock (_lockSyllables)
            {
                if (_syllables != null) return _syllables;
                // The ignore-case comparer makes lookups case-insensitive, even though entries are
                // also lower-cased when added.
                HashSet<string> set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                try
                {
                    // A failure while decoding, decompressing or reading is swallowed by the empty
                    // catch below, so the set keeps whatever lines were added before it; it may
                    // end up empty but is never null.
                    byte[] bytes = Convert.FromBase64String(SYLLABLES_GZ_B64);
                    using (MemoryStream ms = new MemoryStream(bytes))
                    using (System.IO.Compression.GZipStream gz = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress))
                    using (StreamReader sr = new StreamReader(gz, Encoding.UTF8))
                    {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            // Blank lines are skipped; unlike the local file, lines starting with
                            // '#' are not filtered here.
                            string trimmed = line.Trim().ToLower();
                            if (!string.IsNullOrEmpty(trimmed))
                            {
                                set.Add(trimmed);
                            }
                        }
                    }
                }
                catch { }

                // Load local syllable file TuDienChuaDinh.txt from templates folder
                try
                {
                    // Candidates are tried in order: the assembly folder, its templates subfolder,
                    // then a templates folder beside the assembly folder.
                    string asmDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    List<string> syllableSearchPaths = new List<string>
                    {
                        Path.Combine(asmDir, "TuDienChuaDinh.txt"),
                        Path.Combine(asmDir, "templates", "TuDienChuaDinh.txt"),
                        Path.Combine(Path.GetDirectoryName(asmDir), "templates", "TuDienChuaDinh.txt")
                    };
                    foreach (string path in syllableSearchPaths)
                    {
                        if (File.Exists(path))
                        {
                            using (StreamReader sr = new StreamReader(path, Encoding.UTF8))
                            {
                                string line;
                                while ((line = sr.ReadLine()) != null)
                                {
                                    string trimmed = line.Trim().ToLower();
                                    // In the local file, lines beginning with '#' are treated as
                                    // comments.
                                    if (!string.IsNullOrEmpty(trimmed) && !trimmed.StartsWith("#"))
                                    {
                                        set.Add(trimmed);
                                    }
                                }
                            }
                            // Only the first candidate that exists is read, even if later ones
                            // also exist.
                            break;
                        }
                    }
                }
                catch { }
                // Volatile.Write publishes the filled set so a thread reading _syllables outside
                // the lock sees it complete. It is published even if both sources failed, and it
                // stays mutable: ParseActiveCorpus adds words to it later.
                Volatile.Write(ref _syllables, set);
                return _syllables;
            }
        }

        /// <summary>
        /// Both values are set only when a version 2 dictionary file with a matching signature has
        /// been decoded.
        /// </summary>
        public static bool IsDeepContextReady => _deepContextReady;
        public static long DeepContextParams => _deepContextParams;


        /// <summary>
        /// Derives the AES key with PBKDF2 (Rfc2898DeriveBytes) over the UTF-8 salt with 10000
        /// iterations, taking 32 bytes to match the 256-bit key size set on the cipher.
        /// </summary>
        private static byte[] DeriveKey(string secret, string salt)
        {
            byte[] saltBytes = Encoding.UTF8.GetBytes(salt);
            using (var derive = new System.Security.Cryptography.Rfc2898DeriveBytes(secret, saltBytes, 10000))
            {
                return derive.GetBytes(32);
            }
        }

        /// <summary>
        /// A single Stream.Read can return fewer bytes than asked for, as CryptoStream and
        /// GZipStream may, so this loops until count bytes arrive or the stream ends. It returns
        /// the number actually read, and on a short read the rest of the buffer keeps its earlier
        /// contents.
        /// </summary>
        private static int ReadFullBuffer(Stream stream, byte[] buffer, int offset, int count)
        {
            int totalRead = 0;
            while (totalRead < count)
            {
                int read = stream.Read(buffer, offset + totalRead, count - totalRead);
                if (read <= 0) break;
                totalRead += read;
            }
            return totalRead;
        }

        /// <summary>
        /// Reads three sections in fixed order: confusion pairs, bigrams, extra vocabulary. Each
        /// starts with an Int32 count, and each string is a UInt16 byte length followed by that
        /// many UTF-8 bytes. Any exception, such as the stream ending early, stops parsing silently
        /// and keeps the entries read so far.
        /// </summary>
        private static void ParseActiveCorpus(BinaryReader br)
        {
            try
            {
                // 1. Read Confusion Pairs
                int confusionCount = br.ReadInt32();
                for (int i = 0; i < confusionCount; i++)
                {
                    // Each pair record holds four strings; the last two are read only to skip
                    // their bytes, which keeps the reader lined up with the next record.
                    int lenM = (int)br.ReadUInt16();
                    string mispelled = Encoding.UTF8.GetString(br.ReadBytes(lenM));
                    int lenC = (int)br.ReadUInt16();
                    string correct = Encoding.UTF8.GetString(br.ReadBytes(lenC));
                    int lenI = (int)br.ReadUInt16();
                    br.ReadBytes(lenI);
                    int lenS = (int)br.ReadUInt16();
                    br.ReadBytes(lenS);
                    // When a misspelled form repeats, the first one read wins.
                    if (!_sqliteConfusion.ContainsKey(mispelled))
                    {
                        _sqliteConfusion[mispelled] = correct;
                    }
                }

                // 2. Read Bigram Table
                int bigramCount = br.ReadInt32();
                for (int i = 0; i < bigramCount; i++)
                {
                    int lenW1 = (int)br.ReadUInt16();
                    string w1 = Encoding.UTF8.GetString(br.ReadBytes(lenW1));
                    int lenW2 = (int)br.ReadUInt16();
                    string w2 = Encoding.UTF8.GetString(br.ReadBytes(lenW2));
                    int freq = br.ReadInt32();
                    // Keys are lower-cased and joined with '_', the same form used by the built-in
                    // lists, e.g. "Công" and "văn" give "công_văn". A repeated key takes the last
                    // frequency read.
                    string key = w1.ToLower() + "_" + w2.ToLower();
                    _sqliteBigrams[key] = freq;
                }

                // 3. Read Extended Dictionary Vocabulary
                int extendedCount = br.ReadInt32();
                // Words go into the shared set returned by GetSyllables, so every later syllable
                // lookup sees them. They are lower-cased but not trimmed.
                var syls = GetSyllables();
                for (int i = 0; i < extendedCount; i++)
                {
                    int len = (int)br.ReadUInt16();
                    string word = Encoding.UTF8.GetString(br.ReadBytes(len));
                    syls.Add(word.ToLower());
                }
            }
            catch { }
        }

        /// <summary>
        /// Same as the overload below with no progress callback.
        /// </summary>
        public static void EnsureSqliteLoaded()
        {
            EnsureSqliteLoaded(null);
        }

        /// <summary>
        /// Loads the dictionary once per process. _sqliteLoaded is set in the finally block, so a
        /// missing file or a failed load still counts as done, and later calls return at once
        /// without trying again.
        /// </summary>
        public static void EnsureSqliteLoaded(Action<int, string> progressCallback)
        {
            if (_sqliteLoaded) return;
            lock (_lockSqlite)
            {
                if (_sqliteLoaded) return; // Double-check inside lock
                try
                {
                    string asmDir = "";
                    // If the assembly location cannot be read, asmDir stays empty and the three
                    // assembly-based candidates are left out.
                    try { asmDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); } catch { }

                    // Build a dynamic, comprehensive, version-agnostic search list
                    var searchPaths = new List<string>();

                    // 1. Assembly directory and its subfolders
                    if (!string.IsNullOrEmpty(asmDir))
                    {
                        searchPaths.Add(Path.Combine(asmDir, "TuDienChuyenSau.db"));
                        searchPaths.Add(Path.Combine(asmDir, "templates", "TuDienChuyenSau.db"));
                        searchPaths.Add(Path.Combine(Path.GetDirectoryName(asmDir), "templates", "TuDienChuyenSau.db"));
                    }

                    // 1.5. Dynamic search in active BaseDirectory and its templates subfolder
                    try
                    {
                        // The application base directory is added as a further candidate location.
                        string appDomainBase = AppDomain.CurrentDomain.BaseDirectory;
                        searchPaths.Add(Path.Combine(appDomainBase, "TuDienChuyenSau.db"));
                        searchPaths.Add(Path.Combine(appDomainBase, "templates", "TuDienChuyenSau.db"));
                    }
                    catch { }

                    // 2. VSTO/COM ClickOnce CodeBase Deployment path
                    string[] vstoGuids = new[] {
                        "{4F8E2C91-5A3D-4B7E-9821-3F7D6A1E9C04}",
                        "{B5E7C812-3D4F-4E89-9A1D-6C2E4F8B7A10}",
                        "{A1B2C3D4-5E6F-7A8B-9C0D-1E2F3A4B5C6D}"
                    };
                    // For each class ID, reads the CodeBase value under the current user's
                    // InprocServer32 registry key. CodeBase is a file URI, which Uri.LocalPath
                    // turns into a path; its folder gives three more candidates. A missing key or
                    // a bad URI is skipped by the catch.
                    foreach (string clsid in vstoGuids)
                    {
                        try
                        {
                            string regPath = @"Software\Classes\CLSID\" + clsid + @"\InprocServer32";
                            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regPath))
                            {
                                if (key != null)
                                {
                                    string codeBase = key.GetValue("CodeBase") as string;
                                    if (!string.IsNullOrEmpty(codeBase))
                                    {
                                        Uri uri = new Uri(codeBase);
                                        string path = uri.LocalPath;
                                        string dir = Path.GetDirectoryName(path);
                                        searchPaths.Add(Path.Combine(dir, "TuDienChuyenSau.db"));
                                        searchPaths.Add(Path.Combine(dir, "templates", "TuDienChuyenSau.db"));
                                        searchPaths.Add(Path.Combine(Path.GetDirectoryName(dir), "templates", "TuDienChuyenSau.db"));
                                    }
                                }
                            }
                        }
                        catch { }
                    }

                    // 3. User AppData fallback
                    try
                    {
                        // Folders under the user's roaming application data come last in the
                        // search order.
                        string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        searchPaths.Add(Path.Combine(appData, "BriraTo", "templates", "TuDienChuyenSau.db"));
                        searchPaths.Add(Path.Combine(appData, "DALNELOR", "templates", "TuDienChuyenSau.db"));
                        searchPaths.Add(Path.Combine(appData, "DALNELOR_TheThucVanBan", "templates", "TuDienChuyenSau.db"));
                    }
                    catch { }

                    string dbPath = null;
                    // The first path in list order that exists and is larger than 10,000,000 bytes
                    // is used; smaller files are passed over.
                    foreach (string p in searchPaths)
                    {
                        if (File.Exists(p))
                        {
                            // Require a minimum file size (> 10MB).
                            FileInfo fi = new FileInfo(p);
                            if (fi.Length > 10000000)
                            {
                                dbPath = p;
                                break;
                            }
                        }
                    }

                    if (dbPath == null)
                    {
                        // Database is missing or smaller than 10MB -> launch silent background retrieval unless this is the Offline build.
                        bool isLiteBuild = false; 

                        // Detect Offline build by assembly name:
                        try
                        {
                            // An assembly name that contains "Offline", in any case, turns off the
                            // background retrieval.
                            string asmName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                            if (asmName.IndexOf("Offline", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                isLiteBuild = true;
                            }
                        }
                        catch { }

                        if (!isLiteBuild)
                        {
                            // EnsureDatabaseAvailableSilently runs on a thread-pool thread, so
                            // this call does not wait for it and goes on with the fallback data
                            // below; exceptions on that thread are swallowed.
                            ThreadPool.QueueUserWorkItem((state) => {
                                try {
                                    EnsureDatabaseAvailableSilently();
                                }
                                catch { }
                            });
                        }
                    }

                    if (dbPath != null)
                    {
                        using (FileStream fs = new FileStream(dbPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            // Header decryption: support both Legacy (22-byte offset) and V2 (32-byte offset) layouts
                            byte[] fileHead = new byte[32];
                            int headRead = fs.Read(fileHead, 0, 32);
                            // At least 22 bytes are needed for the older header; a shorter file is
                            // ignored and the built-in data are used.
                            if (headRead >= 22)
                            {
                                string m = Encoding.ASCII.GetString(fileHead, 0, 4);
                                if (m == "VNSP")
                                {
                                    ushort version = BitConverter.ToUInt16(fileHead, 4);
                                    // For example, version 2 gives dataOffset 32 and ivOffset 16,
                                    // and version 1 gives 22 and 6.
                                    int dataOffset = version >= 2 ? 32 : 22;
                                    byte[] iv = new byte[16];
                                    int ivOffset = version >= 2 ? 16 : 6;
                                    Array.Copy(fileHead, ivOffset, iv, 0, 16);

                                    byte[] key = DeriveKey(SQLCIPHER_SECRET_KEY, SQLCIPHER_SALT);
                                    // The seek is needed because reading the 32-byte header moved
                                    // the stream past the start of the older layout's ciphertext
                                    // at 22.
                                    fs.Seek(dataOffset, SeekOrigin.Begin);

                                    using (var aes = new System.Security.Cryptography.RijndaelManaged())
                                    {
                                        aes.KeySize = 256;
                                        aes.BlockSize = 128;
                                        aes.Mode = System.Security.Cryptography.CipherMode.CBC;
                                        // With no padding mode, decrypted blocks come back
                                        // unchanged, so the length fields inside the plaintext
                                        // decide how many bytes are used.
                                        aes.Padding = System.Security.Cryptography.PaddingMode.None;
                                        aes.Key = key;
                                        aes.IV = iv;

                                        using (var cs = new System.Security.Cryptography.CryptoStream(fs, aes.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Read))
                                        {
                                            // Version 2 plaintext holds a 14-byte ASCII signature,
                                            // a 24-byte metadata block, then decompLen - 38 bytes
                                            // that are skipped, then compressedLen bytes of gzip
                                            // data. Since 38 = 14 + 24, decompLen is the plaintext
                                            // offset where the gzip data begin: decompLen 100
                                            // means 62 bytes are skipped and the gzip data start
                                            // at offset 100.
                                            if (version >= 2)
                                            {
                                                byte[] sigV2Buffer = new byte[14];
                                                ReadFullBuffer(cs, sigV2Buffer, 0, 14);
                                                string sigV = Encoding.ASCII.GetString(sigV2Buffer);
                                                // If the signature does not match, nothing is
                                                // parsed, the ready flag stays false and the
                                                // built-in lists are used.
                                                if (sigV == "SQLITE_VNSP_V2")
                                                {
                                                    byte[] metaBuffer = new byte[24];
                                                    ReadFullBuffer(cs, metaBuffer, 0, 24);
                                                    // Only the Int32 values at offsets 0, 4 and 16 of
                                                    // the metadata block are used. The one at offset 16
                                                    // is widened to long for _deepContextParams.
                                                    int decompLen = BitConverter.ToInt32(metaBuffer, 0);
                                                    int compressedLen = BitConverter.ToInt32(metaBuffer, 4);
                                                    long metadataParams = BitConverter.ToInt32(metaBuffer, 16);

                                                    int skip = decompLen - 38;
                                                    if (skip > 0)
                                                    {
                                                        byte[] decoyBuffer = new byte[skip];
                                                        ReadFullBuffer(cs, decoyBuffer, 0, skip);
                                                    }

                                                    // compressedLen is used directly as an array size; a
                                                    // negative value throws, and the outer catch then
                                                    // leaves the built-in fallback to fill the tables.
                                                    byte[] gzBytesV2 = new byte[compressedLen];
                                                    ReadFullBuffer(cs, gzBytesV2, 0, compressedLen);
                                                    using (MemoryStream ms = new MemoryStream(gzBytesV2))
                                                    using (System.IO.Compression.GZipStream gs = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress))
                                                    using (BinaryReader br = new BinaryReader(gs))
                                                    {
                                                        // The first 8 bytes of the decompressed stream are
                                                        // skipped before the corpus sections begin.
                                                        br.ReadBytes(8);
                                                        ParseActiveCorpus(br);
                                                    }
                                                    // Mark Deep Context Engine as operational
                                                    _deepContextReady = true;
                                                    _deepContextParams = metadataParams;
                                                }
                                            }
                                            else
                                            {
                                                // Read full GZip block and decompress from memory
                                                using (var ms = new MemoryStream())
                                                {
                                                    byte[] buffer = new byte[4096];
                                                    int r;
                                                    while ((r = cs.Read(buffer, 0, buffer.Length)) > 0)
                                                    {
                                                        ms.Write(buffer, 0, r);
                                                    }
                                                    byte[] gzBytesV1 = ms.ToArray();
                                                    using (MemoryStream ms2 = new MemoryStream(gzBytesV1))
                                                    using (System.IO.Compression.GZipStream gs = new System.IO.Compression.GZipStream(ms2, System.IO.Compression.CompressionMode.Decompress))
                                                    using (BinaryReader br = new BinaryReader(gs))
                                                    {
                                                        byte[] vBytes = br.ReadBytes(14);
                                                        // If the signature does not match, nothing is parsed
                                                        // and the built-in lists fill the tables.
                                                        if (Encoding.ASCII.GetString(vBytes) == "SQLITE_VNSP_V1")
                                                        {
                                                            br.ReadInt32(); // size
                                                            br.ReadInt32(); // reserved
                                                            ParseActiveCorpus(br);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Supplement with built-in confusion pairs/bigrams
                    if (_sqliteConfusion.Count == 0)
                    {
                        foreach (var kvp in ConfusionPairs)
                        {
                            if (!_sqliteConfusion.ContainsKey(kvp.Key))
                                _sqliteConfusion[kvp.Key] = kvp.Value;
                        }
                    }
                    // With no bigrams loaded, each listed key gets frequency 500000. Keys that
                    // appear twice, such as "đơn_vị", simply get the same value again.
                    if (_sqliteBigrams.Count == 0)
                    {
                        string[] legacyBigrams = new string[]
                        {
                            "công_văn", "căn_cứ", "văn_bản", "hành_chính", "tờ_trình", "nghị_định", "quyết_định", "thông_tư",
                            "chỉ_thị", "biên_bản", "kế_hoạch", "hướng_dẫn", "thông_báo", "báo_cáo", "quy_định", "quy_chế",
                            "tiêu_chuẩn", "quy_chuẩn", "sản_xuất", "thực_hiện", "triển_khai", "quản_lý", "bổ_sung", "sửa_chữa",
                            "sắp_xếp", "thiếu_sót", "sai_sót", "sơ_suất", "xử_lý", "sử_dụng", "xuất_sắc", "trách_nhiệm",
                            "chân_thành", "trân_trọng", "lãnh_đạo", "lắp_đặt", "phê_duyệt", "nghiệm_thu", "bàn_giao", "hoàn_thành",
                            "nhất_trí", "đồng_ý", "đồng_chí", "đồng_thuận", "thống_nhất", "nghiên_cứu", "dự_thảo", "đề_nghị",
                            "đề_xuất", "xem_xét", "giải_quyết", "phối_hợp", "kết_quả", "tiến_độ", "chất_lượng", "hiệu_quả",
                            "đảm_bảo", "chỉ_đạo", "tham_mưu", "chủ_trương", "chủ_trì", "chủ_tịch", "trụ_sở", "chương_trình",
                            "chính_sách", "chi_tiết", "trọng_tâm", "trung_tâm", "thử_nghiệm", "thí_nghiệm", "kiểm_định", "kiểm_tra",
                            "kiểm_soát", "nhiệm_vụ", "công_tác", "chăm_sóc", "sức_khỏe", "người_lao", "trang_thiết", "thiết_bị",
                            "dụng_cụ", "nghiêm_ngặt", "hiện_trường", "phần_mềm", "hình_ảnh", "trực_tiếp", "đơn_vị", "tổ_chức",
                            "thực_tế", "giải_pháp", "bảo_hiểm", "bảo_đảm", "phát_triển", "xây_dựng", "thông_tin", "liên_lạc",
                            "chức_năng", "quy_trình", "hệ_thống", "hoạt_động", "cơ_quan", "máy_biến", "biến_áp", "máy_cắt",
                            "đường_dây", "trạm_biến", "công_tơ", "điện_lực", "công_ty", "năng_lượng", "an_toàn", "lao_động",
                            "kỹ_thuật", "hồ_sơ", "yêu_cầu", "rơ_le", "sa_thải", "ngắn_mạch", "đào_tạo", "giáo_dục", "đầu_tư",
                            "điều_hành", "đổi_mới", "đơn_vị", "địa_phương", "đại_diện", "đánh_giá", "đăng_ký", "định_kỳ", "đính_kèm",
                            "cán_bộ", "công_chức", "viên_chức", "người_lao_động"
                        };
                        foreach (string rawWord in legacyBigrams)
                        {
                            // The fixed value of 500000 is given to every listed key.
                            _sqliteBigrams[rawWord] = 500000;
                        }
                    }
                    else
                    {
                        // When the file supplied bigrams, a similar list is merged in, but only
                        // for keys the file lacks, so loaded frequencies are never overwritten.
                        string[] legacyBigrams = new string[]
                        {
                            "công_văn", "căn_cứ", "văn_bản", "hành_chính", "tờ_trình", "nghị_định", "quyết_định", "thông_tư",
                            "chỉ_thị", "biên_bản", "kế_hoạch", "hướng_dẫn", "thông_báo", "báo_cáo", "quy_định", "quy_chế",
                            "tiêu_chuẩn", "quy_chuẩn", "sản_xuất", "bổ_sung", "xử_lý", "sử_dụng", "sửa_chữa", "trách_nhiệm",
                            "nhất_trí", "đồng_ý", "đồng_chí", "đồng_thuận", "thống_nhất", "nghiên_cứu", "dự_thảo", "đề_nghị",
                            "đề_xuất", "xem_xét", "giải_quyết", "phối_hợp", "kết_quả", "tiến_độ", "chất_lượng", "hiệu_quả",
                            "đảm_bảo", "chỉ_đạo", "tham_mưu", "chủ_trương", "chủ_trì", "chủ_tịch", "trụ_sở", "chương_trình",
                            "chính_sách", "chi_tiết", "trọng_tâm", "trung_tâm", "thử_nghiệm", "thí_nghiệm", "kiểm_định", "kiểm_tra",
                            "kiểm_soát", "nhiệm_vụ", "công_tác", "chăm_sóc", "sức_khỏe", "người_lao", "trang_thiết", "thiết_bị",
                            "dụng_cụ", "nghiêm_ngặt", "hiện_trường", "phần_mềm", "hình_ảnh", "trực_tiếp", "đơn_vị", "tổ_chức",
                            "thực_tế", "giải_pháp", "bảo_hiểm", "bảo_đảm", "phát_triển", "xây_dựng", "thông_tin", "liên_lạc",
                            "chức_năng", "quy_trình", "hệ_thống", "hoạt_động", "cơ_quan", "máy_biến", "biến_áp", "máy_cắt",
                            "đường_dây", "trạm_biến", "công_tơ", "điện_lực", "công_ty", "năng_lượng", "an_toàn", "lao_động",
                            "kỹ_thuật", "hồ_sơ", "yêu_cầu", "rơ_le", "sa_thải", "ngắn_mạch", "đào_tạo", "giáo_dục", "đầu_tư",
                            "điều_hành", "đổi_mới", "đơn_vị", "địa_phương", "đại_diện", "đánh_giá", "đăng_ký", "định_kỳ", "đính_kèm",
                            "cán_bộ", "công_chức", "viên_chức", "người_lao_động"
                        };
                        foreach (string rawWord in legacyBigrams)
                        {
                            if (!_sqliteBigrams.ContainsKey(rawWord))
                            {
                                _sqliteBigrams[rawWord] = 500000;
                            }
                        }
                    }
                }
                catch { }
                finally
                {
                    // Running in finally makes sure the flag is set even when loading throws.
                    _sqliteLoaded = true;
                }
            }
        }

        /// <summary>
        /// Returns true for a word that looks technical, electrical or foreign and so should not be
        /// flagged. The checks run in order and the first match returns true; null or empty input
        /// returns false.
        /// </summary>
        public static bool IsTechnicalOrElectricalTerm(string word)
        {
            if (string.IsNullOrEmpty(word)) return false;
            string input = word.ToLower();

            // 1. Check cached storage
            if (Whitelist.Contains(input) || CustomKeywordManager.IsIgnored(input))
            {
                return true;
            }

            // 2. Check technical power pattern (e.g. Pmax, Qmin, Utb, I1)
            if (Regex.IsMatch(word, @"^[pquifntsePQUIFNTSE](max|min|tb|dm|đm|đd|dd|\d+)$", RegexOptions.IgnoreCase))
            {
                return true;
            }

            // 3. Check electrical units and terminology
            if (Regex.IsMatch(word, @"^(cosphi|cosφ|sinphi|tgphi|kwh|mwh|gwh|kva|mva|kvar|mvar|kvarh|mvarh|vdc|vac|ac|dc|hz|khz|mhz|ghz)$", RegexOptions.IgnoreCase))
            {
                return true;
            }

            // 4. Check pattern ending in MAX or MIN
            if (input.EndsWith("max") || input.EndsWith("min"))
            {
                // [à-ỹÀ-ỸđĐ] is a code-point range, so besides Vietnamese vowels it also takes in
                // other accented Latin letters lying between those points; any match here blocks
                // the rule.
                if (!Regex.IsMatch(input, @"[à-ỹÀ-ỸđĐ]"))
                {
                    return true;
                }
            }

            // 5. Check CamelCase technical terms (e.g. MySQL, PowerPoint)
            if (word.Length >= 3 && char.IsUpper(word[0]) && Regex.IsMatch(word.Substring(1), @"[A-Z]") && !Regex.IsMatch(word, @"[à-ỹÀ-ỸđĐ]"))
            {
                return true;
            }

            // 6. Check non-Vietnamese letters (w, z, j, f, x) common in technical/foreign words
            if (!Regex.IsMatch(word, @"[à-ỹÀ-ỸđĐ]"))
            {
                // Only unaccented words qualify: "wifi" and "fax" return true, while a word that
                // merely starts with "x", such as "xin", does not.
                if (input.Contains("w") || input.Contains("z") || input.Contains("j") || input.Contains("f") || input.EndsWith("x"))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true with a Vietnamese reason message when a word breaks a Telex stuck-key or
        /// Vietnamese spelling rule, and returns false with a null reason otherwise. The acceptance
        /// checks run first, so a word in the syllable set, the whitelist or the technical terms is
        /// never flagged.
        /// </summary>
        public static bool IsPhonotacticallyInvalid(string word, out string reason)
        {
            reason = null;
            // Empty and single-character words are never flagged.
            if (string.IsNullOrEmpty(word) || word.Length <= 1) return false;
            // Normalizing to NFC turns decomposed input, such as "a" plus a combining grave
            // accent, into the precomposed "à" that the syllable set and the accent ranges expect.
            word = word.Normalize(NormalizationForm.FormC);
            string lw = word.ToLower();

            // 0. Check the syllable dictionary
            if (GetSyllables().Contains(lw)) return false;

            // 1. Check absolute whitelists
            if (Whitelist.Contains(lw) || CustomKeywordManager.IsIgnored(lw) || IsTechnicalOrElectricalTerm(word)) return false;

            // 2. Check technical terminology format overrides (hyphens, slashes, digits, acronyms)
            if (word.Contains("-") || word.Contains("_") || word.Contains("/") || Regex.IsMatch(word, @"\d")) return false;
            // All-uppercase words of two or more characters are treated as acronyms and accepted.
            if (word == word.ToUpper() && word.Length >= 2) return false;
            if (word.Length <= 4 && char.IsUpper(word[0]) && Whitelist.Contains(lw)) return false;

            // 3. Telex stuck keys/repeated consonants
            if (RegexRepeatedConsonant.IsMatch(lw) && !lw.Contains("oo") && lw != "boong" && lw != "xoong" && lw != "coong")
            {
                reason = "Lỗi kẹt phím Telex (lặp phụ âm)";
                return true;
            }

            // 4. Double tone marks / stuck keys at end
            if (lw.Length >= 3 && "sfrxjw".IndexOf(lw[lw.Length - 1]) >= 0 && Regex.IsMatch(lw, @"[à-ỹÀ-ỸđĐ]"))
            {
                reason = string.Format("Lỗi kẹt phím Telex: Dính phím gõ dấu '{0}' ở cuối từ", lw[lw.Length - 1]);
                return true;
            }

            // 5. Vietnamese coda/final constraints
            if (lw.Length >= 3 && Regex.IsMatch(lw, @"[à-ỹÀ-ỸđĐ]"))
            {
                char lastChar = lw[lw.Length - 1];
                if ("bdfjkqrsvxz".IndexOf(lastChar) >= 0)
                {
                    reason = string.Format("Sai quy tắc chính tả: Ký tự '{0}' không thể là âm cuối tiếng Việt", lastChar);
                    return true;
                }
                // 'h' may end a word only as part of "ch" or "nh", and 'g' only as part of "ng":
                // "đang" passes, while "đag" is flagged.
                if (lastChar == 'h' && !lw.EndsWith("ch") && !lw.EndsWith("nh"))
                {
                    reason = "Sai quy tắc chính tả: Ký tự 'h' đứng cuối từ không hợp lệ";
                    return true;
                }
                if (lastChar == 'g' && !lw.EndsWith("ng"))
                {
                    reason = "Sai quy tắc chính tả: Ký tự 'g' đứng cuối từ không hợp lệ";
                    return true;
                }
            }

            // 6. Vietnamese vowel/consonant vocalic context mapping
            if (lw.StartsWith("gh") && lw.Length > 2)
            {
                char next = lw[2];
                if ("ieêyíìỉĩịéèẻẽẹếềểễệýỳỷỹỵ".IndexOf(next) < 0)
                {
                    reason = "Sai quy tắc chính tả: 'gh' chỉ đi với i, e, ê, y";
                    return true;
                }
            }
            else if (lw.StartsWith("g") && lw.Length > 1)
            {
                // "g" followed by e, ê
                if ("iíìỉĩị".IndexOf(lw[1]) < 0 && "eéèẻẽẹêếềểễệ".IndexOf(lw[1]) >= 0)
                {
                    reason = "Sai quy tắc chính tả: 'g' không đi trực tiếp với e, ê (phải dùng 'gh')";
                    return true;
                }
            }

            // Words starting with "ngh" skip the 'g' checks above because they start with 'n';
            // here "ngha" is flagged and "nghe" passes.
            if (lw.StartsWith("ngh") && lw.Length > 3)
            {
                char next = lw[3];
                if ("ieêyíìỉĩịéèẻẽẹếềểễệýỳỷỹỵ".IndexOf(next) < 0)
                {
                    reason = "Sai quy tắc chính tả: 'ngh' chỉ đi với i, e, ê, y (trước a, ă, â, o, ô, ơ, u, ư phải dùng 'ng')";
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Computes the optimal string alignment form of Damerau-Levenshtein distance: insertion,
        /// deletion and substitution each cost 1, and so does swapping two adjacent characters.
        /// Characters are compared by exact value, so case counts, and a null string is treated as
        /// empty. It uses a table of (n+1) by (m+1) cells.
        /// </summary>
        public static int DamerauLevenshteinDistance(string source, string target)
        {
            if (string.IsNullOrEmpty(source)) return string.IsNullOrEmpty(target) ? 0 : target.Length;
            if (string.IsNullOrEmpty(target)) return source.Length;

            int sourceLength = source.Length;
            int targetLength = target.Length;
            int[,] dist = new int[sourceLength + 1, targetLength + 1];

            // The first column and first row hold the cost of turning a prefix into an empty
            // string, or the reverse, which is just its length.
            for (int i = 0; i <= sourceLength; i++) dist[i, 0] = i;
            for (int j = 0; j <= targetLength; j++) dist[0, j] = j;

            for (int i = 1; i <= sourceLength; i++)
            {
                for (int j = 1; j <= targetLength; j++)
                {
                    int cost = source[i - 1] == target[j - 1] ? 0 : 1;
                    dist[i, j] = Math.Min(Math.Min(dist[i - 1, j] + 1, dist[i, j - 1] + 1), dist[i - 1, j - 1] + cost);
                    // When the last two characters are swapped, the cell can also come from two
                    // rows and two columns back plus cost. For "hte" against "the", cell (2,2)
                    // gets dist[0,0] + 1 = 1, and the final distance is 1.
                    if (i > 1 && j > 1 && source[i - 1] == target[j - 2] && source[i - 2] == target[j - 1])
                    {
                        dist[i, j] = Math.Min(dist[i, j], dist[i - 2, j - 2] + cost);
                    }
                }
            }
            return dist[sourceLength, targetLength];
        }
    }
}
