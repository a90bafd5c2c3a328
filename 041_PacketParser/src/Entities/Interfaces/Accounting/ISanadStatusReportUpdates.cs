/*
 * Records one status update for the record named by AsGuid and AsType, with its cashier, date,
 * ordinal and description, and is also an IDeliverableEntity.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
  public interface ISanadStatusReportUpdates : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, PacketParser.Entities.Interfaces.IDeliverableEntity
  {
    Guid AsGuid { get; set; }
    Document AsType { get; set; }
    int StatusId { get; set; }
    Guid CashierGuid { get; set; }
    DateTime DateM { get; set; }
    string Description { get; set; }
    int Ordinal { get; set; }
  }
}
