/*
 * Registers TafsilNumber rows keyed by their owning Tafsil plus OriginalNumber, indexes
 * CalcedNumber for lookup, and links each row to its Tafsil.
 */
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using Serilog;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext
    {
        public virtual DbSet<TafsilNumber> TafsilNumber { get; set; }

        public void OnModelCreatingTafsilNumbers(ModelBuilder modelBuilder)
        {
            try
            {
                // The composite key lets OriginalNumber repeat across Tafsils but not within one.
                // For example, (A, 5) and (B, 5) can coexist, while a second (A, 5) is rejected.
                modelBuilder.Entity<TafsilNumber>()
                  .HasKey(k => new { k.TafsilGuid, k.OriginalNumber });

                modelBuilder.Entity<TafsilNumber>().HasIndex(s => s.CalcedNumber).HasName("IX_Acc_TafsilNumber_CalcedNumber");

                modelBuilder.Entity<Tafsil>().HasMany(x => x.TafsilNumber).WithOne(x => x.TafsilItem)
                    .HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
