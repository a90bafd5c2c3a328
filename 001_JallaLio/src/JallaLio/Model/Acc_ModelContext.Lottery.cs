/*
 * Adds the Lottery and LotteryScores sets to the context and wires their parents through Guid
 * foreign keys marked OnDeleteNoAction. Each Lottery links to a Cashier, a Tafsil and a Pardakht,
 * and each LotteryScore links to a Cashier, a Tafsil and an Order. Every relationship is declared
 * from the parent side with HasMany, so each parent entity must expose the matching collection.
 */
using System;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext
    {
        public virtual DbSet<JallaLio.Entities.Accounting.Lottery> Lottery { get; set; }
        public virtual DbSet<JallaLio.Entities.Accounting.LotteryScore> LotteryScores { get; set; }
      
        public void OnModelCreatingLottery(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<JallaLio.Entities.Accounting.Cashier>()
                .HasMany(x => x.Lotteries)
                   .WithOne(x => x.Cashier)
                    .HasForeignKey(x => x.CashierGuid).OnDeleteNoAction();

                    modelBuilder.Entity<JallaLio.Entities.Accounting.Cashier>()
                .HasMany(x => x.LotteryScores)
                   .WithOne(x => x.Cashier)
                    .HasForeignKey(x => x.CashierGuid).OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Accounting.Tafsil>()
                .HasMany(x => x.Lotteries)
                .WithOne(x => x.Tafsil)
                .HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();

                     modelBuilder.Entity<JallaLio.Entities.Accounting.Tafsil>()
                .HasMany(x => x.LotteryScores)
                .WithOne(x => x.Tafsil)
                .HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Pardakht>()
                .HasMany(x => x.Lotteries)
                .WithOne(x => x.Pardakht)
                .HasForeignKey(x => x.PardakhtGuid).OnDeleteNoAction();

                     modelBuilder.Entity<JallaLio.Entities.Order>()
                .HasMany(x => x.LotteryScores)
                .WithOne(x => x.Order)
                .HasForeignKey(x => x.OrderGuid).OnDeleteNoAction();
               
            }
            catch (Exception exp)
            {
                // A failure in any relationship is logged and swallowed, so the relationships
                // after it in this method are not configured while model building goes on.
                WebErrorLog.Instance.StartLog(exp);
            }
        }
    }
}
