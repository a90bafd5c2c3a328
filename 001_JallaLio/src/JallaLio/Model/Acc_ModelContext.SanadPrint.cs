/*
 * Exposes SanadPrint rows through a DbSet and sets the key and indexes on their table. An
 * exception stops the remaining steps and is logged rather than thrown.
 */
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using System;



namespace JallaLio.Model
{
    public partial class Acc_ModelContext: BaseModelContext
    {
        public virtual DbSet<SanadPrint> SanadPrint { get; set; }
        public void OnModelCreatingSanadPrint(ModelBuilder modelBuilder)
        {

            try
            {
                modelBuilder.Entity<SanadPrint>().HasKey(d => d.Guid).IsCluster(false);
                // At most one print row can exist for each AsGuid and AsType pair. The same AsGuid
                // with two different AsType values is allowed, but repeating both values is
                // rejected.
                modelBuilder.Entity<SanadPrint>().HasIndex(p => new { p.AsGuid, p.AsType }).HasName("IX_Acc_SanadPrint_AsGuid_AsType").IsUnique().IsCluster(true);

                // Only rows whose ServerStatus is 0 or 3 are indexed, and Guid is included in the
                // index.
                modelBuilder.Entity<SanadPrint>().HasIndex(p => p.ServerStatus).HasFilter($"[{nameof(Entities.Accounting.SanadPrint.ServerStatus)}] IN (0,3)").IncludeProperties(p => new { p.Guid });
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }


        }
    }
}
