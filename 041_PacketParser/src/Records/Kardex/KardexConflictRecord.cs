/*
 * Carries one conflict row for a product, depot and sanad, pairing TrustUnitPrice with
 * CurrentUnitPrice; DateSh and SanadTypeForDisplay are recomputed on every read.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.Records.Kardex;

public class KardexConflictRecord
{
    public string ProductName { get; set; }
    public string ProductCode { get; set; }
    public Guid ProductGuid { get; set; }
    public Guid DepotGuid { get; set; }
    public Document SanadType { get; set; }
    /// <summary>
    /// Passes SanadType through Utilities.GetDisplay and then Utilities.GetTranslate on each read,
    /// so changing SanadType changes this text.
    /// </summary>
    public string SanadTypeForDisplay => Utilities.GetTranslate(Utilities.GetDisplay(SanadType));
    public Guid SanadGuid { get; set; }
    public int Id2 { get; set; }
    public DateTime DateM { get; set; }
    public string DateSh => PacketParser.Calendar.MiladiToCalture(DateM);
    public decimal TrustUnitPrice { get; set; }
    public decimal CurrentUnitPrice { get; set; }
}
