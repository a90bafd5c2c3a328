/*
 * Declares a log entry that ties a SanadGuid and its EnLog type to a CashierGuid, an ENAction, an
 * EnSystem and a DateM time.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface ICashierLog : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid SanadGuid { get; set; }
        EnLog SanadType { get; set; }
        string Title { get; set; }
        DateTime DateM { get; set; }
        Guid CashierGuid { get; set; }
        ENAction Action { get; set; }
        /// <summary>
        /// Inside an implementing class, a member named System makes the bare name System resolve
        /// to this property, so namespace types there need global::System.
        /// </summary>
        EnSystem System { get; set; }
    }
}
