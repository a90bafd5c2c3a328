/*
 * Registers TafsilSelected and TafsilSelectedDetails as ListCustomers and ListCustomerDetails.
 * Each TafsilSelected is linked to a Cashier through UGuid, and each detail row is linked to its
 * TafsilSelected through MasterGuid.
 */
using System;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using JallaLio.Entities.Accounting;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext
    {
        public virtual DbSet<JallaLio.Entities.Accounting.TafsilSelected> ListCustomers { get; set; }
        public virtual DbSet<JallaLio.Entities.Accounting.TafsilSelectedDetails> ListCustomerDetails { get; set; }
      
        public void OnModelCreatingTafsilSelection(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<JallaLio.Entities.Accounting.Cashier>()
                .HasMany(x => x.CusSelecteds)
                .WithOne(x => x.CashierItem)
                .HasForeignKey(x => x.UGuid).OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Accounting.TafsilSelected>()
                .HasMany(x => x.TafsilSelectedDetails)
                .WithOne(x => x.TafsilSelected)
                .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

            }
            catch (Exception exp)
            {
                // Any exception from the two relationship calls is logged and not rethrown, so the
                // caller of this method sees no failure.
                WebErrorLog.Instance.StartLog(exp);
            }
        }
    }
}
