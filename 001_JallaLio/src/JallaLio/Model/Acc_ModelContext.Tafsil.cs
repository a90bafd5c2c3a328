/*
 * Configures Tafsil with a unique Code, a one-to-one link to Customer, and grouping under
 * TafsilGroup via TafsilGroupGuid. It also adds a filtered ServerStatus index that holds Guid.
 * Exceptions are logged and not rethrown.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<Tafsil> Tafsil { get; set; }

        public void OnModelCreatingTafsil(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Tafsil>()
                  .HasIndex(p => p.Code)
                  .IsUnique();

                #region
                // Customer.Guid is itself the foreign key. A customer's Guid must therefore equal
                // the key of its Tafsil, and each Tafsil matches at most one Customer.
                modelBuilder.Entity<Customer>()
                    .HasOne(x => x.Tafsil)
                    .WithOne(x => x.Customer)
                    .HasForeignKey<Customer>(x => x.Guid).OnDeleteNoAction();
                #endregion

                #region
                modelBuilder.Entity<TafsilGroup>()
                    .HasMany(x => x.TafsilRealtion)
                    .WithOne(x => x.TafsilGroupItems).HasForeignKey(x => x.TafsilGroupGuid).OnDeleteNoAction();
                #endregion

                #region
                // Only rows whose ServerStatus is 0 or 3 are indexed.
                modelBuilder.Entity<Tafsil>()
                    .HasIndex(p => p.ServerStatus)
                    .HasFilter("[ServerStatus] IN (0,3)")
                    .IncludeProperties(p => p.Guid);
                #endregion
            }
            catch (System.Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
