/*
 * Maps PrdAnbarRelation as a link between Product and Depot, exposed through a DbSet. If any
 * builder call throws, the later steps are skipped and the exception is logged through WebErrorLog
 * instead of reaching the caller.
 */
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using System;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<PrdAnbarRelation> PrdAnbarRelation { get; set; }

        public void OnModelCreatingPrdAnbarRelation(ModelBuilder modelBuilder)
        {
            try
            {
                // The composite key means a second row with the same PrdGuid and AnbarGuid counts
                // as a duplicate.
                modelBuilder.Entity<PrdAnbarRelation>()
                    .HasKey(k => new { k.PrdGuid, k.AnbarGuid });

                modelBuilder.Entity<Product>()
                .HasMany(x => x.PrdAnbarRelations)
                .WithOne(x => x.Product)
                .HasForeignKey(x => x.PrdGuid)
                .OnDeleteNoAction();

                modelBuilder.Entity<Depot>()
                  .HasMany(x => x.PrdAnbarRelations)
                  .WithOne(x => x.Depot)
                  .HasForeignKey(x => x.AnbarGuid)
                  .OnDeleteNoAction();
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }

        }
    }
}
