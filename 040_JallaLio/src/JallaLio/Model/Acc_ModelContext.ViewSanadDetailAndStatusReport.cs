/*
 * Configures the Entity Framework Core model for three accounting read models in this partial
 * context: the sanad detail cover, the sanad detail and the sanad status report. Each
 * OnModelCreating method takes the shared ModelBuilder and declares indexes and a Guid key. It
 * then wires one-to-many relationships from other entities to the rows through their foreign-key
 * Guids, each ending in OnDeleteNoAction. The methods keep no state of their own and only change
 * the builder they are given. Any exception inside a method is logged and swallowed, so the
 * configuration after the failing step is not applied.
 */
using System;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Factor;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Selection.ProductGroup;
using SharedDataBasePersistence.Model;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext:BaseModelContext
    {
        /// <summary>
        /// Must be called with the builder during model creation. A call made after the model is
        /// built has no effect on the mapping.
        /// </summary>
        public void OnModelCreatingViewSanadDetailCover(ModelBuilder modelBuilder)
        {
            // If any step throws, the remaining indexes and relationships below it are skipped and
            // the caller carries on without knowing.
            try
            {
                // This composite index gets IsCluster(true) while the Guid key below gets
                // IsCluster(false). That makes (AsGuid, AsTypeDocument), not the key, the index
                // flagged as clustered. It stays non-unique, because several cover rows can share
                // one AsGuid and AsTypeDocument pair.
                modelBuilder.Entity<ViewSanadDetailCover>().HasIndex(p => new {p.AsGuid, p.AsTypeDocument})
                    .HasName("IX_Acc_ViewSanadDetailCover_AsGuid_AsTypeDocument").IsCluster(true).IsUnique(false);

                // The credit and debit sides each get their own index ordered Moein, Tafsil, Date.
                // This serves lookups by account with a date filter as the last column.
                modelBuilder.Entity<ViewSanadDetailCover>().HasIndex(p => new
                        {p.CreditMoeinGuid, p.CreditTafsilGuid, p.Date})
                    .HasName("IX_Acc_ViewSanadDetailCover_CreditItems").IsCluster(false).IsUnique(false);
                modelBuilder.Entity<ViewSanadDetailCover>().HasIndex(p => new
                    {p.DebitMoeinGuid, p.DebitTafsilGuid, p.Date}).HasName("IX_Acc_ViewSanadDetailCover_DebitItems")
                    .IsCluster(false).IsUnique(false);
                // Guid is the key, kept non-clustered so it does not compete with the clustered
                // index above.
                modelBuilder.Entity<ViewSanadDetailCover>().HasKey(p => new {p.Guid}).IsCluster(false);
  
       
                // Each relationship below makes the cover row the dependent holding the
                // foreign-key Guid. OnDeleteNoAction is applied to every one of them.
                modelBuilder.Entity<Depot>()
                    .HasMany(x => x.ViewSanadDetailCover)
                    .WithOne( x => x.DepotItem)
                    .HasForeignKey(x => x.DepotGuid)
                    .OnDeleteNoAction();
       
                modelBuilder.Entity<ProductVahed>()
                    .HasMany(x => x.ViewSanadDetailCover)
                    .WithOne(x => x.VahedItem)
                    .HasForeignKey(x => x.VahedGuid)
                    .OnDeleteNoAction();
                
                modelBuilder.Entity<Cashier>()
                    .HasMany(x => x.ViewSanadDetailCover)
                    .WithOne(x => x.CashierItem)
                    .HasForeignKey(x => x.CashierGuid)
                    .OnDeleteNoAction();

           
                modelBuilder.Entity<DecimalEntity>()
                    .HasMany(x => x.ViewSanadDetailCover)
                    .WithOne(x => x.DecimalItem)
                    .HasForeignKey(x => x.DecimalGuid)
                    .OnDeleteNoAction();
          
                // Tafsil relates to the cover five times: slots 2 to 4, credit and debit. Each
                // needs its own navigation pair and foreign-key property so the mapper can tell
                // the relationships apart; reusing a pair would merge them into one.
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.ViewSanadDetailCover2)
                    .WithOne(x => x.Tafsil2)
                    .HasForeignKey(x => x.TafsilGuid2)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.ViewSanadDetailCover3)
                    .WithOne(x => x.Tafsil3)
                    .HasForeignKey(x => x.TafsilGuid3)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.ViewSanadDetailCover4)
                    .WithOne(x => x.Tafsil4)
                    .HasForeignKey(x => x.TafsilGuid4)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.CreditViewSanadDetailCover)
                    .WithOne(x => x.CreditTafsilItem)
                    .HasForeignKey(x => x.CreditTafsilGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.DebitViewSanadDetailCover)
                    .WithOne(x => x.DebitTafsilItem)
                    .HasForeignKey(x => x.DebitTafsilGuid)
                    .OnDeleteNoAction();
                // Moein is linked twice, on the credit and debit sides. This matches the
                // CreditMoeinGuid and DebitMoeinGuid columns used in the indexes above.
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.CreditViewSanadDetailCover)
                    .WithOne(x => x.CreditMoeinItem)
                    .HasForeignKey(x => x.CreditMoeinGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.DebitViewSanadDetailCover)
                    .WithOne(x => x.DebitMoeinItem)
                    .HasForeignKey(x => x.DebitMoeinGuid)
                    .OnDeleteNoAction();
      
                modelBuilder.Entity<Product>()
                    .HasMany(x => x.ViewSanadDetailCover)
                    .WithOne(x => x.ProductItem)
                    .HasForeignKey(x => x.ProductGuid)
                    .OnDeleteNoAction();
            }
           
            catch (Exception ex)
            {
                // The exception is logged with an empty message and then dropped.
                Log.Error(ex,"");
            }
        }
        /// <summary>
        /// Exposes the sanad detail rows configured by OnModelCreatingViewSanadDetail for queries.
        /// </summary>
        public virtual DbSet<ViewSanadDetail> ViewSanadDetail { get; set; }
        public void OnModelCreatingViewSanadDetail(ModelBuilder modelBuilder)
        {
            try
            {
                // This index sets no uniqueness, so the mapper's default applies and it is
                // non-unique. The Guid key is again marked non-clustered.
                modelBuilder.Entity<ViewSanadDetail>().HasIndex(p => new {p.AsGuid, p.AsType})
                    .HasName("IX_AcC_ViewSanadDetail_AsGuid_AsType").IsCluster(true);
                // No name is given, so the index name comes from the mapper's naming convention.
                modelBuilder.Entity<ViewSanadDetail>().HasIndex(p => new { p.SanadNo });
                modelBuilder.Entity<ViewSanadDetail>().HasKey(p => new {p.Guid}).IsCluster(false);
           
            
                // Tafsil has four relationships here, each with its own navigation and foreign
                // key: the unnumbered slot and slots 2 to 4.
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.SanadDetails)
                    .WithOne( x => x.TafsilItem)
                    .HasForeignKey(x => x.TafsilGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.SanadDetails2)
                    .WithOne(x => x.Tafsil2)
                    .HasForeignKey(x => x.TafsilGuid2)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.SanadDetails3)
                    .WithOne(x => x.Tafsil3)
                    .HasForeignKey(x => x.TafsilGuid3)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.SanadDetails4)
                    .WithOne(x => x.Tafsil4)
                    .HasForeignKey(x => x.TafsilGuid4)
                    .OnDeleteNoAction();
            
                // Kol, Moein, Cashier and DecimalEntity each own a set of sanad details through a
                // single foreign-key Guid.
                modelBuilder.Entity<Kol>()
                    .HasMany(x => x.SanadDetails)
                    .WithOne(x => x.KolItem)
                    .HasForeignKey(x => x.KolGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.SanadDetails)
                    .WithOne( x => x.MoeinItem)
                    .HasForeignKey(x =>  x.MoeinGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Cashier>()
                    .HasMany(x => x.SanadDetails)
                    .WithOne( x => x.CashierItem)
                    .HasForeignKey(x => x.CashierGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<DecimalEntity>()
                    .HasMany(x => x.SanadDetails)
                    .WithOne( x => x.DecimalItem)
                    .HasForeignKey(x => x.DecimalGuid)
                    .OnDeleteNoAction();
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }
        
        /// <summary>
        /// Status rows referenced by status log entries through their old and new status values.
        /// </summary>
        public virtual DbSet<SanadStatusReport> SanadStatusReport { get; set; }
        public void OnModelCreatingSanadStatusReport(ModelBuilder modelBuilder)
        {
            try
            {
                // A unique, named index on Guid, so two status rows cannot share a Guid.
                modelBuilder.Entity<SanadStatusReport>().HasIndex(d => d.Guid)
                    .HasName("IX_Acc_SanadStatusReport_Guid").IsUnique();
                // A log entry points at two status rows: NewStatus here and OldStatus below. The
                // separate navigation pairs keep the two relationships distinct.
                modelBuilder.Entity<SanadStatusReport>()
                    .HasMany(x => x.SanadStatusLogNew)
                    .WithOne(x => x.SanadStatusReportNew)
                    .HasForeignKey(x => x.NewStatus)
                    .OnDeleteNoAction();
                modelBuilder.Entity<SanadStatusReport>()
                    .HasMany(x => x.SanadStatusLogOld)
                    .WithOne(x => x.SanadStatusReportOld)
                    .HasForeignKey(x => x.OldStatus)
                    .OnDeleteNoAction();
            }
           
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }
        
        /// <summary>
        /// These product group selection sets are only declared here; no model configuration for
        /// them appears in this file.
        /// </summary>
        public virtual DbSet<ProductGroupSelected> ProductGroupSelected { get; set; }
        public virtual DbSet<ProductGroupSelectedDetails> ProductGroupSelectedDetails { get; set; }
    }
}
