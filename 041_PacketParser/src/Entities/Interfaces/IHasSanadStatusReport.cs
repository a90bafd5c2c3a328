/*
 * Gives the entity's Document kind and cashier read-only, and its short StatusId and ChangeStatus
 * as settable.
 */
using System;

namespace PacketParser.Entities.Interfaces
{
  public interface IHasSanadStatusReport
  {
    Document AsType { get; }
    short StatusId { get; set; }
    EntityChangeSt ChangeStatus { get; set; }
    Guid CashierGuid { get; }

  }
}
