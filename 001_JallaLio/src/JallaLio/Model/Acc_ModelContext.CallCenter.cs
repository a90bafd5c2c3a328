/*
 * Configures the call-center tables on the model builder: a unique device and line pair for
 * CallingLine, the key, indexes and a database-side date default for CallingLog, the key of
 * CallingLogDetail, and OnDeleteNoAction foreign keys tying lines and log details to Cashier and
 * details to their log. Every call runs inside one try block. An exception from any step is
 * therefore logged through WebErrorLog and swallowed, so the steps after it are skipped while the
 * steps before it stay applied.
 */
using System;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Crm;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext
    {
        public void OnModelCreatingCallCenter(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<JallaLio.Entities.Accounting.Crm.CallingLine>()
                .HasIndex(p => new { p.DeviceNumber, p.LineNumber })
                .HasName("IX_Acc_CallingLine_DeviceNo_LineNo")
                .IsUnique();
                modelBuilder.Entity<JallaLio.Entities.Accounting.Crm.CallingLog>()
               .HasKey(d => d.Uuid).IsCluster(false);
                modelBuilder.Entity<JallaLio.Entities.Accounting.Crm.CallingLog>()
                .HasIndex(d => d.CalcedNumber)
                .HasName("IX_Acc_CallingLog_CalcedNumber");
                modelBuilder.Entity<JallaLio.Entities.Accounting.Crm.CallingLog>()
                .HasIndex(p => p.DateM).IsCluster(true)
                .HasName("IX_Acc_Calling_DateM");
                // The filter keeps uniqueness only among rows whose Uuid is not null.
                modelBuilder.Entity<JallaLio.Entities.Accounting.Crm.CallingLog>()
                .HasIndex(p => p.Uuid)
                .IsUnique().HasFilter("Uuid IS NOT NULL");

                // When a new row leaves DateUtc at its CLR default, EF Core omits the column on
                // insert and the database fills it from getdate().
                modelBuilder.Entity<JallaLio.Entities.Accounting.Crm.CallingLog>().Property(p => p.DateUtc)
                    .HasDefaultValueSql("getdate()");

                modelBuilder.Entity<CallingLogDetail>()
                    .HasKey(d => d.Uuid).IsClustered();

                modelBuilder.Entity<JallaLio.Entities.Accounting.Cashier>()
                .HasMany(x => x.CallingLines)
                .WithOne(x => x.Cashier)
                .HasForeignKey(x => x.CashierGuid).OnDeleteNoAction();
                 // Each CallingLogDetail points at its CallingLog through LinkedId and is reached
                 // from the log through the Master navigation.
                 modelBuilder.Entity<JallaLio.Entities.Accounting.Crm.CallingLog>()
                .HasMany(x => x.CallingLogDetail)
                .WithOne(x =>x.Master)
                .HasForeignKey(x => x.LinkedId).OnDeleteNoAction();
                
                modelBuilder.Entity<JallaLio.Entities.Accounting.Cashier>()
                .HasMany(x => x.CallingLogDetail)
                .WithOne(x =>x.Cashier)
                .HasForeignKey(x => x.CashierGuid).OnDeleteNoAction();
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }

        }

    }
}
