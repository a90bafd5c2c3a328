using System;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting;

namespace JallaLio.Model
{
    /// <summary>
    /// The product price tables of Acc_ModelContext that 001 maps but declares no set for: the
    /// price of a product per price column (Acc_ProductPrices) and its price history
    /// (Acc_ProductPriceUpdate, whose relation is OnModelCreatingProductPriceUpdate).
    /// </summary>
    public partial class Acc_ModelContext
    {
        public virtual DbSet<ProductDecimalRelation> ProductPrices { get; set; }
        public virtual DbSet<ProductPriceUpdate> ProductPriceUpdate { get; set; }

        public void OnModelCreatingProductDecimalRelation(ModelBuilder modelBuilder)
        {
            try
            {
                // One price per product and price column; neither side cascades on delete.
                modelBuilder.Entity<ProductDecimalRelation>().HasKey(k => new { k.ProductGuid, k.DecimalGuid });
                modelBuilder.Entity<Product>().HasMany(x => x.ProductPrices).WithOne(x => x.Product).HasForeignKey(x => x.ProductGuid).OnDeleteNoAction();
                modelBuilder.Entity<DecimalEntity>().HasMany(x => x.ProductPrices).WithOne(x => x.Decimal).HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
