/*
 * Carries only a Guid, a Modified time and the delivery-tracking fields of IDeliverableEntity
 * (ServerStatus, DeliveryDate, DeliveryId, the two messages and HostRefrenced). Status starts
 * true, and there is no other payload.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Details;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities;

public class SyncFromClient2ServerBusiness : IDeliverableEntity
{
  public Guid Guid { get; set; }
  public DateTime Modified { get; set; }
  public ServerStatusForClient ServerStatus { get; set; }
  public DateTime? DeliveryDate { get; set; }
  public int DeliveryId { get; set; }
  public string DeliveryMessage { get; set; }
  public string DeliveryShortMessage { get; set; }
  public string HostRefrenced { get; set; }
  public bool Status { get; set; } = true;
}
