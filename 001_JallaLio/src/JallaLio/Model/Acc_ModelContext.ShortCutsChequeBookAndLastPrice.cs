/*
 * Holds part of the Entity Framework Core model context: the DbSets and model-configuration
 * methods for sanad status updates, product group selections, shortcuts, cheque books, cheque
 * operations, a cheque view and last prices. Each OnModelCreating method receives the shared
 * ModelBuilder and sets keys, indexes, column defaults and one-to-many links, every link built
 * with OnDeleteNoAction. Each method catches its own exceptions and passes them to WebErrorLog,
 * tagged with the method's name, so one failing section does not stop the others.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Cheque;
using JallaLio.Entities.Details;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Selection.ProductGroup;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;
using System;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        #region SanadStatusReportUpdates
        public void OnModelCreatingSanadStatusReportUpdates(ModelBuilder modelBuilder)
        {
            // A failure here is logged and swallowed, so the model goes on building without the
            // configuration that had not yet been applied.
            try
            {
                // The primary key on Guid gets IsCluster(false) because SQL Server allows only one
                // clustered index, and the composite index below claims it.
                modelBuilder.Entity<SanadStatusReportUpdates>()
                    .HasKey(p => new { p.Guid })
                    .IsCluster(false);

                // Clustering on AsGuid, Ordinal and AsType stores each AsGuid's updates together,
                // sorted by Ordinal then AsType, instead of in Guid order.
                modelBuilder.Entity<SanadStatusReportUpdates>().HasIndex(p => new
                {
                    p.AsGuid,
                    p.Ordinal,
                    p.AsType
                })
                    .HasName("IX_Acc_SanadStatusReportUpdates_AsGuid_Ordinal_AsType")
                    .IsClustered();

                // Both this link and the one to SanadStatusReport give each update row two
                // parents: a cashier through CashierGuid and a status through StatusId.
                modelBuilder.Entity<Cashier>()
                    .HasMany(x => x.SanadStatusReportUpdates)
                    .WithOne(x => x.CashierItem)
                    .HasForeignKey(x => x.CashierGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<SanadStatusReport>()
                    .HasMany(x => x.SanadStatusReportUpdates)
                    .WithOne(x => x.StatusItem)
                    .HasForeignKey(x => x.StatusId)
                    .OnDeleteNoAction();

            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex, "", $"OnModelCreating{nameof(SanadStatusReportUpdates)}"); }


        }
        #endregion SanadStatusReportUpdates

        #region ProductGroupSelection
        public virtual DbSet<ProductGroupSelected> ProductGroupSelected { get; set; }

        public virtual DbSet<ProductGroupSelectedDetails> ProductGroupSelectedDetails { get; set; }

        /// <summary>
        /// Links selections to cashiers and splits each selection into detail rows that each point
        /// at a ProductGroup. This makes ProductGroupSelectedDetails a join between a selection
        /// (MasterGuid) and a group (GroupGuid).
        /// </summary>
        public void OnModelCreatingProductGroupSelection(ModelBuilder modelBuilder)
        {
            try
            {
                //cashier
                modelBuilder.Entity<Cashier>()
                    .HasMany(x => x.ProductGroupSelected)
                    .WithOne(x => x.CashierItem)
                    .HasForeignKey(x => x.CashierGuid)
                    .OnDeleteNoAction();
                //pg selected
                modelBuilder.Entity<ProductGroupSelected>()
                    .HasMany(x => x.ProductGroupSelectedDetails)
                    .WithOne(x => x.Master)
                    .HasForeignKey(x => x.MasterGuid)
                    .OnDeleteNoAction();
                //pg
                modelBuilder.Entity<ProductGroup>()
                    .HasMany(x => x.ProductGroupSelectedDetails)
                    .WithOne(x => x.GroupItem)
                    .HasForeignKey(x => x.GroupGuid)
                    .OnDeleteNoAction();

            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex, "", "OnModelCreatingProductGroupSelection"); }
        }
        #endregion ProductGroupSelection

        #region ShortCut
        public virtual DbSet<ShortCut> ShortCuts { get; set; }

        public void OnModelCreatingShortCut(ModelBuilder modelBuilder)
        {
            try
            {
                //cashier
                modelBuilder.Entity<Cashier>()
                    .HasMany(x => x.ShortCuts)
                    .WithOne(x => x.Cashier)
                    .HasForeignKey(x => x.CashierGuid)
                    .OnDeleteNoAction();
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex, "", $"OnModelCreating{nameof(ShortCut)}"); }
        }
        #endregion ShortCut

        public virtual DbSet<ChequeBook> ChequeBook { get; set; }
        /// <summary>
        /// The foreign key into Tafsil is named BankGuid, so a cheque book's owner is reached
        /// through the Tafsil navigation, not a Bank entity.
        /// </summary>
        public void OnModelCreatingChequeBook(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.ChequeBooks)
                    .WithOne(x => x.Tafsil)
                    .HasForeignKey(x => x.BankGuid)
                    .OnDeleteNoAction();
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex, "", $"OnModelCreating{nameof(ChequeBook)}"); }
        }

        public virtual DbSet<ChequeShOperation> ChequeShOperation { get; set; }
        public void OnModelCreatingChequeShOperation(ModelBuilder modelBuilder)
        {
            try
            {
                // EF Core leaves DateUtc out of the INSERT when it still holds default(DateTime),
                // and the database then fills it with getdate(). A value that was set explicitly
                // is stored as given.
                modelBuilder.Entity<ChequeShOperation>()
                        .Property(p => p.DateUtc)
                        .HasDefaultValueSql("getdate()");

                modelBuilder.Entity<PardakhtCheckSh>()
                    .HasMany(x => x.ChequeShOperation)
                    .WithOne(x => x.Cheque)
                    .HasForeignKey(x => x.ChequeGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Cashier>()
                    .HasMany(x => x.ChequeShOperation)
                    .WithOne(x => x.Cashier)
                    .HasForeignKey(x => x.CashierGuid)
                    .OnDeleteNoAction();
                //CreditMoein
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.ChequeShOperationCredit)
                    .WithOne(x => x.CreditMoein)
                    .HasForeignKey(x => x.CreditMoeinGuid)
                    .OnDeleteNoAction();
                //DebitMoein
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.ChequeShOperationDebit)
                    .WithOne(x => x.DebitMoein)
                    .HasForeignKey(x => x.DebitMoeinGuid)
                    .OnDeleteNoAction();
                //CreditTafsil
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.ChequeShOperationCredit)
                    .WithOne(x => x.CreditTafsil)
                    .HasForeignKey(x => x.CreditTafsilGuid)
                    .OnDeleteNoAction();
                //DebitTafsil
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.ChequeShOperationDebit)
                    .WithOne(x => x.DebitTafsil)
                    .HasForeignKey(x => x.DebitTafsilGuid)
                    .OnDeleteNoAction();
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex, "", $"OnModelCreating{nameof(ChequeShOperation)}"); }
        }

        public virtual DbSet<ViewCheckM> ViewCheckM { get; set; }
        public void OnModelCreatingViewChequeM(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<ViewCheckM>()
                        .Property(p => p.DateUtc)
                        .HasDefaultValueSql("getdate()");
                // This is a filtered index. Only rows whose ServerStatus is 0 or 3 are stored in
                // it, and Guid is carried as an included column. A query asking for the Guids of
                // those rows can then be answered from the index alone.
                modelBuilder.Entity<ViewCheckM>()
                    .HasIndex(p => p.ServerStatus)
            .HasFilter("[ServerStatus] IN (0,3)")
                    .IncludeProperties(p => p.Guid);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex, "", "OnModelCreatingViewChequeM"); }
        }

        public virtual DbSet<LastPrice> LastPrice { get; set; }
        public void OnModelCreatingLastPrice(ModelBuilder modelBuilder)
        {
            try
            {
                // With this composite key the table can hold only one row per pair. For example, a
                // second price for the same TafsilGuid and PrdGuid must update the existing row,
                // since inserting it would break the key.
                modelBuilder.Entity<LastPrice>().HasKey(k => new { k.TafsilGuid, k.PrdGuid });
                modelBuilder.Entity<Product>()
                    .HasMany(x => x.LastPrice)
                    .WithOne(x => x.Product)
                    .HasForeignKey(x => x.PrdGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.LastPrice)
                    .WithOne(x => x.Tafsil)
                    .HasForeignKey(x => x.TafsilGuid)
                    .OnDeleteNoAction();

                // This uses the same filtered index on ServerStatus values 0 and 3, with Guid
                // included, as ViewCheckM.
                modelBuilder.Entity<LastPrice>()
                    .HasIndex(p => p.ServerStatus)
                    .HasFilter("[ServerStatus] IN (0,3)")
                    .IncludeProperties(p => p.Guid);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex, "", $"OnModelCreating{nameof(LastPrice)}"); }
        }

        /// <summary>
        /// Pardakht is exposed as a set, with no relationships configured for it in this part of
        /// the context.
        /// </summary>
        public virtual DbSet<Pardakht> Pardakht { get; set; }
    }
}
