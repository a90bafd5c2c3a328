/*
 * Registers the Moein set, requires each Moein Code to be unique, and links Moeins to a parent Kol
 * through KolGuid. Configuration errors are logged and not rethrown.
 */
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using Serilog;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext
    {
        public virtual DbSet<Moein> Moein { get; set; }

        public void OnModelCreatingMoein(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Moein>().HasIndex(p => p.Code).IsUnique(true);

                modelBuilder.Entity<Kol>().HasMany(x => x.Moeins).WithOne(x => x.Kol).HasForeignKey(x => x.KolGuid)
                    .OnDeleteNoAction();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
