/*
 * Maps one row of the Acc_Visit table, holding the scheduled, start and creation dates, a visit
 * number, a completion flag and delivery-tracking fields. Related ticket identifiers and other
 * data are kept as serialized text in SerializedTicketGuids and SerializedData.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace JallaLio.Entities;

/// <summary>
///     Entity LayerName
///     Define The Data Base Entity For Visit
/// </summary>
[Table("Acc_Visit")]
public class Visit : Serializable<IVisit>, IVisit
{
    [Key]
    public Guid Guid { get; set; }

    public DateTime Modified { get; set; }

    public bool Status { get; }
    public DateTime ScheduledDate { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime CreationdDate { get; set; }

    [Required]
    public string Description { get; set; }

    public int VisitNo { get; set; }
    public bool VisitIsCompleted { get; set; }
    public string? SerializedTicketGuids { get; set; }
    public string? SerializedData { get; set; }
    public ServerStatusForClient ServerStatus { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public int DeliveryId { get; set; }
    public string? DeliveryMessage { get; set; }
    public string? DeliveryShortMessage { get; set; }
    public string HostRefrenced { get; set; }

    public string? MetaData { get; set; }

    /// <summary>
    /// Works like the ticket's FromString: it parses JSON inside a disposed JaegerMonitor scope,
    /// logs any failure through Serilog and rethrows it unchanged, so callers must handle parse
    /// errors themselves.
    /// </summary>
    public T FromString<T>(string data)
    {
        using var jm = new JaegerMonitor();
        try
        {
            return data.FromJson<T>();
        }
        catch (Exception ex)
        {
            Log.Error(ex,"");
            throw;
        }
    }
}
