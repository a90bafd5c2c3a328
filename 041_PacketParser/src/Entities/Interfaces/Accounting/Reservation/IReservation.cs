using System;

namespace PacketParser.Entities.Interfaces.Accounting.Reservation
{
    /// <summary>
    /// Reservation header with date, party, cashier, number and description, plus optional order
    /// and reception links; the reserved placements come from IReservationDetail rows.
    /// </summary>
    public interface IReservation : IHasGuid,IHasModified,IHasStatus, IHasJustGuid
    {
        DateTime DateM { get; set; }
        Guid TafsilGuid { get; set; }
        Guid? OrderGuid { get; set; }
        Guid CashierGuid { get; set; }
        Guid? ReceptionGuid { get; set; }
        string Description { get; set; }
        int Number { get; set; }
    }
}
