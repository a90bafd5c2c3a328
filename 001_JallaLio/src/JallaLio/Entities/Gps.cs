/*
 * Maps one GPS fix to Acc_Gps with position, motion and delivery fields. Description is computed,
 * not stored. Its getter builds a text from GPSTime, PointDurationSeconds and the two distance
 * fields, and its setter discards any value, so assignment by a deserializer or mapper has no
 * effect. PointDurationTime is likewise derived from PointDurationSeconds.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities;

[Table("Acc_Gps")]
public class Gps : IGPS, IDeliverableEntity
{
    [Key]
    public Guid Guid { get; set; }
    public DateTime Modified { get; set; }

    public decimal Accuracy { get; set; }
    public EnGpsActivity Activity { get; set; }
    public decimal Altitude { get; set; }
    public decimal Bearing { get; set; }
    public string ColorHex { get; set; }
    public DateTime DateM { get; set; }


    [NotMapped]
    public string Description
    {
        get
        {
            using var jaeger = new JaegerMonitor();
            try
            {
                // Hour and minute of GPSTime become minutes of the day before formatting; for
                // example, 14:35 gives 14 * 60 + 35 = 875.
                var result = $"زمان:{PacketParser.Calendar.Minutes2TimeFormat(GPSTime.Hour * 60 + GPSTime.Minute)}";

                // Duration is appended only above 120 seconds, so exactly 120 adds nothing, while
                // 300 appends PointDurationTime for 5 minutes.
                if (PointDurationSeconds > 120)
                    result +=$" ** مدت توقف:{PointDurationTime}";
                // A distance is appended only if it rounds above zero, using the decimal default
                // of rounding to even: 0.5 rounds to 0 and is omitted, 1.5 rounds to 2, and
                // negatives never show. Values print with thousands separators and no decimals.
                if (Math.Round(FromLastPointDistance, 0) > 0)
                    result +=$" ** فاصله از نقطه قبلی:{FromLastPointDistance.ToString("N0")}متر";
                if (Math.Round(FromStartPointDistance, 0) > 0)
                    result += $" ** فاصله از ایتدای مسیر:{FromStartPointDistance.ToString("N0")}متر";

                return result;
            }
            catch (Exception e)
            {
                // Any exception is logged under the name Description, and the getter returns null
                // instead of throwing.
                WebErrorLog.Instance.StartLog(e,"", $"{nameof(Description)}");
                return null;
            }
        }
        // Ignores the assigned value, so the computed text cannot be overwritten.
        set
        {
            
        }
    }
    public decimal Distance { get; set; }
    public decimal FromLastPointDistance { get; set; }
    public decimal FromStartPointDistance { get; set; }

    public DateTime GPSTime { get; set; }
    public string Icon { get; set; }
    public decimal Latitude { get; set; }
    public decimal Longitude { get; set; }
    public decimal PointDurationSeconds { get; set; }


    /// <summary>
    /// The cast truncates, so 150 seconds gives 2.5, then 2 minutes, and the remaining 30 seconds
    /// are dropped.
    /// </summary>
    [NotMapped]
    public string PointDurationTime => PacketParser.Calendar.Minutes2TimeFormat((int)(PointDurationSeconds / 60));
    public int PreviewsID { get; set; }
    public decimal Speed { get; set; }
    public decimal Time { get; set; }
    public int UId { get; set; }
    public Guid UserAccGuid { get; set; }
    public int ReferencedId { get; set; }
    public ServerStatusForClient ServerStatus { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public int DeliveryId { get; set; }
    public string? DeliveryMessage { get; set; }
    public string? DeliveryShortMessage { get; set; }
    public string? HostRefrenced { get; set; }
    /// <summary>
    /// Starts as true for fixes created in code.
    /// </summary>
    public bool Status { get; set; } = true;

}
