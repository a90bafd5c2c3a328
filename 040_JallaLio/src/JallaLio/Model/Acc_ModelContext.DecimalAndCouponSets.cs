/*
 * Registers decimal entities with their update history, along with the coupon discount and gift
 * sets. Only the decimal entities are configured here; the coupon and gift sets get no
 * configuration in this code.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Gift;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext
    {
        public virtual DbSet<DecimalEntity> Decimalentity { get; set; }
        public virtual DbSet<DecimalUpdates> DecimalUpdates { get; set; }

        public void OnModelCreatingDecimal(ModelBuilder modelBuilder)
        {
            try
            {
                // Uniqueness covers the Name and Country pair, so a Name may appear once per
                // Country. For example, Name X under two different countries is allowed, but twice
                // under one country is rejected.
                modelBuilder.Entity<DecimalEntity>().HasIndex(p => new { p.Name, p.Country }).HasName("IX_Decimal_Name_Country").IsUnique(true);

                modelBuilder.Entity<DecimalEntity>().HasMany(x => x.DecimalUpdateses).WithOne(x => x.DecimalEntity)
                    .HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public virtual DbSet<CouponDiscount> CouponDiscount { get; set; }
        public virtual DbSet<CouponDiscountDetail> CouponDiscountDetail { get; set; }
        public virtual DbSet<Gift> Gift { get; set; }
    }
}
