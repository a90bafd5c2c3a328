/*
 * Wraps an ENMoadel value and exposes its translated display name, recomputed from Type on every
 * read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Aghsat
{
    public class AveargeTypeForDisplay
    {
        public ENMoadel Type { get; set; }

        public string TypeForDisplay
        {
            get
            {
                return Utilities.GetTranslate(Utilities.GetDisplay(Type));
            }
        }

        public AveargeTypeForDisplay(ENMoadel type)
        {
            Type = type;
        }
    }
}
