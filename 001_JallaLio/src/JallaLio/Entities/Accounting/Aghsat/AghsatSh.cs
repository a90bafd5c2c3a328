/*
 * Maps one row of the Acc_AghsatShakhsi table. A row holds amounts, a due date, optional payment
 * data and delivery tracking fields. It also has navigations to Tafsil, Moein, Pardakht and
 * Cashier entities.
 */
using System;
#nullable enable

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities.Accounting.Aghsat;

[Table("Acc_AghsatShakhsi")]
public class AghsatSh : IAghsatShakhsi, IDeliverableEntity
{
    [Key]
    public Guid Guid { get; set; }

    public DateTime Modified { get; set; }

    public int ID2 { get; set; }
    public Guid TafsilGuid { get; set; }
    public Guid MoeinGuid { get; set; }

    [Required]
    public string Description { get; set; }
    public DateTime DateSarResid { get; set; }

    public DateTime DateM { get; set; }

    public Guid UserGuid { get; set; }
    /// <summary>
    /// PardakhtGuid and PardakhtDateM are nullable, so a row can exist with no Pardakht attached;
    /// PardakhtSum is not nullable and defaults to zero.
    /// </summary>
    public Guid? PardakhtGuid { get; set; }
    public DateTime? PardakhtDateM { get; set; }
    public decimal PardakhtSum { get; set; }
    public decimal Price { get; set; }
    /// <summary>
    /// Not stored and getter-only, so Status reads true for every instance whatever the data holds.
    /// </summary>
    [NotMapped] public bool Status { get; } = true;
    public ServerStatusForClient ServerStatus { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public int DeliveryId { get; set; }
    public string DeliveryMessage { get; set; }
    public string DeliveryShortMessage { get; set; }
    public string HostRefrenced { get; set; }
    public EntityChangeSt ChangeStatus { get; set; }
    public ENSource Source { get; set; }
    public string MetaData { get; set; }
    /// <summary>
    /// Nullable in C#, but [Required] makes validation reject a null value.
    /// </summary>
    [Required]
    public DateTime? DateUtc { get; set; }

    public Tafsil Tafsils { get; set; }
    public Moein Moeins { get; set; }
    public Pardakht Pardakhts { get; set; }
    public Cashier CashierItem { get; set; }
}
