/*
 * Represents a Visit mapped to Acc_Visit, with scheduled, start and creation dates, a number, a
 * completion flag, serialized payload strings and delivery-tracking fields. FromString turns JSON
 * text into any requested type through PacketParser.Json, logging and rethrowing on failure.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities
{ 
  [Table("Acc_Visit")]
  public class Visit : Serializable<IVisit>, IVisit, IDeliverableEntity
  {
    [Key]
    public Guid Guid { get; set; }
    public DateTime Modified { get; set; }
    /// <summary>
    /// Status has no setter or initializer, so it always reads false.
    /// </summary>
    public bool Status { get; }
    public DateTime ScheduledDate { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime CreationdDate { get; set; }
    [Required]
    public string Description { get; set; }
    public int VisitNo { get; set; }
    public bool VisitIsCompleted { get; set; }
    public string SerializedTicketGuids { get; set; }
    public string SerializedData { get; set; }
    public ServerStatusForClient ServerStatus { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public int DeliveryId { get; set; }
    public string DeliveryMessage { get; set; }
    public string DeliveryShortMessage { get; set; }
    public string HostRefrenced { get; set; }
    public string MetaData { get; set; }

    /// <summary>
    /// The monitor declared with using is disposed when the method exits, whether it returns or
    /// throws.
    /// </summary>
    public T FromString<T>(string data)
    {
      using JaegerMonitor monitor = new();
      try
      {
        // nameof passes the literal "FromString" to the parser along with the data.
        return PacketParser.Json.FromJson<T>(data, nameof(FromString));
      }
      catch (Exception ex)
      {
        WebErrorLog.Instance.StartLog(ex);
        // throw; rethrows the same exception with its original stack trace after logging, so
        // callers still see the failure.
        throw;
      }
    }
  }
}
