/*
 * Declares the TolidHazines set and, in OnModelCreatingTolidHazine, relates each TolidHazine to
 * its master Tolid and to one Tafsil and one Moein. The links go through MasterGuid, TafsilGuid
 * and MoeinGuid, all with OnDeleteNoAction. Exceptions are logged through WebErrorLog and
 * swallowed.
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


        public virtual DbSet<TolidHazine> TolidHazines { get; set; }
        public void OnModelCreatingTolidHazine(ModelBuilder modelBuilder)
        {
            try
            {
                // Each Tolid lists its TolidHazine rows, and every row also carries the Tafsil and
                // Moein it is booked against.
                modelBuilder.Entity<Tolid>().HasMany<TolidHazine>(x => x.TolidHazine)
                .WithOne(x => x.Master).HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();
                //-----------------------------------------------------------------------------------------
                modelBuilder.Entity<Tafsil>().HasMany<TolidHazine>(x => x.TolidHazine)
                .WithOne(x => x.Tafsil).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();
                //-----------------------------------------------------------------------------------------
                modelBuilder.Entity<Moein>().HasMany<TolidHazine>(x => x.TolidHazine)
                .WithOne(x => x.Moein).HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }

    }

}
