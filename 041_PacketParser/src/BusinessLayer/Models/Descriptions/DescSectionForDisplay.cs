/*
 * Wraps a DescSection from the constructor and exposes its untranslated Utilities.GetDisplay text.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Descriptions
{
    public class DescSectionForDisplay
    {
        public DescSection Section { get; set; }
        public string SectionForDisplay => Utilities.GetDisplay(Section);

        public DescSectionForDisplay(DescSection model)
        {
            Section = model;
        }
    }
}
