/*
 * Maps ProductPriceLevel with its indexes and a column default.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PacketParser.Entities;
using PacketParser;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Products;
using System;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<ProductPriceLevel> ProductPriceLevel { get; set; }

        #region constructor
        public void OnModelCreatingProductPriceLevel(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<ProductPriceLevel>().HasIndex(p => p.ServerStatus);
                // Two levels may not share both Name and Type, nor both Ordinal and Status.
                modelBuilder.Entity<ProductPriceLevel>().HasIndex(p => new { p.Name, p.Type }).IsUnique();
                modelBuilder.Entity<ProductPriceLevel>().HasIndex(p => new { p.Ordinal, p.Status }).IsUnique();
                // On insert, a CLR-default value is left out so the database stores 1.
                modelBuilder.Entity<ProductPriceLevel>().Property(q => q.DiscountCoefficient).HasDefaultValue(1);

                // This has the same property as the index above, so EF Core adds to that one
                // index: it holds only rows with ServerStatus 0 or 3 and also carries Guid.
                modelBuilder.Entity<ProductPriceLevel>().HasIndex(p => p.ServerStatus)
                .HasFilter(@"[ServerStatus] IN (0,3)")
                .IncludeProperties(p => p.Guid);

            }
            catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
        }
        #endregion
    }

}
