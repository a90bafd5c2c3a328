/*
 * A scheduled visit: when it was planned, started and created, its number, a description and
 * whether it is completed.
 */
using PacketParser.Entities.Interfaces;
using System;

namespace PacketParser.Entities;

public interface IVisit : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
{
    DateTime ScheduledDate { get; set; }

    DateTime StartDate { get; set; }

    DateTime CreationdDate { get; set; }

    string Description { get; set; }

    Int32 VisitNo { get; set; }

    bool VisitIsCompleted { get; set; }
}
