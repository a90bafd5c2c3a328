/*
 * Declares a titled record that holds Rpt text with an int Version and a Description.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface IReportGenerator : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Title { get; set; }
        string Description { get; set; }
        string Rpt { get; set; }
        int Version { get; set; }
    }

}
