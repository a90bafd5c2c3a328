/*
 * Maps table Acc_Gift: a titled gift with a description, a TypeClass string and an EnTypeChose
 * type. It carries ServerStatus and delivery tracking fields and is referenced by coupon detail
 * rules through their GiftGuid. Modified is clamped on set.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting.Coding;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;
using PacketParser.Entities.Interfaces.Accounting.Gift;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Gift;

[Table("Acc_Gift")]
public class Gift : IGift
{
    /// <summary>
    /// Public but NotMapped, so it is not stored as a column. Assigning it directly bypasses the
    /// 20-year floor applied by the Modified setter.
    /// </summary>
    [NotMapped]
    public DateTime _modified;

    [Key]
    public Guid Guid { get; set; }
    public string MetaData { get; set; }
    public string Titel { get; set; }
    public string Discription { get; set; }
    public string TypeClass { get; set; }
    public EnTypeChose Type { get; set; }

    /// <summary>
    /// Setting a value older than 20 years before the current local time stores now minus 20 years
    /// instead. For example, default(DateTime) is replaced, while a recent time is kept.
    /// </summary>
    public DateTime Modified {
        get => _modified;
        set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
    }

    public bool Status { get; set; }
    public ServerStatusForClient ServerStatus { get; set; }

    public DateTime? DeliveryDate { get; set; }
    public int DeliveryId { get; set; }
    public string DeliveryMessage { get; set; }
    public string DeliveryShortMessage { get; set; }
    public string HostRefrenced { get; set; }


    public ICollection<CouponDiscountDetail> CouponDiscountDetail { get; set; }
}
