using System;
using JallaLio.Entities;
using JallaLio.Entities.Indexes;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.Extensions.Logging;
using Serilog;
using Log = Serilog.Log;
using System.Runtime.CompilerServices;
using JallaLio.Entities.Accounting;
using PacketParser;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public Acc_ModelContext(string connectionString,
            string tranName = "",
            int timeout = 60000,
            string debugerMessage = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
            : base(connectionString, tranName, timeout,
                  debugerMessage, memberName, sourceFilePath, sourceLineNumber)
        {

        }

#if false // FullTextWord to ProductVahed: 001 holds the same members (Acc_ModelContext.KardexDepotAndProductTables.cs), that copy is built
    #region Product

        public void OnModelCreatingFullTextWord(ModelBuilder modelBuilder)
        {
            // Each model section catches and logs its own failure, so a bad mapping leaves that
            // section unconfigured while model building goes on; check the log when a relation or
            // index seems missing.
            try
            {
                // Id already identifies a word; the explicit unique index gives it a stable name
                // that the search tables below rely on.
                modelBuilder.Entity<FullTextWords>().HasIndex(p => new { p.Id }).IsUnique(true);
                // Each of the eight product index tables and the customer index table points to a
                // word through WordId with no cascade, so a word can only be deleted after every
                // index row using it is gone.
                modelBuilder.Entity<FullTextWords>()
                    .HasMany(x => x.IxProductT1Field)
                    .WithOne(x => x.FullTextWords)
                    .HasForeignKey(x => x.WordId)
                    .HasPrincipalKey(q => q.Id)
                    .OnDeleteNoAction()
                    .HasConstraintName("Fk_IxProductT1Field_FullTextWords_WordId");
                modelBuilder.Entity<FullTextWords>()
                    .HasMany(x => x.IxProductT2Field)
                    .WithOne(x => x.FullTextWords)
                    .HasForeignKey(x => x.WordId)
                    .HasPrincipalKey(q => q.Id)
                    .OnDeleteNoAction()
                    .HasConstraintName("Fk_IxProductT2Field_FullTextWords_WordId");
                modelBuilder.Entity<FullTextWords>()
                    .HasMany(x => x.IxProductT3Field)
                    .WithOne(x => x.FullTextWords)
                    .HasForeignKey(x => x.WordId)
                    .HasPrincipalKey(q => q.Id)
                    .OnDeleteNoAction()
                    .HasConstraintName("Fk_IxProductT3Field_FullTextWords_WordId");
                modelBuilder.Entity<FullTextWords>()
                    .HasMany(x => x.IxProductT4Field)
                    .WithOne(x => x.FullTextWords)
                    .HasForeignKey(x => x.WordId)
                    .HasPrincipalKey(q => q.Id)
                    .OnDeleteNoAction()
                    .HasConstraintName("Fk_IxProductT4Field_FullTextWords_WordId");
                modelBuilder.Entity<FullTextWords>()
                    .HasMany(x => x.IxProductT5Field)
                    .WithOne(x => x.FullTextWords)
                    .HasForeignKey(x => x.WordId)
                    .HasPrincipalKey(q => q.Id)
                    .OnDeleteNoAction()
                    .HasConstraintName("Fk_IxProductT5Field_FullTextWords_WordId");
                modelBuilder.Entity<FullTextWords>()
                    .HasMany(x => x.IxProductT6Field)
                    .WithOne(x => x.FullTextWords)
                    .HasForeignKey(x => x.WordId)
                    .HasPrincipalKey(q => q.Id)
                    .OnDeleteNoAction()
                    .HasConstraintName("Fk_IxProductT6Field_FullTextWords_WordId");
                modelBuilder.Entity<FullTextWords>()
                    .HasMany(x => x.IxProductT7Field)
                    .WithOne(x => x.FullTextWords)
                    .HasForeignKey(x => x.WordId)
                    .HasPrincipalKey(q => q.Id)
                    .OnDeleteNoAction()
                    .HasConstraintName("Fk_IxProductT7Field_FullTextWords_WordId");
                modelBuilder.Entity<FullTextWords>()
                    .HasMany(x => x.IxProductT8Field)
                    .WithOne(x => x.FullTextWords)
                    .HasForeignKey(x => x.WordId)
                    .HasPrincipalKey(q => q.Id)
                    .OnDeleteNoAction()
                    .HasConstraintName("Fk_IxProductT8Field_FullTextWords_WordId");
                modelBuilder.Entity<FullTextWords>()
                   .HasMany(x => x.IxCustomerAllFields)
                   .WithOne(x => x.FullTextWords)
                   .HasForeignKey(x => x.WordId)
                   .HasPrincipalKey(q => q.Id)
                   .OnDeleteNoAction()
                   .HasConstraintName("Fk_IxCustomerAllFields_FullTextWords_WordId");

                // The temp word table has no key, so EF can read it but cannot track, update or
                // delete its rows.
                modelBuilder.Entity<FullTextWords_temp>().HasNoKey();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    #endregion

 #region Kardex
        public virtual DbSet<Kardex> Kardex { get; set; }

        public void OnModelCreatingKardex(ModelBuilder modelBuilder)
        {
            try
            {
                // The primary key on Guid is deliberately nonclustered so the clustered slot stays
                // free for the ledger ordering index below; making this key clustered would clash
                // with it.
                modelBuilder.Entity<Kardex>()
                     .HasKey(p => new { p.Guid })
                     .IsCluster(false);

               
                 // Id is filled by the database on insert while Guid remains the key, so Id must
                 // not be set by the caller and is not used as the relation target.
                 modelBuilder.Entity<Kardex>()
                      .Property(p => p.Id)
                      .ValueGeneratedOnAdd();

                // Rows are physically ordered by product, depot, date and then Ordinal, so one
                // product's movement in one depot is read as a contiguous range in posting order;
                // changing the column order changes which range scans are cheap.
                modelBuilder.Entity<Kardex>()
                    .HasIndex(p => new { p.ProductGuid, p.DepotGuid, p.DateM,p.Ordinal })
                    .HasName("IX_Acc_Kardex_prdGuid_DepotGuid_Date_Ordinal")
                    .IsClustered(true);

                // All Kardex relations use no action on delete, so a product, depot, Moein, Tafsil
                // or cashier that still has ledger rows cannot be deleted until those rows are
                // removed first.
                modelBuilder.Entity<Product>()
                    .HasMany(x => x.Kardexes)
                    .WithOne(x => x.Product)
                    .HasForeignKey(x => x.ProductGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Depot>()
                    .HasMany(x => x.Kardexes)
                    .WithOne(x => x.Depot)
                    .HasForeignKey(x => x.DepotGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.Kardexes)
                    .WithOne(x => x.Moein)
                    .HasForeignKey(x => x.MoeinGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.Kardexes)
                    .WithOne(x => x.Tafsil)
                    .HasForeignKey(x => x.TafsilGuid)
                    .OnDeleteNoAction();
                // The cashier link reuses UserGuid as its foreign key, so that column must hold a
                // cashier key, not a UserAcc key.
                modelBuilder.Entity<Cashier>()
                      .HasMany(x => x.Kardexs)
                      .WithOne(x => x.CashierItem)
                      .HasForeignKey(x => x.UserGuid)
                      .OnDeleteNoAction();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region Depot
        public virtual DbSet<Depot> Depot { get; set; }
        public void OnModelCreatingDepot(ModelBuilder modelBuilder)
        {
            try
            {
                // Depot names must be unique, and an insert or rename to an existing name fails in
                // the database.
                modelBuilder.Entity<Depot>().HasIndex(p => new { p.Name }).IsUnique(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region ProductGroup
        public virtual DbSet<ProductGroup> Products_group { get; set; }
        public void OnModelCreatingProductGroup(ModelBuilder modelBuilder)
        {
            try
            {
                // Name and Slug are each unique across all groups; Slug is also required, so a
                // group cannot be saved without one.
                modelBuilder.Entity<ProductGroup>().HasIndex(p => new { p.Name }).IsUnique(true);
                modelBuilder.Entity<ProductGroup>().HasIndex(p => new { p.Slug }).IsUnique(true);
                modelBuilder.Entity<ProductGroup>().Property(p => p.Slug).IsRequired(true);
                // Non-unique index, there to speed up filtering groups by Status.
                modelBuilder.Entity<ProductGroup>().HasIndex(p => new { p.Status });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region Barcode
        public virtual DbSet<Barcode> Barcodes { get; set; }
        public void OnModelCreatingBarcode(ModelBuilder modelBuilder)
        {
            try
            {
                // Barcodes are looked up by product; a product may have several barcodes since the
                // index is not unique.
                modelBuilder.Entity<Barcode>().HasIndex(p => new { p.PrdGuid });
                // Products and depots with barcodes cannot be deleted while those barcodes exist.
                modelBuilder.Entity<Product>()
                    .HasMany(x => x.Barcodes)
                    .WithOne(x => x.Products)
                    .HasForeignKey(x => x.PrdGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Depot>()
                    .HasMany(x => x.Barcodes)
                    .WithOne(x => x.Depots)
                    .HasForeignKey(x => x.DepotGuid)
                    .OnDeleteNoAction();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region ProductVahed
        public virtual DbSet<ProductVahed> Products_vahed { get; set; }

        public void OnModelCreatingProductVahed(ModelBuilder modelBuilder)
        {
            try
            {
                // Unit names must be unique.
                modelBuilder.Entity<ProductVahed>().HasIndex(p => new { p.Name }).IsUnique(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
#endif

        #region Cashier
#if false // Cashiers and CashiersLogs: 001 declares them (Acc_ModelContext.KardexDepotAndProductTables.cs), that copy is built
        public virtual DbSet<Cashier> Cashiers { get; set; }

        public virtual DbSet<CashiersLog> CashiersLogs { get; set; }
#endif

        public void OnModelCreatingCashier(ModelBuilder modelBuilder)
        {
            try
            {
                // Cashier names must be unique, and deleting a linked user or Tafsil is blocked
                // while cashiers reference it.
                modelBuilder.Entity<Cashier>().HasIndex(p => new { p.Name }).IsUnique(true);
                modelBuilder.Entity<UserAcc>()
                    .HasMany(x => x.Cashiers)
                    .WithOne(x => x.UserItem)
                    .HasForeignKey(x => x.UserGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.Cashiers)
                    .WithOne(x => x.Customer)
                    .HasForeignKey(x => x.CusGuid)
                    .OnDeleteNoAction();
                // Default fare Tafsil and Moein references also block deletion of the account they
                // point to.
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.DefaultFareOrder)
                    .WithOne(x => x.FareTafsilItem)
                    .HasForeignKey(x => x.FareTafsilGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.DefaultFareOrder)
                    .WithOne(x => x.FareMoeinItem)
                    .HasForeignKey(x => x.FareMoeinGuid)
                    .OnDeleteNoAction();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region UserAcc
        public virtual DbSet<UserAcc> UserAcc { get; set; }

        public void OnModelCreatingUserAcc(ModelBuilder modelBuilder)
        {
            try
            {
                // Non-unique index for filtering users by ServerStatus.
                modelBuilder.Entity<UserAcc>().HasIndex(p => new { p.ServerStatus });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        
        #region config
        protected override void OnConfiguring(DbContextOptionsBuilder options)
        {
            options
                .UseSqlServer
                (
                    connectionString: ConnectionString,
                      op =>
                      {
                          // Commands that run longer than 150 seconds are aborted with a timeout
                          // exception, so long stock or ledger queries must finish inside this
                          // window or raise it here.
                          op.CommandTimeout(150);
                          // Migrations are recorded in dbo.__Migrations_Acc rather than the
                          // default history table, so renaming it makes EF treat an existing
                          // database as unmigrated and try to reapply every migration.
                          op.MigrationsHistoryTable("__Migrations_Acc", "dbo");
                      })
                      .UseQueryTrackingBehavior(QueryTrackingBehavior.NoTracking);
            options.ConfigureWarnings(warnings =>
            {
                // A bool column whose database default is set can make EF skip sending false on
                // insert; throwing here turns that model mismatch into an error at model build
                // instead of silently storing the default.
                warnings.Throw(RelationalEventId.BoolWithDefaultWarning);
            });
        }
        #endregion
    }
}
