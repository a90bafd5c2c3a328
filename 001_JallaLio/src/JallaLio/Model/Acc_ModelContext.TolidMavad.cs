/*
 * Declares the TolidMavads set and, in OnModelCreatingTolidMavad, makes TolidMavad a child of its
 * master Tolid and of a Depot, a ProductVahed unit and a Product. The links use MasterGuid,
 * DepotGuid, V2Guid and ProductGuid, each with OnDeleteNoAction. A configuration exception is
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

        /// <summary>
        /// Rows added here must carry a MasterGuid that matches an existing Tolid, because of the
        /// relationship configured below.
        /// </summary>
        public virtual DbSet<TolidMavad> TolidMavads { get; set; }

        public void OnModelCreatingTolidMavad(ModelBuilder modelBuilder)
        {
            try
            {
                // The unit key is V2Guid, matched against ProductVahed, while the product and
                // depot keys follow their navigation names.
                modelBuilder.Entity<Tolid>().HasMany<TolidMavad>(x => x.TolidMavad)
                .WithOne(x => x.Master).HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();
                //------------------------------------------------------------------------------------------------------------------------------
                modelBuilder.Entity<Depot>().HasMany<TolidMavad>(x => x.TolidMavad)
                .WithOne(x => x.Depot).HasForeignKey(x => x.DepotGuid).OnDeleteNoAction();
                //------------------------------------------------------------------------------------------------------------------------------
                modelBuilder.Entity<ProductVahed>().HasMany<TolidMavad>(x => x.TolidMavad)
                .WithOne(x => x.Vahed).HasForeignKey(x => x.V2Guid).OnDeleteNoAction();
                //------------------------------------------------------------------------------------------------------------------------------
                modelBuilder.Entity<Product>().HasMany<TolidMavad>(x => x.TolidMavad)
                .WithOne(x => x.Product).HasForeignKey(x => x.ProductGuid).OnDeleteNoAction();
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }

    }
}
