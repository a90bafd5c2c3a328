/*
 * A data-only record tying a received cheque to a payment. It holds the amount spent, the credit
 * accounts it is booked on, and Sayadi holder details.
 */
using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// A received cheque spent in a payment (Pardakht): GuidCheck names the cheque, MasterGuid the
    /// payment.
    /// </summary>
    [Serializable]
    public class WebPardakhtCheckM : Serializable<WebPardakhtCheckM>, IPardakhtCheckM
    {
        /// <summary>
        /// Each new row gets a fresh Guid unless one is assigned.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public string Description { get; set; }
        public int IdCheck { get; set; }
        public Guid GuidCheck { get; set; }
        public decimal Price { get; set; }
        public Guid MasterGuid { get; set; }
        public int Ordinal { get; set; }
        public Guid? DecimalGuid { get; set; }
        public Guid CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public string SayadiName { get; set; }
        public string SayadiNationalCode { get; set; }
        public bool SayadiRegistered { get; set; }
        /// <summary>
        /// A new row starts with Status true.
        /// </summary>
        public bool Status { get; set; } = true;
    }
}
