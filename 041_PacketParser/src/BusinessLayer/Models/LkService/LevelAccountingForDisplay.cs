/*
 * Wraps an ENCode level from the constructor. LevelForDisplay translates its Utilities.GetDisplay
 * text on each read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.LkService
{
    public class LevelAccountingForDisplay
    {
        public ENCode Level { get; set; }

        public string LevelForDisplay => Utilities.GetTranslate(Utilities.GetDisplay(Level));

        public LevelAccountingForDisplay(ENCode type)
        {
            Level = type;
        }
    }
}
