/*
 * Wraps a telegram type with a display text that is looked up from it on every read.
 */
using PacketParser.Entities;

namespace AccountingUi.Solveren.SolverenQueue
{
    public class ContactTypeForDisplay
    {
        public EnTelegramType ContactType { get; set; }
        /// <summary>
        /// Not stored, so setting ContactType later changes this text too.
        /// </summary>
        public string TypeForDisplay => PacketParser.Utilities.GetDisplay(ContactType);

        public ContactTypeForDisplay(EnTelegramType contactType)
        {
            ContactType = contactType;
        }
    }
}
