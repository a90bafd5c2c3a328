/*
 * Wraps a customer search option and exposes a translated display text for it.
 */
using PacketParser.Entities;

namespace PacketParser.Records.Products
{
    public record CustomerSearchOptionRecord
    {
        public CustomerSearchOption Option { get; private set; }

        /// <summary>
        /// Recomputed on every read from the current Option. It has no backing field, so it takes
        /// no part in record equality.
        /// </summary>
        public string OptionForDisplay => Option.GetDisplay<CustomerSearchOption>().GetTranslate();

        public CustomerSearchOptionRecord(CustomerSearchOption option)
        {
            Option = option;
        }
    }
}
