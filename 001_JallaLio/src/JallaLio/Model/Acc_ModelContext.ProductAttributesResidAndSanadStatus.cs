/*
 * Configures the Entity Framework Core model for product price updates, TozieList records, product
 * attributes, PrdTechnical rows, Resid records, notes and Sanad status reports, and declares the
 * DbSets used to query them. Each OnModelCreating method receives the same ModelBuilder and adds
 * keys, indexes, defaults and one-to-many relationships, so each takes effect only if it is called
 * while the model is being built. Each method wraps its calls in a try/catch that logs through
 * WebErrorLog and does not rethrow. If one call throws, the calls after it in that method are
 * skipped, but model building carries on.
 */
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser;
using System;
using JallaLio.Entities.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using JallaLio.Entities.Accounting.TozieLists;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Factor;
using SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;
using JallaLio.Entities.Accounting.Note;


namespace JallaLio.Model
{
	public partial class Acc_ModelContext : BaseModelContext
    {

		#region ProductPriceUpdate
		/// <summary>
		/// Links each Product to its Updates collection through the ProductGuid foreign key on the
		/// update rows.
		/// </summary>
		public void OnModelCreatingProductPriceUpdate(ModelBuilder modelBuilder)
        {
            // Any exception here is logged and swallowed, so the caller cannot tell that this part
            // of the model was left unconfigured.
            try
            {
                modelBuilder
                    .Entity<Product>()
                    .HasMany(x => x.Updates)
                    .WithOne(x => x.Product)
                    .HasForeignKey(x => x.ProductGuid)
                    .OnDeleteNoAction()
                        ;

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion ProductPriceUpdate
        #region TozieList
        /// <summary>
        /// These two sets form a master-detail pair, and OnModelCreatingTozieList joins them
        /// through MasterGuid.
        /// </summary>
        public virtual DbSet<TozieList> TozieList { get; set; }
        public virtual DbSet<TozieListDetail> TozieListDetail { get; set; }


        public void OnModelCreatingTozieList(ModelBuilder modelBuilder)
        {
            try
            {

                // A Cashier owns many TozieList rows through CashierGuid. The detail rows below
                // hang off the list itself, not off the cashier.
                modelBuilder
                    .Entity<Cashier>()
                    .HasMany(x => x.TozieLists)
                    .WithOne(x => x.CashierItem)
                    .HasForeignKey(x => x.CashierGuid)
                    .OnDeleteNoAction()
                    ;

                // Detail rows reach their list through MasterItem and MasterGuid, the same naming
                // that ProductAttributeValue uses for its parent attribute.
                modelBuilder
                   .Entity<TozieList>()
                   .HasMany(x => x.DetailList)
                   .WithOne(x => x.MasterItem)
                   .HasForeignKey(x => x.MasterGuid)
                   .OnDeleteNoAction()
                    ;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion TozieList
        #region ProductAttribute
        /// <summary>
        /// The relation set is the join between products and attribute values. It also carries the
        /// attribute itself, so a product's attributes can be read without going through the value.
        /// </summary>
        public virtual DbSet<ProductAttribute> ProductAttributes { get; set; }
        public virtual DbSet<ProductAttributeValue> ProductAttributeValue { get; set; }
        public virtual DbSet<ProductAttributeRelation> ProductAttributeRelations { get; set; }


        public void OnModelCreatingPrdAttrebute(ModelBuilder modelBuilder)
        {
            try
            {
                // The database fills Ordinal with 1 when an insert leaves the column out. If
                // Ordinal is a non-nullable number, EF Core omits its CLR default of 0, so an
                // explicit 0 would be stored as 1.
                modelBuilder.Entity<ProductAttribute>(q => q.Property(r => r.Ordinal).HasDefaultValueSql("((1))"));

                // The filter keeps NULL slugs out of the index, so any number of attributes may
                // have no slug, while two attributes with the same non-null slug are rejected.
                modelBuilder.Entity<ProductAttribute>().HasIndex(p => new { p.Slug }).IsUnique().HasFilter("Slug IS NOT NULL");

                modelBuilder.Entity<ProductAttributeValue>().HasIndex(p => new { p.Slug }).IsUnique().HasFilter("Slug IS NULL");

                // Value names need to be unique only within one attribute. For example, "Red" can
                // be saved once under attribute A and once under attribute B, but not twice under
                // A.
                modelBuilder.Entity<ProductAttributeValue>().HasIndex(p => new { p.MasterGuid, p.Name }).IsUnique(true);


                // With this composite key, a product can link to a given attribute value only
                // once. AttributeGuid is not part of the key, so a product may hold several values
                // of the same attribute.
                modelBuilder.Entity<ProductAttributeRelation>()
                    .HasKey(p => new { p.ProductGuid, p.AttributeValueGuid });


                // The three relation links below set no delete behaviour, so EF Core's conventions
                // decide what happens on delete, unlike the other relationships in this file.
                modelBuilder.Entity<ProductAttributeRelation>()
                    .HasOne(o => o.Product)
                    .WithMany(m => m.ProductAttributeRelations)
                    .HasForeignKey(f => f.ProductGuid)
                    ;

                modelBuilder.Entity<ProductAttributeRelation>()
                    .HasOne(o => o.ProductAttributeValue)
                    .WithMany(m => m.ProductAttributeRelations)
                    .HasForeignKey(f => f.AttributeValueGuid)
                    ;

                modelBuilder.Entity<ProductAttributeRelation>()
                    .HasOne(o => o.ProductAttribute)
                    .WithMany(m => m.ProductAttributeRelations)
                    .HasForeignKey(f => f.AttributeGuid)
                    ;

                // Each value belongs to one attribute through MasterGuid, which is also the first
                // column of the unique MasterGuid and Name index above.
                modelBuilder
                    .Entity<ProductAttribute>()
                    .HasMany(x => x.ProductAttributeValues)
                    .WithOne(x => x.MasterItem)
                    .HasForeignKey(x => x.MasterGuid)
                    .OnDeleteNoAction()
                    ;

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion ProductAttribute
        #region PrdTechnical
        public virtual DbSet<PrdTechnical> PrdTechnicals { get; set; }

        public void OnModelCreatingPrdTechnical(ModelBuilder modelBuilder)
        {
            try
            {
                // The key is ProductGuid plus TechnicalType, so a product has at most one row per
                // technical type. IsCluster is given true for this key.
                modelBuilder
                    .Entity<PrdTechnical>()
                    .HasKey(x => new { x.ProductGuid, x.TechnicalType })
                    .IsCluster(true)
                    ;


                // ProductGuid here is both the foreign key to Product and the leading part of the
                // composite key above.
                modelBuilder
                    .Entity<Product>()
                    .HasMany(x => x.Technicals)
                    .WithOne(x => x.Product)
                    .HasForeignKey(x => x.ProductGuid)
                    .OnDeleteNoAction()
                    ;

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion PrdTechnical
        #region Resid

        public virtual DbSet<Resid> Resid { get; set; }
        public virtual DbSet<ResidStatus> ResidStatus { get; set; }
   
        /// <summary>
        /// A Resid row can point to five parents: Tafsil, Product (through PrdGuid), Cashier, Order
        /// and Reception. Each parent exposes its own Resid collection.
        /// </summary>
        public void OnModelCreatingResid(ModelBuilder modelBuilder)
        {
             try
            {
                modelBuilder
                    .Entity<Tafsil>()
                    .HasMany(x => x.Resid)
                    .WithOne(x => x.Tafsil)
                    .HasForeignKey(x => x.TafsilGuid)
                    .OnDeleteNoAction()
                    ;

                modelBuilder
                    .Entity<Product>()
                    .HasMany(x => x.Resid)
                    .WithOne(x => x.Product)
                    .HasForeignKey(x => x.PrdGuid)
                    .OnDeleteNoAction()
                    ;


                modelBuilder
                    .Entity<Cashier>()
                    .HasMany(x => x.Resid)
                    .WithOne(x => x.Cashier)
                    .HasForeignKey(x => x.CashierGuid)
                    .OnDeleteNoAction()
                    ;


                modelBuilder
                    .Entity<Order>()
                    .HasMany(x => x.Resid)
                    .WithOne(x => x.Order)
                    .HasForeignKey(x => x.OrderGuid)
                    .OnDeleteNoAction()
                    ;

                modelBuilder
                    .Entity<Reception>()
                    .HasMany(x => x.Resid)
                    .WithOne(x => x.Reception)
                    .HasForeignKey(x => x.ReceptionGuid)
                    .OnDeleteNoAction()
                    ;

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }

        #endregion  
        #region Note
        public virtual DbSet<Note> Note { get; set; }
        public virtual DbSet<NoteGroup> NoteGroup { get; set; }


        public void OnModelCreatingNote(ModelBuilder modelBuilder)
        {
            try
            {

                // An insert that leaves DateUtc out receives the value of the SQL Server getdate()
                // function.
                modelBuilder.Entity<Note>().Property(p => p.DateUtc).HasDefaultValueSql("getdate()");
                // The index leads with EntityGuid, so it serves lookups by entity alone or by
                // entity and status, but not by Status on its own.
                modelBuilder.Entity<Note>().HasIndex(p => new { p.EntityGuid, p.Status });


                modelBuilder
                    .Entity<Cashier>()
                    .HasMany(x => x.Notes)
                    .WithOne(x => x.Cashier)
                    .HasForeignKey(x => x.CashierGuid)
                    .OnDeleteNoAction()
                    ;

                // Notes are grouped through GroupGuid and can also be tied to a Cashier and a
                // Tafsil, each through its own foreign key.
                modelBuilder
                    .Entity<NoteGroup>()
                    .HasMany(x => x.Notes)
                    .WithOne(x => x.Group)
                    .HasForeignKey(x => x.GroupGuid)
                    .OnDeleteNoAction()
                    ;

                modelBuilder
                    .Entity<Tafsil>()
                    .HasMany(x => x.Notes)
                    .WithOne(x => x.Tafsil)
                    .HasForeignKey(x => x.TafsilGuid)
                    .OnDeleteNoAction()
                    ;


            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion Note
        #region SanadStatusLog
        /// <summary>
        /// Only the link from a Cashier to its SanadStatusLog entries is set here. The two links
        /// from each log entry to its old and new SanadStatusReport are set in
        /// OnModelCreatingSanadStatusReport.
        /// </summary>
        public void OnModelCreatingSanadStatusLog(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder
                    .Entity<Cashier>()
                    .HasMany(x => x.SanadStatusLog)
                    .WithOne(x => x.Cashier)
                    .HasForeignKey(x => x.CashierGuid)
                    .OnDeleteNoAction()
                    ;


            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion SanadStatusLog
        #region SanadStatusReport
        public virtual DbSet<SanadStatusReport> SanadStatusReport { get; set; }
        
        public void OnModelCreatingSanadStatusReport(ModelBuilder modelBuilder)
        {
            try
            {
                // Guid is unique but is not used as the key, and the index gets a fixed name
                // instead of the one EF Core would generate.
                modelBuilder
                    .Entity<SanadStatusReport>()
                    .HasIndex(d => d.Guid)
                    .IsUnique()
                    .HasName("IX_Acc_SanadStatusReport_Guid")
                    ;

                // SanadStatusLog points at SanadStatusReport twice, through NewStatus and
                // OldStatus. EF Core cannot pair two navigations between the same types on its
                // own, so each pair is named here.
                modelBuilder
                    .Entity<SanadStatusReport>()
                    .HasMany(x => x.SanadStatusLogNew)
                    .WithOne(x => x.SanadStatusReportNew)
                    .HasForeignKey(x => x.NewStatus)
                    .OnDeleteNoAction();

                modelBuilder
                    .Entity<SanadStatusReport>()
                    .HasMany(x => x.SanadStatusLogOld)
                    .WithOne(x => x.SanadStatusReportOld)
                    .HasForeignKey(x => x.OldStatus)
                    .OnDeleteNoAction();


                // Only rows whose ServerStatus is 0 or 3 enter this index. Because Guid is
                // included, a query filtered to those statuses can return the Guid without reading
                // the table.
                modelBuilder
                    .Entity<SanadStatusReport>()
                    .HasIndex(p => new { p.ServerStatus })
                    .IncludeProperties(p => new { p.Guid, })
                    .HasFilter("[ServerStatus] IN (0,3)")
                    ;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion SanadStatusReport

        #region ViewSanadDetailCover
        /// <summary>
        /// Only the set is declared here. How ViewSanadDetailCover maps to the database is left to
        /// EF Core conventions and any configuration made for that type.
        /// </summary>
        public virtual DbSet<ViewSanadDetailCover> ViewSanadDetailCover { get; set; }
        #endregion ViewSanadDetailCover
    }
}
