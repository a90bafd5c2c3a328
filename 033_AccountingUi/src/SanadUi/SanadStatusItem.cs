/*
 * Wraps one SanadSt value for UI binding, pairing the raw value with its display text from
 * GetDisplay.
 */
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.SanadUi
{
    public class SanadStatusItem
    {
        public SanadSt SanadStatus { get; private set; }

        public string SanadStatusForDisplay
        {
            // Computed on every read rather than stored, so it always follows the current
            // SanadStatus.
            get { return SanadStatus.GetDisplay(); }
        }

        public SanadStatusItem(SanadSt _doc)
        {
            SanadStatus = _doc;
        }
    }
}
