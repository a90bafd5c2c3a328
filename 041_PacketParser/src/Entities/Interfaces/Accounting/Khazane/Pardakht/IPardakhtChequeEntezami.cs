/*
 * Declares a Pardakht cheque record: cheque and cashier Guids, required debit and credit Moein
 * Guids, each with an optional Tafsil Guid, a SanadNo, a description and PardakhtDateM.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.Khazane.Pardakht
{
    public interface IPardakhtChequeEntezami:IHasModified
    {
        Guid ChequeGuid { get; set; }
        Guid CashierGuid { get; set; }
        Guid DebitMoeinGuid { get; set; }
        Guid? DebitTafsilGuid { get; set; }
        Guid CreditMoeinGuid { get; set; }
        Guid?CreditTafsilGuid { get; set; }
        int SanadNo { get; set; }
        string Description { get; set; }
        DateTime PardakhtDateM { get; set; }
    }
}
