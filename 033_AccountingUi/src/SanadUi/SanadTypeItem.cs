/*
 * Wraps one SanadType value for UI binding, pairing the raw value with its display text from
 * GetDisplay.
 */
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.SanadUi
{
    public class SanadTypeItem
    {
        public SanadType SanadType { get; private set; }

        public string SanadTypeForDisplay
        {
            get { return SanadType.GetDisplay(); }
        }

        public SanadTypeItem(SanadType _doc)
        {
            // The private setter means this constructor is the only place the wrapped value is
            // set.
            SanadType = _doc;
        }
    }
}
