/*
 * Maps ProductPriceRelation, a row tying a product and a unit to a price level, and sets its key,
 * indexes and links. It also configures the links from ProductPriceLevel to orders, order details
 * and customer roles.
 */
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PacketParser.Entities;
using PacketParser;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Products;
using System;
using System.Linq;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<ProductPriceRelation> ProductPriceRelation { get; set; }

        #region constructor
        public void OnModelCreatingProductPriceRelation(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
            try
            {
                // Guid is the key but marked IsCluster(false); the (ProductGuid, UnitGuid) index
                // below is the one marked IsCluster().
                modelBuilder.Entity<ProductPriceRelation>().HasKey(p => new { p.Guid }).IsCluster(false);
                modelBuilder.Entity<ProductPriceRelation>().HasIndex(p => new { p.ProductGuid, p.UnitGuid }).IsCluster();
                modelBuilder.Entity<ProductPriceRelation>().HasIndex(p => p.ServerStatus);
                modelBuilder.Entity<ProductPriceRelation>().HasIndex(p => p.ProductGuid);

                // These three foreign keys are not marked optional, so whether each is required
                // follows the nullability of ProductGuid, PriceLevelGuid and UnitGuid.
                modelBuilder.Entity<Product>().HasMany(x => x.ProductPriceRelation).WithOne(x => x.ProductItem).HasForeignKey(x => x.ProductGuid).OnDeleteNoAction();
                modelBuilder.Entity<ProductPriceLevel>().HasMany(x => x.ProductPriceRelation).WithOne(x => x.PriceLevelItem).HasForeignKey(x => x.PriceLevelGuid).OnDeleteNoAction();
                modelBuilder.Entity<ProductVahed>().HasMany(x => x.ProductPriceRelation).WithOne(x => x.UnitItem).HasForeignKey(x => x.UnitGuid).OnDeleteNoAction();

                // Order, OrderDetail and CustomerRole each point back to a level through a column
                // named PriceTypeGuid, not PriceLevelGuid.
                modelBuilder.Entity<ProductPriceLevel>().HasMany(x => x.Order).WithOne(x => x.ProductPriceLevel).HasForeignKey(x => x.PriceTypeGuid).OnDeleteNoAction();
                modelBuilder.Entity<ProductPriceLevel>().HasMany(x => x.OrderDetail).WithOne(x => x.ProductPriceLevel).HasForeignKey(x => x.PriceTypeGuid).OnDeleteNoAction();
                modelBuilder.Entity<ProductPriceLevel>().HasMany(x => x.CustomerRole).WithOne(x => x.ProductPriceLevel).HasForeignKey(x => x.PriceTypeGuid).OnDeleteNoAction();

            }
            catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
        }
        #endregion
    }

}
