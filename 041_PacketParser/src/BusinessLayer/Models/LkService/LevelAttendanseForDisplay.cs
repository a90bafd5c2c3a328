/*
 * Wraps a LevelHozor from the constructor. TypeForDisplay translates its Utilities.GetDisplay text
 * on each read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.LkService
{
    public class LevelAttendanseForDisplay
    {
        public LevelHozor Type { get; set; }

        public string TypeForDisplay => Utilities.GetTranslate(Utilities.GetDisplay(Type));

        public LevelAttendanseForDisplay(LevelHozor type)
        {
            Type = type;
        }
    }
}
