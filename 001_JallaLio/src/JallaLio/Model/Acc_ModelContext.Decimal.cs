/*
 * Configures DecimalEntity and its DecimalUpdates children, each update pointing at its entity
 * through DecimalGuid.
 */
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<DecimalEntity> Decimalentity { get; set; }
        public virtual DbSet<DecimalUpdates> DecimalUpdates { get; set; }

        public void OnModelCreatingDecimal(ModelBuilder modelBuilder)
        {
            try
            {
                // Uniqueness applies to the Name and Country pair, not to each column alone. Rows
                // ("X", A) and ("X", B) can coexist, but a second ("X", A) row is rejected.
                modelBuilder.Entity<DecimalEntity>()
                     .HasIndex(p => new { p.Name, p.Country })
                     .HasName("IX_Decimal_Name_Country")
                     .IsUnique();

                #region
                modelBuilder.Entity<DecimalEntity>()
                    .HasMany(x => x.DecimalUpdateses)
                    .WithOne(x => x.DecimalEntity).HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();
                #endregion
            }
            catch (System.Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
