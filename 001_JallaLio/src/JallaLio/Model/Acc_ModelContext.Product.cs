/*
 * Exposes Product rows through a DbSet and configures their indexes, plus the links from
 * ProductVahed and TolidFormula to products. An exception stops the remaining steps and is logged
 * rather than thrown.
 */
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using System;



namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<Product> Products { get; set; }
        public void OnModelCreatingProduct(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Product>().HasIndex(p => p.ServerStatus);
                modelBuilder.Entity<Product>().HasIndex(p => p.IndexingType);
                // Sku and Slug must each be distinct across all products.
                modelBuilder.Entity<Product>().HasIndex(p => p.Sku).IsUnique();
                modelBuilder.Entity<Product>().HasIndex(p => p.Slug).IsUnique();

                modelBuilder.Entity<ProductVahed>()
               .HasMany(x => x.Products)
               .WithOne(x => x.VahedItem)
               .HasForeignKey(x => x.GuidVahed)
               .OnDelete(DeleteBehavior.NoAction);

                modelBuilder.Entity<Entities.Accounting.Tolid.TolidFormula>()
               .HasMany(x => x.Products)
               .WithOne(x => x.TolidFormulaItem)
               .HasForeignKey(x => x.TolidFormulaGuid)
               .OnDelete(DeleteBehavior.NoAction);

                modelBuilder.Entity<Product>().HasIndex(p => p.ServerStatus).HasFilter($"[{nameof(Product.ServerStatus)}] IN (0,3)").IncludeProperties(p => p.Guid);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }


        }
    }
}
