/*
 * Registers the Tafsil set, makes Tafsil codes unique, ties a Customer one-to-one to a Tafsil, and
 * groups Tafsils under a TafsilGroup.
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
        public virtual DbSet<Tafsil> Tafsil { get; set; }

        public void OnModelCreatingTafsil(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Tafsil>().HasIndex(p => p.Code).IsUnique(true);

                // The generic argument marks Customer as the dependent side, and its Guid doubles
                // as the foreign key, so a Customer's Guid must equal the key of its Tafsil.
                modelBuilder.Entity<Customer>()
                    .HasOne(x => x.Tafsil).WithOne(x => x.Customer)
                    .HasForeignKey<Customer>(x => x.Guid).OnDeleteNoAction();

                modelBuilder.Entity<TafsilGroup>()
                   .HasMany(x => x.TafsilRealtion).WithOne(x => x.TafsilGroupItems)
                   .HasForeignKey(x => x.TafsilGroupGuid).OnDeleteNoAction();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
