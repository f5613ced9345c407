/*
 * Keeps a per-user set of presets for administrative agencies, party bodies, signers and recipient
 * lists, each holding text values with font sizes, and persists it as JSON. The static class loads
 * the set the first time Data is read, adds any built-in entries whose id is not yet present,
 * fills unset sizes, and writes the result back to a file in the user's application-data folder.
 * Data hands out the same live objects to every caller, so edits to them show up everywhere and
 * are written out only when SavePresets runs. A file that fails to load is replaced by the
 * built-in defaults, and failed writes are silently ignored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Script.Serialization;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>
    /// One administrative issuing body; JavaScriptSerializer matches JSON keys to these property
    /// names, so renaming a property makes older files lose that value. Each size pairs with the
    /// text just above it, and a size of 0 or less is treated as unset by NormalizePresetSizes.
    /// </summary>
    public class AgencyAdminPreset
    {
        public string id { get; set; }
        public string alias { get; set; }
        public string parent_agency { get; set; }
        public float parent_size { get; set; }
        public string agency_name { get; set; }
        public float agency_size { get; set; }
        public string location { get; set; }
        public float location_size { get; set; }
        public string code_prefix { get; set; }
        public float code_size { get; set; }
    }

    /// <summary>
    /// Same shape as AgencyAdminPreset but for party bodies, with its own default sizes: 14 for
    /// parent_size and party_size, and no special case for code_size.
    /// </summary>
    public class AgencyPartyPreset
    {
        public string id { get; set; }
        public string alias { get; set; }
        public string parent_party { get; set; }
        public float parent_size { get; set; }
        public string party_name { get; set; }
        public float party_size { get; set; }
        public string location { get; set; }
        public float location_size { get; set; }
        public string code_prefix { get; set; }
        public float code_size { get; set; }
    }

    /// <summary>
    /// A signer entry; title may hold several lines separated by "\r", for example a "KT." line
    /// above the position line.
    /// </summary>
    public class SignerPreset
    {
        public string id { get; set; }
        public string alias { get; set; }
        public string title { get; set; }
        public float title_size { get; set; }
        public string position { get; set; }
        public float position_size { get; set; }
        public string fullname { get; set; }
        public float fullname_size { get; set; }
        public string signer_type { get; set; } // e.g. "KT. Giám đốc", "T/L Giám đốc"
    }

    /// <summary>
    /// A named recipient block; content holds one "- " item per line, separated by "\r".
    /// </summary>
    public class RecipientPreset
    {
        public string id { get; set; }
        public string title { get; set; }
        public float title_size { get; set; }
        public string content { get; set; }
        public float content_size { get; set; }
    }

    /// <summary>
    /// Root object that is serialized to and from the JSON file; each list is matched against the
    /// built-in defaults by id.
    /// </summary>
    public class UserPresetData
    {
        public List<AgencyAdminPreset> agencies_admin { get; set; }
        public List<AgencyPartyPreset> agencies_party { get; set; }
        public List<SignerPreset> signers_list { get; set; }
        public List<RecipientPreset> recipients_list { get; set; }

        /// <summary>
        /// A new instance never has null lists, but the deserializer can still set a list to null
        /// when the JSON holds null for it, which is why MergeMissingDefaults and
        /// NormalizePresetSizes check each list.
        /// </summary>
        public UserPresetData()
        {
            agencies_admin = new List<AgencyAdminPreset>();
            agencies_party = new List<AgencyPartyPreset>();
            signers_list = new List<SignerPreset>();
            recipients_list = new List<RecipientPreset>();
        }
    }

    public static class UserPresets
    {
        /// <summary>
        /// Stays null until the first read of Data, LoadPresets or ResetToDefault. Every path that
        /// sets it also rewrites the file, except when an existing file cannot be read.
        /// </summary>
        private static UserPresetData _data = null;
        /// <summary>
        /// Guards only the first load inside Data; LoadPresets, SavePresets and ResetToDefault
        /// called directly do not take it.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// Resolves the JSON file path and creates its folder when missing, so the later write does
        /// not fail on a missing directory.
        /// </summary>
        private static string GetConfigFilePath()
        {
            try
            {
                string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string dir = Path.Combine(appData, "DC_Word");
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                return Path.Combine(dir, "user_presets.json");
            }
            catch
            {
                // Any failure, for example in creating the folder, returns a bare file name, which
                // resolves against the process's current working directory.
                return "user_presets.json";
            }
        }

        /// <summary>
        /// Lazily loaded shared instance; after the first load it returns the same object until
        /// LoadPresets or ResetToDefault replaces it.
        /// </summary>
        public static UserPresetData Data
        {
            get
            {
                if (_data == null)
                {
                    lock (_lock)
                    {
                        // Checked again inside the lock so two threads racing on the first read
                        // load the file only once.
                        if (_data == null)
                        {
                            // LoadPresets calls SavePresets, which reads Data again; by then _data
                            // is already set and the lock is re-entrant on the same thread, so
                            // there is no second load.
                            LoadPresets();
                        }
                    }
                }
                return _data;
            }
        }

        /// <summary>
        /// Always leaves _data non-null and rewrites the file, even when nothing changed, unless
        /// an existing file cannot be read.
        /// Being public, a call also discards any unsaved in-memory edits.
        /// </summary>
        public static void LoadPresets()
        {
            // GetConfigFilePath may create the folder as a side effect even when no file exists
            // yet.
            string path = GetConfigFilePath();
            if (File.Exists(path))
            {
                // An I/O error while reading keeps defaults in memory only and leaves the file.
                // Any other exception while reading, parsing, merging or normalizing falls through
                // to the defaults and overwrites the file. A null element in a list is one example,
                // since it throws when its fields are read.
                try
                {
                    string content = File.ReadAllText(path, System.Text.Encoding.UTF8);
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    // On success this replaces _data right away, so if a later step throws, the
                    // catch below still overwrites it with defaults.
                    _data = serializer.Deserialize<UserPresetData>(content);
                    // A file whose agencies_admin list is missing or empty is handled like a
                    // corrupt one: control falls through to the defaults below, and the user's
                    // other lists are replaced when the file is rewritten.
                    if (_data != null && _data.agencies_admin != null && _data.agencies_admin.Count > 0)
                    {
                        // Order matters: merging first lets NormalizePresetSizes also cover the
                        // merged entries, although those come from CreateDefaultPresets and are
                        // already normalized.
                        MergeMissingDefaults(_data); // Thêm dữ liệu mặc định bị thiếu
                        NormalizePresetSizes(_data);
                        // Writes even when nothing changed, so the file on disk always reflects
                        // the merged and normalized data.
                        SavePresets();
                        return;
                    }
                }
                catch (IOException)
                {
                    // File could not be read right now, use defaults without touching the file
                    _data = CreateDefaultPresets();
                    // Returns before the save below so a file that may be locked by another
                    // process is left untouched.
                    return;
                }
                catch
                {
                    // Corrupted file, fallback to default
                }
            }

            // Create fresh default user presets
            _data = CreateDefaultPresets();
            // Sizes are already set by CreateDefaultPresets; a second pass changes nothing, since
            // every value it sets is positive and 13 is not caught by the code_size rule.
            NormalizePresetSizes(_data);
            SavePresets();
        }

        /// <summary>
        /// Mutates d in place: it first rewrites certain signer names, then for each of the four
        /// lists appends every default entry whose id is not already present. Existing entries are
        /// never removed or overwritten, and entries with a null or empty id are kept but do not
        /// block any default.
        /// </summary>
        public static void MergeMissingDefaults(UserPresetData d)
        {
            if (d == null) return;
            // A fresh default set is built so the appended objects are new instances and not
            // shared with any other caller.
            UserPresetData defaults = CreateDefaultPresets();

            // 0. Sửa lỗi xóa DALNELOR: Tài liệu hành chính của DALNELOR không dùng tiền tố DALNELOR
            if (d.signers_list != null)
            {
                // A null element here throws NullReferenceException on s.fullname, which
                // LoadPresets turns into a full reset to defaults.
                foreach (var s in d.signers_list)
                {
                    // Exact, case-sensitive match against a fixed list of full names; any match is
                    // replaced by one fixed name.
                    if (s.fullname == "Hoàng Minh Khoa" || s.fullname == "Vũ Hữu Lâm" || 
                        s.fullname == "Nguyễn Văn A" || s.fullname == "Trần Văn B" || 
                        s.fullname == "Lê Văn C" || s.fullname == "Phạm Văn D" || 
                        s.fullname == "Bùi Thế Hưng")
                    {
                        s.fullname = "Đào Văn A";
                    }
                    if (s.alias != null)
                    {
                        // Substring replacement, so a listed name anywhere in the alias is
                        // rewritten, and every occurrence of the "DALNELOR - " prefix text is
                        // removed. For example, an alias "DALNELOR - 1. Giám đốc" becomes "1. Giám
                        // đốc".
                        s.alias = s.alias.Replace("Hoàng Minh Khoa", "Đào Văn A")
                                         .Replace("Vũ Hữu Lâm", "Đào Văn A")
                                         .Replace("Nguyễn Văn A", "Đào Văn A")
                                         .Replace("Trần Văn B", "Đào Văn A")
                                         .Replace("Lê Văn C", "Đào Văn A")
                                         .Replace("Phạm Văn D", "Đào Văn A")
                                         .Replace("Bùi Thế Hưng", "Đào Văn A")
                                         .Replace("DALNELOR - ", "");
                    }
                }
            }

            // 1. Merge missing signers
            if (d.signers_list == null) d.signers_list = new List<SignerPreset>();
            // Ids already present in the user's list; a default whose id appears here is skipped,
            // so a user-edited entry with a default id stays as edited.
            HashSet<string> existingSignerIds = new HashSet<string>();
            foreach (var s in d.signers_list)
            {
                // Entries without an id are not recorded, so they never stop a default from being
                // added, and ids duplicated within the user's own list are left as they are.
                if (!string.IsNullOrEmpty(s.id)) existingSignerIds.Add(s.id);
            }
            foreach (var s in defaults.signers_list)
            {
                // Adding the id after each append means two defaults that share an id would add
                // only the first one.
                if (!existingSignerIds.Contains(s.id))
                {
                    // Appended at the end, after the user's entries, so default items the user
                    // already removed return on every load.
                    d.signers_list.Add(s);
                    existingSignerIds.Add(s.id);
                }
            }

            // 2. Merge missing agencies_admin
            if (d.agencies_admin == null) d.agencies_admin = new List<AgencyAdminPreset>();
            // Same id-based merge as for signers, applied to administrative agencies.
            HashSet<string> existingAdminIds = new HashSet<string>();
            foreach (var a in d.agencies_admin)
            {
                if (!string.IsNullOrEmpty(a.id)) existingAdminIds.Add(a.id);
            }
            foreach (var a in defaults.agencies_admin)
            {
                if (!existingAdminIds.Contains(a.id))
                {
                    d.agencies_admin.Add(a);
                    existingAdminIds.Add(a.id);
                }
            }

            // 3. Merge missing agencies_party
            if (d.agencies_party == null) d.agencies_party = new List<AgencyPartyPreset>();
            // Same id-based merge, applied to party bodies.
            HashSet<string> existingPartyIds = new HashSet<string>();
            foreach (var a in d.agencies_party)
            {
                if (!string.IsNullOrEmpty(a.id)) existingPartyIds.Add(a.id);
            }
            foreach (var a in defaults.agencies_party)
            {
                if (!existingPartyIds.Contains(a.id))
                {
                    d.agencies_party.Add(a);
                    existingPartyIds.Add(a.id);
                }
            }

            // 4. Merge missing recipients
            if (d.recipients_list == null) d.recipients_list = new List<RecipientPreset>();
            // Same id-based merge, applied to recipient blocks; their content is not compared,
            // only the id.
            HashSet<string> existingRecipIds = new HashSet<string>();
            foreach (var r in d.recipients_list)
            {
                if (!string.IsNullOrEmpty(r.id)) existingRecipIds.Add(r.id);
            }
            foreach (var r in defaults.recipients_list)
            {
                if (!existingRecipIds.Contains(r.id))
                {
                    d.recipients_list.Add(r);
                    existingRecipIds.Add(r.id);
                }
            }
        }

        /// <summary>
        /// Replaces sizes that are zero or negative, which includes fields missing from the JSON,
        /// since floats default to 0. NaN compares false with &lt;= 0 and is kept as it is. Each
        /// list has its own defaults.
        /// </summary>
        public static void NormalizePresetSizes(UserPresetData d)
        {
            if (d == null) return;

            if (d.agencies_admin != null)
            {
                foreach (var p in d.agencies_admin)
                {
                    // For example, an admin preset read with parent_size 0 and code_size 12 leaves
                    // here with parent_size 12 and code_size 13.
                    if (p.parent_size <= 0) p.parent_size = 12f;
                    if (p.agency_size <= 0) p.agency_size = 12f;
                    if (p.location_size <= 0) p.location_size = 13f;
                    // Unlike the other sizes, a code_size of exactly 12 is also raised to 13, so
                    // the admin code size can never be stored as 12; party presets have no such
                    // rule.
                    if (p.code_size <= 0 || p.code_size == 12f) p.code_size = 13f;
                }
            }

            if (d.agencies_party != null)
            {
                foreach (var p in d.agencies_party)
                {
                    // Party presets default to 14 for the parent and party names, while admin
                    // presets use 12.
                    if (p.parent_size <= 0) p.parent_size = 14f;
                    if (p.party_size <= 0) p.party_size = 14f;
                    if (p.location_size <= 0) p.location_size = 13f;
                    if (p.code_size <= 0) p.code_size = 13f;
                }
            }

            if (d.signers_list != null)
            {
                foreach (var s in d.signers_list)
                {
                    // All three signer text sizes share the same default of 14.
                    if (s.title_size <= 0) s.title_size = 14f;
                    if (s.position_size <= 0) s.position_size = 14f;
                    if (s.fullname_size <= 0) s.fullname_size = 14f;
                }
            }

            if (d.recipients_list != null)
            {
                foreach (var r in d.recipients_list)
                {
                    // Recipient blocks default to 12 for the title and 11 for the content.
                    if (r.title_size <= 0) r.title_size = 12f;
                    if (r.content_size <= 0) r.content_size = 11f;
                }
            }
        }

        /// <summary>
        /// Serializes the current Data and overwrites the whole file in UTF-8. It reads through
        /// Data, so if nothing is loaded yet it first runs LoadPresets, which saves once itself.
        /// </summary>
        public static void SavePresets()
        {
            try
            {
                string path = GetConfigFilePath();
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // Serializes the shared instance as it stands, including any unsaved edits other
                // callers have made to its objects.
                string json = serializer.Serialize(Data);
                // Overwrites the whole file in place; a failure partway through can leave a
                // truncated file, which the next load treats as corrupt.
                File.WriteAllText(path, json, System.Text.Encoding.UTF8);
            }
            catch
            {
                // Ignore errors during saving
            }
        }

        /// <summary>
        /// Discards the current presets, including user-added entries, and persists the built-in
        /// set. It does not take _lock.
        /// </summary>
        public static void ResetToDefault()
        {
            // CreateDefaultPresets already normalizes sizes, so no separate normalization step is
            // needed here.
            _data = CreateDefaultPresets();
            SavePresets();
        }

        /// <summary>
        /// Builds a new default set on every call; callers may modify it freely. Its ids are the
        /// keys MergeMissingDefaults matches against, so changing an id here makes existing files
        /// receive it as a new entry.
        /// </summary>
        public static UserPresetData CreateDefaultPresets()
        {
            UserPresetData d = new UserPresetData();

            // 1. Agencies Administrative
            d.agencies_admin.Add(new AgencyAdminPreset
            {
                id = "admin_dalnelor",
                alias = "Công ty Điện lực Hòa Lâm (DALNELOR)",
                parent_agency = "TỔNG CÔNG TY\rĐIỆN LỰC MIỀN BẮC",
                agency_name = "CÔNG TY ĐIỆN LỰC HÒA LÂM",
                location = "Hòa Lâm",
                code_prefix = "DALNELOR"
            });
            // Each default's id must be unique within its list, or the merge adds only the first
            // of the duplicates.
            d.agencies_admin.Add(new AgencyAdminPreset
            {
                id = "admin_evn_npc",
                alias = "Tổng công ty Điện lực miền Bắc (EVNNPC)",
                parent_agency = "TẬP ĐOÀN ĐIỆN LỰC VIỆT NAM",
                agency_name = "TỔNG CÔNG TY ĐIỆN LỰC MIỀN BẮC",
                location = "Hà Nội",
                code_prefix = "EVNNPC"
            });
            // An empty parent_agency marks a body with no parent line; normalization still gives
            // it a parent_size.
            d.agencies_admin.Add(new AgencyAdminPreset
            {
                id = "admin_evn",
                alias = "Tập đoàn Điện lực Việt Nam (EVN)",
                parent_agency = "",
                agency_name = "TẬP ĐOÀN ĐIỆN LỰC VIỆT NAM",
                location = "Hà Nội",
                code_prefix = "EVN"
            });
            d.agencies_admin.Add(new AgencyAdminPreset
            {
                id = "admin_bo",
                alias = "Cấp Bộ (Bộ Nội vụ)",
                parent_agency = "",
                agency_name = "BỘ NỘI VỤ",
                location = "Hà Nội",
                code_prefix = "BNV"
            });
            d.agencies_admin.Add(new AgencyAdminPreset
            {
                id = "admin_cuc",
                alias = "Cục trực thuộc Bộ (Cục VTLT)",
                parent_agency = "BỘ NỘI VỤ",
                agency_name = "CỤC VĂN THƯ VÀ LƯU TRỮ NHÀ NƯỚC",
                location = "Hà Nội",
                code_prefix = "VTLT"
            });
            // Values with "..." are left for the user to complete.
            d.agencies_admin.Add(new AgencyAdminPreset
            {
                id = "admin_so",
                alias = "Sở Khoa học và Công nghệ",
                parent_agency = "UBND TỈNH...",
                agency_name = "SỞ KHOA HỌC VÀ CÔNG NGHỆ",
                location = "...",
                code_prefix = "SKHCN"
            });
            d.agencies_admin.Add(new AgencyAdminPreset
            {
                id = "admin_xa",
                alias = "UBND Xã / Phường",
                parent_agency = "UBND TỈNH...",
                agency_name = "UBND PHƯỜNG...",
                location = "...",
                code_prefix = "UBND"
            });
            // Two admin defaults may share a code_prefix; only the id has to be unique.
            d.agencies_admin.Add(new AgencyAdminPreset
            {
                id = "admin_dackhu",
                alias = "UBND Đặc khu",
                parent_agency = "UBND TỈNH...",
                agency_name = "UBND ĐẶC KHU...",
                location = "...",
                code_prefix = "UBND"
            });
            d.agencies_admin.Add(new AgencyAdminPreset
            {
                id = "admin_vp",
                alias = "Văn phòng UBND tỉnh",
                parent_agency = "UBND TỈNH...",
                agency_name = "VĂN PHÒNG ỦY BAN NHÂN DÂN",
                location = "...",
                code_prefix = "VP"
            });

            // 2. Agencies Party
            d.agencies_party.Add(new AgencyPartyPreset
            {
                id = "party_1",
                alias = "Đảng ủy Các cơ quan Đảng tỉnh",
                parent_party = "TỈNH ỦY...",
                party_name = "ĐẢNG ỦY CÁC CƠ QUAN ĐẢNG TỈNH",
                location = "...",
                code_prefix = "NQ/DU"
            });
            // party_1 and party_3 share the code prefix "NQ/DU" but have different ids, so both
            // are kept.
            d.agencies_party.Add(new AgencyPartyPreset
            {
                id = "party_2",
                alias = "Ban Thường vụ Tỉnh ủy",
                parent_party = "TỈNH ỦY...",
                party_name = "BAN THƯỜNG VỤ",
                location = "...",
                code_prefix = "NQ/TU"
            });
            d.agencies_party.Add(new AgencyPartyPreset
            {
                id = "party_3",
                alias = "Đảng ủy Xã/Phường/Đặc khu",
                parent_party = "TỈNH ỦY...",
                party_name = "ĐẢNG ỦY XÃ/PHƯỜNG...",
                location = "...",
                code_prefix = "NQ/DU"
            });
            d.agencies_party.Add(new AgencyPartyPreset
            {
                id = "party_4",
                alias = "Chi bộ Cơ sở (Trực thuộc)",
                parent_party = "ĐẢNG ỦY XÃ/PHƯỜNG...",
                party_name = "CHI BỘ...",
                location = "...",
                code_prefix = "NQ/CB"
            });

            // 3. Signers
            d.signers_list.Add(new SignerPreset
            {
                id = "sig_gdoc",
                alias = "1. Giám đốc - Đào Văn A",
                title = "GIÁM ĐỐC",
                position = "GIÁM ĐỐC",
                fullname = "Đào Văn A",
                signer_type = "Thủ trưởng đơn vị (GIÁM ĐỐC)"
            });
            // The "\r" splits the title into two lines: the signing formula first, then the
            // position.
            d.signers_list.Add(new SignerPreset
            {
                id = "sig_pgd",
                alias = "2. KT. Giám đốc - Phó Giám đốc (Đào Văn A)",
                title = "KT. GIÁM ĐỐC\rPHÓ GIÁM ĐỐC",
                position = "PHÓ GIÁM ĐỐC",
                fullname = "Đào Văn A",
                signer_type = "Ký thay Giám đốc (KT. GIÁM ĐỐC - PHÓ GIÁM ĐỐC)"
            });
            d.signers_list.Add(new SignerPreset
            {
                id = "sig_tgd_evn",
                alias = "3. Tổng Giám đốc - Đào Văn A",
                title = "TỔNG GIÁM ĐỐC",
                position = "TỔNG GIÁM ĐỐC",
                fullname = "Đào Văn A",
                signer_type = "Thủ trưởng Tập đoàn/Tổng công ty (TỔNG GIÁM ĐỐC)"
            });
            d.signers_list.Add(new SignerPreset
            {
                id = "sig_bo_truong",
                alias = "4. Bộ trưởng - Đào Văn A",
                title = "BỘ TRƯỞNG",
                position = "BỘ TRƯỞNG",
                fullname = "Đào Văn A",
                signer_type = "Thủ trưởng cấp Bộ (BỘ TRƯỞNG)"
            });
            d.signers_list.Add(new SignerPreset
            {
                id = "sig_thu_truong",
                alias = "5. KT. Bộ trưởng - Thứ trưởng (Đào Văn A)",
                title = "KT. BỘ TRƯỞNG\rTHỨ TRƯỞNG",
                position = "THỨ TRƯỞNG",
                fullname = "Đào Văn A",
                signer_type = "Ký thay Bộ trưởng (KT. BỘ TRƯỞNG - THỨ TRƯỞNG)"
            });
            d.signers_list.Add(new SignerPreset
            {
                id = "sig_cuc_truong",
                alias = "6. Cục trưởng - Đào Văn A",
                title = "CỤC TRƯỞNG",
                position = "CỤC TRƯỞNG",
                fullname = "Đào Văn A",
                signer_type = "Thủ trưởng cơ quan thuộc Bộ (CỤC TRƯỞNG)"
            });
            d.signers_list.Add(new SignerPreset
            {
                id = "sig_giam_doc",
                alias = "7. Giám đốc Sở - Đào Văn A",
                title = "GIÁM ĐỐC",
                position = "GIÁM ĐỐC",
                fullname = "Đào Văn A",
                signer_type = "Thủ trưởng trực tiếp (GIÁM ĐỐC / HIỆU TRƯỞNG / CHỦ TỊCH)"
            });
            d.signers_list.Add(new SignerPreset
            {
                id = "sig_chu_tich",
                alias = "8. Chủ tịch UBND - Đào Văn A",
                title = "TM. ỦY BAN NHÂN DÂN\rCHỦ TỊCH",
                position = "CHỦ TỊCH",
                fullname = "Đào Văn A",
                signer_type = "Ký thay mặt UBND (TM. ỦY BAN NHÂN DÂN - CHỦ TỊCH)"
            });
            d.signers_list.Add(new SignerPreset
            {
                id = "sig_bi_thu",
                alias = "9. Bí thư Tỉnh ủy - Đào Văn A",
                title = "T/M BAN CHẤP HÀNH\rBÍ THƯ",
                position = "BÍ THƯ",
                fullname = "Đào Văn A",
                signer_type = "Ký thay mặt Cấp ủy (T/M BAN CHẤP HÀNH - BÍ THƯ)"
            });
            d.signers_list.Add(new SignerPreset
            {
                id = "sig_party_btv",
                alias = "10. Phó Bí thư - T/M Ban Thường vụ (HD 05)",
                title = "T/M BAN THƯỜNG VỤ\rPHÓ BÍ THƯ",
                position = "PHÓ BÍ THƯ",
                fullname = "Đào Văn A",
                signer_type = "Ký thay mặt Ban Thường vụ (T/M BAN THƯỜNG VỤ - PHÓ BÍ THƯ)"
            });
            d.signers_list.Add(new SignerPreset
            {
                id = "sig_party_kt_vp",
                alias = "11. Phó Chánh VP - K/T Chánh Văn phòng (HD 05)",
                title = "K/T CHÁNH VĂN PHÒNG\rPHÓ CHÁNH VĂN PHÒNG",
                position = "PHÓ CHÁNH VĂN PHÒNG",
                fullname = "Đào Văn A",
                signer_type = "Ký thay Chánh Văn phòng Đảng"
            });
            d.signers_list.Add(new SignerPreset
            {
                id = "sig_party_tl_btv",
                alias = "12. Chánh Văn phòng - T/L Ban Thường vụ (HD 05)",
                title = "T/L BAN THƯỜNG VỤ\rCHÁNH VĂN PHÒNG",
                position = "CHÁNH VĂN PHÒNG",
                fullname = "Đào Văn A",
                signer_type = "Ký thừa lệnh Ban Thường vụ"
            });
            d.signers_list.Add(new SignerPreset
            {
                id = "sig_bi_thu_cb",
                alias = "13. Bí thư Chi bộ - Đào Văn A",
                title = "T/M CHI BỘ\rBÍ THƯ",
                position = "BÍ THƯ CHI BỘ",
                fullname = "Đào Văn A",
                signer_type = "Ký thay mặt Chi bộ (T/M CHI BỘ - BÍ THƯ)"
            });
            d.signers_list.Add(new SignerPreset
            {
                id = "sig_chanh_vp",
                alias = "14. Chánh Văn phòng - Đào Văn A",
                title = "TL. CHỦ TỊCH\rCHÁNH VĂN PHÒNG",
                position = "CHÁNH VĂN PHÒNG",
                fullname = "Đào Văn A",
                signer_type = "Ký thừa lệnh (TL. CHỦ TỊCH / GIÁM ĐỐC - CHÁNH VĂN PHÒNG)"
            });

            // 4. Recipients
            d.recipients_list.Add(new RecipientPreset
            {
                id = "rec_dalnelor",
                title = "Mẫu Nơi nhận EVN / DALNELOR",
                content = "- Như trên;\r- Giám đốc Công ty (để b/c);\r- Các Phó Giám đốc Công ty (để p/h c/đ);\r- Lưu: VT, KT."
            });
            // In recipient content, each "\r" starts a new "- " item.
            d.recipients_list.Add(new RecipientPreset
            {
                id = "rec_evn",
                title = "Mẫu Nơi nhận Tập đoàn EVN",
                content = "- Như Điều ...;\r- Hội đồng thành viên (để b/c);\r- Tổng Giám đốc, các PTGĐ;\r- Các Ban chức năng EVN;\r- Các đơn vị thành viên;\r- Lưu: VT, PC."
            });
            d.recipients_list.Add(new RecipientPreset
            {
                id = "rec_bo",
                title = "Mẫu Nơi nhận Cấp Bộ / Ngang Bộ",
                content = "- Như Điều ...;\r- Thủ tướng, các Phó Thủ tướng Chính phủ;\r- Văn phòng Trung ương Đảng và các Ban của Đảng;\r- Văn phòng Quốc hội, Văn phòng Chủ tịch nước;\r- Các Bộ, cơ quan ngang Bộ, cơ quan thuộc CP;\r- HĐND, UBND các tỉnh, thành phố trực thuộc TW;\r- Lưu: VT, PC."
            });
            d.recipients_list.Add(new RecipientPreset
            {
                id = "rec_cv",
                title = "Mẫu Nơi nhận Công văn thông dụng",
                content = "- Như kính gửi;\r- Giám đốc, các Phó Giám đốc;\r- Các phòng, ban, đơn vị trực thuộc;\r- UBND các xã, phường, đặc khu;\r- Lưu: VT, TH."
            });
            d.recipients_list.Add(new RecipientPreset
            {
                id = "rec_qd",
                title = "Mẫu Nơi nhận Quyết định ban hành",
                content = "- Như Điều 3;\r- Thường trực Tỉnh ủy, HĐND tỉnh, UBND tỉnh;\r- Các Sở, ban, ngành tỉnh;\r- UBND các xã, phường, đặc khu trực thuộc;\r- Lưu: VT, TCCB."
            });
            d.recipients_list.Add(new RecipientPreset
            {
                id = "rec_dang",
                title = "Mẫu Nơi nhận Chi bộ Đảng",
                content = "- Đảng ủy cấp trên (để b/c);\r- Các đồng chí đảng viên trong Chi bộ;\r- Lưu Chi bộ."
            });

            // Sizes are filled last, after every list is populated, so no default entry is
            // returned with a size of 0.
            NormalizePresetSizes(d);
            return d;
        }
    }
}
