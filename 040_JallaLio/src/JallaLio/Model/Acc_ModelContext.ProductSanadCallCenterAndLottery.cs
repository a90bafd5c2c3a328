/*
 * Configures the Entity Framework Core model for product serials, product–depot links, products,
 * Sanads with their details and prints, call-center lines and logs, and lotteries, as part of the
 * partial Acc_ModelContext. Each OnModelCreating method receives the shared ModelBuilder and
 * declares indexes, keys and one-to-many relationships on it, next to the DbSet properties for the
 * same entities. Every method wraps its statements in a try block that logs any exception through
 * Serilog and returns, so a failing statement skips the rest of that method's configuration while
 * other methods still run.
 */
using System;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using Serilog;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {

        public void OnModelCreatingPrdSerial(ModelBuilder modelBuilder)
        {
            try
            {
                // Filtering on Serial IS NOT NULL lets any number of rows leave Serial empty,
                // while two serials of the same product can't match; the same serial under two
                // different ProductGuids is allowed. GarrantyCode, by contrast, must be unique
                // across all products when present.
                modelBuilder.Entity<Entities.Accounting.PrdSerial>().HasIndex(p => new { p.Serial ,p.ProductGuid}).IsUnique().HasFilter("Serial IS NOT NULL");
                modelBuilder.Entity<Entities.Accounting.PrdSerial>().HasIndex(p => p.GarrantyCode).IsUnique().HasFilter("GarrantyCode IS NOT NULL");

                // Ordinal gets a database-side default of 0, so an insert that leaves it to the
                // database stores 0 rather than failing.
                modelBuilder.Entity<Entities.Accounting.PrdSerialDetails>(q => { q.Property(r => r.Ordinal).HasDefaultValueSql("((0))"); });
                modelBuilder.Entity<Entities.Product>().HasMany(x => x.Serials).WithOne(x => x.ProductItem).HasForeignKey(x => x.ProductGuid).OnDeleteNoAction();
                modelBuilder.Entity<Entities.Accounting.PrdSerial>().HasMany(x => x.DetailItem).WithOne(x => x.MasterItem).HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();
            }
            catch (Exception e) { Log.Error(e, ""); }
        }


        public virtual DbSet<Entities.PrdAnbarRelation> PrdAnbarRelation { get; set; }
        /// <summary>
        /// The composite key PrdGuid plus AnbarGuid allows exactly one relation row per product and
        /// depot pair, so adding the same pair twice is rejected as a duplicate key.
        /// </summary>
        public void OnModelCreatingPrdAnbarRelation(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Entities.PrdAnbarRelation>().HasKey(k => new { k.PrdGuid, k.AnbarGuid });
                modelBuilder.Entity<Entities.Product>().HasMany(x => x.PrdAnbarRelations).WithOne(x => x.Product).HasForeignKey(x => x.PrdGuid).OnDeleteNoAction();
                modelBuilder.Entity<Entities.Depot>().HasMany(x => x.PrdAnbarRelations).WithOne(x => x.Depot).HasForeignKey(x => x.AnbarGuid).OnDeleteNoAction();
            }
            catch (Exception e) { Log.Error(e, ""); }
        }

        public virtual DbSet<Entities.Product> Products { get; set; }
        public void OnModelCreatingProduct(ModelBuilder modelBuilder)
        {
            try
            {
                // ServerStatus is indexed for lookups only and may repeat, while IdProduct, Sku
                // and Slug must each be unique across products.
                modelBuilder.Entity<Entities.Product>().HasIndex(p => p.ServerStatus);
                modelBuilder.Entity<Entities.Product>().HasIndex(p => p.IdProduct).IsUnique();
                modelBuilder.Entity<Entities.Product>().HasIndex(p => p.Sku).IsUnique();
                modelBuilder.Entity<Entities.Product>().HasIndex(p => p.Slug).IsUnique();
                // DeleteBehavior.NoAction means deleting a unit, group or formula doesn't cascade
                // to or null out its products, so the database refuses the delete while products
                // still point at it.
                modelBuilder.Entity<Entities.ProductVahed>().HasMany(x => x.Products).WithOne(x => x.VahedItem).HasForeignKey(x => x.GuidVahed).OnDelete(DeleteBehavior.NoAction);
                modelBuilder.Entity<Entities.ProductGroup>().HasMany(x => x.Products).WithOne(x => x.GroupItem).HasForeignKey(x => x.GuidGroup).OnDelete(DeleteBehavior.NoAction);
                modelBuilder.Entity<Entities.Accounting.Tolid.TolidFormula>().HasMany(x => x.Products).WithOne(x => x.TolidFormulaItem).HasForeignKey(x => x.TolidFormulaGuid).OnDelete(DeleteBehavior.NoAction);
            }
            catch (Exception e) { Log.Error(e, ""); }
        }

        public virtual DbSet<Entities.Sanad_Det> SanadDets { get; set; }
        public void OnModelCreatingSanadDetail(ModelBuilder modelBuilder)
        {
            try
            {
                // AsGuid is indexed without uniqueness, so many detail rows can share one AsGuid.
                modelBuilder.Entity<Entities.Sanad_Det>().HasIndex(p => p.AsGuid);
                modelBuilder.Entity<Entities.Accounting.Moein>().HasMany(x => x.SanadDet).WithOne(x => x.Moein).HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Entities.Accounting.Tafsil>().HasMany(x => x.SanadDet).WithOne(x => x.Tafsil).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();
                // Tafsil links to Sanad_Det through four separate foreign keys, TafsilGuid to
                // TafsilGuid4, each needing its own pair of navigations so the relationships don't
                // collide.
                modelBuilder.Entity<Entities.Accounting.Tafsil>().HasMany(x => x.SanadDet2).WithOne(x => x.Tafsil2).HasForeignKey(x => x.TafsilGuid2).OnDeleteNoAction();
                modelBuilder.Entity<Entities.Accounting.Tafsil>().HasMany(x => x.SanadDet3).WithOne(x => x.Tafsil3).HasForeignKey(x => x.TafsilGuid3).OnDeleteNoAction();
                modelBuilder.Entity<Entities.Accounting.Tafsil>().HasMany(x => x.SanadDet4).WithOne(x => x.Tafsil4).HasForeignKey(x => x.TafsilGuid4).OnDeleteNoAction();
                modelBuilder.Entity<Entities.Accounting.DecimalEntity>().HasMany(x => x.SanadDet).WithOne(x => x.Decimal).HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();
            }
            catch (Exception e) { Log.Error(e, ""); }
        }

        public virtual DbSet<Entities.Accounting.SanadPrint> SanadPrint { get; set; }
        public void OnModelCreatingSanadPrint(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Entities.Accounting.SanadPrint>().HasKey(d =>d.Guid).IsCluster(false);
                // The unique index over AsGuid and AsType allows at most one print row per pair,
                // for example one row for a given AsGuid with AsType 1 and another with AsType 2.
                modelBuilder.Entity<Entities.Accounting.SanadPrint>().HasIndex(p => new { p.AsGuid, p.AsType }).HasName("IX_Acc_SanadPrint_AsGuid_AsType").IsUnique().IsCluster(true);
            }
            catch (Exception e) { Log.Error(e, ""); }
        }

        public virtual DbSet<Entities.Sanads> Sanads { get; set; }
        public virtual DbSet<SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad.SanadArchives> SanadArchives { get; set; }
        public void OnModelCreatingSanad(ModelBuilder modelBuilder)
        {
            try
            {
                // Id is generated on insert, and the Ignore after-save behavior makes later
                // updates skip any change to Id, so the generated value stays as first saved.
                modelBuilder.Entity<Entities.Sanads>().Property(p => p.Id).ValueGeneratedOnAdd().Metadata.SetAfterSaveBehavior(Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Ignore);
                // SanadNo must be unique, so two Sanads can't share a number.
                modelBuilder.Entity<Entities.Sanads>().HasIndex(q => q.SanadNo).IsUnique();
                modelBuilder.Entity<Entities.Accounting.Cashier>().HasMany(x => x.SanadItems).WithOne(x => x.CashierItem).HasForeignKey(x => x.UserGuid).OnDeleteNoAction();
            }
            catch (Exception e) { Log.Error(e, ""); }
        }
        public virtual DbSet<Entities.Accounting.Crm.CallingLine> CallingLine { get; set; }
        public virtual DbSet<Entities.Accounting.Crm.CallingLog> CallingLog { get; set; }
        public void OnModelCreatingCallCenter(ModelBuilder modelBuilder)
        {
            try
            {
                // A device can hold a given line number only once, while different devices may
                // reuse the same line number.
                modelBuilder.Entity<Entities.Accounting.Crm.CallingLine>().HasIndex(p => new { p.DeviceNumber, p.LineNumber }).IsUnique().HasName("IX_Acc_CallingLine_DeviceNo_LineNo");
                modelBuilder.Entity<Entities.Accounting.Crm.CallingLog>().HasKey(d => d.Guid).IsCluster(false);
                // CalcedNumber and DateM are indexed separately, neither as unique, so logs can be
                // searched by number or by date.
                modelBuilder.Entity<Entities.Accounting.Crm.CallingLog>().HasIndex(d => d.CalcedNumber).HasName("IX_Acc_CallingLog_CalcedNumber");
                modelBuilder.Entity<Entities.Accounting.Crm.CallingLog>().HasIndex(p => p.DateM).HasName("IX_Acc_Calling_DateM").IsCluster(true);
                modelBuilder.Entity<Entities.Accounting.Cashier>().HasMany(x => x.CallingLines).WithOne(x => x.Cashier).HasForeignKey(x => x.CashierGuid).OnDeleteNoAction();
                // Each log belongs to a line through CoGuid, and each line to a cashier through
                // CashierGuid.
                modelBuilder.Entity<Entities.Accounting.Crm.CallingLine>().HasMany(x => x.Logs).WithOne(x => x.Line).HasForeignKey(x => x.CoGuid).OnDeleteNoAction();
            }
            catch (Exception e) { Log.Error(e, ""); }
        }

        public virtual DbSet<Entities.Accounting.Lottery> Lottery { get; set; }
        public virtual DbSet<Entities.Accounting.LotteryScore> LotteryScores { get; set; }
        public void OnModelCreatingLottery(ModelBuilder modelBuilder)
        {
            try
            {
                // Both Lottery and LotteryScore point to a Cashier and a Tafsil; a Lottery
                // additionally points to a Pardakht, and a LotteryScore to an Order.
                modelBuilder.Entity<Entities.Accounting.Cashier>().HasMany(x => x.Lotteries).WithOne(x => x.Cashier).HasForeignKey(x => x.CashierGuid).OnDeleteNoAction();
                modelBuilder.Entity<Entities.Accounting.Cashier>().HasMany(x => x.LotteryScores).WithOne(x => x.Cashier).HasForeignKey(x => x.CashierGuid).OnDeleteNoAction();
                
                modelBuilder.Entity<Entities.Accounting.Tafsil>().HasMany(x => x.Lotteries).WithOne(x => x.Tafsil).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Entities.Accounting.Tafsil>().HasMany(x => x.LotteryScores).WithOne(x => x.Tafsil).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();

                modelBuilder.Entity<Entities.Pardakht>().HasMany(x => x.Lotteries).WithOne(x => x.Pardakht).HasForeignKey(x => x.PardakhtGuid).OnDeleteNoAction();
                modelBuilder.Entity<Entities.Order>().HasMany(x => x.LotteryScores).WithOne(x => x.Order).HasForeignKey(x => x.OrderGuid).OnDeleteNoAction();
            }
            catch (Exception e) { Log.Error(e, ""); }
        }

        /// <summary>
        /// ListPrds exposes PrdSelected rows, which no method in this file configures.
        /// </summary>
        public virtual DbSet<Entities.Accounting.PrdSelected> ListPrds { get; set; }



    }
}
