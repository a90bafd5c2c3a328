/*
 * Wraps a LanguageTypes value for display lists. ForDisplay is recomputed on every read: it takes
 * the enum's text from Utilities.GetDisplay and then translates it with Utilities.GetTranslate.
 */
using PacketParser.Assistance.MultiLingual;
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models
{
    public class LanguageForDisplay
    {

        public PacketParser.Assistance.MultiLingual.LanguageTypes LanguageTypes { get; set; }

        public string ForDisplay
        {
            get { return Utilities.GetTranslate(Utilities.GetDisplay(LanguageTypes)); }
        }

        public LanguageForDisplay(PacketParser.Assistance.MultiLingual.LanguageTypes languageTypes)
        {
            this.LanguageTypes = languageTypes;
        }



    }
}
