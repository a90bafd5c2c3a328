/*
 * Wraps an EnWageType fixed at construction. TypeName is recomputed on every read through
 * GetDisplay and then GetTranslate.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Wage
{
    public class WageTypeForDisplay
    {
        public EnWageType Type { get; private set; }
        public string TypeName
        { get { return Utilities.GetTranslate(Utilities.GetDisplay(Type)); } }

        public WageTypeForDisplay(EnWageType _type)
        {
            Type = _type;
        }
    }
}
