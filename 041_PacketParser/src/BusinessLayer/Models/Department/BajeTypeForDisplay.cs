/*
 * Wraps a BajeLevel from the constructor. LevelString is its untranslated Utilities.GetDisplay
 * text.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Department
{
    public class BajeTypeForDisplay
    {
        public BajeLevel Level { get; set; }

        public string LevelString => Utilities.GetDisplay(Level);

        public BajeTypeForDisplay(BajeLevel _level)
        {
            Level = _level;
        }
    }
}
