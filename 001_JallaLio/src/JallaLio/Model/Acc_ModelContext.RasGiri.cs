/*
 * Declares the RasGiri and RasGiriDet sets and, in OnModelCreatingRasGiri, links each RasGiriDet
 * to its master RasGiri through MasterGuid with OnDeleteNoAction. Any configuration exception is
 * logged through WebErrorLog instead of thrown.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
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

        public virtual DbSet<RasGiri> RasGiri { get; set; }
        public virtual DbSet<RasGiriDet> RasGiriDet { get; set; }

        public void OnModelCreatingRasGiri(ModelBuilder modelBuilder)
        {
            try
            {
                // One RasGiri holds many RasGiriDet rows in Details, and each detail points back
                // through Master.
                modelBuilder.Entity<RasGiri>().HasMany<RasGiriDet>(x => x.Details).WithOne(x => x.Master)
              .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }

    }
}
