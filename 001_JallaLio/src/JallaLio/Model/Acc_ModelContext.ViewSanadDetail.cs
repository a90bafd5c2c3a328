/*
 * Configures the Entity Framework Core model for two sanad-detail entities, ViewSanadDetailCover
 * and ViewSanadDetail, and exposes DbSets for ViewSanadDetail and SanadStatusReportUpdates. Each
 * of the two configuration methods takes the ModelBuilder used during model creation, declares
 * indexes and a Guid primary key marked IsCluster(false), then links the detail rows to Tafsil,
 * Moein and other parent entities through one-to-many relationships ended with OnDeleteNoAction.
 * Each method wraps all its steps in one try block, so an exception hands the error to WebErrorLog
 * and the remaining steps of that method are not applied.
 */
using System;
using Microsoft.EntityFrameworkCore;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using PacketParser;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        #region Config

        /// <summary>
        /// Sets up ViewSanadDetailCover, where every row carries both a credit and a debit
        /// Moein/Tafsil pair, plus optional links to depot, unit, cashier, product and three extra
        /// Tafsil slots.
        /// </summary>
        public void OnModelCreatingViewSanadDetailCover(ModelBuilder modelBuilder)
        {
            try
            {
                // Non-unique because several cover rows can share one AsGuid and AsTypeDocument
                // pair; this is the only index here marked IsCluster(true).
                modelBuilder.Entity<ViewSanadDetailCover>().HasIndex(p => new
                {
                    p.AsGuid,
                    p.AsTypeDocument
                }).HasName("IX_Acc_ViewSanadDetailCover_AsGuid_AsTypeDocument").IsCluster(true).IsUnique(false);

                // Date is the last column, so a lookup can match a credit Moein and Tafsil exactly
                // and then scan a date range within that match.
                modelBuilder.Entity<ViewSanadDetailCover>().HasIndex(p => new
                {
                    p.CreditMoeinGuid,
                    p.CreditTafsilGuid,
                    p.Date
                }).HasName("IX_Acc_ViewSanadDetailCover_CreditItems").IsCluster(false).IsUnique(false);

                // Mirrors the credit index for the debit side, so queries from either side of an
                // entry can use an index.
                modelBuilder.Entity<ViewSanadDetailCover>().HasIndex(p => new
                {
                    p.DebitMoeinGuid,
                    p.DebitTafsilGuid,
                    p.Date
                }).HasName("IX_Acc_ViewSanadDetailCover_DebitItems").IsCluster(false).IsUnique(false);

                // The key is marked IsCluster(false), leaving the clustered role to the
                // AsGuid/AsTypeDocument index above.
                modelBuilder.Entity<ViewSanadDetailCover>().HasKey(p => new {p.Guid}).IsCluster(false);

                #region Depot

                modelBuilder.Entity<Depot>()
                    .HasMany(x => x.ViewSanadDetailCover)
                    .WithOne(x => x.DepotItem)
                    .HasForeignKey(x => x.DepotGuid).OnDeleteNoAction();

                modelBuilder.Entity<ProductVahed>()
                    .HasMany(x => x.ViewSanadDetailCover)
                    .WithOne(x => x.VahedItem)
                    .HasForeignKey(x => x.VahedGuid).OnDeleteNoAction();

                modelBuilder.Entity<Cashier>()
                    .HasMany(x => x.ViewSanadDetailCover)
                    .WithOne(x => x.CashierItem)
                    .HasForeignKey(x => x.CashierGuid).OnDeleteNoAction();
                modelBuilder.Entity<DecimalEntity>()
                    .HasMany(x => x.ViewSanadDetailCover)
                    .WithOne(x => x.DecimalItem)
                    .HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();

                // Tafsil needs a separate collection and navigation for each of slots 2, 3 and 4,
                // because EF Core maps each foreign key property to its own relationship; reusing
                // one collection would make the relationships clash.
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.ViewSanadDetailCover2)
                    .WithOne(x => x.Tafsil2)
                    .HasForeignKey(x => x.TafsilGuid2).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.ViewSanadDetailCover3)
                    .WithOne(x => x.Tafsil3)
                    .HasForeignKey(x => x.TafsilGuid3).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.ViewSanadDetailCover4)
                    .WithOne(x => x.Tafsil4)
                    .HasForeignKey(x => x.TafsilGuid4).OnDeleteNoAction();

                #endregion

                #region CreditDebitTafsil

                // Credit and debit sides use distinct collections on Tafsil and Moein for the same
                // reason, so one Tafsil can appear as credit on some rows and debit on others.
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.CreditViewSanadDetailCover)
                    .WithOne(x => x.CreditTafsilItem)
                    .HasForeignKey(x => x.CreditTafsilGuid).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.DebitViewSanadDetailCover)
                    .WithOne(x => x.DebitTafsilItem)
                    .HasForeignKey(x => x.DebitTafsilGuid).OnDeleteNoAction();

                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.CreditViewSanadDetailCover)
                    .WithOne(x => x.CreditMoeinItem)
                    .HasForeignKey(x => x.CreditMoeinGuid).OnDeleteNoAction();

                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.DebitViewSanadDetailCover)
                    .WithOne(x => x.DebitMoeinItem)
                    .HasForeignKey(x => x.DebitMoeinGuid).OnDeleteNoAction();

                #endregion

                #region ProductItem

                modelBuilder.Entity<Product>()
                    .HasMany(x => x.ViewSanadDetailCover)
                    .WithOne(x => x.ProductItem)
                    .HasForeignKey(x => x.ProductGuid).OnDeleteNoAction();


                #endregion
            }
            catch (Exception e)
            {
                // The error is logged with an empty second argument and the method returns
                // normally, so model building continues with whatever was configured before the
                // throw.
                WebErrorLog.Instance.StartLog(e, "");
            }
        }

        #endregion

        #region DbSet

        /// <summary>
        /// Query entry point for the rows configured by OnModelCreatingViewSanadDetail.
        /// </summary>
        public virtual DbSet<ViewSanadDetail> ViewSanadDetail { get; set; }

        #endregion

        #region Config

        /// <summary>
        /// Sets up ViewSanadDetail, where each row has a single Kol, Moein and Tafsil rather than
        /// separate credit and debit pairs, plus up to three extra Tafsil slots.
        /// </summary>
        public void OnModelCreatingViewSanadDetail(ModelBuilder modelBuilder)
        {
            try
            {
                // No IsUnique call is made here, so uniqueness falls to the EF Core default for
                // indexes, which is non-unique.
                modelBuilder.Entity<ViewSanadDetail>().HasIndex(p => new
                {
                    p.AsGuid,
                    p.AsType
                }).HasName("IX_AcC_ViewSanadDetail_AsGuid_AsType").IsCluster(true);

                // No name is given, so EF Core generates the index name from the entity and
                // column.
                modelBuilder.Entity<ViewSanadDetail>().HasIndex(p => p.SanadNo);

                // As with the cover entity, the key is marked IsCluster(false) so the clustered
                // role goes to the AsGuid/AsType index.
                modelBuilder.Entity<ViewSanadDetail>().HasKey(p => new {p.Guid}).IsCluster(false);

                #region TafsilItem

                // TafsilGuid uses the SanadDetails collection, while slots 2 to 4 below each get
                // their own collection.
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.SanadDetails)
                    .WithOne(x => x.TafsilItem)
                    .HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();

                #endregion

                #region Tafsil2

                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.SanadDetails2)
                    .WithOne(x => x.Tafsil2)
                    .HasForeignKey(x => x.TafsilGuid2).OnDeleteNoAction();

                #endregion

                #region Tafsil3

                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.SanadDetails3)
                    .WithOne(x => x.Tafsil3)
                    .HasForeignKey(x => x.TafsilGuid3).OnDeleteNoAction();

                #endregion

                #region Tafsil4

                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.SanadDetails4)
                    .WithOne(x => x.Tafsil4)
                    .HasForeignKey(x => x.TafsilGuid4).OnDeleteNoAction();

                #endregion

                #region KolItem

                // Kol is linked only on this entity; the cover entity has no Kol relationship.
                modelBuilder.Entity<Kol>()
                    .HasMany(x => x.SanadDetails)
                    .WithOne(x => x.KolItem)
                    .HasForeignKey(x => x.KolGuid).OnDeleteNoAction();

                #endregion

                #region MoeinItem

                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.SanadDetails)
                    .WithOne(x => x.MoeinItem)
                    .HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();

                #endregion

                #region CashierItem

                modelBuilder.Entity<Cashier>()
                    .HasMany(x => x.SanadDetails)
                    .WithOne(x => x.CashierItem)
                    .HasForeignKey(x => x.CashierGuid).OnDeleteNoAction();

                #endregion

                #region DecimalItem

                modelBuilder.Entity<DecimalEntity>()
                    .HasMany(x => x.SanadDetails)
                    .WithOne(x => x.DecimalItem)
                    .HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();

                #endregion
            }
            catch (Exception e)
            {
                // Same handling as the cover method: log the error and return, leaving later
                // relationships unconfigured.
                WebErrorLog.Instance.StartLog(e, "");
            }
        }

        #endregion

        #region DbSet

        /// <summary>
        /// Exposed as a DbSet with no configuration in this file, so its mapping comes from
        /// conventions or configuration elsewhere.
        /// </summary>
        public virtual DbSet<SanadStatusReportUpdates> SanadStatusReportUpdates { get; set; }

        #endregion
    }
}
