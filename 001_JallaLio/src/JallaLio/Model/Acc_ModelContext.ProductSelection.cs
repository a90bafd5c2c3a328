/*
 * Registers PrdSelected and Prd_SelectedDetails as the ListPrds and ListPrdDetails sets. It links
 * a Cashier to its PrdSelected rows through UserGuid and each PrdSelected to its Details through
 * MasterGuid.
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
        public virtual DbSet<JallaLio.Entities.Accounting.PrdSelected> ListPrds{ get; set; }
        public virtual DbSet<JallaLio.Entities.Accounting.Prd_SelectedDetails> ListPrdDetails { get; set; }
      
        public void OnModelCreatingProductSelection(ModelBuilder modelBuilder)
        {
            try
            {
                // The navigation back to the cashier is CashierItem, and its key column is
                // UserGuid rather than CashierGuid.
                modelBuilder.Entity<JallaLio.Entities.Accounting.Cashier>()
                .HasMany(x => x.PrdSelecteds)
                .WithOne(x => x.CashierItem)
                .HasForeignKey(x => x.UserGuid).OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Accounting.PrdSelected>()
                .HasMany(x => x.Details)
                .WithOne(x => x.Master)
                .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }
    }
}
