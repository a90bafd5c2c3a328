/*
 * Shapes one row of a Khazane report: the Tafsil and Moein keys, the cashier, the per-kind sums,
 * the Sanad number, the source and the server status.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
  public interface IBaseKhazaneReport:IHasGuid,IHasModified, IHasStatus,IHasJustGuid,IHasContext
  {
    DateTime DateM { get; set; }
    int Id2 { get; set; }
    Guid TafsilGuid { get; set; }
    Guid MoeinGuid { get; set; }
    Guid CashierGuid { get; set; }
    string Description { get; set; }
    decimal SumNaghd { get; set; }
    decimal SumHavale { get; set; }
    decimal SumChequeSh { get; set; }
    decimal SumChequeM { get; set; }
    decimal SumEnteghal { get; set; }
    /// <summary>
    /// Sum has only a getter, so implementers supply it; nothing in this interface links it to the
    /// five settable sums.
    /// </summary>
    decimal Sum { get; }
    bool IsChecked { get; set; }
    /// <summary>
    /// StatusId is int here, so the same property cannot also satisfy the short StatusId of
    /// IHasSanadStatusReport.
    /// </summary>
    int StatusId { get; set; }
    byte[] SourceImage { get; }
    byte[] SanadStatusImage { get; }
    byte[] ServerStatusImage { get; }
    ServerStatusForClient ServerStatus { get; set; }
    string HostRefrenced { get; set; }
    int SanadNo { get; set; }
    ENSource Source { get; set; }
  }
}
