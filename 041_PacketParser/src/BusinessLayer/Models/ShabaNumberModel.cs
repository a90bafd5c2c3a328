/*
 * Wraps a single string and splits fixed character ranges out of it for display. The parts are
 * left out of JSON, so only ShabaNumber is serialized.
 */
using Newtonsoft.Json;

namespace PacketParser.BusinessLayer.Models
{
    public class ShabaNumberModel
    {
        public string ShabaNumber { get; set; }

        /// <summary>
        /// Each part returns "" unless the string reaches that part's end, and characters 0–1 and
        /// anything past 26 belong to no part. For "AB123456789012345678901234" the parts are "12",
        /// "345", "6", "7890", "1234", "5678", "9012" and "34".
        /// </summary>
        [JsonIgnore]
        public string Shaba2 { get { if (!string.IsNullOrEmpty(ShabaNumber) && ShabaNumber.Length >= 4) return ShabaNumber.Substring(2, 2); return ""; } }
        [JsonIgnore]
        public string Shaba3 { get { if (!string.IsNullOrEmpty(ShabaNumber) && ShabaNumber.Length >= 7) return ShabaNumber.Substring(4, 3); return ""; } }
        [JsonIgnore]
        public string Shaba4 { get { if (!string.IsNullOrEmpty(ShabaNumber) && ShabaNumber.Length >= 8) return ShabaNumber.Substring(7, 1); return ""; } }
        [JsonIgnore]
        public string Shaba5 { get { if (!string.IsNullOrEmpty(ShabaNumber) && ShabaNumber.Length >= 12) return ShabaNumber.Substring(8, 4); return ""; } }
        [JsonIgnore]
        public string Shaba6 { get { if (!string.IsNullOrEmpty(ShabaNumber) && ShabaNumber.Length >= 16) return ShabaNumber.Substring(12, 4); return ""; } }
        [JsonIgnore]
        public string Shaba7 { get { if (!string.IsNullOrEmpty(ShabaNumber) && ShabaNumber.Length >= 20) return ShabaNumber.Substring(16, 4); return ""; } }
        [JsonIgnore]
        public string Shaba8 { get { if (!string.IsNullOrEmpty(ShabaNumber) && ShabaNumber.Length >= 24) return ShabaNumber.Substring(20, 4); return ""; } }
        [JsonIgnore]
        public string Shaba9 { get { if (!string.IsNullOrEmpty(ShabaNumber) && ShabaNumber.Length >= 26) return ShabaNumber.Substring(24, 2); return ""; } }
    }
}
