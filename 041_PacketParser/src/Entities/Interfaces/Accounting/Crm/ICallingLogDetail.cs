/*
 * Describes one call: its caller and callee, each by number and name, its pick-up and hang-up
 * times, its ring count and its status.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.Crm
{
  public interface ICallingLogDetail
  {
    /// <summary>
    /// CashierGuid and both call times are nullable, while DateInsert and Modified are not.
    /// </summary>
    Guid? CashierGuid { get; set; }
    DateTime? PickUpDateM { get; set; }
    DateTime? HangUpDateM { get; set; }
    DateTime DateInsert { get; set; }
    DateTime Modified { get; set; }
    EnumNotification Status { get; set; }
    string Uuid { get; set; }
    string LinkedId { get; set; }
    string CallFrom_Number { get; set; }
    string CallFrom_Name { get; set; }
    string CallTo_Number { get; set; }
    string CallTo_Name { get; set; }
    string Description { get; set; }
    short Rings { get; set; }
    int Version { get; set; }
  }
}
