/*
 * Registers the EF Core sets and one-to-many relationships for two areas: product and tafsil
 * selections held per Cashier, and production data, both formula templates (TolidFormula) and
 * production documents (Tolid). Each OnModelCreating method takes the ModelBuilder and, for each
 * relationship, names the parent, its child collection, the child's back-reference and the Guid
 * foreign key on the child, then chains OnDeleteNoAction. The methods share no state except the
 * builder passed in. They take effect only if they are called with the builder while the model is
 * being built. Each method catches any exception, logs it through Serilog and returns normally
 * instead of propagating it.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Tolid;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using Serilog;
using System;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        //جدول اصلی "اقلام موارد انتخاب شده فاکتور فروش"
        public virtual DbSet<Prd_SelectedDetails> ListPrdDetails { get; set; }

        /// <summary>
        /// Links each Cashier to its PrdSelected rows through PrdSelected.UserGuid, then links each
        /// PrdSelected header to its Details lines through MasterGuid.
        /// </summary>
        public void OnModelCreatingProductSelection(ModelBuilder modelBuilder)
        {
            // Both mappings share one try block, so an exception in the Cashier mapping also skips
            // the header-to-detail mapping, leaving the model only partly configured.
            try
            {
                modelBuilder.Entity<Cashier>()
             .HasMany(x =>
              x.PrdSelecteds)
             .WithOne(x =>
              x.CashierItem)
             .HasForeignKey(x =>
              x.UserGuid).OnDeleteNoAction();

                modelBuilder.Entity<PrdSelected>()
             .HasMany(x =>
              x.Details)
             .WithOne(x =>
              x.Master)
             .HasForeignKey(x =>
              x.MasterGuid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                // The message template is empty, so the log entry carries only the exception.
                // Execution then continues as if configuration had succeeded.
                Log.Error(e, "");
            }
        }

        //جدول اصلی مشتریان و تأمین کنندگان
        public virtual DbSet<TafsilSelected> ListCustomers { get; set; }
        /// <summary>
        /// Detail rows for a TafsilSelected header, joined to it by MasterGuid as configured below.
        /// </summary>
        public virtual DbSet<TafsilSelectedDetails> ListCustomerDetails { get; set; }

        public void OnModelCreatingTafsilSelection(ModelBuilder modelBuilder)
        {
            try
            {
                // The Cashier key on the child is UGuid here, whereas product selections use
                // UserGuid. The two selection kinds therefore reference the cashier through
                // differently named columns.
                modelBuilder.Entity<Cashier>()
             .HasMany(x =>
              x.CusSelecteds)
             .WithOne(x =>
              x.CashierItem)
             .HasForeignKey(x =>
              x.UGuid).OnDeleteNoAction();

                modelBuilder.Entity<TafsilSelected>()
             .HasMany(x =>
              x.TafsilSelectedDetails)
             .WithOne(x =>
              x.TafsilSelected)
             .HasForeignKey(x =>
              x.MasterGuid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        //نمایش داده جدول خروجی فرمول های تولید کالا
        public virtual DbSet<TolidFormulaExport> TolidFormulaExports { get; set; }

        /// <summary>
        /// Maps the output lines of a production formula. Each TolidFormulaExport row belongs to
        /// one TolidFormula and points at a Product, a Depot and a ProductVahed. All four links are
        /// Guid foreign keys on the export row itself.
        /// </summary>
        public void OnModelCreatingTolidFormulaExport(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<TolidFormula>()
                    .HasMany(x => x.TolidFormulaExport)
                    .WithOne(x => x.Master)
                    .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

                modelBuilder.Entity<Product>()
                  .HasMany(x => x.TolidFormulaExport)
                  .WithOne(x => x.Product)
                  .HasForeignKey(x => x.ProductGuid).OnDeleteNoAction();

                modelBuilder.Entity<Depot>()
                    .HasMany(x => x.TolidFormulaExport)
                    .WithOne(x => x.Depot)
                    .HasForeignKey(x => x.DepotGuid).OnDeleteNoAction();

                // The ProductVahed link is stored in V2Guid, the same column name used by the
                // material and production-export mappings below.
                modelBuilder.Entity<ProductVahed>()
                    .HasMany(x => x.TolidFormulaExport)
                    .WithOne(x => x.Vahed)
                    .HasForeignKey(x => x.V2Guid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        //هزینه های جانبی تولید کالا در فرمول های تولید
        public virtual DbSet<TolidFormulaHazine> TolidFormulaHazines { get; set; }

        /// <summary>
        /// Maps the extra costs attached to a formula. Each row hangs off one TolidFormula and also
        /// refers to one Tafsil and one Moein, through TafsilGuid and MoeinGuid.
        /// </summary>
        public void OnModelCreatingTolidFormulaHazine(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<TolidFormula>()
                    .HasMany(x => x.TolidFormulaHaizne)
                    .WithOne(x => x.Master)
                    .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

                // The collection on Tafsil uses the same TolidFormulaHaizne spelling as the one on
                // TolidFormula, and both must match the entity properties exactly.
                modelBuilder.Entity<Tafsil>()
                  .HasMany(x => x.TolidFormulaHaizne)
                  .WithOne(x => x.Tafsil)
                  .HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();

                modelBuilder.Entity<Moein>()
                   .HasMany(x => x.TolidFormulaHaizne)
                   .WithOne(x => x.Moein)
                   .HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        //مواد اولیه در فرمول تولید
        public virtual DbSet<TolidFormulaMavad> TolidFormulaMavads { get; set; }

        /// <summary>
        /// Uses the same four-parent shape as the formula export mapping (master, product, depot
        /// and unit), applied here to the input materials of a formula.
        /// </summary>
        public void OnModelCreatingTolidFormulaMavad(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<TolidFormula>()
                    .HasMany(x => x.TolidFormulaMavad)
                    .WithOne(x => x.Master)
                    .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

                modelBuilder.Entity<Product>()
                  .HasMany(x => x.TolidFormulaMavad)
                  .WithOne(x => x.Product)
                  .HasForeignKey(x => x.ProductGuid).OnDeleteNoAction();

                modelBuilder.Entity<Depot>()
                    .HasMany(x => x.TolidFormulaMavad)
                    .WithOne(x => x.Depot)
                    .HasForeignKey(x => x.DepotGuid).OnDeleteNoAction();

                modelBuilder.Entity<ProductVahed>()
                    .HasMany(x => x.TolidFormulaMavad)
                    .WithOne(x => x.Vahed)
                    .HasForeignKey(x => x.V2Guid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Output lines of an actual Tolid document. These rows mirror TolidFormulaExport but
        /// belong to Tolid instead of a formula.
        /// </summary>
        public virtual DbSet<TolidExport> TolidExports { get; set; }

        public void OnModelCreatingTolidExport(ModelBuilder modelBuilder)
        {
            try
            {
                // The master here is Tolid, not TolidFormula, so these rows attach to a production
                // document through MasterGuid.
                modelBuilder.Entity<Tolid>()
                    .HasMany(x => x.TolidExport)
                    .WithOne(x => x.Master)
                    .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

                modelBuilder.Entity<Product>()
                  .HasMany(x => x.TolidExport)
                  .WithOne(x => x.Product)
                  .HasForeignKey(x => x.ProductGuid).OnDeleteNoAction();

                modelBuilder.Entity<Depot>()
                    .HasMany(x => x.TolidExport)
                    .WithOne(x => x.Depot)
                    .HasForeignKey(x => x.DepotGuid).OnDeleteNoAction();

                modelBuilder.Entity<ProductVahed>()
                    .HasMany(x => x.TolidExport)
                    .WithOne(x => x.Vahed)
                    .HasForeignKey(x => x.V2Guid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Extra costs of a Tolid document, linked to Tafsil and Moein in the same way as the
        /// formula costs.
        /// </summary>
        public virtual DbSet<TolidHazine> TolidHazines { get; set; }

        /// <summary>
        /// Follows the TolidFormulaHazine mapping exactly, except that the master entity is Tolid.
        /// </summary>
        public void OnModelCreatingTolidHazine(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Tolid>()
                    .HasMany(x => x.TolidHazine)
                    .WithOne(x => x.Master)
                    .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                  .HasMany(x => x.TolidHazine)
                  .WithOne(x => x.Tafsil)
                  .HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();

                modelBuilder.Entity<Moein>()
                   .HasMany(x => x.TolidHazine)
                   .WithOne(x => x.Moein)
                   .HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public virtual DbSet<TolidMavad> TolidMavads { get; set; }

        /// <summary>
        /// Registers the same four links as the formula materials, only in a different order. Each
        /// call configures a separate relationship, so this order does not change the result.
        /// </summary>
        public void OnModelCreatingTolidMavad(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Tolid>()
                    .HasMany(x => x.TolidMavad)
                    .WithOne(x => x.Master)
                    .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

                // The Depot, ProductVahed and Product links use DepotGuid, V2Guid and ProductGuid,
                // matching the other production line tables.
                modelBuilder.Entity<Depot>()
                    .HasMany(x => x.TolidMavad)
                    .WithOne(x => x.Depot)
                    .HasForeignKey(x => x.DepotGuid).OnDeleteNoAction();

                modelBuilder.Entity<ProductVahed>()
                    .HasMany(x => x.TolidMavad)
                    .WithOne(x => x.Vahed)
                    .HasForeignKey(x => x.V2Guid).OnDeleteNoAction();

                modelBuilder.Entity<Product>()
                  .HasMany(x => x.TolidMavad)
                  .WithOne(x => x.Product)
                  .HasForeignKey(x => x.ProductGuid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Exposed as queryable sets. None of the methods in this class configures a relationship
        /// for TolidSummary or TolidSummaryDetail.
        /// </summary>
        public virtual DbSet<TolidSummary> TolidSummaries { get; set; }
        public virtual DbSet<TolidSummaryDetail> TolidSummaryDetails { get; set; }
    }
}
