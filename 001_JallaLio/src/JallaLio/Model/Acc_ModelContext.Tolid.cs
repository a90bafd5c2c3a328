/*
 * Exposes the Tolid set and, in OnModelCreatingTolid, maps two bit flags that default to true. It
 * also relates each Tolid to one Cashier and to separate Moein and Tafsil rows for its Mavad side
 * and its Mahsol side, each with OnDeleteNoAction. An exception thrown while configuring goes to
 * WebErrorLog and is swallowed, so the relationships after the failing line stay unconfigured.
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
        /// The entity type is written in full as Entities.Accounting.Tolid.Tolid here and in the
        /// configuration below.
        /// </summary>
        public virtual DbSet<Entities.Accounting.Tolid.Tolid> Tolid { get; set; }

        public void OnModelCreatingTolid(ModelBuilder modelBuilder)
        {
            try
            {
                // ValueGeneratedNever makes EF always send the flag, so a row set to false is
                // saved as false. Without it, EF would treat false, the bool default, as unset,
                // and the column default true would be stored instead.
                modelBuilder.Entity<Entities.Accounting.Tolid.Tolid>().Property(p => p.KardexAffective).HasColumnType("bit").HasDefaultValue(true).ValueGeneratedNever();
                // Same rule as KardexAffective: a new row keeps whatever true or false value the
                // code sets.
                modelBuilder.Entity<Entities.Accounting.Tolid.Tolid>().Property(p => p.SanadAffective).HasColumnType("bit").HasDefaultValue(true).ValueGeneratedNever();

                // Moein and Tafsil below each hold two foreign keys into Tolid, so every key has
                // its own navigation pair, Mavad with MavadMoein or MavadTafsil and Mahsol with
                // MahsolMoein or MahsolTafsil, letting EF keep them apart.
                modelBuilder.Entity<Cashier>().HasMany<Entities.Accounting.Tolid.Tolid>(x => x.Tolid)
                .WithOne(x => x.Cashier).HasForeignKey(x => x.CashierGuid).OnDeleteNoAction();
                //---------------------------------------------------------------------------------------------------------------------------
                modelBuilder.Entity<Moein>().HasMany<Entities.Accounting.Tolid.Tolid>(x => x.Mavad)
                .WithOne(x => x.MavadMoein).HasForeignKey(x => x.MavadMoeinGuid).OnDeleteNoAction();
                //-------------------------------------------------------------------------------------
                modelBuilder.Entity<Moein>().HasMany<Entities.Accounting.Tolid.Tolid>(x => x.Mahsol)
                .WithOne(x => x.MahsolMoein).HasForeignKey(x => x.MahsolMoeinGuid).OnDeleteNoAction();
                //-------------------------------------------------------------------------------------
                modelBuilder.Entity<Tafsil>().HasMany<Entities.Accounting.Tolid.Tolid>(x => x.Mavad)
                .WithOne(x => x.MavadTafsil).HasForeignKey(x => x.MavadTafsilGuid).OnDeleteNoAction();
                //-------------------------------------------------------------------------------------
                modelBuilder.Entity<Tafsil>().HasMany<Entities.Accounting.Tolid.Tolid>(x => x.Mahsol)
                .WithOne(x => x.MahsolTafsil).HasForeignKey(x => x.MahsolTafsilGuid).OnDeleteNoAction();
                //-------------------------------------------------------------------------------------
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }

    }

}
