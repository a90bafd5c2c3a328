/*
 * Wraps a HesabyarLevel from the constructor. HesabyarLevelForDisplay returns its
 * Utilities.GetDisplay text, untranslated, on each read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Department
{
    public class HesabyarLevelTypeForDisplay
    {
        public HesabyarLevel HesabyarLevel { get; set; }
        public string HesabyarLevelForDisplay => Utilities.GetDisplay(HesabyarLevel);

        public HesabyarLevelTypeForDisplay(HesabyarLevel hesabyarLevel)
        {
            HesabyarLevel = hesabyarLevel;
        }
    }
}
