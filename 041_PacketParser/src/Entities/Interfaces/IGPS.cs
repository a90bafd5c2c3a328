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
        double Latitude { get; set; }
        double Longitude { get; set; }
        double Altitude { get; set; }
        double Accuracy { get; set; }
        double Bearing { get; set; }
        double Speed { get; set; }
        double Distance { get; set; }
        double FromLastPointDistance { get; set; }
        double FromStartPointDistance { get; set; }
        double PointDurationSeconds { get; set; }
        double Time { get; set; }
        EnGpsActivity Activity { get; set; }
        string Description { get; set; }
        string ColorHex { get; set; }
        string Icon { get; set; }
        int UId { get; set; }
        int PreviewsID { get; set; }
        int ReferencedId { get; set; }
    }
}
