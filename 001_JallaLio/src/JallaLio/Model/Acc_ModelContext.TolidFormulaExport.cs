/*
 * Exposes TolidFormulaExport rows and ties each one to four parents: its TolidFormula through
 * MasterGuid, a Product, a Depot and a ProductVahed. Each link is configured from the parent's
 * TolidFormulaExport collection with OnDeleteNoAction.
 */
using System;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using JallaLio.Model;

namespace   JallaLio.Model
{
    public partial class Acc_ModelContext
    {
        public virtual DbSet<JallaLio.Entities.Accounting.Tolid.TolidFormulaExport> TolidFormulaExports { get; set; }
       
        public void OnModelCreatingTolidFormulaExport(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<JallaLio.Entities.Accounting.Tolid.TolidFormula>()
                .HasMany(x => x.TolidFormulaExport)
                   .WithOne(x => x.Master)
                    .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Product>()
                .HasMany(x => x.TolidFormulaExport)
                   .WithOne(x => x.Product)
                .HasForeignKey(x => x.ProductGuid).OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Depot>()
                .HasMany(x => x.TolidFormulaExport)
                   .WithOne(x => x.Depot)
                .HasForeignKey(x => x.DepotGuid).OnDeleteNoAction();

                // The ProductVahed link uses the V2Guid column and is reached from the export row
                // through the Vahed navigation.
                modelBuilder.Entity<JallaLio.Entities.ProductVahed>()
                .HasMany(x => x.TolidFormulaExport)
                   .WithOne(x => x.Vahed)
                .HasForeignKey(x => x.V2Guid).OnDeleteNoAction();

            }
            catch (Exception exp)
            {
                // If one relationship throws, the exception is logged and the relationships below
                // it are not configured.
                WebErrorLog.Instance.StartLog(exp);
            }
        }
    }
}
