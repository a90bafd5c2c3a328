/*
 * Configures TolidFormulaMavad rows as children of a TolidFormula master through MasterGuid and of
 * a Product, a Depot and a ProductVahed unit through V2Guid. Each link is one-to-many with
 * OnDeleteNoAction. This part declares no DbSet, so rows are reached through the TolidFormulaMavad
 * navigations of their parents. Configuration errors are logged through WebErrorLog and not
 * rethrown.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Tolid;
using PacketParser.Entities;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PacketParser;
using Microsoft.EntityFrameworkCore;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext
    {
        public void OnModelCreatingTolidFormulaMavad(ModelBuilder modelBuilder)
        {
            try
            {
                // A formula lists its material lines in TolidFormulaMavad, and each line names its
                // formula through Master and MasterGuid.
                modelBuilder.Entity<TolidFormula>().HasMany<TolidFormulaMavad>(x => x.TolidFormulaMavad)
                .WithOne(x => x.Master).HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();
                //-----------------------------------------------------------------------------------------
                modelBuilder.Entity<Product>().HasMany<TolidFormulaMavad>(x => x.TolidFormulaMavad)
                .WithOne(x => x.Product).HasForeignKey(x => x.ProductGuid).OnDeleteNoAction();
                //-----------------------------------------------------------------------------------------
                modelBuilder.Entity<Depot>().HasMany<TolidFormulaMavad>(x => x.TolidFormulaMavad)
                .WithOne(x => x.Depot).HasForeignKey(x => x.DepotGuid).OnDeleteNoAction();
                //-----------------------------------------------------------------------------------------
                modelBuilder.Entity<ProductVahed>().HasMany<TolidFormulaMavad>(x => x.TolidFormulaMavad)
                .WithOne(x => x.Vahed).HasForeignKey(x => x.V2Guid).OnDeleteNoAction();
                //-----------------------------------------------------------------------------------------
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }

    }
}
