/*
 * Links a TafsilGuid and a MoeinGuid with their display fields.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface IFareOrderCredit : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid TafsilGuid { get; set; }
        Guid MoeinGuid { get; set; }
        /// <summary>
        /// Redeclares Status with a setter; a single public get/set Status on an implementer
        /// satisfies both this member and IHasStatus.Status.
        /// </summary>
        bool Status { get; set; }
        int ViewOrder { get; set; }
        string TafsilName { get; set; }
        long TafsilCode { get; set; }
        string MoeinName { get; set; }

    }
}
