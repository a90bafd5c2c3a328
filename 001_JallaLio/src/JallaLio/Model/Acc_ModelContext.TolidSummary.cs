/*
 * Declares the TolidSummaries and TolidSummaryDetails sets. OnModelCreatingTolidSummary relates
 * each summary to a Cashier, and each detail to its summary, a Product and a Depot. It uses EF's
 * DeleteBehavior.NoAction, and errors are logged through WebErrorLog.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Tolid;
using PacketParser.Entities;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext
    {

        public virtual DbSet<TolidSummary> TolidSummaries { get; set; }
        public virtual DbSet<TolidSummaryDetail> TolidSummaryDetails { get; set; }

        public void OnModelCreatingTolidSummary(ModelBuilder modelBuilder)
        {
            try
            {
                // With NoAction, a Cashier that still has TolidSummary rows cannot be deleted by
                // the database until those rows are removed first.
                modelBuilder.Entity<Cashier>().HasMany<TolidSummary>(x => x.TolidSummary)
                .WithOne(x => x.Cashier).HasForeignKey(x => x.CashierGuid).OnDelete(DeleteBehavior.NoAction);

                // Detail navigations carry an Item suffix: MasterItem, ProductItem and DepotItem.
                modelBuilder.Entity<TolidSummary>().HasMany<TolidSummaryDetail>(x => x.TolidSummaryDetail)
                .WithOne(x => x.MasterItem).HasForeignKey(x => x.MasterGuid).OnDelete(DeleteBehavior.NoAction);

                modelBuilder.Entity<Product>().HasMany<TolidSummaryDetail>(x => x.TolidSummaryDetail)
                .WithOne(x => x.ProductItem).HasForeignKey(x => x.ProductGuid).OnDelete(DeleteBehavior.NoAction);

                modelBuilder.Entity<Depot>().HasMany<TolidSummaryDetail>(x => x.TolidSummaryDetail)
                .WithOne(x => x.DepotItem).HasForeignKey(x => x.DepotGuid).OnDelete(DeleteBehavior.NoAction);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }

    }
}
