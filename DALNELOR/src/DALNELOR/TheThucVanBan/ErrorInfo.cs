/*
 * Holds one reported problem as a plain data record, where the constructor copies each argument
 * into a settable property that callers can still overwrite afterwards.
 */
namespace DALNELOR.TheThucVanBan
{
    // Standard structure for any error found in the document
    public class ErrorInfo
    {
        public string Type { get; set; }
        public string Target { get; set; }
        public string Code { get; set; }
        public string Desc { get; set; }
        public string Expected { get; set; }
        public string Actual { get; set; }
        public string Location { get; set; }
        /// <summary>
        /// RangeStart and RangeEnd are -1 whenever the caller omits them.
        /// </summary>
        public int RangeStart { get; set; }
        public int RangeEnd { get; set; }

        /// <summary>
        /// Only the first four arguments are required, and Expected, Actual and Location default to
        /// empty strings.
        /// </summary>
        public ErrorInfo(string type, string target, string code, string desc, string expected = "", string actual = "", string location = "", int rangeStart = -1, int rangeEnd = -1)
        {
            Type = type;
            Target = target;
            Code = code;
            Desc = desc;
            Expected = expected;
            Actual = actual;
            Location = location;
            RangeStart = rangeStart;
            RangeEnd = rangeEnd;
        }
    }
}
