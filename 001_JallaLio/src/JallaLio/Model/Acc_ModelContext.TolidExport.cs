/*
 * Declares the TolidExports set and, in OnModelCreatingTolidExport, makes TolidExport a child of
 * four parents: its master Tolid through MasterGuid, a Product, a Depot and a ProductVahed unit
 * through V2Guid. Each link is one-to-many with OnDeleteNoAction. A failure while configuring is
 * logged through WebErrorLog rather than thrown.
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

        public virtual DbSet<TolidExport> TolidExports { get; set; }
        /// <summary>
        /// All four relationships sit in one try, so an exception on one skips the ones after it.
        /// </summary>
        public void OnModelCreatingTolidExport(ModelBuilder modelBuilder)
        {
            try
            {
                // Master ties each export row to the Tolid it belongs to, and the unit is matched
                // by V2Guid against ProductVahed.
                modelBuilder.Entity<Tolid>().HasMany<TolidExport>(x => x.TolidExport)
                .WithOne(x => x.Master).HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();
                //-----------------------------------------------------------------------------------------
                modelBuilder.Entity<Product>().HasMany<TolidExport>(x => x.TolidExport)
                .WithOne(x => x.Product).HasForeignKey(x => x.ProductGuid).OnDeleteNoAction();
                //-----------------------------------------------------------------------------------------
                modelBuilder.Entity<Depot>().HasMany<TolidExport>(x => x.TolidExport)
                .WithOne(x => x.Depot).HasForeignKey(x => x.DepotGuid).OnDeleteNoAction();
                //-----------------------------------------------------------------------------------------
                modelBuilder.Entity<ProductVahed>().HasMany<TolidExport>(x => x.TolidExport)
                .WithOne(x => x.Vahed).HasForeignKey(x => x.V2Guid).OnDeleteNoAction();
                //-----------------------------------------------------------------------------------------
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }

    }
}
