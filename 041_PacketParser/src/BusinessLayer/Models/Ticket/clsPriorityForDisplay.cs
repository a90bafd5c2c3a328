/*
 * Wraps a Priority fixed at construction. PriorityForDisplay is its GetDisplay text translated by
 * GetTranslate on each read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Ticket
{
    public class clsPriorityForDisplay
    {
        public Priority Priority { get; private set; }
        public string PriorityForDisplay
        {
            get { return Utilities.GetTranslate(Utilities.GetDisplay(Priority)); }
        }

        public clsPriorityForDisplay(Priority _priority)
        {
            Priority = _priority;
        }
    }
}
