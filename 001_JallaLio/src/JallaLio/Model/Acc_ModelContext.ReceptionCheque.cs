/*
 * Configures the reception check table. It adds indexes for lookup by parent reception, by status
 * with payer, and a filtered one on server status. It sets database defaults for the two Sayadi
 * text columns and DateUtc, and adds foreign keys to Reception, Cashier, Moein and Tafsil. Moein
 * and Tafsil each link to a check in several roles, and each role has its own foreign key column
 * and navigation pair. Configuration errors are logged instead of thrown.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Details;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using System;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {

        public void OnModelCreatingReceptionCheque(ModelBuilder modelBuilder)
        {
            try
            {
                //indexes
                modelBuilder.Entity<ReceptionCheck>().HasIndex(p => p.MasterGuid);
                // Composite index with the key order Status, Aval2re, A2re_PardazandeTafsilGuid,
                // given an explicit name and marked with IsCluster(false). Because Status leads
                // the key, a seek can use this index only when Status is constrained.
                modelBuilder.Entity<ReceptionCheck>().HasIndex(p => new
                {
                    p.Status,
                    p.Aval2re,
                    p.A2re_PardazandeTafsilGuid
                }).HasName("IX_Acc_ReceptionCheque_Status_Aval2re_PardazandeTafsilGuid").IsCluster(false);


                // Database-side default SQL for SayadiName, so a check saved with this property
                // left null gets the server default instead.
                modelBuilder.Entity<ReceptionCheck>(q =>
                {
                    q.Property(r => r.SayadiName).HasDefaultValueSql("((''))");
                });


                modelBuilder.Entity<ReceptionCheck>(q =>
                {
                    q.Property(r => r.SayadiIdentity).HasDefaultValueSql("((''))");
                });
                // DateUtc is filled by the server's getdate() when EF sends no value for it.
                modelBuilder.Entity<ReceptionCheck>().Property(p => p.DateUtc).HasDefaultValueSql("getdate()");

                //FK
                modelBuilder.Entity<Reception>().HasMany<ReceptionCheck>(x => x.ReceptionCheckMItem).WithOne(x => x.ReceptionItem).HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();
                //Cashier Reception Check
                modelBuilder.Entity<Cashier>().HasMany<ReceptionCheck>(x => x.CashierReceptionCheck).WithOne(x => x.CashierItem).HasForeignKey(x => x.UserGuid).OnDeleteNoAction();
                //Moein Reception Check
                modelBuilder.Entity<Moein>().HasMany<ReceptionCheck>(x => x.ReceptionCheck).WithOne(x => x.A2re_MoeinItem).HasForeignKey(x => x.A2re_PardazandeMoeinGuid).OnDeleteNoAction();
                //Moein Reception Check Debit
                modelBuilder.Entity<Moein>().HasMany<ReceptionCheck>(x => x.DebitReceptionCheck).WithOne(x => x.DebitMoein).HasForeignKey(x => x.DebitMoeinGuid).OnDeleteNoAction();
                //Moein Reception Check Credit
                modelBuilder.Entity<Moein>().HasMany<ReceptionCheck>(x => x.CreditReceptionCheck).WithOne(x => x.CreditMoein).HasForeignKey(x => x.CreditA2reMoeinGuid).OnDeleteNoAction();
                //Tafsil Reception Check A2re
                modelBuilder.Entity<Tafsil>().HasMany<ReceptionCheck>(x => x.ReceptionCheck).WithOne(x => x.A2re_TafsilItem).HasForeignKey(x => x.A2re_PardazandeTafsilGuid).OnDeleteNoAction();
                //Tafsil Reception Check Debit
                modelBuilder.Entity<Tafsil>().HasMany<ReceptionCheck>(x => x.DebitReceptionCheck).WithOne(x => x.DebitTafsil).HasForeignKey(x => x.DebitTafsilGuid).OnDeleteNoAction();
                //Tafsil Reception Check Visitor
                modelBuilder.Entity<Tafsil>().HasMany<ReceptionCheck>(x => x.VisitorReceptionCheck).WithOne(x => x.VisitorTafsil).HasForeignKey(x => x.VisitorGuid).OnDeleteNoAction();
                //Tafsil Reception Check Credit
                modelBuilder.Entity<Tafsil>().HasMany<ReceptionCheck>(x => x.CreditReceptionCheck).WithOne(x => x.CreditTafsil).HasForeignKey(x => x.CreditA2reTafsilGuid).OnDeleteNoAction();

                // Filtered index that holds only rows whose ServerStatus is 0 or 3, with Guid
                // included. Queries that filter on those two values and read Guid can then be
                // served from the index alone.
                modelBuilder.Entity<ReceptionCheck>().HasIndex(p => p.ServerStatus).HasFilter("[ServerStatus] IN (0,3)").IncludeProperties(p => p.Guid);

            }
            catch (Exception ex)
            {
                // Exceptions are logged, not rethrown, so any mapping after the failing call is
                // not applied.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
            }
        }
    }
}
