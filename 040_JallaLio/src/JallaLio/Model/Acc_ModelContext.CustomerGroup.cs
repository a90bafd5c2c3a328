/*
 * Registers customer groups, makes group names unique, and links groups to a TafsilGroup and to a
 * default Moein. Errors are logged and not rethrown, so a failure silently skips the remaining
 * statements.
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
        public virtual DbSet<CustomerGroup> Customers_group { get; set; }

        public void OnModelCreatingCustomerGroup(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<CustomerGroup>().HasIndex(p => p.Name).IsUnique(true);
                modelBuilder.Entity<TafsilGroup>()
                    .HasMany(x => x.CustomerGroupRealtion).WithOne(x => x.TafsilGroupItems)
                    .HasForeignKey(x => x.TafsilGroupGuid).OnDeleteNoAction();

                // MoeinDefaultGuid holds the group's default Moein, and the Moein side exposes
                // these groups as its CustomerGroups collection.
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.CustomerGroups).WithOne(x => x.MoeinItems)
                    .HasForeignKey(x => x.MoeinDefaultGuid).OnDeleteNoAction();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
