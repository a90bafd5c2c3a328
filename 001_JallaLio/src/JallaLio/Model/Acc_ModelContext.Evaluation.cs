/*
 * Maps Evaluation into the context and configures it during model building: a server-side UTC
 * default for DateUtc, a link to Cashier, and two optional links to PrdAnbarGardani.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PacketParser.Entities;
using PacketParser;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using System;
using JallaLio.Entities.Accounting;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<Evaluation> Evaluation { get; set; }

        #region constructor
        public void OnModelCreatingEvaluation(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
            // An exception here goes to WebErrorLog and is not rethrown, so the mappings after the
            // failing call are skipped.
            try
            {
                // The server fills DateUtc when an insert omits it; getutcdate() gives UTC
                // regardless of the server's time zone.
                modelBuilder.Entity<Evaluation>().Property(p => p.DateUtc).HasDefaultValueSql("getutcdate()");

                modelBuilder.Entity<Cashier>().HasMany(x => x.Evaluation).WithOne(x => x.CashierItem).HasForeignKey(x => x.CashierGuid).OnDeleteNoAction();
                // Kasr and Ezafe use distinct navigations and foreign-key columns so EF keeps them
                // as two relationships; IsRequired(false) lets either column be null.
                modelBuilder.Entity<PrdAnbarGardani>().HasMany(x => x.EvaluationKasr).WithOne(x => x.AnbarGardaniKasrItem).HasForeignKey(x => x.AnbarGardaniKasrGuid).IsRequired(false).OnDeleteNoAction();
                modelBuilder.Entity<PrdAnbarGardani>().HasMany(x => x.EvaluationEzafe).WithOne(x => x.AnbarGardaniEzafeItem).HasForeignKey(x => x.AnbarGardaniEzafeGuid).IsRequired(false).OnDeleteNoAction();

            }
            catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
        }
        #endregion
    }

}
