/*
 * Wraps a card number string and exposes its first sixteen characters as four 4-character groups,
 * which Json.NET ignores so that only CardNumber is serialized.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace PacketParser.BusinessLayer.Models
{
    public class CardNumberModel
    {
        public string CardNumber { get; set; }

        /// <summary>
        /// Each group needs the string to reach the group's end: "1234567812" gives Card1 "1234",
        /// Card2 "5678", and empty Card3 and Card4.
        /// </summary>
        [JsonIgnore]
        public string Card1 { get { if (!string.IsNullOrEmpty(CardNumber) && CardNumber.Length >= 4) return CardNumber.Substring(0, 4); return ""; } }
        [JsonIgnore]
        public string Card2 { get { if (!string.IsNullOrEmpty(CardNumber) && CardNumber.Length >= 8) return CardNumber.Substring(4, 4); return ""; } }
        [JsonIgnore]
        public string Card3 { get { if (!string.IsNullOrEmpty(CardNumber) && CardNumber.Length >= 12) return CardNumber.Substring(8, 4); return ""; } }
        [JsonIgnore]
        public string Card4 { get { if (!string.IsNullOrEmpty(CardNumber) && CardNumber.Length >= 16) return CardNumber.Substring(12, 4); return ""; } }
    }
}
