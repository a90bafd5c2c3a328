/*
 * Configures GardeshTafsil with non-unique lookup indexes on its Tafsil, Moein and Kol keys. It
 * also sets up eight one-to-many links, in which each of ProductVahed, DecimalEntity, Cashier,
 * Tafsil, Depot, Product, Kol and Moein owns many GardeshTafsil rows. The set itself is registered
 * in KolGardeshTafsilAndDepotSets. Errors are logged and swallowed, so an exception partway
 * through leaves the later links unconfigured by this method.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using Serilog;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext
    {

        public void OnModelCreatingGardeshTafsil(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<GardeshTafsil>().HasIndex(p => p.TafsilGuid);
                modelBuilder.Entity<GardeshTafsil>().HasIndex(p => p.MoeinGuid);
                modelBuilder.Entity<GardeshTafsil>().HasIndex(p => p.KolGuid);
                // Foreign key column names do not follow the principal names: VGuid points to
                // ProductVahed, UGuid to Cashier, and PrdGuid to Product.
                modelBuilder.Entity<ProductVahed>().HasMany(x => x.GardeshTafsils).WithOne(x => x.ProductVahed).HasForeignKey(x => x.VGuid).OnDeleteNoAction();
                modelBuilder.Entity<DecimalEntity>().HasMany(x => x.GardeshTafsils).WithOne(x => x.DecimalEntity).HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();
                modelBuilder.Entity<Cashier>().HasMany(x => x.GardeshTafsils).WithOne(x => x.Cashier).HasForeignKey(x => x.UGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.GardeshTafsils).WithOne(x => x.Tafsil).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Depot>().HasMany(x => x.GardeshTafsils).WithOne(x => x.Depot).HasForeignKey(x => x.DepotGuid).OnDeleteNoAction();
                modelBuilder.Entity<Product>().HasMany(x => x.GardeshTafsils).WithOne(x => x.Product).HasForeignKey(x => x.PrdGuid).OnDeleteNoAction();
                modelBuilder.Entity<Kol>().HasMany(x => x.GardeshTafsils).WithOne(x => x.Kol).HasForeignKey(x => x.KolGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.GardeshTafsils).WithOne(x => x.Moein).HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


    }
}
