/*
 * Declares the settable fields of an issue report: its source, version, insert date, title and
 * text, the cashier who filed it, and its level and status.
 */
using System;

namespace PacketParser.Entities
{
  public interface IWebIssueReporting
  {
    Guid GUID { get; set; }
    ENSource Source { get; set; }
    string Version { get; set; }
    DateTime InsertDate { get; set; }
    string Title { get; set; }
    string Discription { get; set; }
    Guid CashierGuid { get; set; }
    EnIssueReportingLevel Level { get; set; }
    EnIssueReportingStatus Status { get; set; }
    string CashierName { get; set; }

  }
}
