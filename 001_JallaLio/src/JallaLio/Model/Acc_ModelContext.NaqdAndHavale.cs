/*
 * Configures the Entity Framework Core model for the PardakhtNaghd, PardakhtBank, ReceptionNaghd
 * and ReceptionHavale line entities, and exposes DbSets for several of them. Each method works on
 * the ModelBuilder passed in while the model is built. For its entity, each method indexes
 * MasterGuid and gives DateUtc a database default. It also maps one-to-many links from a header
 * (Pardakht or Reception), Moein, Tafsil and DecimalEntity to the line's foreign keys.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Details;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using System;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        #region PardakhtNaqd

        public void OnModelCreatingPardakhtNaqd(ModelBuilder modelBuilder)
        {
            // Any exception from a configuration call is passed to WebErrorLog and swallowed, so
            // model building goes on. The calls after the failing one in this method are skipped,
            // which leaves the entity partly configured.
            try
            {
                // A non-unique index on MasterGuid serves queries for all lines of one Pardakht
                // header, since MasterGuid is the foreign key mapped below.
                modelBuilder.Entity<PardakhtNaghd>().HasIndex(p => p.MasterGuid);
                // The database evaluates getdate() on insert only when EF sends no DateUtc value,
                // which happens when the property still holds its CLR default.
                modelBuilder.Entity<PardakhtNaghd>().Property(p => p.DateUtc).HasDefaultValueSql("getdate()");

                // Each link pairs a collection on the parent with a reference navigation on the
                // line through the named foreign key, and each ends with OnDeleteNoAction.
                modelBuilder.Entity<Pardakht>().HasMany(x => x.PardakhtNaghdItem).WithOne(x => x.PardakhtItem).HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.PardakhtNaghd).WithOne(x => x.TafsilItem).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.PardakhtNaghd).WithOne(x => x.MoeinItem).HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<DecimalEntity>().HasMany(x => x.PardakhtNaghdItem).WithOne(x => x.DeciamlItem).HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }
        #endregion

        #region PardakhtBank

        public virtual DbSet<PardakhtBank> PardakhtBank { get; set; }
        /// <summary>
        /// Uses the same shape as PardakhtNaghd, with a second Moein and Tafsil link through
        /// WageMoeinGuid and WageTafsilGuid.
        /// </summary>
        public void OnModelCreatingPardakhtHavale(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<PardakhtBank>().HasIndex(p => p.MasterGuid);
                modelBuilder.Entity<PardakhtBank>().Property(p => p.DateUtc).HasDefaultValueSql("getdate()");

                // PardakhtBank references Moein twice and Tafsil twice. Pairing each collection
                // with its own foreign key explicitly tells EF which navigation belongs to which
                // key, which it cannot infer when two navigations link the same two types.
                modelBuilder.Entity<Moein>().HasMany(x => x.PardakhtBank).WithOne(x => x.MoeinItem).HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.PardakhtBankWage).WithOne(x => x.WageMoeinItem).HasForeignKey(x => x.WageMoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.PardakhtBankWage).WithOne(x => x.WageTafsilItem).HasForeignKey(x => x.WageTafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.PardakhtBank).WithOne(x => x.TafsilItem).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<DecimalEntity>().HasMany(x => x.PardakhtBankItem).WithOne(x => x.DeciamlItem).HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();
                modelBuilder.Entity<Pardakht>().HasMany(x => x.PardakhtBankItem).WithOne(x => x.PardakhtItem).HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }
        #endregion

        #region ReceptionNaqd

        public virtual DbSet<ReceptionNaghd> ReceptionNaghd { get; set; }
        public void OnModelCreatingReceptionNaqd(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<ReceptionNaghd>().HasIndex(p => p.MasterGuid);
                modelBuilder.Entity<ReceptionNaghd>().Property(p => p.DateUtc).HasDefaultValueSql("getdate()");

                // Maps the same way as PardakhtNaghd, with Reception as the header through
                // MasterGuid.
                modelBuilder.Entity<Reception>().HasMany(x => x.ReceptionNaghdItem).WithOne(x => x.ReceptionItem).HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.ReceptionNaghd).WithOne(x => x.TafsilItem).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.ReceptionNaghd).WithOne(x => x.MoeinItem).HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<DecimalEntity>().HasMany(x => x.ReceptionNaghdItem).WithOne(x => x.DeciamlItem).HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }
        #endregion

        #region ReceptionHavale

        public virtual DbSet<ReceptionHavale> ReceptionHavale { get; set; }
        public void OnModelCreatingReceptionHavale(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<ReceptionHavale>().HasIndex(p => p.MasterGuid);
                modelBuilder.Entity<ReceptionHavale>().Property(p => p.DateUtc).HasDefaultValueSql("getdate()");

                modelBuilder.Entity<Reception>().HasMany(x => x.ReceptionHavaleItem).WithOne(x => x.ReceptionItem).HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();
                modelBuilder.Entity<DecimalEntity>().HasMany(x => x.ReceptionHavaleItem).WithOne(x => x.DeciamlItem).HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();
                // As with PardakhtBank, the Wage keys get their own collections on Moein and
                // Tafsil, so the two links to each type stay apart.
                modelBuilder.Entity<Moein>().HasMany(x => x.ReceptionHavaleWage).WithOne(x => x.WageMoeinItem).HasForeignKey(x => x.WageMoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.ReceptionHavale).WithOne(x => x.MoeinItem).HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.ReceptionHavale).WithOne(x => x.TafsilItem).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.ReceptionHavaleWage).WithOne(x => x.WageTafsilItem).HasForeignKey(x => x.WageTafsilGuid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }
        #endregion

        #region ReceptionCheck

        public virtual DbSet<ReceptionCheck> ReceptionCheck { get; set; }
        #endregion
    }
}
