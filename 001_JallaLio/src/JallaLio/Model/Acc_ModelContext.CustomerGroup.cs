/*
 * Configures CustomerGroup with unique names. It links each group to a TafsilGroup through
 * TafsilGroupGuid and to a Moein through MoeinDefaultGuid, and adds a filtered ServerStatus index
 * that carries Guid. Errors are logged without being rethrown, so statements after a failing one
 * are skipped and the method still returns normally.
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
        public virtual DbSet<CustomerGroup> Customers_group { get; set; }

        public void OnModelCreatingCustomerGroup(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<CustomerGroup>()
                  .HasIndex(p => p.Name)
                  .IsUnique();

                #region
                modelBuilder.Entity<TafsilGroup>()
                    .HasMany(x => x.CustomerGroupRealtion)
                    .WithOne(x => x.TafsilGroupItems).HasForeignKey(x => x.TafsilGroupGuid).OnDeleteNoAction();
                #endregion

                #region
                // One Moein may be the default for many customer groups; MoeinDefaultGuid on
                // CustomerGroup holds its key.
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.CustomerGroups)
                    .WithOne(x => x.MoeinItems).HasForeignKey(x => x.MoeinDefaultGuid).OnDeleteNoAction();
                #endregion

                #region
                // Only rows whose ServerStatus is 0 or 3 are indexed.
                modelBuilder.Entity<CustomerGroup>()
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
