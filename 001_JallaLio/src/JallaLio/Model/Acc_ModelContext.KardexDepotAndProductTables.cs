/*
 * Declares the Entity Framework Core model for full-text word links, Kardex rows, depots, product
 * groups, barcodes and units, and exposes their DbSets. Each OnModelCreating method only adds
 * keys, indexes and relationships to the ModelBuilder it is given, and shares no other state. Each
 * catches any exception, passes it to WebErrorLog and returns, so a failing statement skips the
 * rest of that method while later methods still run. Every relationship here is declared with
 * OnDeleteNoAction.
 */
namespace JallaLio.Model
{
    using global::JallaLio.Entities;
    using global::JallaLio.Entities.Indexes;
    using Microsoft.EntityFrameworkCore;
    using PacketParser;
    using PacketParser.Entities;
    using Accounting = global::JallaLio.Entities.Accounting;

    public partial class Acc_ModelContext : BaseModelContext
    {
        /// <summary>
        /// Ties each of the eight product index tables and the customer index table to
        /// FullTextWords through their WordId column, each under its own named constraint.
        /// </summary>
        public void OnModelCreatingFullTextWord(ModelBuilder modelBuilder)
        {
            try
            {
                // The relationships below use Id as their principal key, so Id values must stay
                // distinct for a WordId to point to a single word.
                modelBuilder.Entity<FullTextWords>().HasIndex(p => p.Id).IsUnique(true);

                modelBuilder.Entity<FullTextWords>().HasMany(x => x.IxProductT1Field).WithOne(x => x.FullTextWords).HasForeignKey(x => x.WordId).HasPrincipalKey(q => q.Id).OnDeleteNoAction().HasConstraintName("Fk_IxProductT1Field_FullTextWords_WordId");
                modelBuilder.Entity<FullTextWords>().HasMany(x => x.IxProductT2Field).WithOne(x => x.FullTextWords).HasForeignKey(x => x.WordId).HasPrincipalKey(q => q.Id).OnDeleteNoAction().HasConstraintName("Fk_IxProductT2Field_FullTextWords_WordId");
                modelBuilder.Entity<FullTextWords>().HasMany(x => x.IxProductT3Field).WithOne(x => x.FullTextWords).HasForeignKey(x => x.WordId).HasPrincipalKey(q => q.Id).OnDeleteNoAction().HasConstraintName("Fk_IxProductT3Field_FullTextWords_WordId");
                modelBuilder.Entity<FullTextWords>().HasMany(x => x.IxProductT4Field).WithOne(x => x.FullTextWords).HasForeignKey(x => x.WordId).HasPrincipalKey(q => q.Id).OnDeleteNoAction().HasConstraintName("Fk_IxProductT4Field_FullTextWords_WordId");
                modelBuilder.Entity<FullTextWords>().HasMany(x => x.IxProductT5Field).WithOne(x => x.FullTextWords).HasForeignKey(x => x.WordId).HasPrincipalKey(q => q.Id).OnDeleteNoAction().HasConstraintName("Fk_IxProductT5Field_FullTextWords_WordId");
                modelBuilder.Entity<FullTextWords>().HasMany(x => x.IxProductT6Field).WithOne(x => x.FullTextWords).HasForeignKey(x => x.WordId).HasPrincipalKey(q => q.Id).OnDeleteNoAction().HasConstraintName("Fk_IxProductT6Field_FullTextWords_WordId");
                modelBuilder.Entity<FullTextWords>().HasMany(x => x.IxProductT7Field).WithOne(x => x.FullTextWords).HasForeignKey(x => x.WordId).HasPrincipalKey(q => q.Id).OnDeleteNoAction().HasConstraintName("Fk_IxProductT7Field_FullTextWords_WordId");
                modelBuilder.Entity<FullTextWords>().HasMany(x => x.IxProductT8Field).WithOne(x => x.FullTextWords).HasForeignKey(x => x.WordId).HasPrincipalKey(q => q.Id).OnDeleteNoAction().HasConstraintName("Fk_IxProductT8Field_FullTextWords_WordId");
                modelBuilder.Entity<FullTextWords>().HasMany(x => x.IxCustomerAllFields).WithOne(x => x.FullTextWords).HasForeignKey(x => x.WordId).HasPrincipalKey(q => q.Id).OnDeleteNoAction().HasConstraintName("Fk_IxCustomerAllFields_FullTextWords_WordId");
                // A keyless entity can be queried but not tracked for inserts or updates through
                // the context.
                modelBuilder.Entity<FullTextWords_temp>().HasNoKey();
            }
            catch (global::System.Exception ex)
            {
                // The exception is logged and not rethrown, so statements after the failing one in
                // this method are never applied.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }


        #region kardex
        public virtual DbSet<Accounting.Kardex> Kardex { get; set; }
        public void OnModelCreatingKardex(ModelBuilder modelBuilder)
        {
            try
            {
                // The key is Guid alone and is marked non-clustered, which leaves the clustered
                // index to the composite index on the next line.
                modelBuilder.Entity<Accounting.Kardex>().HasKey(p => new { p.Guid }).IsCluster(false);
                // Rows are stored in product, depot, DateM and Ordinal order. Rows for product P
                // in depot D on one date are kept side by side, sorted by Ordinal. Guid is
                // appended so two rows with equal values for the other four columns still get
                // distinct index keys.
                modelBuilder.Entity<Accounting.Kardex>().HasIndex(p => new { p.ProductGuid, p.DepotGuid, p.DateM, p.Ordinal, p.Guid }).HasName("IX_Acc_Kardex_prdGuid_DepotGuid_Date_Ordinal").IsClustered();
                modelBuilder.Entity<Product>().HasMany(x => x.Kardexes).WithOne(x => x.Product).HasForeignKey(x => x.ProductGuid).OnDeleteNoAction();
                // Supports finding the Kardex rows that belong to one SanadGuid and SanadType
                // pair.
                modelBuilder.Entity<Accounting.Kardex>().HasIndex(p => new { p.SanadGuid, p.SanadType }).HasName("IX_Acc_Kardex_SanadGuid_SanadType");
                modelBuilder.Entity<Accounting.Kardex>().HasIndex(p => p.Invalidated);
                modelBuilder.Entity<Depot>().HasMany(x => x.Kardexes).WithOne(x => x.Depot).HasForeignKey(x => x.DepotGuid).OnDeleteNoAction();

                modelBuilder.Entity<Accounting.Moein>().HasMany(x => x.Kardexes).WithOne(x => x.Moein).HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Accounting.Tafsil>().HasMany(x => x.Kardexes).WithOne(x => x.Tafsil).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();
                // Tafsil is linked to Kardex twice: once through TafsilGuid and once through
                // ProductTafsilGuid. Each link has its own navigation pair, so the two never share
                // a foreign key column.
                modelBuilder.Entity<Accounting.Tafsil>().HasMany(x => x.KardexProductSide).WithOne(x => x.ProductTafsil).HasForeignKey(x => x.ProductTafsilGuid).OnDeleteNoAction();
                // The Cashier link uses the UserGuid column of Kardex as its foreign key.
                modelBuilder.Entity<Accounting.Cashier>().HasMany(x=> x.Kardexs).WithOne(x => x.CashierItem).HasForeignKey(x => x.UserGuid).OnDeleteNoAction();

            }
            catch (global::System.Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }

        }
        #endregion


        #region Depot Entity

        public virtual DbSet<Depot> Depot { get; set; }
        public void OnModelCreatingDepot(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Depot>().HasIndex(p => p.Name).IsUnique(true);
                // The filter keeps only rows whose ServerStatus is 0 or 3, and Guid is stored in
                // the index. A query that filters on those values and reads only Guid can
                // therefore be answered from the index without touching the table.
                modelBuilder.Entity<Depot>().HasIndex(p => p.ServerStatus).HasFilter("[ServerStatus] IN (0,3)").IncludeProperties(p => p.Guid);
            }
            catch (global::System.Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }

        }
        #endregion

        #region ProductGroup
        public virtual DbSet<ProductGroup> Products_group { get; set; }
        public void OnModelCreatingProductGroup(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<ProductGroup>().HasIndex(p => p.Name).IsUnique(true);
                // Slug is both unique and required, so every group must have a distinct non-null
                // slug.
                modelBuilder.Entity<ProductGroup>().HasIndex(p => p.Slug).IsUnique(true);
                modelBuilder.Entity<ProductGroup>().Property(p => p.Slug).IsRequired();
                modelBuilder.Entity<ProductGroup>().HasIndex(p => p.Status);
                // Same filtered ServerStatus index pattern as for Depot.
                modelBuilder.Entity<ProductGroup>().HasIndex(p => p.ServerStatus).HasFilter("[ServerStatus] IN (0,3)").IncludeProperties(p => p.Guid);
            }
            catch (global::System.Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion

        #region Barcode
        public virtual DbSet<Barcode> Barcodes { get; set; }
        public void OnModelCreatingBarcode(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Barcode>().HasIndex(p => p.PrdGuid);
                // A product cannot hold two barcodes with the same Ordinal. Inserting (P, 1) a
                // second time is rejected, while (P, 2) is accepted.
                modelBuilder.Entity<Barcode>().HasIndex(p => new { p.PrdGuid, p.Ordinal }).IsUnique(true);
                modelBuilder.Entity<Product>().HasMany(x => x.Barcodes).WithOne(x => x.Products).HasForeignKey(x => x.PrdGuid).OnDeleteNoAction();
                // Besides its product, each barcode is also linked to a depot through DepotGuid.
                modelBuilder.Entity<Depot>().HasMany(x => x.Barcodes).WithOne(x => x.Depots).HasForeignKey(x => x.DepotGuid).OnDeleteNoAction();
            }
            catch (global::System.Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }

        }
        #endregion

        #region Vahed
        public virtual DbSet<ProductVahed> Products_vahed { get; set; }
        public void OnModelCreatingProductVahed(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<ProductVahed>().HasIndex(p => p.Name).IsUnique(true);
                // Same filtered ServerStatus index with Guid included as for Depot and
                // ProductGroup.
                modelBuilder.Entity<ProductVahed>().HasIndex(p => p.ServerStatus).HasFilter("[ServerStatus] IN (0,3)").IncludeProperties(p => p.Guid);
            }
            catch (global::System.Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }

        }

        #endregion


        #region Cashier
        public virtual DbSet<Accounting.Cashier> Cashiers { get; set; }
        public virtual DbSet<Accounting.CashiersLog> CashiersLogs { get; set; }


        #endregion

    }
}
