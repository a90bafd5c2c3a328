/*
 * Holds a bill's header: the cashier, the date, the decimal Sum, and the Sanad state and number.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.Bill
{
  public interface IBillMaster : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
  {
    Guid Guid { get; set; }
    Guid CashierGuid { get; set; }
    /// <summary>
    /// PardakhtGuid and ReceptionGuid are nullable, so a bill may reference either, both or
    /// neither.
    /// </summary>
    Guid? PardakhtGuid { get; set; }
    Guid? ReceptionGuid { get; set; }
    SanadSt SanadSt { get; set; }
    int SanadNumber { get; set; }
    DateTime Date { get; set; }
    decimal Sum { get; set; }
  }
}
