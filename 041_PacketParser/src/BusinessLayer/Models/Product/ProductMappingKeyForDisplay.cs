/*
 * Wraps an EnProductMappingKey fixed at construction. KeyForDisplay is recomputed on every read
 * through GetDisplay and then GetTranslate.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Product
{
    public class ProductMappingKeyForDisplay
    {
        public EnProductMappingKey Key { get; private set; }

        public string KeyForDisplay
        {
            get { return Utilities.GetTranslate(Utilities.GetDisplay(Key)); }
        }

        public ProductMappingKeyForDisplay(EnProductMappingKey key)
        {
            Key = key;
        }
    }
}
