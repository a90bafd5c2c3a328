/*
 * Holds one cash row of a receipt: the amount, the date as DateM and as DateSh text, the cash box
 * id and the accounts it is booked to, linked to its owner through MasterGuid.
 */
using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// A cash row of a receipt (Reception), taken into the cash box booked on TafsilGuid and MoeinGuid.
    /// </summary>
    [Serializable]
    public class WebReceptionNaghd : Serializable<WebReceptionNaghd>, IReceptionNaghd
    {
        public int Id { get; set; }
        public int IdSandogh { get; set; }
        /// <summary>
        /// A new row gets its own Guid as soon as it is created.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh { get; set; }
        public string Description { get; set; }
        public decimal Price { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid? DecimalGuid { get; set; }
        public Guid MasterGuid { get; set; }
        public int Ordinal { get; set; }
        public DateTime? DateUtc { get; set; }
        /// <summary>
        /// ShortDescription returns the Description and is left out of the JSON.
        /// </summary>
        [JsonIgnore]
        public string ShortDescription => Description;
        public bool Status { get; set; } = true;
    }
}
