/*
 * Registers TafsilGroup rows under the set name TafsilLevel and makes group names unique. Errors
 * during configuration are logged, and the method then returns normally.
 */
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using Serilog;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext
    {
        public virtual DbSet<TafsilGroup> TafsilLevel { get; set; }

        public void OnModelCreatingTafsilGroup(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<TafsilGroup>().HasIndex(p => p.Name).IsUnique(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
