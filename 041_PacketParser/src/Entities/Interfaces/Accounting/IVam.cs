/*
 * Declares the loan contract as get/set properties over the shared IHasGuid, IHasModified,
 * IHasStatus and IHasJustGuid members, with no logic of its own.
 */
using System;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities.Interfaces.Accounting
{
    /// <summary>
    /// A loan: its accounts, amount, dates, guarantors and the instalments it is paid through.
    /// </summary>
    public interface IVam : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        int Id2 { get; set; }
        DateTime DateM { get; set; }
        /// <summary>
        /// DateSh is text held beside the DateTime fields; nothing in this interface keeps it in
        /// step with them.
        /// </summary>
        string DateSh { get; set; }
        DateTime Date1 { get; set; }
        DateTime Date2 { get; set; }
        string Description { get; set; }
        decimal Sum { get; set; }
        float Zarib { get; set; }
        Guid VamMoeinGuid { get; set; }
        Guid VamTafsilGuid { get; set; }
        Guid SepordeMoeinGuid { get; set; }
        Guid SepordeTafsilGuid { get; set; }
        Guid? AghsatGuid { get; set; }
        Guid? PardakhtGuid { get; set; }
        /// <summary>
        /// Four fixed nullable slots, so a loan has at most four guarantors and may have none.
        /// </summary>
        Guid? ZamenGuid1 { get; set; }
        Guid? ZamenGuid2 { get; set; }
        Guid? ZamenGuid3 { get; set; }
        Guid? ZamenGuid4 { get; set; }
    }
}
