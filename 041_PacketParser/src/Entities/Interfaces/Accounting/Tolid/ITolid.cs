/*
 * Declares the production document contract; unlike most entities here it takes only IHasJustGuid
 * and IHasModified, not IHasGuid or IHasStatus.
 */
using System;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities.Interfaces.Accounting.Tolid
{
    /// <summary>
    /// A production document: materials used, products made and their costs.
    /// </summary>
    public interface ITolid : IHasJustGuid, IHasModified
    {
        int Id2 { get; set; }
        DateTime DateM { get; set; }
        string Description { get; set; }
        Guid CashierGuid { get; set; }
        Guid MahsolMoeinGuid { get; set; }
        /// <summary>
        /// The Tafsil links are nullable while the Moein links are required.
        /// </summary>
        Guid? MahsolTafsilGuid { get; set; }
        Guid MavadMoeinGuid { get; set; }
        Guid? MavadTafsilGuid { get; set; }
        int SanadNo { get; set; }
        SanadSt SanadSt { get; set; }
        /// <summary>
        /// These totals are stored values; nothing in this interface derives them from the
        /// material, product or cost lines.
        /// </summary>
        decimal SumHazine { get; set; }
        decimal SumMahsol { get; set; }
        decimal SumMavad { get; set; }
    }
}
