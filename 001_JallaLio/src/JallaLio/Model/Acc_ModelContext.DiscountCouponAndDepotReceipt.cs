/*
 * Configures keys, indexes and relationships for depot receipts and discount coupons on an EF Core
 * ModelBuilder, and exposes the DbSets for coupons, usages, gifts and receipts on this partial
 * context. The two OnModelCreating methods both take the model-building ModelBuilder and only
 * change the model if they run while it is being built. Each wraps its calls in a try/catch that
 * hands exceptions to WebErrorLog. A failing call therefore skips the rest of that method's
 * configuration without the caller seeing an error. Every relationship configured here ends with
 * the OnDeleteNoAction call.
 */
using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Gift;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        /// <summary>
        /// Sets a composite unique index on Type and Id2, so Id2 only has to be unique within a
        /// Type. For example, (Type 1, Id2 5) and (Type 2, Id2 5) can coexist, but a second (Type
        /// 1, Id2 5) row is rejected.
        /// </summary>
        public void OnModelCreatingDepotReceipt(ModelBuilder modelBuilder)
        {
            // If any builder call below throws, execution jumps to the catch and the remaining
            // relationships in this method are never configured.
            try
            {


                modelBuilder.Entity<SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass.DepotReceipt>()
                                        .HasIndex(p => new
                                        {
                                            p.Type,
                                            p.Id2

                                        })
                                        .IsUnique(true);

                // Because of the filter, only rows with a non-null ReferenceGuid enter the unique
                // index. Any number of details may leave it null, but each non-null value may
                // appear at most once. The filter is raw SQL naming the column, so renaming the
                // column means editing this string too.
                modelBuilder.Entity<SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass.DepotReceiptDetail>()
                                        .HasIndex(p => p.ReferenceGuid)
                                        .IsUnique(true)
                                        .HasFilter("ReferenceGuid IS NOT NULL");



                // Tafsil has four separate relationships to DepotReceipt: source, destination,
                // debit and credit. Each one is declared with its own navigation pair and foreign
                // key, so EF does not try to merge them into one relationship.
                modelBuilder.Entity<JallaLio.Entities.Accounting.Tafsil>()
                                                   .HasMany(x => x.SourceDepotReceipts)
                                                   .WithOne(x => x.SourceTafsilItem)
                                                   .HasForeignKey(x => x.SourceTafsilGuid)
                                                   .OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Accounting.Tafsil>()
                                                   .HasMany(x => x.DestinationDepotReceipts)
                                                   .WithOne(x => x.DestinationTafsilItem)
                                                   .HasForeignKey(x => x.DestinationTafsilGuid)
                                                   .OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Accounting.Cashier>()
                                                   .HasMany(x => x.DepotReceipts)
                                                   .WithOne(x => x.CashierItem)
                                                   .HasForeignKey(x => x.CashierGuid)
                                                   .OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Order>()
                                                   .HasMany(x => x.DepotReceipts)
                                                   .WithOne(x => x.OrderItem)
                                                   .HasForeignKey(x => x.OrderGuid)
                                                   .OnDeleteNoAction();

                // Moein is linked to DepotReceipt twice, through the debit and the credit foreign
                // keys. The two are declared separately for the same reason as the Tafsil ones.
                modelBuilder.Entity<JallaLio.Entities.Accounting.Moein>()
                                                   .HasMany(x => x.DepotReceiptsDebit)
                                                   .WithOne(x => x.DebitMoeinItem)
                                                   .HasForeignKey(x => x.DebitMoeinGuid)
                                                   .OnDeleteNoAction();


                modelBuilder.Entity<JallaLio.Entities.Accounting.Moein>()
                                                   .HasMany(x => x.DepotReceiptsCredit)
                                                   .WithOne(x => x.CreditMoeinItem)
                                                   .HasForeignKey(x => x.CreditMoeinGuid)
                                                   .OnDeleteNoAction();


                modelBuilder.Entity<JallaLio.Entities.Accounting.Tafsil>()
                                                 .HasMany(x => x.DepotReceiptsDebit)
                                                 .WithOne(x => x.DebitTafsilItem)
                                                 .HasForeignKey(x => x.DebitTafsilGuid)
                                                 .OnDeleteNoAction();


                modelBuilder.Entity<JallaLio.Entities.Accounting.Tafsil>()
                                                   .HasMany(x => x.DepotReceiptsCredit)
                                                   .WithOne(x => x.CreditTafsilItem)
                                                   .HasForeignKey(x => x.CreditTafsilGuid)
                                                   .OnDeleteNoAction();


                // Each DepotReceiptDetail points to its product, its depot and its unit (V2Guid)
                // through these three relationships.
                modelBuilder.Entity<JallaLio.Entities.Product>()
                                             .HasMany(x => x.DepotReceiptDetail)
                                             .WithOne(x => x.ProductItem)
                                             .HasForeignKey(x => x.ProductGuid)
                                             .OnDeleteNoAction();


                modelBuilder.Entity<JallaLio.Entities.Depot>()
                                            .HasMany(x => x.DepotReceiptDetail)
                                            .WithOne(x => x.DepotItem)
                                            .HasForeignKey(x => x.DepotGuid)
                                            .OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.ProductVahed>()
                                             .HasMany(x => x.DepotReceiptDetail)
                                             .WithOne(x => x.VahedItem)
                                             .HasForeignKey(x => x.V2Guid)
                                             .OnDeleteNoAction();

                // The master-detail link: DepotReceiptDetail.MasterGuid holds the Guid of its
                // owning DepotReceipt.
                modelBuilder.Entity<SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass.DepotReceipt>()
                                            .HasMany(x => x.DepotReceiptDetail)
                                            .WithOne(x => x.MasterItem)
                                            .HasForeignKey(x => x.MasterGuid)
                                            .OnDeleteNoAction();


                // Together with the filtered unique index on ReferenceGuid above, this allows at
                // most one detail per ViewSanadDetail row, even though the navigation is declared
                // as a collection.
                modelBuilder.Entity<JallaLio.Entities.Accounting.ViewSanadDetail>()
                                            .HasMany(x => x.DepotReceiptDetail)
                                            .WithOne(x => x.ReferenceItem)
                                            .HasForeignKey(x => x.ReferenceGuid)
                                            .OnDeleteNoAction();

            }
            catch (Exception ex)
            {
                // Exceptions are logged here and not rethrown, so model building continues with
                // whatever configuration was applied before the failure.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// These DbSets are the query roots for the coupon tables that
        /// OnModelCreatingDiscountCoupon configures.
        /// </summary>
        public virtual DbSet<CouponDiscount> CouponDiscount { get; set; }
        public virtual DbSet<CouponDiscountDetail> CouponDiscountDetail { get; set; }
        public virtual DbSet<CouponDiscountEntityRelation> CouponDiscountEntityRelation { get; set; }
        public virtual DbSet<CouponDiscountUsages> CouponDiscountUsages { get; set; }
        public virtual DbSet<Gift> Gift { get; set; }

        /// <summary>
        /// Sets composite clustered keys, a filtered status index and the foreign keys tying
        /// coupons to their details, usages, cashier, gift and order. Errors are caught and logged
        /// the same way as in the depot receipt method.
        /// </summary>
        public void OnModelCreatingDiscountCoupon(ModelBuilder modelBuilder)
        {
            try
            {

                // The key is the triple (detail, entity type, entity guid). One entity can be
                // linked to several coupon details, but the same triple cannot repeat. IsClustered
                // is specific to SQL Server.
                modelBuilder.Entity<CouponDiscountEntityRelation>().HasKey(q => new { q.CouponDetailGuid, q.EntityType, q.EntityGuid }).IsClustered();

                // In a one-to-one relationship EF needs the dependent side stated, so the generic
                // HasForeignKey<Order> puts the foreign key on Order.CashBackCouponGuid.
                modelBuilder.Entity<JallaLio.Entities.Order>()
                       .HasOne(x => x.CouponDiscount)
                       .WithOne(x => x.Order)
                       .HasForeignKey<JallaLio.Entities.Order>(x => x.CashBackCouponGuid)
                       .OnDeleteNoAction();



                // Keying on (CouponGuid, TafsilGuid) allows at most one usage row per coupon per
                // tafsil.
                modelBuilder.Entity<CouponDiscountUsages>().
                                         HasKey(q => new { q.CouponGuid, q.TafsilGuid }).
                                         IsClustered();



                // Only rows whose ServerStatus is 0 or 3 are indexed, and Guid is stored in the
                // index. A query that filters on one of those statuses and reads only Guid can be
                // answered from the index alone.
                modelBuilder.Entity<CouponDiscount>()
                                        .HasIndex(p => p.ServerStatus)
                                        .IncludeProperties(p => p.Guid)
                                        .HasFilter("[ServerStatus] IN (0,3)");



                modelBuilder.Entity<CouponDiscountUsages>().
                                        HasKey(q => new { q.CouponGuid, q.TafsilGuid }).
                                        IsClustered();




                // A CouponDiscountDetail belongs to its coupon through MasterGuid.
                modelBuilder.Entity<CouponDiscount>()
                                             .HasMany(x => x.CouponDiscountDetails)
                                             .WithOne(x => x.Master)
                                             .HasForeignKey(x => x.MasterGuid)
                                             .OnDeleteNoAction();

                // A coupon detail may reference a Gift through GiftGuid.
                modelBuilder.Entity<Gift>()
                                             .HasMany(x => x.CouponDiscountDetail)
                                             .WithOne(x => x.Gift)
                                             .HasForeignKey(x => x.GiftGuid)
                                             .OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Accounting.Cashier>()
                                      .HasMany(x => x.CouponDiscounts)
                                      .WithOne(x => x.Cashier)
                                      .HasForeignKey(x => x.CashierGuid)
                                      .OnDeleteNoAction();

                // Entity relations hang off a coupon detail, and their foreign key
                // CouponDetailGuid is also the first column of their clustered key.
                modelBuilder.Entity<CouponDiscountDetail>()
                                       .HasMany(x => x.CouponDiscountEntityRelation)
                                       .WithOne(x => x.Coupon)
                                       .HasForeignKey(x => x.CouponDetailGuid)
                                       .OnDeleteNoAction();

                // Usage rows point to the coupon through CouponGuid, which is also the first
                // column of their composite key.
                modelBuilder.Entity<CouponDiscount>()
                                              .HasMany(x => x.CouponDiscountUsages)
                                              .WithOne(x => x.Coupon)
                                              .HasForeignKey(x => x.CouponGuid)
                                              .OnDeleteNoAction();
            }
            catch (Exception ex)
            {
                // As in the depot receipt method, the exception is only logged, and any
                // configuration after the failing call is lost.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public virtual DbSet<Receipt> Receipt { get; set; }
        /// <summary>
        /// The property name ReciptDetals is the name that queries and the context use for this
        /// set, so it has to stay as written wherever it is referenced.
        /// </summary>
        public virtual DbSet<ReceiptDetail> ReciptDetals { get; set; }
    }
}
