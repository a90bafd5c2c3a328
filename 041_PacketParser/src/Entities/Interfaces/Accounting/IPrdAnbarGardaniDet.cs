/*
 * Declares one row under a MasterGuid for a PrdGuid in a DptGuid.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface IPrdAnbarGardaniDet : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid MasterGuid { get; set; }
        Guid PrdGuid { get; set; }
        Guid DptGuid { get; set; }
        /// <summary>
        /// QtKasr and QtEzafe are double while UnitPrice is decimal, so multiplying them needs an
        /// explicit cast.
        /// </summary>
        double QtKasr { get; set; }
        double QtEzafe { get; set; }
        decimal UnitPrice { get; set; }
        decimal KasrSum { get; }
        decimal EzafeSum { get; }
    }
}
