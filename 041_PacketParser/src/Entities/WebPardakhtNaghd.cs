using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// A cash row of a payment (Pardakht), paid from the cash box (IdSandogh) booked on TafsilGuid and
    /// MoeinGuid.
    /// </summary>
    [Serializable]
    public class WebPardakhtNaghd : Serializable<WebPardakhtNaghd>, IPardakhtNaghd
    {
        public int ID { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public DateTime DateM { get; set; }
        public DateTime? DateUtc { get; set; }
        public string Description { get; set; }
        public decimal Price { get; set; }
        public int IdSandogh { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid MasterGuid { get; set; }
        public int Ordinal { get; set; }
        [JsonIgnore]
        public string ShortDescription => Description;
        public bool Status { get; set; } = true;
    }
}
