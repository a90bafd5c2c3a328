/*
 * Wraps an EnAccountingPortalType given to the constructor. AccountingPortalForDisplay returns its
 * Utilities.GetDisplay text, untranslated and recomputed on each read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Department
{
    public class AccountingPortalTypeForDisplay
    {
        public EnAccountingPortalType AccountingPortalType { get; set; }
        public string AccountingPortalForDisplay => Utilities.GetDisplay(AccountingPortalType);

        public AccountingPortalTypeForDisplay(EnAccountingPortalType accountingPortalType)
        {
            AccountingPortalType = accountingPortalType;
        }
    }
}
