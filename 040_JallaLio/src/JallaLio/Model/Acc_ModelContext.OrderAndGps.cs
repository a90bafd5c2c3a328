/*
 * Configures the Entity Framework Core model for orders, their header and detail records, GPS
 * points and full-text words, and exposes their DbSets on the shared accounting context. Each
 * OnModelCreating method takes the ModelBuilder and declares indexes and relationships through the
 * fluent API. Its settings count only if it runs while the model is being built. Every method
 * wraps its statements in a try block that logs and swallows any exception, so one failing
 * statement skips the rest of that method without stopping model building.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Factor;
using System;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public void OnModelCreatingOrderAbad(ModelBuilder modelBuilder)
        {
            // If a statement throws here, the relationship on the next line is never configured,
            // yet no error reaches the caller beyond the log entry with its empty message.
            try
            {
                modelBuilder.Entity<AbadDet>().HasIndex(p => new { p.MasterGuid });

                // MasterGuid is the foreign key from each item in OrderAbads back to its Master.
                modelBuilder.Entity<OrderAbad>().HasMany(x => x.OrderAbads).WithOne(x => x.Master).HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }


        public virtual DbSet<Order> Order { get; set; }
        /// <summary>
        /// The property name differs from the entity type SanadStatusLog; by EF Core convention the
        /// table name comes from this property unless it is configured elsewhere.
        /// </summary>
        public virtual DbSet<SanadStatusLog> OrderStatusLog { get; set; }


        public void OnModelCreatingOrder(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Order>().HasIndex(p => new { p.DeliveryStatus });
                // Column order matters: the index can seek on FactorType alone or on FactorType
                // with a Date range, but not on Date alone.
                modelBuilder.Entity<Order>().HasIndex(p => new { p.FactorType, p.Date });
                // The database rejects a second order with the same pair: FactorType 1 with Id2 5
                // twice fails on insert, while Id2 5 under FactorType 1 and under FactorType 2 can
                // both exist.
                modelBuilder.Entity<Order>().HasIndex(p => new { p.FactorType, p.Id2 }).HasName($"IX_Order_ID2_Type").IsUnique();


                // Order references Moein through many separate foreign keys, so each navigation
                // pair is named explicitly; conventions alone could not tell which key belongs to
                // which collection.
                modelBuilder.Entity<Moein>().HasMany(x => x.MoeinOrder).WithOne(x => x.MoeinItem).HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.ProductOrder).WithOne(x => x.ProductMoeinItem).HasForeignKey(x => x.ProductMoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.DiscountOrder).WithOne(x => x.DiscountMoeinItem).HasForeignKey(x => x.DiscountMoeinGuid).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>().HasMany(x => x.TafsilOrder).WithOne(x => x.TafsilItem).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.ProductOrder).WithOne(x => x.ProductTafsilItem).HasForeignKey(x => x.ProductTafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.DiscountOrder).WithOne(x => x.DiscountTafsilItem).HasForeignKey(x => x.DiscountTafsilGuid).OnDeleteNoAction();



                // The foreign key for the cashier link is UserAccGuid, not a column named after
                // Cashier.
                modelBuilder.Entity<Cashier>().HasMany(x => x.CashierOrder).WithOne(x => x.CashierItem).HasForeignKey(x => x.UserAccGuid).OnDeleteNoAction();

                modelBuilder.Entity<Moein>().HasMany(x => x.FareOrder).WithOne(x => x.FareMoeinItem).HasForeignKey(x => x.FareMoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.AvarezOrder).WithOne(x => x.AvarezMoeinItem).HasForeignKey(x => x.AvarezMoeinGuid).OnDeleteNoAction();

                modelBuilder.Entity<Moein>().HasMany(x => x.TaxOrder).WithOne(x => x.TaxMoeinItem).HasForeignKey(x => x.TaxMoeinGuid).OnDeleteNoAction();

                // Each Hazine collection pairs with the foreign key carrying the same digit, which
                // comes at the end of the key name, unlike the B keys below.
                modelBuilder.Entity<Moein>().HasMany(x => x.Hazine4Order).WithOne(x => x.Hazine4MoeinItem).HasForeignKey(x => x.HazineMoeinGuid4).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.Hazine1Order).WithOne(x => x.Hazine1MoeinItem).HasForeignKey(x => x.HazineMoeinGuid1).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.Hazine2Order).WithOne(x => x.Hazine2MoeinItem).HasForeignKey(x => x.HazineMoeinGuid2).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.Hazine3Order).WithOne(x => x.Hazine3MoeinItem).HasForeignKey(x => x.HazineMoeinGuid3).OnDeleteNoAction();

                modelBuilder.Entity<Moein>().HasMany(x => x.B1Order).WithOne(x => x.B1MoeinItem).HasForeignKey(x => x.B1MoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.B2Order).WithOne(x => x.B2MoeinItem).HasForeignKey(x => x.B2MoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.B3Order).WithOne(x => x.B3MoeinItem).HasForeignKey(x => x.B3MoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.B4Order).WithOne(x => x.B4MoeinItem).HasForeignKey(x => x.B4MoeinGuid).OnDeleteNoAction();


                // These Tafsil links mirror the Moein ones above, so each cost or charge slot on
                // an order carries both a Moein key and a Tafsil key.
                modelBuilder.Entity<Tafsil>().HasMany(x => x.FareOrder).WithOne(x => x.FareTafsilItem).HasForeignKey(x => x.FareTafsilGuid).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>().HasMany(x => x.AvarezOrder).WithOne(x => x.AvarezTafsilItem).HasForeignKey(x => x.AvarezTafsilGuid).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>().HasMany(x => x.Hazine1Order).WithOne(x => x.Hazine1TafsilItem).HasForeignKey(x => x.HazineTafsilGuid1).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.Hazine2Order).WithOne(x => x.Hazine2TafsilItem).HasForeignKey(x => x.HazineTafsilGuid2).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.Hazine3Order).WithOne(x => x.Hazine3TafsilItem).HasForeignKey(x => x.HazineTafsilGuid3).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.Hazine4Order).WithOne(x => x.Hazine4TafsilItem).HasForeignKey(x => x.HazineTafsilGuid4).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>().HasMany(x => x.B1Order).WithOne(x => x.B1TafsilItem).HasForeignKey(x => x.B1TafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.B2Order).WithOne(x => x.B2TafsilItem).HasForeignKey(x => x.B2TafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.B3Order).WithOne(x => x.B3TafsilItem).HasForeignKey(x => x.B3TafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.B4Order).WithOne(x => x.B4TafsilItem).HasForeignKey(x => x.B4TafsilGuid).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>().HasMany(x => x.TaxOrder).WithOne(x => x.TaxTafsilItem).HasForeignKey(x => x.TaxTafsilGuid).OnDeleteNoAction();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        public virtual DbSet<Gps> Gps { get; set; }
        public void OnModelCreatingGps(ModelBuilder modelBuilder)
        {
            try
            {
                // Lets queries that filter GPS rows by ServerStatus seek on an index instead of
                // scanning the table.
                modelBuilder.Entity<Gps>().HasIndex(p => new { p.ServerStatus });
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        /// <summary>
        /// No fluent configuration is declared here for FullTextWords, so EF Core conventions alone
        /// shape its mapping.
        /// </summary>
        public virtual DbSet<FullTextWords> FullTextWords { get; set; }
    }
}
