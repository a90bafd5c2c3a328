/*
 * Makes TafsilGroup names unique and adds a ServerStatus index limited to values 0 and 3 that also
 * stores Guid. Its links to Tafsil and CustomerGroup are configured in their own methods.
 */
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<TafsilGroup> TafsilLevel { get; set; }

        public void OnModelCreatingTafsilGroup(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<TafsilGroup>()
                  .HasIndex(p => p.Name)
                  .IsUnique();
                #region
                modelBuilder.Entity<TafsilGroup>()
                    .HasIndex(p => p.ServerStatus)
                    .HasFilter("[ServerStatus] IN (0,3)")
                    .IncludeProperties(p => p.Guid);
                #endregion
            }
            catch (System.Exception ex)
            {
                // Logged without a rethrow, so the method returns normally.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
