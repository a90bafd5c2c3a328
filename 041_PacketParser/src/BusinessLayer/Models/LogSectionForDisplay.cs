/*
 * Pairs a fixed EnLog section with its display text. That text comes from Utilities.GetDisplay
 * alone and is not passed through GetTranslate.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models
{
    public class LogSectionForDisplay
    {
        public EnLog Section { get; private set; }

        public string SectionForDisplay { get { return PacketParser.Utilities.GetDisplay(Section); } }

        public LogSectionForDisplay(EnLog section)
        {
            Section = section;
        }
    }
}
