/*
 * Maps the accounting entities of the Acc_ModelContext partial class for Entity Framework Core.
 * The DbSet properties expose the tables. Each OnModelCreating… method applies fluent
 * configuration, mostly one-to-many links declared from the principal side with a foreign key and
 * OnDeleteNoAction. These methods only change the model if they are called on the ModelBuilder
 * while the model is being built, because EF Core caches the finished model per context type. Each
 * method wraps its calls in a try/catch that logs through Serilog and does not rethrow, so a
 * failing call skips the rest of that method but not the other methods.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Note;
using JallaLio.Entities.Accounting.TozieLists;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PacketParser;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Factor;
using SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;
using SharedPacketClassLibrary.AttributeHandler;
using System;
using System.Collections.Generic;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {

        #region ProductDecimalOnSupplier

        /// <summary>
        /// Holds the product-to-decimal join rows, reached from both Product.ProductPrices and
        /// DecimalEntity.ProductPrices.
        /// </summary>
        public virtual DbSet<ProductDecimalRelation> ProductPrices { get; set; }

        public void OnModelCreatingProductDecimalRelation(ModelBuilder modelBuilder)
        {
            try
            {
                // With this composite key there can be only one row per product and decimal pair;
                // tracking a second row with the same ProductGuid and DecimalGuid fails.
                modelBuilder.Entity<ProductDecimalRelation>().HasKey(k => new { k.ProductGuid, k.DecimalGuid });
                modelBuilder.Entity<Product>().HasMany(x => x.ProductPrices).WithOne(x => x.Product).HasForeignKey(x => x.ProductGuid).OnDeleteNoAction();
                modelBuilder.Entity<DecimalEntity>().HasMany(x => x.ProductPrices).WithOne(x => x.Decimal).HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                // The empty message means the log entry carries only the exception, and the
                // relationships after the failing call are left unconfigured by this method.
                Log.Error(e, "");
            }
        }
        #endregion

        #region order
        public virtual DbSet<Order> Order { get; set; }


        #endregion

        #region Product Price Update

        public virtual DbSet<ProductPriceUpdate> ProductPriceUpdate { get; set; }

        public void OnModelCreatingProductPriceUpdate(ModelBuilder modelBuilder)
        {
            try
            {
                // Each price-update row points to exactly one Product through ProductGuid, while a
                // product can collect any number of updates.
                modelBuilder.Entity<Product>().HasMany(x => x.Updates).WithOne(x => x.Product).HasForeignKey(x => x.ProductGuid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        #endregion

        #region Resid Tozie List
        public virtual DbSet<TozieList> TozieList { get; set; }
        public virtual DbSet<TozieListDetail> TozieListDetail { get; set; }
        public void OnModelCreatingTozieList(ModelBuilder modelBuilder)
        {
            try
            {
                // A cashier can have many TozieList headers, linked by CashierGuid.
                modelBuilder.Entity<Cashier>().HasMany(x => x.TozieLists).WithOne(x => x.CashierItem).HasForeignKey(x => x.CashierGuid).OnDeleteNoAction();
                // Detail lines hang off their TozieList through MasterGuid, and the navigation
                // back to the header is MasterItem.
                modelBuilder.Entity<TozieList>().HasMany(x => x.DetailList).WithOne(x => x.MasterItem).HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #endregion

        #region TafzilatiAttribute

        public virtual DbSet<ProductAttribute> ProductAttributes { get; set; }
        public virtual DbSet<ProductAttributeValue> ProductAttributeValue { get; set; }
        public virtual DbSet<ProductAttributeRelation> ProductAttributeRelations { get; set; }

        public void OnModelCreatingPrdAttrebute(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<ProductAttribute>(q =>
                {
                    // The database supplies 1 when an insert omits Ordinal. EF Core omits a
                    // store-defaulted property whose value is the CLR default, so an int Ordinal
                    // left at 0 is stored as 1.
                    q.Property(r => r.Ordinal).HasDefaultValueSql("((1))");
                });
                // This is the many-to-many join between products and attribute values, keyed on
                // the pair so that each value is attached to a product at most once.
                modelBuilder.Entity<ProductAttributeRelation>().HasKey(p => new { p.ProductGuid, p.AttributeValueGuid });
                // These two links set no delete behavior, so EF Core's default applies. Both key
                // columns are non-nullable parts of the primary key, which makes the links
                // required and therefore cascade on delete, unlike the OnDeleteNoAction links
                // elsewhere.
                modelBuilder.Entity<ProductAttributeRelation>().HasOne(o => o.Product).WithMany(m => m.ProductAttributeRelations).HasForeignKey(f => f.ProductGuid);
                modelBuilder.Entity<ProductAttributeRelation>().HasOne(o => o.ProductAttributeValue).WithMany(m => m.ProductAttributeRelations).HasForeignKey(f => f.AttributeValueGuid);
                // Attribute values are grouped under their ProductAttribute through MasterGuid.
                modelBuilder.Entity<ProductAttribute>().HasMany(x => x.ProductAttributeValues).WithOne(x => x.MasterItem).HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #endregion

        #region PrdTechnical

        public virtual DbSet<PrdTechnical> PrdTechnicals { get; set; }

        public void OnModelCreatingPrdTechnical(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Product>().HasMany(x => x.Technicals).WithOne(x => x.Product).HasForeignKey(x => x.ProductGuid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #endregion

        #region Resid
        public virtual DbSet<Resid> Resid { get; set; }
        public virtual DbSet<ResidStatus> ResidStatus { get; set; }
        public void OnModelCreatingResid(ModelBuilder modelBuilder)
        {
            try
            {
                // A Resid row references five principals (Tafsil, Product, Cashier, Order and
                // Reception), each through its own foreign key column configured in this method.
                modelBuilder.Entity<Tafsil>().HasMany(x => x.Resid).WithOne(x => x.Tafsil).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Product>().HasMany(x => x.Resid).WithOne(x => x.Product).HasForeignKey(x => x.PrdGuid).OnDeleteNoAction();
                modelBuilder.Entity<Cashier>().HasMany(x => x.Resid).WithOne(x => x.Cashier).HasForeignKey(x => x.CashierGuid).OnDeleteNoAction();
                modelBuilder.Entity<Order>().HasMany(x => x.Resid).WithOne(x => x.Order).HasForeignKey(x => x.OrderGuid).OnDeleteNoAction();
                modelBuilder.Entity<Reception>().HasMany(x => x.Resid).WithOne(x => x.Reception).HasForeignKey(x => x.ReceptionGuid).OnDeleteNoAction();

            }
            catch (Exception e)
            {
                Log.Error(e, "");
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
                modelBuilder.Entity<Cashier>().HasMany(x => x.Notes).WithOne(x => x.Cashier).HasForeignKey(x => x.CashierGuid).OnDeleteNoAction();
                modelBuilder.Entity<NoteGroup>().HasMany(x => x.Notes).WithOne(x => x.Group).HasForeignKey(x => x.GroupGuid).OnDeleteNoAction();

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        #endregion

        #region Sanad

        public void OnModelCreatingSanadStatusLog(ModelBuilder modelBuilder)
        {
            try
            {
                // The status log is mapped only from the Cashier side and is reached through
                // Cashier.SanadStatusLog, since no DbSet for it is declared in this class.
                modelBuilder.Entity<Cashier>().HasMany(x => x.SanadStatusLog).WithOne(x => x.Cashier).HasForeignKey(x => x.CashierGuid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        #endregion

        #region Tafsil
        /// <summary>
        /// Tafsil is the principal of the Resid link set up in OnModelCreatingResid.
        /// </summary>
        public virtual DbSet<Tafsil> Tafsil { get; set; }

        #endregion

        #region ViewSanadDetailCover



        public virtual DbSet<ViewSanadDetailCover> ViewSanadDetailCover { get; set; }


        #endregion

    }

}
