/*
 * Record that fixes its SearchLocation in the constructor, since the setter is private.
 */
using PacketParser.Entities;

namespace PacketParser.Records.Products
{
    public record SearchLocationRecord
    {
        public SearchLocation Location { get; private set; }

        public string LocationForDisplay
        {
            get
            {
                // Nothing is cached: every read passes Location through Utilities.GetDisplay, then
                // GetTranslate.
                return Utilities.GetTranslate(Utilities.GetDisplay(Location));
            }
        }

        public SearchLocationRecord(SearchLocation location)
        {
            Location = location;
        }

    }
}
