using System;

namespace PacketParser.Entities.CompositeKeys
{
    /// <summary>
    /// Key of a last-price record: the party (tafsil) and the product together. The same product
    /// for another party is a separate record.
    /// </summary>
    public class LastPriceCompositeKey
    {
        public Guid TafsilGuid { get; set; }
        public Guid ProductGuid { get; set; }
    }
}
