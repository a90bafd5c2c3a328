/*
 * A data-only payment bank row. It holds the amount, bank and account guids, and an optional bank
 * fee with its own guids and amount. Besides defaults, its only logic is a display text.
 */
using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// A bank row of a payment (Pardakht), linked to its header through MasterGuid. The bank fee
    /// (Wage…) is booked on its own accounts.
    /// </summary>
    [Serializable]
    public class WebPardakhtBank : Serializable<WebPardakhtBank>, IPardakhtBank
    {
        public int Id { get; set; }
        public int MasterId { get; set; }
        /// <summary>
        /// Each new row gets a fresh Guid unless one is assigned.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public DateTime DateM { get; set; }
        public DateTime? DateUtc { get; set; }
        public string DateSh { get; set; }
        public string Description { get; set; }
        public string Number { get; set; }
        public decimal Price { get; set; }
        public short BankId { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid? DecimalGuid { get; set; }
        public Guid MasterGuid { get; set; }
        public int Ordinal { get; set; }
        public Guid? WageGuid { get; set; }
        public Guid? WageMoeinGuid { get; set; }
        public Guid? WageTafsilGuid { get; set; }
        public decimal WagePrice { get; set; }
        public decimal? BankRealAccount { get; set; }
        public PardakhtHavaleMetaData MetaData { get; set; }
        /// <summary>
        /// ShortDescription only mirrors Number, so it is kept out of JSON and does not travel
        /// twice.
        /// </summary>
        [JsonIgnore]
        public string ShortDescription => Number;
        /// <summary>
        /// A new row starts with Status true.
        /// </summary>
        public bool Status { get; set; } = true;
    }
}
