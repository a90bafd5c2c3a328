/*
 * Represents a Sanads header mapped to Acc_Sanad, holding its number, SanadSt, SanadType, author
 * and the delivery fields of IDeliverableEntity. Its lines live in the in-memory ListSanadDet. The
 * Debit and Credit totals are recomputed from that list on every read and are never stored.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using JallaLio.Entities.Accounting;

namespace JallaLio.Entities;

[Table("Acc_Sanad")]
public class Sanads : ISanad, IDeliverableEntity
{
  public int Id { get; set; }
  public DateTime DateM { get; set; }
  [Required]
  public string Description { get; set; }
  public int SanadNo { get; set; }
  public SanadSt SanadSt { get; set; }
  public SanadType SanadType { get; set; }
  public Guid UserGuid { get; set; }
  public DateTime Modified { get; set; }
  public ENSource Source { get; set; }
  public ServerStatusForClient ServerStatus { get; set; }
  public DateTime? DeliveryDate { get; set; }
  public int DeliveryId { get; set; }
  public string DeliveryMessage { get; set; }
  public string DeliveryShortMessage { get; set; }
  public string HostRefrenced { get; set; }
  public short StatusId { get; set; }
  public bool IsTemp { get; set; }
  public string MetaData { get; set; }
  /// <summary>
  /// A null list gives zero through ??, and an empty list also gives zero from Sum. For example,
  /// lines with debits of 100 and 50 give 150.
  /// </summary>
  [NotMapped]
  public decimal Debit => ListSanadDet?.Sum(q => q.Debit) ?? decimal.Zero;
  [NotMapped]
  public decimal Credit => ListSanadDet?.Sum(q => q.Credit) ?? decimal.Zero;
  [NotMapped]
  public List<Sanad_Det> ListSanadDet { get; set; }
  /// <summary>
  /// A new Guid is assigned at construction, so a fresh Sanads already has a key. Status likewise
  /// starts true.
  /// </summary>
  [Key]
  public Guid Guid { get; set; } = System.Guid.NewGuid();
  public bool Status { get; set; } = true;
  public Cashier CashierItem { get; set; }
}
