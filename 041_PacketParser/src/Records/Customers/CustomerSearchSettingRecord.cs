/*
 * Pairs a customer search option with the location to search in.
 */
using PacketParser.Entities;

namespace PacketParser.Records.Customers
{
    public record CustomerSearchSettingRecord
    {
        public CustomerSearchOption Option { get; set; }

        public SearchLocation Location { get; set; }
    }
}
