/*
 * Maps table Acc_CouponDiscount, the header of a coupon issued by a cashier under CouponCode. It
 * has an optional DateFrom–DateTo window and use counters, and owns a collection of
 * CouponDiscountDetail rules that point back to it. Delivery fields and ServerStatus sit beside
 * the business data. Modified is clamped on set to no earlier than 20 years before now.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;

[Table("Acc_CouponDiscount")]
public class CouponDiscount : ICouponDiscount
{

    [NotMapped] private DateTime _modified;

    [Key] public Guid Guid { get; set; }

    public Guid CashierGuid { get; set; }
    public string CouponCode { get; set; }
    public string MetaData { get; set; }
    /// <summary>
    /// Both bounds are nullable, so either end of the window can be left unset.
    /// </summary>
    public DateTime? DateFrom { get; set; }
    public DateTime? DateTo { get; set; }

    /// <summary>
    /// A value below now minus 20 years is replaced by that floor. For example, default(DateTime)
    /// becomes now minus 20 years, while a recent time is stored as given.
    /// </summary>
    public DateTime Modified
    {
        get => _modified;
        set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
    }

    public bool SingleUse { get; set; }
    /// <summary>
    /// Plain int counters with no checks in this type; nothing here keeps them within any range.
    /// </summary>
    public int CountCouponUse { get; set; }
    public int CountCouponUseForUser { get; set; }
    public bool Status { get; set; }
    public ServerStatusForClient ServerStatus { get; set; }

    public DateTime? DeliveryDate { get; set; }
    public int DeliveryId { get; set; }
    public string DeliveryMessage { get; set; }
    public string DeliveryShortMessage { get; set; }
    public string HostRefrenced { get; set; }

    public ICollection<CouponDiscountDetail> CouponDiscountDetails { get; set; }
    public Cashier Cashier { get; set; }
}
