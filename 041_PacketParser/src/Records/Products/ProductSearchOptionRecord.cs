/*
 * Wraps a product search option and exposes a translated display text for it.
 */
using PacketParser.Entities;

namespace PacketParser.Records.Products
{
    public record ProductSearchOptionRecord 
    {
        public ProductSearchOption Option { get; private set; }

        /// <summary>
        /// Evaluated on each access rather than stored. Two records with the same Option are
        /// therefore equal whatever the translation returns.
        /// </summary>
        public string OptionForDisplay => Option.GetDisplay<ProductSearchOption>().GetTranslate();

        public ProductSearchOptionRecord(ProductSearchOption option)
        {
            Option = option;
        }
    }
}
