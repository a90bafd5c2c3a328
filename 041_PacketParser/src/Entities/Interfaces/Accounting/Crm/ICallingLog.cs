using System;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities.Interfaces.Accounting.Crm
{
    /// <summary>
    /// One telephone call: numbers, times and who took it. Its own Status is an EnumNotification, so the bool Status of IHasStatus is implemented explicitly.
    /// </summary>
    public interface ICallingLog : IHasModified, IHasStatus
    {
        string CallerIdNumber { get; set; }
        string DialedNumber { get; set; }
        long CalcedNumber { get; }
        Guid? CoGuid { get; set; }
        Guid? ExGuid { get; set; }
        DateTime DateM { get; set; }
        DateTime? PickUpDateM { get; set; }
        DateTime? HangUpDateM { get; set; }
        bool IsIncoming { get; set; }
        bool IsCompleteCall { get; set; }
        short Rings { get; set; }
        string Description { get; set; }
        int Version { get; set; }
    }
}
