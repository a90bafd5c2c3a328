/*
 * Describes a scheduled script with its text, its next run time, the time of its last run if there
 * was one, and an int status with a description.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface IScript : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        DateTime DateM { get; set; }
        string Description { get; set; }
        string ExecDesc { get; set; }
        int ExecSt { get; set; }
        DateTime? ExecTime { get; set; }
        DateTime NextTime { get; set; }
        string Script { get; set; }
    }
}
