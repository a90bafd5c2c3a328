/*
 * Flat row implementing ITolid for reports; two members are computed on every read and the rest
 * are stored values.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Tolid;
using System;

namespace EntityCache.Business.Accounting.Tolid;
public class TolidReportBusiness : ITolid
{
    public int Id2 { get; set; }
    public DateTime DateM { get; set; }
    /// <summary>
    /// Recomputed from DateM by Calendar.MiladiToShamsi on each read, so changing DateM changes
    /// this text as well.
    /// </summary>
    public string DateSh => Calendar.MiladiToShamsi(DateM);
    public int SanadNo { get; set; }
    public SanadSt SanadSt { get; set; }
    /// <summary>
    /// Display text of SanadSt obtained from GetDisplay; it is recomputed on each read.
    /// </summary>
    public string SanadStName => SanadSt.GetDisplay();
    public Guid CashierGuid { get; set; }
    public string? Description { get; set; }
    public decimal SumMavad { get; set; }
    public decimal SumMahsol { get; set; }
    public decimal SumHazine { get; set; }
    public Guid MavadMoeinGuid { get; set; }
    public Guid? MavadTafsilGuid { get; set; }
    public Guid MahsolMoeinGuid { get; set; }
    public Guid? MahsolTafsilGuid { get; set; }
    public Guid Guid { get; set; }
    public DateTime Modified { get; set; }
}
