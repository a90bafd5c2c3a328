/*
 * Declares one recorded GPS point of a user (UserAccGuid). Through IHasGuid it also carries the
 * Guid key, change time and Status that generic repositories and caches work with.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// One recorded GPS point of a user with its movement figures.
    /// </summary>
    public interface IGPS : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid UserAccGuid { get; set; }
        DateTime DateM { get; set; }
        DateTime GPSTime { get; set; }
        /// <summary>
        /// Position and movement figures are decimal, not double, so they keep the exact digits
        /// they are given.
        /// </summary>
        decimal Latitude { get; set; }
        decimal Longitude { get; set; }
        decimal Altitude { get; set; }
        decimal Accuracy { get; set; }
        decimal Bearing { get; set; }
        decimal Speed { get; set; }
        decimal Distance { get; set; }
        /// <summary>
        /// Two distances of the same point: one from the previous point and one from the start
        /// point.
        /// </summary>
        decimal FromLastPointDistance { get; set; }
        decimal FromStartPointDistance { get; set; }
        decimal PointDurationSeconds { get; set; }
        decimal Time { get; set; }
        EnGpsActivity Activity { get; set; }
        string Description { get; set; }
        string ColorHex { get; set; }
        string Icon { get; set; }
        /// <summary>
        /// These three are int numbers, kept beside the record's Guid key.
        /// </summary>
        int UId { get; set; }
        int PreviewsID { get; set; }
        int ReferencedId { get; set; }
    }
}
