/*
 * Declares DbSet properties and Fluent API relationship mappings on the partial Acc_ModelContext
 * for the Tolid, TolidSummary, RasGiri, Vam, TTMS and Visit entities. Each OnModelCreating method
 * takes the ModelBuilder it is given and registers one-to-many links, naming both navigations and
 * the foreign key of each. The methods do not call one another. Their mappings only take effect if
 * the methods run on the builder before the model is finalised. Each method wraps its work in a
 * try/catch that logs through Serilog and returns.
 */
using System;
using Microsoft.EntityFrameworkCore;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Tolid;
using SharedAccEntityFramworkPersistence.Entities.Accounting.TTMSObject;
using JallaLio.Entities.Details;
using PacketParser;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        /// <summary>
        /// Links a Cashier to its TolidSummary rows and a TolidSummary to its detail rows, and
        /// points Product and Depot at those detail rows. DeleteBehavior.NoAction means a principal
        /// that still has dependents is not removed by cascade; the database foreign key decides
        /// whether the delete succeeds.
        /// </summary>
        public void OnModelCreatingTolidSummary(ModelBuilder modelBuilder)
        {
            // If any call throws, the remaining relationships in this method are never registered,
            // while the ones before it stay applied.
            try
            {
                modelBuilder.Entity<Cashier>()
                    .HasMany(x => x.TolidSummary).WithOne(x => x.Cashier)
                    .HasForeignKey(x => x.CashierGuid)
                    .OnDelete(DeleteBehavior.NoAction);
                modelBuilder.Entity<TolidSummary>()
                    .HasMany(x => x.TolidSummaryDetail).WithOne(x => x.MasterItem)
                    .HasForeignKey(x => x.MasterGuid)
                    .OnDelete(DeleteBehavior.NoAction);

                modelBuilder.Entity<Entities.Product>()
                    .HasMany(x => x.TolidSummaryDetail).WithOne(x => x.ProductItem)
                    .HasForeignKey(x => x.ProductGuid)
                    .OnDelete(DeleteBehavior.NoAction);

                modelBuilder.Entity<Entities.Depot>()
                    .HasMany(x => x.TolidSummaryDetail).WithOne(x => x.DepotItem)
                    .HasForeignKey(x => x.DepotGuid)
                    .OnDelete(DeleteBehavior.NoAction);
            }
            catch (Exception exception)
            {
                // The exception is only logged, with an empty message template, and then
                // swallowed. The caller cannot tell that configuration stopped part-way.
                Serilog.Log.Error(exception, "");
            }
        }
        /// <summary>
        /// The null! initialiser only silences the compiler's nullable warning; it provides no
        /// usable set by itself.
        /// </summary>
        public virtual DbSet<Tolid> Tolid { get; set; } = null!;

        /// <summary>
        /// Uses the OnDeleteNoAction extension on each builder rather than passing a DeleteBehavior
        /// value directly.
        /// </summary>
        public void OnModelCreatingTolid(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Cashier>()
                    .HasMany(x => x.Tolid).WithOne(x => x.Cashier)
                    .HasForeignKey(x => x.CashierGuid)
                    .OnDeleteNoAction();

                // Moein has two separate collections, Mavad and Mahsol, each with its own foreign
                // key. Without this explicit pairing of navigation and key, conventions would have
                // two navigations to the same type and could not tell which inverse belongs to
                // which.
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.Mavad).WithOne(x => x.MavadMoein)
                    .HasForeignKey(x => x.MavadMoeinGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.Mahsol).WithOne(x => x.MahsolMoein)
                    .HasForeignKey(x => x.MahsolMoeinGuid)
                    .OnDeleteNoAction();

                // Tafsil follows the same pattern as Moein, with one foreign key per role.
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.Mavad).WithOne(x => x.MavadTafsil)
                    .HasForeignKey(x => x.MavadTafsilGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.Mahsol).WithOne(x => x.MahsolTafsil)
                    .HasForeignKey(x => x.MahsolTafsilGuid)
                    .OnDeleteNoAction();

            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }



        public virtual DbSet<Entities.RasGiri> RasGiri { get; set; } = null!;
        public virtual DbSet<Entities.RasGiriDet> RasGiriDet { get; set; } = null!;

        public void OnModelCreatingRasGiri(ModelBuilder modelBuilder)
        {
            try
            {
                // Master/detail pairing: each RasGiriDet row refers to its RasGiri master through
                // MasterGuid.
                modelBuilder.Entity<Entities.RasGiri>()
                     .HasMany(x => x.Details).WithOne(x => x.Master)
                     .HasForeignKey(x => x.MasterGuid)
                     .OnDeleteNoAction();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public virtual DbSet<Vam> Vam { get; set; } = null!;
        /// <summary>
        /// A Vam row references Pardakht once, Moein in two roles and Tafsil in six roles. The
        /// roles are Girande and Seporde for both, plus four Zamen slots on Tafsil. Each role is
        /// its own relationship with its own foreign key column.
        /// </summary>
        public void OnModelCreatingVam(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Entities.Pardakht>()
                   .HasMany(x => x.Vam)
                   .WithOne(x => x.Pardakht)
                   .HasForeignKey(x => x.PardakhtGuid)
                   .OnDeleteNoAction();
                // Both Moein relationships point at the same dependent type, so HasMany and
                // WithOne are named on both sides to keep VamMoeinGuid and SepordeMoeinGuid from
                // being merged or mismatched.
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.VamGirandeMoein)
                    .WithOne(x => x.VamGirandeMoein)
                    .HasForeignKey(x => x.VamMoeinGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.VamSepordeMoein)
                    .WithOne(x => x.VamSepordeMoein)
                    .HasForeignKey(x => x.SepordeMoeinGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.VamGirandeTafsil)
                    .WithOne(x => x.VamGirandeTafsil)
                    .HasForeignKey(x => x.VamTafsilGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.VamSepordeTafsil)
                    .WithOne(x => x.VamSepordeTafsil)
                    .HasForeignKey(x => x.SepordeTafsilGuid)
                    .OnDeleteNoAction();
                // The four Zamen slots are independent relationships, ZamenGuid1 to ZamenGuid4.
                // Each slot pairs with its own Tafsil collection, VamZamen1 to VamZamen4.
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.VamZamen1)
                    .WithOne(x => x.Zamen1)
                    .HasForeignKey(x => x.ZamenGuid1)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.VamZamen2)
                    .WithOne(x => x.Zamen2)
                    .HasForeignKey(x => x.ZamenGuid2)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.VamZamen3)
                    .WithOne(x => x.Zamen3)
                    .HasForeignKey(x => x.ZamenGuid3)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.VamZamen4)
                    .WithOne(x => x.Zamen4)
                    .HasForeignKey(x => x.ZamenGuid4)
                    .OnDeleteNoAction();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public virtual DbSet<TTMS> TTMS { get; set; } = null!;
        public virtual DbSet<TTMSDetail> TTMSDetails { get; set; } = null!;
        public void OnModelCreatingTtms(ModelBuilder modelBuilder)
        {
            try
            {
                // Each TTMSDetail row refers to its TTMS master through MasterGuid and appears in
                // that master's DetailList.
                modelBuilder.Entity<TTMS>()
                    .HasMany(x => x.DetailList).WithOne(x => x.MasterItem)
                    .HasForeignKey(x => x.MasterGuid)
                    .OnDeleteNoAction();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public virtual DbSet<Entities.Visit> Visit { get; set; } = null!;
        public void OnModelCreatingVisit(ModelBuilder modelBuilder)
        {
            try
            {
                // Adds a non-unique index on ServerStatus, so lookups that filter Visit rows by
                // that column can use it.
                modelBuilder.Entity<Entities.Visit>().HasIndex(p => p.ServerStatus);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// PardakhtCheckSh is exposed as a set, but no relationship for it is registered in this
        /// class.
        /// </summary>
        public virtual DbSet<PardakhtCheckSh> PardakhtCheckSh { get; set; } = null!;
    }
}
