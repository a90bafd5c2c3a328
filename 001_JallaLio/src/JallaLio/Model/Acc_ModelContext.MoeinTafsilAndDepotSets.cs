/*
 * Exposes the Moein, Tafsil, coupon discount detail, reception check and depot tables as queryable
 * sets on the shared partial context. Their relationships are set up in the OnModelCreating
 * partials, for example ReceptionCheck against Moein and Tafsil.
 */
using AccEntityPersistence.Model;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Details;
using DLibrary;
using RentaTo_BaseEntityStandard.EntityMappings;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using SharedAccEntityFramworkPersistence.Entities.Accounting;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<Moein> Moein { get; set; }
        public virtual DbSet<Tafsil> Tafsil { get; set; }
        public virtual DbSet<SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon.CouponDiscountDetail> CouponDiscountDetail { get; set; }
        public virtual DbSet<ReceptionCheck> ReceptionCheck { get; set; }
        public virtual DbSet<Depot> Depot { get; set; }


    }
}
