/*
 * Holds one bank or card row of a receipt: the amount, dates and account guids, the card reader's
 * terminal data, the Wage fields with their own accounts, and metadata. It also builds two short
 * texts for display.
 */
using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using System;
using System.Linq;

namespace PacketParser.Entities
{
    /// <summary>
    /// A bank transfer or card (POS) row of a receipt (Reception). The terminal fields (TerminalId,
    /// PAN, STAN, RRN…) come from the card reader.
    /// </summary>
    [Serializable]
    public class WebReceptionHavale : Serializable<WebReceptionHavale>, IReceptionHavale
    {
        public int Id { get; set; }
        public int IdBank { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public DateTime Date { get; set; }
        public string DateSh { get; set; }
        public string Description { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public string Number { get; set; }
        public decimal Price { get; set; }
        public ENHavaleType Type { get; set; }
        public string TerminalId { get; set; }
        public string PAN { get; set; }
        public string STAN { get; set; }
        public string RRN { get; set; }
        public string MerchantId { get; set; }
        public string MessageId { get; set; }
        public DateTime DateTasviye { get; set; }
        public decimal Qt { get; set; }
        public Guid? DecimalGuid { get; set; }
        public Guid MasterGuid { get; set; }
        public int Ordinal { get; set; }
        public DateTime? DateUtc { get; set; }
        public string CustomerNationalCode { get; set; }
        public decimal? BankRealAccount { get; set; }
        /// <summary>
        /// The Wage fields sit beside Price; nothing here subtracts WagePrice from Price or adds it
        /// on.
        /// </summary>
        public Guid? WageGuid { get; set; }
        public Guid? WageMoeinGuid { get; set; }
        public Guid? WageTafsilGuid { get; set; }
        public decimal WagePrice { get; set; }
        public ReceptionHavaleMetaData MetaData { get; set; }
        public bool Status { get; set; } = true;
        [JsonIgnore]
        public string ShortDescription => Number;
        /// <summary>
        /// Joins only the non-blank parts with single spaces. Description "Rent", Number null,
        /// TerminalId "T7" and RRN " " give "Rent T7", and all blank parts give an empty string.
        /// </summary>
        [JsonIgnore]
        public string FullDescription => string.Join(" ", new[] { Description, Number, TerminalId, RRN }.Where(s => !string.IsNullOrWhiteSpace(s)));
    }
}
