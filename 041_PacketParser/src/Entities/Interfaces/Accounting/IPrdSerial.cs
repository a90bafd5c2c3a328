/*
 * Declares a Serial with a GarrantyCode and an optional StartDate and EndDate, either of which may
 * be null.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface IPrdSerial : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Serial { get; set; }
        string GarrantyCode { get; set; }
        DateTime? StartDate { get; set; }
        DateTime? EndDate { get; set; }
    }

}
