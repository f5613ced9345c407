/*
 * Holds the spelling checker's static lookup data: a case-insensitive whitelist set of
 * abbreviations, industry terms, place names and brands, and three case-insensitive maps from a
 * wrong word or phrase to its replacement. The maps cover common misspellings, capitalizing a
 * title after "đồng chí", "ông" or "bà", and electric-power terms. A key can be one word or a
 * whole phrase, and a replacement can add words, as "giáo dục đào tạo" becoming "giáo dục và đào
 * tạo". A repeated-consonant regex and static flags, caches and locks for syllable, SQLite and
 * download state sit alongside, shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    // ===================================================================
    // CÔNG CỤ KIỂM TRA CHÍNH TẢ
    // ===================================================================
    public partial class SpellingChecker
    {
        // =================================================================
        // WHITELIST THUẬT NGỮ & VIẾT TẮT
        // =================================================================
        public static readonly HashSet<string> Whitelist = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            // === TỔ CHỨC ĐƠN VỊ & PHÂN HỆ EVN ===
            "evn", "evnnpc", "evnnspc", "evncpc", "evnspc", "evnhcm", "evnhanoi", "dalnelor", "npc",
            "npcetc", "tct", "dtc", "npt", "genso", "pecc", "hđqt", "hđnd", "ubnd", "bch", "cđ", "đtn", "bld",
            "btv", "đvt", "tnhh", "cp", "jsc", "nq", "qđ", "ct", "qc", "qyđ", "tc", "tb", "hd", "ctr", "kh", "pa",
            "đa", "da", "bc", "bb", "ttr", "hđ", "bgn", "btt", "guq", "gm", "ggt", "gnp", "gcn", "pg", "pc", "pb",
            "sy", "trs", "sl", "qđi", "đuqs", "qutw", "đuca", "đubp", "đu", "cb", "ubkt", "cqubkt", "btgdv",
            "bxdđ", "bcđ", "tb", "bnd", "tccs", "hvctqghcm", "đthvn", "đtnvn", "ttxvn", "vhlkhxhvn", "vhlkhcnvn",
            "ttct", "cqbptth", "btctu", "bnctu", "btgtu", "bdvtu", "vptu", "vptw", "ubkttw", "ubkttu", "tw", "tu",
            "hu", "qu", "đh", "kl", "tt", "gtr", "gtt", "rec", "recloser", "mba", "tba", "mbt", "mof", "re", "tu", "ti", "vt",
            
            // === THUẬT NGỮ NGÀNH ĐIỆN ===
            "aptomat", "scada", "rmu", "dcl", "fco", "lbfco", "csv", "vcb", "gcb", "rơle", "rơ-le", "role",
            "cb", "mcb", "mccb", "elcb", "ats", "ups", "inverter", "bhtd", "acsr", "xlpe", "pvc", "cad", "dwg",
            "gis", "trm", "rtu", "hmi", "plc", "dms", "ems", "amr", "ami", "mdms", "pmis", "cmis", "crm", "cskh",
            "erp", "eoffice", "d-office", "doffice", "hrms", "pmax", "pmin", "qmax", "qmin", "umax", "umin",
            "imax", "imin", "fmax", "fmin", "nmax", "nmin", "tmax", "tmin", "smax", "smin", "ptb", "qtb", "utb",
            "itb", "pdm", "pđm", "qdm", "qđm", "udm", "uđm", "idm", "iđm", "sdm", "sđm", "p1", "p2", "p3", "q1",
            "q2", "q3", "u1", "u2", "u3", "i1", "i2", "i3", "cosphi", "cosφ", "sinphi", "tgphi", "kv", "110kv",
            "220kv", "500kv", "35kv", "22kv", "10kv", "6kv", "0.4kv", "220v", "380v", "v", "a", "w", "kw", "mw", "gw",
            "kwh", "mwh", "gwh", "hz", "mva", "kva", "var", "kvar", "mvar", "kvarh", "mvarh", "vdc", "vac",
            "đz", "đza", "dzo", "xldd", "kcl",

            // === DANH TỪ TỔ CHỨC HÀNH CHÍNH & KINH DOANH ===
            "hba", "pda", "pct", "lct", "ktat", "bbbg", "bbnt",
            "qlvh", "qlda", "qldt", "qldda", "qtk", "tckt", "khtc", "khđt", "khdt", "tccb", "tthc", "csdl",
            "lan", "wan", "vpn", "it", "ot", "pccc", "atvsd", "atvsla", "atvld", "kcs", "ktgs", "atct", "pcap",
            "kt", "đđ", "đt", "vp", "at", "cntt", "ttkd", "bql", "đlh",

            // === HẠ TẦNG, THIẾT BỊ TRUNG THẾ ===
            "ppa", "cod", "toc", "scada", "ems", "dms", "gis", "tba", "mba", "rmu", "recloser", "lbs", "fco",
            "tu", "ti", "mof", "cb", "mcb", "mccb", "acb", "vcb", "bess", "ups", "ats",

            // === ĐƠN VỊ NGÀNH ĐIỆN ===
            "nldc", "eptc", "evn", "npt", "evnnpc", "evnspc", "evncpc", "evnhanoi", "evnhcmc", "dalnelor", "npc",
            "spc", "cpc", "a0", "a1", "a2", "a3", "discom", "genco", "genco1", "genco2", "genco3", "pecc",
            "pecc1", "pecc2", "pecc3", "pecc4", "erav", "moit", "evnit",

            // === ĐỊA DANH ===
            "ninh bình", "tam điệp", "nho quan", "gia viễn", "hoa lư", "yên khánh", "yên mô", "kim sơn",
            "đắk lắk", "đắk nông", "đắk", "lắk", "pleiku", "kon tum", "buôn ma thuột", "krông", "ea",

            // === ĐỊNH DẠNG TỆP, CÔNG NGHỆ & TIÊU CHUẨN ===
            "pdf", "doc", "docx", "xls", "xlsx", "ppt", "pptx", "zalo", "email", "website", "link", "app", "web",
            "online", "offline", "setup", "reset", "test", "addin", "add-in", "iso", "iec", "tcvn", "qcvn",
            "boong", "xoong", "coong",

            // === THƯƠNG HIỆU & DOANH NGHIỆP ===
            "vina", "vinaphone", "vinamilk", "vinaconex", "vinatex", "vinacomin", "vinataba", "vinalines",
            "vietel", "viettel", "mobifone", "fpt", "vnpt", "petrovietnam", "vietcombank", "agribank",
            "vietinbank", "bidv", "mbbank", "techcombank", "vpbank", "sacombank", "acb", "shb",

            // === VIẾT TẮT PHÒNG BAN & NGHIỆP VỤ ===
            "cntt", "đtxd", "kd&dvkh", "vhdn", "vttb", "tckt", "sxkd", "khvt", "cbcnv", "tlqlnb", "dvđl", "dsm",
            "dr", "atvslđ", "hlbvatlđ", "cbatct", "cbatbct", "atv", "qlrr", "ưckc", "pccc&cnch", "pctt&tkcn",
            "scl", "sctx", "bcnckt", "bcktkt", "tkkt", "tkbvtc-dt", "vtdr", "vt&cntt", "tđh&đk", "qtrr", "attt",
            "vp", "tcns", "kt", "ttbvpc", "kd", "at", "ktgsmbđ", "đt", "đđ", "cnttcđs"
        };

        // =================================================================
        // TẬP ÂM TIẾT GỐC (NẠP KHI CẦN)
        // =================================================================
        private static HashSet<string> _syllables = null;
        /// <summary>
        /// Lock object for the syllable set above, which starts as null to mean not yet built. Both
        /// are static, so every caller of SpellingChecker shares them. The lock is a private
        /// readonly object, so no outside code can take the same monitor. Filling _syllables under
        /// this lock, with a second null check inside the lock, keeps two threads from both seeing
        /// null and both building the set.
        /// </summary>
        private static readonly object _lockSyllables = new object();

        // Trạng thái nạp dữ liệu SQLite
        private static bool _sqliteLoaded = false;
        /// <summary>
        /// All SQLite state starts empty: _sqliteLoaded and this flag are false, the count below is
        /// 0, and the two buffers below hold no entries.
        /// </summary>
        private static bool _deepContextReady = false;
        /// <summary>
        /// Declared as long, so a count above int's maximum of 2,147,483,647 still fits without
        /// overflow.
        /// </summary>
        private static long _deepContextParams = 0;
        /// <summary>
        /// This lock is separate from _lockSyllables and _lockDownload. A thread holding this one
        /// does not block a thread that holds only one of the others, so SQLite loading, syllable
        /// loading and downloads only wait on their own kind of work.
        /// </summary>
        private static readonly object _lockSqlite = new object();

        // Bộ đệm dữ liệu nạp từ SQLite
        private static Dictionary<string, string> _sqliteConfusion = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// _sqliteConfusion has the same string-to-string shape as ConfusionPairs, and
        /// _sqliteBigrams maps a key to an int count. Unlike the public tables, neither field is
        /// readonly, so the whole dictionary can be swapped out as well as filled. With readonly,
        /// only the reference is fixed; the public tables' contents can still be changed through
        /// Add. OrdinalIgnoreCase folds letter case, so "Đ" matches "đ". It still compares code
        /// points, though, so "hoà" and "hòa", or precomposed and decomposed forms of one accented
        /// letter, are different keys. That is why ConfusionPairs can map "hoà" to "hòa".
        /// </summary>
        private static Dictionary<string, int> _sqliteBigrams = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        // =================================================================
        // CẶP TỪ DỄ NHẦM LẪN
        // =================================================================
        public static readonly Dictionary<string, string> ConfusionPairs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            // ===================================================================
            // === GROUP 1: BỔ SUNG ===
            // ===================================================================
            // Nhóm từ đơn
            { "bổ xung", "bổ sung" }, { "bô xung", "bổ sung" }, { "bo xung", "bổ sung" },
            // Nhóm cụm từ phổ biến
            { "bổ xung tiêu chuẩn", "bổ sung tiêu chuẩn" }, { "bổ xung ý kiến", "bổ sung ý kiến" },
            { "bổ xung hồ sơ", "bổ sung hồ sơ" }, { "bổ xung tài liệu", "bổ sung tài liệu" },
            { "bổ xung nội dung", "bổ sung nội dung" }, { "bổ xung thông tin", "bổ sung thông tin" },
            { "bổ xung thêm", "bổ sung thêm" }, { "đề nghị bổ xung", "đề nghị bổ sung" },
            { "cần bổ xung", "cần bổ sung" }, { "xin bổ xung", "xin bổ sung" },
            { "tiến hành bổ xung", "tiến hành bổ sung" }, { "văn bản bổ xung", "văn bản bổ sung" },

            // ===================================================================
            // === GROUP 2: SẢN SUẤT ===
            // ===================================================================
            { "sản suất", "sản xuất" },
            { "sản suất kinh doanh", "sản xuất kinh doanh" },
            { "kế hoạch sản suất", "kế hoạch sản xuất" },
            { "tổ chức sản suất", "tổ chức sản xuất" },
            { "điều hành sản suất", "điều hành sản xuất" },
            { "trực ban sản suất", "trực ban sản xuất" },
            { "năng xuất", "năng suất" },
            { "lăng xuất", "năng suất" },
            { "năng xuất lao động", "năng suất lao động" },
            { "sơ xuất", "sơ suất" },
            { "xơ xuất", "sơ suất" },
            { "xơ suất", "sơ suất" },
            { "sắp sếp", "sắp xếp" },
            { "xắp xếp", "sắp xếp" },
            { "xắp đặt", "sắp đặt" },
            { "sắp sếp nhân sự", "sắp xếp nhân sự" },
            { "sử lý", "xử lý" },
            { "xử dụng", "sử dụng" },
            { "xửa chữa", "sửa chữa" },
            { "xửa sang", "sửa sang" },
            { "xửa đổi", "sửa đổi" },
            { "xát sao", "sát sao" },
            { "theo dõi xát sao", "theo dõi sát sao" },
            { "chỉ đạo xát sao", "chỉ đạo sát sao" },
            { "sơ xài", "sơ sài" },
            { "xơ sài", "sơ sài" },
            { "báo cáo xơ sài", "báo cáo sơ sài" },
            { "suất sắc", "xuất sắc" },
            { "xuất xắc", "xuất sắc" },
            { "súc sắc", "xuất sắc" },
            { "hoàn thành suất sắc", "hoàn thành xuất sắc" },
            { "hoàn thành xuất xắc", "hoàn thành xuất sắc" },
            { "xuất ăn", "suất ăn" },
            { "xuất ăn ca", "suất ăn ca" },
            { "xuất học bổng", "suất học bổng" },
            { "xuất vé", "suất vé" },
            { "xuất chiếu", "suất chiếu" },
            { "xuất đầu tư", "suất đầu tư" },
            { "chính sác", "chính xác" },
            { "sác nhận", "xác nhận" },
            { "sác minh", "xác minh" },
            { "sác thực", "xác thực" },
            { "sác suất", "xác suất" },
            { "sai xót", "sai sót" },
            { "thiếu xót", "thiếu sót" },
            { "để xảy ra sai xót", "để xảy ra sai sót" },
            { "nghiêm túc rút kinh nghiệm thiếu xót", "nghiêm túc rút kinh nghiệm thiếu sót" },
            { "xơ khai", "sơ khai" },
            { "xơ kết", "sơ kết" },
            { "hội nghị xơ kết", "hội nghị sơ kết" },
            { "xơ bộ", "sơ bộ" },
            { "đánh giá xơ bộ", "đánh giá sơ bộ" },
            { "sáng lạng", "xán lạn" },
            { "xáng lạn", "xán lạn" },
            { "tương lai sáng lạng", "tương lai xán lạn" },
            { "giám xát", "giám sát" },
            { "quan xát", "quan sát" },
            { "giám xát thi công", "giám sát thi công" },
            { "xum xuê", "sum suê" },
            { "sung khắc", "xung khắc" },
            { "chia xẻ", "chia sẻ" },
            { "chia xẻ kinh nghiệm", "chia sẻ kinh nghiệm" },
            { "san xẻ", "san sẻ" },
            { "xúc tích", "súc tích" },
            { "ngắn gọn xúc tích", "ngắn gọn súc tích" },
            { "sét duyệt", "xét duyệt" },
            { "hội đồng sét duyệt", "hội đồng xét duyệt" },
            { "sét xử", "xét xử" },
            { "xét sử", "xét xử" },
            { "suy sét", "suy xét" },
            { "suất thân", "xuất thân" },
            { "suất phát", "xuất phát" },
            { "suất bến", "xuất bến" },
            { "suất khẩu", "xuất khẩu" },
            { "suất xứ", "xuất xứ" },
            { "nguồn gốc suất xứ", "nguồn gốc xuất xứ" },
            { "sung đột", "xung đột" },
            { "sung kích", "xung kích" },
            { "đoàn viên sung kích", "đoàn viên xung kích" },
            { "sung phong", "xung phong" },
            { "sung quanh", "xung quanh" },
            { "xung túc", "sung túc" },
            { "xung sướng", "sung sướng" },
            { "xung mãn", "sung mãn" },
            { "xung công quỹ", "sung công quỹ" },
            { "tịch thu xung công", "tịch thu sung công" },
            { "sát nhập", "sáp nhập" },
            { "sát nhập đơn vị", "sáp nhập đơn vị" },
            { "sát nhập phòng ban", "sáp nhập phòng ban" },
            { "cọ sát", "cọ xát" },
            { "sát gạo", "xát gạo" },
            { "xát phạt", "sát phạt" },
            { "đường xá", "đường sá" },
            { "phố sá", "phố xá" },
            { "quán sá", "quán xá" },
            { "nói xuông", "nói suông" },
            { "nước suôi", "nước xuôi" },
            { "suôi ngược", "xuôi ngược" },
            { "xuôn xẻ", "suôn sẻ" },
            { "suôn xẻ", "suôn sẻ" },
            { "xuôn sẻ", "suôn sẻ" },
            { "công việc xuôn xẻ", "công việc suôn sẻ" },
            { "sao xuyến", "xao xuyến" },
            { "sao động", "xao động" },
            { "sốn sang", "xốn xang" },
            { "xốt xắng", "sốt sắng" },
            { "xồn xột", "sồn sột" },
            { "sào sạc", "xào xạc" },
            { "sào nấu", "xào nấu" },
            { "sào sới", "xào xới" },
            { "sao sác", "xao xác" },
            { "siêu vẹo", "xiêu vẹo" },
            { "siêu lòng", "xiêu lòng" },
            { "xiêu việt", "siêu việt" },
            { "xiêu âm", "siêu âm" },
            { "xiêu dẫn", "siêu dẫn" },
            { "xiêu cao áp", "siêu cao áp" },
            { "đường dây xiêu cao áp", "đường dây siêu cao áp" },
            { "xứ mệnh", "sứ mệnh" },
            { "xứ mạng", "sứ mạng" },
            { "xứ giả", "sứ giả" },
            { "xum họp", "sum họp" },
            { "xum vầy", "sum vầy" },
            { "xăm xắp", "săm sắp" },
            { "xăm xoi", "săm soi" },
            { "xoi mói", "soi mói" },

            // ===================================================================
            // === GROUP 3: CHANG/TRANG ===
            // ===================================================================
            // CHÂN THÀNH
            { "trân thành", "chân thành" },
            { "trân thành cảm ơn", "chân thành cảm ơn" },
            { "xin trân thành cảm ơn", "xin chân thành cảm ơn" },
            // TRÂN TRỌNG
            { "chân trọng", "trân trọng" },
            { "chân trọng kính chào", "trân trọng kính chào" },
            { "chân trọng cảm ơn", "trân trọng cảm ơn" },
            // TRỰC BAN/CA/NHẬT/CHỈ HUY
            { "chực ban", "trực ban" },
            { "chực ca", "trực ca" },
            { "chực nhật", "trực nhật" },
            { "chực chỉ huy", "trực chỉ huy" },
            { "chực tiếp", "trực tiếp" },
            { "chực vận hành", "trực vận hành" },
            { "chực điều độ", "trực điều độ" },
            { "chực tiếp điện", "trực tiếp điện" },
            { "chực thuộc", "trực thuộc" },
            { "đơn vị chực thuộc", "đơn vị trực thuộc" },
            // TRÁCH NHIỆM/TRÌNH/TRUNG/TRĂN TRỞ
            { "chách nhiệm", "trách nhiệm" },
            { "nâng cao chách nhiệm", "nâng cao trách nhiệm" },
            { "tinh thần chách nhiệm", "tinh thần trách nhiệm" },
            { "chình chiếu", "trình chiếu" },
            { "chình duyệt", "trình duyệt" },
            { "chình bày", "trình bày" },
            { "chình ký", "trình ký" },
            { "tờ chình", "tờ trình" },
            { "chung thực", "trung thực" },
            { "chung thành", "trung thành" },
            { "chung kiên", "trung kiên" },
            { "chong sáng", "trong sáng" },
            { "chăn chở", "trăn trở" },
            // TRƯỞNG/CH PHÓ/TRI/CHI/TRUYỀN/TRỨNG
            { "chưởng thành", "trưởng thành" },
            { "chưởng ban", "trưởng ban" },
            { "chưởng phòng", "trưởng phòng" },
            { "chó phòng", "phó phòng" },
            { "chi thức", "tri thức" },
            { "tri trả", "chi trả" },
            { "triết khấu", "chiết khấu" },
            { "tri phối", "chi phối" },
            { "tri tiết", "chi tiết" },
            { "chuyền đạt", "truyền đạt" },
            { "chuyền tải", "truyền tải" },
            { "chuyền tải điện", "truyền tải điện" },
            { "tổng công ty chuyền tải", "tổng công ty truyền tải" },
            { "chuyền hình", "truyền hình" },
            { "triển nhượng", "chuyển nhượng" },
            // TRỨNG/TRỤ/TRÁ/CHÍ
            { "trững trạc", "chững chạc" },
            { "chải nghiệm", "trải nghiệm" },
            { "chải qua", "trải qua" },
            { "chụ trì", "chủ trì" },
            { "trủ trì", "chủ trì" },
            { "trủ trì cuộc họp", "chủ trì cuộc họp" },
            { "trủ trương", "chủ trương" },
            { "trủ yếu", "chủ yếu" },
            { "trọng chách", "trọng trách" },
            { "chang trọng", "trang trọng" },
            // CHA/CHỮA/CHỨNG/CHƯNG/TRAU
            { "cha cứu", "tra cứu" },
            { "cha xét", "tra xét" },
            { "chữa chị", "chữa trị" },
            { "chừng phạt", "trừng phạt" },
            { "chừng trị", "trừng trị" },
            { "chưng bày", "trưng bày" },
            { "chưng cầu", "trưng cầu" },
            { "trưng cất", "chưng cất" },
            { "chau chuốt", "trau chuốt" },
            { "trau chút", "trau chuốt" },
            { "trăm trút", "chăm chút" },
            { "trắt triu", "chắt chiu" },
            { "chơ cháo", "trơ tráo" },
            { "chơ chọi", "trơ trọi" },
            { "trênh vênh", "chênh vênh" },
            { "trập trờn", "chập chờn" },
            { "chập chùng", "trập trùng" },
            { "trập trững", "chập chững" },
            { "trênh lệch", "chênh lệch" },
            { "chôi chảy", "trôi chảy" },
            { "chòn chịa", "tròn trịa" },
            { "trứng minh", "chứng minh" },
            { "chứng gà", "trứng gà" },
            { "triến tranh", "chiến tranh" },
            { "chanh chấp", "tranh chấp" },
            { "chanh đấu", "tranh đấu" },
            { "chanh luận", "tranh luận" },
            { "trú trọng", "chú trọng" },
            { "chú ngụ", "trú ngụ" },
            { "tạm chú", "tạm trú" },
            { "thường chú", "thường trú" },
            { "cư chú", "cư trú" },
            { "chú ẩn", "trú ẩn" },
            { "trú thích", "chú thích" },
            { "trú giải", "chú giải" },
            { "trú ý", "chú ý" },
            { "trăm chỉ", "chăm chỉ" },
            { "trỉ đạo", "chỉ đạo" },
            { "chung ương", "trung ương" },
            { "cơ quan chung ương", "cơ quan trung ương" },
            { "chung tâm", "trung tâm" },
            { "chung gian", "trung gian" },
            { "chung cấp", "trung cấp" },
            { "trung cuộc", "chung cuộc" },
            { "trung quy", "chung quy" },
            { "trung sống", "chung sống" },
            { "trung sức", "chung sức" },
            { "trung lòng", "chung lòng" },
            { "trung tay", "chung tay" },
            { "giã tâm", "dã tâm" },

            // ===================================================================
            // === GROUP 4: DAO/DA ===
            // ===================================================================
            // DAO NHẬN
            { "dao dịch", "giao dịch" },
            { "dao nhận", "giao nhận" },
            { "dao nộp", "giao nộp" },
            { "dao phó", "giao phó" },
            { "dao thoa", "giao thoa" },
            { "dao thông", "giao thông" },
            { "dao tiếp", "giao tiếp" },
            // DA
            { "da tăng", "gia tăng" },
            { "da hạn", "gia hạn" },
            { "da cố", "gia cố" },
            { "da nhập", "gia nhập" },
            // GIÁN/DÁN/DẢN/DÂN/DỤNG/DÁNH
            { "gián tem", "dán tem" },
            { "dản dị", "giản dị" },
            { "dam dữ", "giam giữ" },
            { "dành dật", "giành giật" },
            { "dành giật", "giành giật" },
            { "để giành", "để dành" },
            { "giành dụm", "dành dụm" },
            { "giành riêng", "dành riêng" },
            { "giành cho", "dành cho" },
            // DANH/DÂNH/DÁNH
            { "danh giới", "ranh giới" },
            { "ranh lam", "danh lam" },
            { "dèn luyện", "rèn luyện" },
            { "dung động", "rung động" },
            { "dập khuôn", "rập khuôn" },
            { "dải dác", "rải rác" },
            { "rải đất", "dải đất" },
            { "dóng trống", "gióng trống" },
            { "dòng dống", "dòng giống" },
            // DỮ/GIỮ/GÌN
            { "dữ dìn", "giữ gìn" },
            { "giữ dìn", "giữ gìn" },
            { "dữ gìn", "giữ gìn" },
            { "dấu diếm", "giấu giếm" },
            { "dấu giếm", "giấu giếm" },
            { "dục dã", "giục giã" },
            { "dãy dụa", "giãy giụa" },
            { "giò xét", "dò xét" },
            { "giò giẫm", "dò dẫm" },
            { "giấu ấn", "dấu ấn" },
            { "giấu vết", "dấu vết" },
            { "giấu hiệu", "dấu hiệu" },
            { "che dấu", "che giấu" },
            { "chôn dấu", "chôn giấu" },
            { "cất dấu", "cất giấu" },
            { "dán tiếp", "gián tiếp" },
            { "đo đếm dán tiếp", "đo đếm gián tiếp" },

            // ===================================================================
            // === GROUP 5: NẮP/NỔ/NĂNG ===
            // ===================================================================
            { "nắp đặt", "lắp đặt" },
            { "nắp đặt thiết bị", "lắp đặt thiết bị" },
            { "nắp ráp", "lắp ráp" },
            { "lồng nàn", "nồng nàn" },
            { "nắng nghe", "lắng nghe" },
            { "nắng đọng", "lắng đọng" },
            { "nổ lực", "nỗ lực" },
            { "lỗ lực", "nỗ lực" },
            { "hết sức nổ lực", "hết sức nỗ lực" },
            { "lăng khiếu", "năng khiếu" },
            { "lăng động", "năng động" },
            { "lăng lượng", "năng lượng" },
            { "nực lượng", "lực lượng" },
            { "nãnh đạo", "lãnh đạo" },
            { "nuật nệ", "luật lệ" },
            { "niên nạc", "liên lạc" },
            { "nưu trữ", "lưu trữ" },
            { "nưu ý", "lưu ý" },
            { "nao động", "lao động" },
            { "an toàn nao động", "an toàn lao động" },
            { "lêu rõ", "nêu rõ" },
            { "lêu trên", "nêu trên" },
            { "lói trên", "nói trên" },
            { "suy nghỉ", "suy nghĩ" },
            { "đổ đạt", "đỗ đạt" },

            // ===================================================================
            // === GROUP 6: KỸ/KỶ ===
            // ===================================================================
            { "kỷ thuật", "kỹ thuật" },
            { "mỷ thuật", "mỹ thuật" },
            { "kỷ năng", "kỹ năng" },
            { "kỷ xảo", "kỹ xảo" },
            { "kỷ sư", "kỹ sư" },
            { "kỹ niệm", "kỷ niệm" },
            { "kỹ luật", "kỷ luật" },
            { "kỹ cương", "kỷ cương" },
            { "kỹ lục", "kỷ lục" },
            { "kỹ yếu", "kỷ yếu" },
            { "kỷ lưỡng", "kỹ lưỡng" },
            { "chuẩn bị kĩ", "chuẩn bị kỹ" },

            // ===================================================================
            // === GROUP 7: CƠ SỞ/CƠ XỞ ===
            // ===================================================================
            { "cơ xở", "cơ sở" },
            { "cơ xở dữ liệu", "cơ sở dữ liệu" },
            { "cơ xở hạ tầng", "cơ sở hạ tầng" },
            { "bạc mạng", "bạt mạng" },
            { "vãng cảnh", "vãn cảnh" },
            { "vãng cảnh chùa", "vãn cảnh chùa" },
            { "chín chu", "chỉn chu" },
            { "làm việc chín chu", "làm việc chỉn chu" },
            { "thăm quan", "tham quan" },
            { "tổ chức thăm quan", "tổ chức tham quan" },
            { "chuẩn đoán", "chẩn đoán" },
            { "chuẩn đoán sự cố", "chẩn đoán sự cố" },
            { "vô hình chung", "vô hình trung" },
            { "tựu chung", "tựu trung" },
            { "đề huê", "đề huề" },
            { "công cọng", "công cộng" },
            { "hành chính công cọng", "hành chính công cộng" },
            { "cộng hoà", "cộng hòa" },
            { "chuẩn hoá", "chuẩn hóa" },
            { "hoà", "hòa" },
            { "hài hoà", "hài hòa" },
            { "hoà bình", "hòa bình" },
            { "điều hoà", "điều hòa" },
            { "bão hoà", "bão hòa" },
            { "hoà hợp", "hòa hợp" },
            { "hoà mạng", "hòa mạng" },
            { "hoà giải", "hòa giải" },
            { "hoà nhập", "hòa nhập" },
            { "hoà tan", "hòa tan" },
            { "hoà khí", "hòa khí" },
            { "hoà thuận", "hòa thuận" },
            { "hoà âm", "hòa âm" },
            { "hoà hoãn", "hòa hoãn" },
            { "hoà đồng", "hòa đồng" },
            { "công vắn", "công văn" },
            { "công vân", "công văn" },
            { "công vấn", "công văn" },
            { "công vẫn", "công văn" },
            { "công van", "công văn" },
            { "cong văn", "công văn" },
            { "văn ban", "văn bản" },
            { "văn bãn", "văn bản" },
            { "van bản", "văn bản" },
            { "qui định", "quy định" },
            { "thể thưc", "thể thức" },
            { "thể thuc", "thể thức" },
            { "thưc hiện", "thực hiện" },
            { "thực hiên", "thực hiện" },
            { "thực hien", "thực hiện" },
            { "thưc hiên", "thực hiện" },
            { "triên khai", "triển khai" },
            { "trien khai", "triển khai" },
            { "căn cư", "căn cứ" },
            { "căn cu", "căn cứ" },
            { "trách nhiêm", "trách nhiệm" },
            { "trach nhiệm", "trách nhiệm" },
            { "trách nhiem", "trách nhiệm" },
            { "nhiêm vụ", "nhiệm vụ" },
            { "nhiệm vu", "nhiệm vụ" },
            { "nhiem vụ", "nhiệm vụ" },
            { "kế họach", "kế hoạch" },
            { "kê hoạch", "kế hoạch" },
            { "ke hoạch", "kế hoạch" },
            { "họat động", "hoạt động" },
            { "hoạt đông", "hoạt động" },
            { "hoat động", "hoạt động" },
            { "thong kê", "thống kê" },
            { "thong ke", "thống kê" },
            { "thông ke", "thống kê" },
            { "thống ke", "thống kê" },
            { "bảng thong kê", "bảng thống kê" },
            { "bảng thong ke", "bảng thống kê" },
            { "bảng thông ke", "bảng thống kê" },
            { "số liệu thong kê", "số liệu thống kê" },
            { "số liệu thong ke", "số liệu thống kê" },
            { "số liệu thông ke", "số liệu thống kê" },
            { "kết quả thong kê", "kết quả thống kê" },
            { "kết quả thong ke", "kết quả thống kê" },
            { "kết quả thông ke", "kết quả thống kê" },
            { "báo cáo thong kê", "báo cáo thống kê" },
            { "báo cáo thong ke", "báo cáo thống kê" },
            { "báo cáo thông ke", "báo cáo thống kê" },
            { "công tác thong kê", "công tác thống kê" },
            { "công tác thông ke", "công tác thống kê" },
            { "chuyên viên thong kê", "chuyên viên thống kê" },
            { "hệ thông", "hệ thống" },
            { "hệ thong", "hệ thống" },
            { "hê thống", "hệ thống" },
            { "hê thong", "hệ thống" },
            { "hệ thổng", "hệ thống" },
            { "thông nhất", "thống nhất" },
            { "thong nhất", "thống nhất" },
            { "thông nhat", "thống nhất" },
            { "thong nhat", "thống nhất" },
            { "thông nhât", "thống nhất" },
            { "quyêt định", "quyết định" },
            { "quyêt đinh", "quyết định" },
            { "quyết đinh", "quyết định" },
            { "quyet định", "quyết định" },
            { "quyet đinh", "quyết định" },
            { "nghi định", "nghị định" },
            { "nghi đinh", "nghị định" },
            { "nghị đinh", "nghị định" },
            { "nghi dinh", "nghị định" },
            { "hướng dân", "hướng dẫn" },
            { "hướng dãn", "hướng dẫn" },
            { "hương dẫn", "hướng dẫn" },
            { "huong dẫn", "hướng dẫn" },
            { "tiêu chuân", "tiêu chuẩn" },
            { "tiêu chuan", "tiêu chuẩn" },
            { "tieu chuẩn", "tiêu chuẩn" },
            { "tieu chuan", "tiêu chuẩn" },
            { "quy chuân", "quy chuẩn" },
            { "quy chuan", "quy chuẩn" },
            { "phương tiên", "phương tiện" },
            { "phương tien", "phương tiện" },
            { "phuong tiện", "phương tiện" },
            { "phuong tien", "phương tiện" },
            { "điều kiên", "điều kiện" },
            { "điều kien", "điều kiện" },
            { "dieu kiện", "điều kiện" },
            { "phát triên", "phát triển" },
            { "phát trien", "phát triển" },
            { "nghiên cưu", "nghiên cứu" },
            { "nghiên cuu", "nghiên cứu" },
            { "nghien cứu", "nghiên cứu" },
            { "báo cao", "báo cáo" },
            { "bao cáo", "báo cáo" },
            { "tờ trinh", "tờ trình" },
            { "to trình", "tờ trình" },
            { "to trinh", "tờ trình" },
            { "giấy mơi", "giấy mời" },
            { "giây mời", "giấy mời" },
            { "giấy giơi thiệu", "giấy giới thiệu" },
            { "giấy giơi thiêu", "giấy giới thiệu" },
            { "giấy giới thiêu", "giấy giới thiệu" },
            { "biên ban", "biên bản" },
            { "công điên", "công điện" },
            { "công dien", "công điện" },
            { "cong điện", "công điện" },
            { "kính gởi", "kính gửi" },
            { "kính gữi", "kính gửi" },
            { "kính gưi", "kính gửi" },
            { "chỉ đao", "chỉ đạo" },
            { "chi đạo", "chỉ đạo" },
            { "phê duyêt", "phê duyệt" },
            { "phe duyệt", "phê duyệt" },
            { "phê duyet", "phê duyệt" },
            { "hiệu lưc", "hiệu lực" },
            { "hieu lực", "hiệu lực" },
            { "hiệu luc", "hiệu lực" },
            { "ban hanh", "ban hành" },
            { "ban hảnh", "ban hành" },
            { "chính xách", "chính sách" },
            { "chính xach", "chính sách" },
            { "đáp ưng", "đáp ứng" },
            { "đap ứng", "đáp ứng" },
            { "hưởng ưng", "hưởng ứng" },
            { "hương ứng", "hưởng ứng" },

            // === ĐÀO TẠO & GIÁO DỤC ===
            { "đào tao", "đào tạo" },
            { "dào tạo", "đào tạo" },
            { "dào tao", "đào tạo" },
            { "đào tao nghề", "đào tạo nghề" },
            { "dào tạo nghề", "đào tạo nghề" },
            { "đào tao cán bộ", "đào tạo cán bộ" },
            { "dào tạo cán bộ", "đào tạo cán bộ" },
            { "công tác đào tao", "công tác đào tạo" },
            { "công tác dào tạo", "công tác đào tạo" },
            { "kế hoạch đào tao", "kế hoạch đào tạo" },
            { "kế hoạch dào tạo", "kế hoạch đào tạo" },
            { "chương trình đào tao", "chương trình đào tạo" },
            { "chương trình dào tạo", "chương trình đào tạo" },
            { "cơ sở đào tao", "cơ sở đào tạo" },
            { "cơ sở dào tạo", "cơ sở đào tạo" },
            { "khóa đào tao", "khóa đào tạo" },
            { "khóa dào tạo", "khóa đào tạo" },
            { "lớp đào tao", "lớp đào tạo" },
            { "lớp dào tạo", "lớp đào tạo" },
            { "ngành đào tao", "ngành đào tạo" },
            { "ngành dào tạo", "ngành đào tạo" },
            { "giáo dục đào tao", "giáo dục và đào tạo" },
            { "giáo dục dào tạo", "giáo dục và đào tạo" },
            { "giáo dục và đào tao", "giáo dục và đào tạo" },
            { "giáo dục và dào tạo", "giáo dục và đào tạo" },
            { "sở giáo dục đào tao", "sở giáo dục và đào tạo" },
            { "sở giáo dục và đào tao", "sở giáo dục và đào tạo" },
            { "sở giáo dục đào tạo", "sở giáo dục và đào tạo" },
            { "sở giáo dục dào tạo", "sở giáo dục và đào tạo" },
            { "sở giáo dục và dào tạo", "sở giáo dục và đào tạo" },
            { "phòng giáo dục đào tao", "phòng giáo dục và đào tạo" },
            { "phòng giáo dục và đào tao", "phòng giáo dục và đào tạo" },
            { "phòng giáo dục đào tạo", "phòng giáo dục và đào tạo" },
            { "phòng giáo dục dào tạo", "phòng giáo dục và đào tạo" },
            { "phòng giáo dục và dào tạo", "phòng giáo dục và đào tạo" },
            { "bộ giáo dục đào tao", "bộ giáo dục và đào tạo" },
            { "bộ giáo dục và đào tao", "bộ giáo dục và đào tạo" },
            { "bộ giáo dục đào tạo", "bộ giáo dục và đào tạo" },
            { "bộ giáo dục dào tạo", "bộ giáo dục và đào tạo" },
            { "bộ giáo dục và dào tạo", "bộ giáo dục và đào tạo" },

            // === ĐÀO ===
            { "dào bới", "đào bới" },
            { "dào đất", "đào đất" },
            { "dào hầm", "đào hầm" },
            { "dào mương", "đào mương" },
            { "dào hào", "đào hào" },
            { "dào giếng", "đào giếng" },
            { "dào móng", "đào móng" },
            { "dào ngũ", "đào ngũ" },
            { "dào thải", "đào thải" },
            { "dào sâu", "đào sâu" },
            { "dào mỏ", "đào mỏ" },
            { "dào vàng", "đào vàng" },
            { "dào xới", "đào xới" },
            { "dào khoét", "đào khoét" },
            { "dào ao", "đào ao" },

            // === ĐIỀU HÀNH/ĐƯỜNG/ĐẦU/TRÊN/TRÁCH ===
            { "diều hành", "điều hành" },
            { "dường dây", "đường dây" },
            { "dầu tư", "đầu tư" },
            { "dơn vị", "đơn vị" },
            { "dổi mới", "đổi mới" },
            { "dối tác", "đối tác" },
            { "dịa phương", "địa phương" },
            { "dại diện", "đại diện" },
            { "dề xuất", "đề xuất" },
            { "dề nghị", "đề nghị" },
            { "dảm bảo", "đảm bảo" },
            { "dồng chí", "đồng chí" },
            { "dánh giá", "đánh giá" },
            { "dăng ký", "đăng ký" },
            { "dịnh kỳ", "định kỳ" },
            { "dột xuất", "đột xuất" },
            { "dính kèm", "đính kèm" },
            { "diện lực", "điện lực" },
            { "dúng quy định", "đúng quy định" },
            { "dủ điều kiện", "đủ điều kiện" }
        };

        // ===================================================================
        // BẢNG VIẾT HOA CHỨC VỤ GIỮA CÂU
        // ===================================================================
        public static readonly Dictionary<string, string> ChucVuMidSentence = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            // Giám đốc
            { "đồng chí giám đốc", "đồng chí Giám đốc" },
            { "ông giám đốc", "ông Giám đốc" },
            { "bà giám đốc", "bà Giám đốc" },
            // Phó giám đốc
            { "đồng chí phó giám đốc", "đồng chí Phó Giám đốc" },
            { "ông phó giám đốc", "ông Phó Giám đốc" },
            { "bà phó giám đốc", "bà Phó Giám đốc" },
            // Tổng giám đốc
            { "đồng chí tổng giám đốc", "đồng chí Tổng Giám đốc" },
            { "ông tổng giám đốc", "ông Tổng Giám đốc" },
            { "bà tổng giám đốc", "bà Tổng Giám đốc" },
            // Phó tổng giám đốc
            { "đồng chí phó tổng giám đốc", "đồng chí Phó Tổng Giám đốc" },
            { "ông phó tổng giám đốc", "ông Phó Tổng Giám đốc" },
            { "bà phó tổng giám đốc", "bà Phó Tổng Giám đốc" },
            // Chủ tịch
            { "đồng chí chủ tịch", "đồng chí Chủ tịch" },
            { "ông chủ tịch", "ông Chủ tịch" },
            { "bà chủ tịch", "bà Chủ tịch" },
            // Phó chủ tịch
            { "đồng chí phó chủ tịch", "đồng chí Phó Chủ tịch" },
            { "ông phó chủ tịch", "ông Phó Chủ tịch" },
            { "bà phó chủ tịch", "bà Phó Chủ tịch" },
            // Bí thư
            { "đồng chí bí thư", "đồng chí Bí thư" },
            { "ông bí thư", "ông Bí thư" },
            { "bà bí thư", "bà Bí thư" },
            // Phó bí thư
            { "đồng chí phó bí thư", "đồng chí Phó Bí thư" },
            { "ông phó bí thư", "ông Phó Bí thư" },
            { "bà phó bí thư", "bà Phó Bí thư" },
            // Trưởng phòng
            { "đồng chí trưởng phòng", "đồng chí Trưởng phòng" },
            { "ông trưởng phòng", "ông Trưởng phòng" },
            { "bà trưởng phòng", "bà Trưởng phòng" },
            // Phó trưởng phòng
            { "đồng chí phó trưởng phòng", "đồng chí Phó Trưởng phòng" },
            { "ông phó trưởng phòng", "ông Phó Trưởng phòng" },
            { "bà phó trưởng phòng", "bà Phó Trưởng phòng" },
            // Trưởng ban
            { "đồng chí trưởng ban", "đồng chí Trưởng ban" },
            { "ông trưởng ban", "ông Trưởng ban" },
            { "bà trưởng ban", "bà Trưởng ban" },
            // Phó ban
            { "đồng chí phó ban", "đồng chí Phó ban" },
            { "ông phó ban", "ông Phó ban" },
            { "bà phó ban", "bà Phó ban" }
        };

        // =================================================================
        // THUẬT NGỮ NGÀNH ĐIỆN
        // =================================================================
        public static readonly Dictionary<string, string> NganhDienTerms = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            // === BIẾN ÁP & ĐO ĐẾM ===
            { "biến ấp", "biến áp" }, { "biến ap", "biến áp" }, { "biên áp", "biến áp" },
            { "máy biến ấp", "máy biến áp" }, { "máy biến ap", "máy biến áp" }, { "máy biên áp", "máy biến áp" },
            { "trạm biến ấp", "trạm biến áp" }, { "trạm biến ap", "trạm biến áp" }, { "trạm biên áp", "trạm biến áp" },
            { "biến dòng điên", "biến dòng điện" }, { "biến dòng dien", "biến dòng điện" }, { "biến điện ap", "biến điện áp" }, { "biến điên áp", "biến điện áp" },
            { "công to", "công tơ" }, { "công to điện tử", "công tơ điện tử" }, { "công to điên tử", "công tơ điện tử" }, { "công tở", "công tơ" }, { "cong tơ", "công tơ" },
            { "đo đem", "đo đếm" }, { "đo đếm điên", "đo đếm điện" }, { "đo đếm dien", "đo đếm điện" }, { "hệ thống đo đem", "hệ thống đo đếm" }, { "hệ thông đo đếm", "hệ thống đo đếm" }, { "hệ thống đo đếm điên", "hệ thống đo đếm điện" },

            // === ĐÓNG CẮT & BẢO VỆ ===
            { "áptomát", "aptomat" }, { "áp tô mát", "aptomat" }, { "áp-tô-mát", "aptomat" }, { "ap to mat", "aptomat" },
            { "dơ le", "rơ le" }, { "dơ-le", "rơ le" }, { "dơle", "rơ le" }, { "rơle", "rơ le" }, { "rơ-le", "rơ le" },
            { "máy căt", "máy cắt" }, { "máy cat", "máy cắt" }, { "may cắt", "máy cắt" },
            { "dao cách li", "dao cách ly" }, { "dao cach ly", "dao cách ly" },
            { "câu chì", "cầu chì" }, { "cầu tri", "cầu chì" },
            { "ngắn mach", "ngắn mạch" }, { "ngăn mạch", "ngắn mạch" },

            // === TIẾP ĐỊA & AN TOÀN ĐIỆN ===
            { "tiếp đia", "tiếp địa" }, { "tiêp địa", "tiếp địa" }, { "tiep địa", "tiếp địa" }, { "tiếp đĩa", "tiếp địa" }, { "tiếp điạ", "tiếp địa" },
            { "điạ bàn", "địa bàn" }, { "điạ phương", "địa phương" }, { "điạ điểm", "địa điểm" }, { "điạ chỉ", "địa chỉ" }, { "điạ lý", "địa lý" }, { "điạ phận", "địa phận" }, { "điạ hình", "địa hình" }, { "điạ chất", "địa chất" }, { "điạ tầng", "địa tầng" }, { "điạ ốc", "địa ốc" }, { "điạ hạt", "địa hạt" }, { "điạ chấn", "địa chấn" }, { "điạ hội", "đại hội" }, { "điạ biểu", "đại biểu" }, { "điạ học", "đại học" }, { "điạ diện", "đại diện" },
            { "chống set", "chống sét" }, { "chông sét", "chống sét" }, { "chong sét", "chống sét" },
            { "tiếp xúc điên", "tiếp xúc điện" }, { "tiếp xuc", "tiếp xúc" }, { "tiêp xúc", "tiếp xúc" },

            // === ĐƯỜNG DÂY & CÁP NGẦM ===
            { "đường đây", "đường dây" }, { "đương dây", "đường dây" }, { "đường day", "đường dây" },
            { "cáp ngâm", "cáp ngầm" }, { "cáp ngậm", "cáp ngầm" }, { "cap ngầm", "cáp ngầm" },
            { "tiết diên", "tiết diện" }, { "tiêt diện", "tiết diện" }, { "tiet diện", "tiết diện" },
            { "lưới điên", "lưới điện" }, { "luới điện", "lưới điện" }, { "luoi điện", "lưới điện" },
            { "hành lang lưới điên", "hành lang lưới điện" }, { "hành lang bảo vệ an toàn lưới điên", "hành lang bảo vệ an toàn lưới điện" },

            // === PHỤ TẢI & CUNG CẤP ĐIỆN ===
            { "sa tải phụ tải", "sa thải phụ tải" }, { "sa tải", "sa thải" }, { "phụ tai", "phụ tải" }, { "phu tải", "phụ tải" },
            { "đóng điên", "đóng điện" }, { "đóng dien", "đóng điện" }, { "dong điện", "đóng điện" },
            { "cắt điên", "cắt điện" }, { "cắt dien", "cắt điện" }, { "cat điện", "cắt điện" },
            { "quá tai", "quá tải" }, { "qua tải", "quá tải" },
            { "sụt ap", "sụt áp" }, { "sut áp", "sụt áp" },
            { "quá ap", "quá áp" }, { "qua áp", "quá áp" },
            { "hồ quang điên", "hồ quang điện" },
            { "tụ bu", "tụ bù" }, { "tu bù", "tụ bù" }, { "điện khang", "điện kháng" }, { "dien kháng", "điện kháng" },
            { "điện trơ", "điện trở" }, { "dien trở", "điện trở" },
            { "cách điên", "cách điện" }, { "cach điện", "cách điện" },
            { "trung thê", "trung thế" }, { "trung the", "trung thế" },
            { "hạ thê", "hạ thế" }, { "hạ the", "hạ thế" },
            { "cao thê", "cao thế" }, { "cao the", "cao thế" },

            // === PHIẾU THAO TÁC & AN TOÀN CỐT LÕI ===
            { "phiêu thao tác", "phiếu thao tác" }, { "phiêu công tác", "phiếu công tác" },
            { "an toàn điên", "an toàn điện" }, { "an toan điện", "an toàn điện" },
            { "bảo hộ lao đông", "bảo hộ lao động" }, { "bảo hô lao động", "bảo hộ lao động" },
            { "chực ban sản xuất", "trực ban sản xuất" },

            // === SỰ CỐ LƯỚI & GIÁN ĐOẠN CUNG ĐIỆN ===
            { "sự cô", "sự cố" }, { "sư cố", "sự cố" }, { "su cố", "sự cố" },
            { "khắc phục sự cô", "khắc phục sự cố" }, { "khắc phục sự co", "khắc phục sự cố" }, { "diễn tập sự cô", "diễn tập sự cố" },
            { "mất điên", "mất điện" }, { "mat điện", "mất điện" }, { "cấp điên", "cấp điện" }, { "cap điện", "cấp điện" },

            // === SẢN XUẤT - KẾT NỐI - PHÂN PHỐI ĐIỆN ===
            { "phát điên", "phát điện" }, { "truyền tai", "truyền tải" }, { "truyền tai điện", "truyền tải điện" },
            { "phân phôi điện", "phân phối điện" }, { "phân phoi điện", "phân phối điện" }, { "điên năng", "điện năng" }, { "dien năng", "điện năng" }, { "dien nang", "điện năng" },

            // === THUẬT NGỮ TỔ CHỨC ĐIỆN LỰC ===
            { "điện lức", "điện lực" }, { "điên lực", "điện lực" }, { "dien lực", "điện lực" },
            { "máy biên áp lực", "máy biến áp lực" }, { "máy căt không khí", "máy cắt không khí" },

            // === VĂN BẢN HÀNH CHÍNH EVN CORE ===
            { "đường đay", "đường dây" }, { "căn cứ công vặn", "căn cứ công văn" }, { "căn cứ công van", "căn cứ công văn" },
            { "căn cứ công vằn", "căn cứ công văn" }, { "căn cứ công vắn", "căn cứ công văn" }, { "căn cứ công vẫn", "căn cứ công văn" },
            { "căn cứ công vân", "căn cứ công văn" }, { "theo công vặn", "theo công văn" }, { "theo công van", "theo công văn" },
            { "theo công vằn", "theo công văn" }, { "theo công vắn", "theo công văn" }, { "công vặn số", "công văn số" },
            { "công van số", "công văn số" }, { "công vằn số", "công văn số" }, { "công vắn số", "công văn số" }, { "công vẫn số", "công văn số" }, { "công vân số", "công văn số" },
            { "tờ trính", "tờ trình" }, { "tờ trỉnh", "tờ trình" }, { "tờ trịnh", "tờ trình" }, { "tờ trin", "tờ trình" },
            { "nghị đính", "nghị định" }, { "nghị đỉnh", "nghị định" }, { "quyết đính", "quyết định" }, { "quyết đỉnh", "quyết định" },
            { "thông tu", "thông tư" }, { "thông tử", "thông tư" }, { "thông tứ", "thông tư" }, { "chỉ thi", "chỉ thị" }, { "chỉ thỉ", "chỉ thị" }, { "chỉ thĩ", "chỉ thị" }, { "chi thị", "chỉ thị" },
            { "biên bán", "biên bản" }, { "biên bạn", "biên bản" }, { "biên bãn", "biên bản" }, { "biên băn", "biên bản" },
            { "kế hoach", "kế hoạch" }, { "kế hoách", "kế hoạch" }, { "hướng dấn", "hướng dẫn" }, { "hướng dận", "hướng dẫn" }, { "hướng đẫn", "hướng dẫn" }, { "hướng đẩn", "hướng dẫn" },
            { "thông bao", "thông báo" }, { "thông bảo", "thông báo" }, { "thông bạo", "thông báo" }, { "báo cảo", "báo cáo" }, { "báo cạo", "báo cáo" }, { "quy đinh", "quy định" }, { "quy đính", "quy định" }, { "quy đỉnh", "quy định" },
            { "quy chê", "quy chế" }, { "quy chể", "quy chế" }, { "quy chệ", "quy chế" }, { "quy trế", "quy chế" }, { "tiêu chuấn", "tiêu chuẩn" }, { "tiêu chuận", "tiêu chuẩn" }, { "quy chuấn", "quy chuẩn" }, { "quy chuận", "quy chuẩn" },
            { "văn bán", "văn bản" }, { "văn bạn", "văn bản" }, { "hành chinh", "hành chính" }, { "hành chín", "hành chính" }, { "phê duyết", "phê duyệt" },
            { "nghiệm thù", "nghiệm thu" }, { "nghiệm thừ", "nghiệm thu" }, { "bàn gỉao", "bàn giao" }, { "bàn giảo", "bàn giao" }, { "chiển khai", "triển khai" }, { "triển khải", "triển khai" }, { "thực hiền", "thực hiện" }, { "thực hiến", "thực hiện" }, { "hoàn thanh", "hoàn thành" }, { "hoàn thánh", "hoàn thành" }
        };

        // =================================================================
        // PHỤ ÂM LẶP LIỀN NHAU
        // =================================================================
        private static readonly Regex RegexRepeatedConsonant = new Regex(@"([b-df-hj-np-tv-z])\1", RegexOptions.IgnoreCase);

        /// <summary>
        /// Starts false, so the service counts as unavailable until some code sets it to true.
        /// </summary>
        private static bool _aiServiceAvailable = false;
        /// <summary>
        /// Starts false. Reading and setting this flag inside one block under _lockDownload keeps
        /// two callers from both seeing false and both starting a download.
        /// </summary>
        private static bool _isDownloadingDb = false;
        /// <summary>
        /// Lock object for the download flag above, kept apart from the SQLite and syllable locks
        /// so that a download does not hold up either of those loads.
        /// </summary>
        private static readonly object _lockDownload = new object();
    }
}
