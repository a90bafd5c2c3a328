/*
 * Carries only the identity, status and delivery-tracking fields that IDeliverableEntity requires,
 * such as ServerStatus, the delivery id, date and messages, and HostRefrenced. Unlike its sibling
 * entities it has no Table or Key attribute. Status starts as true.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities;

public class SyncFromClient2ServerBusiness : IDeliverableEntity
{
    public Guid Guid { get; set; }
    public bool Status { get; set; } = true;
    public DateTime Modified { get; set; }
    public ServerStatusForClient ServerStatus { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public int DeliveryId { get; set; }
    public string? DeliveryMessage { get; set; }
    public string? DeliveryShortMessage { get; set; }
    public string HostRefrenced { get; set; }
}
