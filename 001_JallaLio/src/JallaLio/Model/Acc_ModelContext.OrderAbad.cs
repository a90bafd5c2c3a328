/*
 * Maps the OrderAbad master and its AbadDet lines. AbadDet.MasterGuid is indexed and is the
 * foreign key of a one-to-many link whose collection on OrderAbad is named OrderAbads.
 */
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using System;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<AbadDet> AbadDets { get; set; }
        public virtual DbSet<OrderAbad> OrderAbads { get; set; }
        public void OnModelCreatingOrderAbad(ModelBuilder modelBuilder)
        {
            try
            {
                //indexes
                modelBuilder.Entity<AbadDet>().HasIndex(p => p.MasterGuid);
                //FK
                modelBuilder.Entity<OrderAbad>().HasMany<AbadDet>(x => x.OrderAbads).WithOne(x => x.Master).HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();
            }
            catch (Exception ex)
            {
                // Configuration errors are logged and not rethrown, so steps after the failing
                // call are skipped while model building goes on.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
            }
        }

    }
}
