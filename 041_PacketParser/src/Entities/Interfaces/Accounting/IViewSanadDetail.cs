/*
 * Read shape of one Sanad line: its date, Debit and Credit, quantity Qt, the Kol and Moein keys,
 * up to four Tafsil keys, serial and cashier.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
  public interface IViewSanadDetail : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
  {
    DateTime DateM { get; set; }
    string Description { get; set; }
    Nullable<Guid> AsGuid { get; set; }
    Document AsType { get; set; }
    decimal Debit { get; set; }
    decimal Credit { get; set; }
    int SanadNo { get; set; }
    SanadSt SanadSt { get; set; }
    decimal Qt { get; set; }
    Nullable<Guid> DecimalGuid { get; set; }
    string RowDesc { get; set; }
    Guid KolGuid { get; set; }
    Guid MoeinGuid { get; set; }
    /// <summary>
    /// Nullable&lt;Guid&gt; is the same type as Guid?, so each of the four Tafsil levels may be
    /// empty.
    /// </summary>
    Nullable<Guid> TafsilGuid { get; set; }
    Nullable<Guid> TafsilGuid2 { get; set; }
    Nullable<Guid> TafsilGuid3 { get; set; }
    Nullable<Guid> TafsilGuid4 { get; set; }
    Guid CashierGuid { get; set; }
    string Serial { get; set; }

  }
}
