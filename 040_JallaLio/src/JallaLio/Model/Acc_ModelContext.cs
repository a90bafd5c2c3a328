/*
 * Configures Entity Framework Core mappings for accounting entities in a partial context. DbSet
 * properties expose the tables, and separate OnModelCreating... methods add keys, indexes and
 * one-to-many relationships on the ModelBuilder they receive. Each method must run while the model
 * is being built, because EF Core applies fluent configuration only then. Every method wraps its
 * configuration in a try block that logs any exception through Serilog and returns, so a failure
 * part-way leaves the earlier calls in that method applied and skips the later ones. Several
 * entities, such as Tafsil and Moein, are configured from more than one method.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<Entities.Accounting.Aghsat.AghsatM> AghsatM { get; set; }
        public virtual DbSet<Entities.Accounting.Aghsat.AghsatM_Group> AghsatM_Group { get; set; }
        /// <summary>
        /// Links AghsatM rows to Tafsil, Moein, Reception, AghsatM_Group and Cashier, declaring
        /// each navigation pair and foreign key from the principal side with HasMany/WithOne.
        /// </summary>
        public void OnModelCreatingAghsatM(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.AghsatAshkhas)
                    .WithOne(x => x.Tafsils)
                    .HasForeignKey(x => x.TafsilGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.AghsatAshkhas)
                    .WithOne(x => x.Moeins)
                    .HasForeignKey(x => x.MoeinGuid)
                    .OnDeleteNoAction();
                // IsRequired(false) makes the Reception link optional, so an AghsatM row can be
                // saved without a ReceptionGuid; the other links here leave required-ness to the
                // property types.
                modelBuilder.Entity<Reception>()
                    .HasMany(x => x.AghsatAshkhas)
                    .WithOne(x => x.Receptions)
                    .HasForeignKey(x => x.ReceptionGuid)
                    .IsRequired(false)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Entities.Accounting.Aghsat.AghsatM_Group>()
                    .HasMany(x => x.AghsatAshkhas)
                    .WithOne(x => x.Groups)
                    .HasForeignKey(x => x.GuidGroup)
                    .OnDeleteNoAction();
                // The foreign key to Cashier is the UserGuid property, so a row's UserGuid must
                // match a Cashier's key.
                modelBuilder.Entity<Entities.Accounting.Cashier>()
                    .HasMany(x => x.AghsatMs)
                    .WithOne(x => x.CashierItem)
                    .HasForeignKey(x => x.UserGuid)
                    .OnDeleteNoAction();
            }
            catch (System.Exception ex)
            {
                // The exception is logged with an empty message template and not rethrown, so
                // model building continues; every method below follows the same pattern.
                Log.Error(ex, "");
            }
        }
        public virtual DbSet<Entities.Accounting.Aghsat.AghsatSh> AghsatSh { get; set; }
        /// <summary>
        /// Has the same shape as the AghsatM configuration, but AghsatSh links to Pardakht instead
        /// of Reception and a group, and none of its links is marked optional.
        /// </summary>
        public void OnModelCreatingAghsatSh(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.AghsatShakhsi)
                    .WithOne(x => x.Tafsils)
                    .HasForeignKey(x => x.TafsilGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Pardakht>()
                    .HasMany(x => x.AghsatShakhsi)
                    .WithOne(x => x.Pardakhts)
                    .HasForeignKey(x => x.PardakhtGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.AghsatShakhsi)
                    .WithOne(x => x.Moeins)
                    .HasForeignKey(x => x.MoeinGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Entities.Accounting.Cashier>()
                    .HasMany(x => x.AghsatShs)
                    .WithOne(x => x.CashierItem)
                    .HasForeignKey(x => x.UserGuid)
                    .OnDeleteNoAction();
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public virtual DbSet<HesabGroup> HesabGroup { get; set; }
        public void OnModelCreatingHesabGroup(ModelBuilder modelBuilder)
        {
            try
            {
                // Each HesabGroup belongs to a HesabTypes through TypeGuid, and Kol in turn hangs
                // off HesabGroup, giving the chain HesabTypes, HesabGroup, Kol.
                modelBuilder.Entity<HesabTypes>()
                    .HasMany(x => x.HesabGroups)
                    .WithOne(x => x.HesabTypes)
                    .HasForeignKey(x => x.TypeGuid)
                    .OnDeleteNoAction();
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public virtual DbSet<AccountClass> Accounts { get; set; }
        public virtual DbSet<AccountLog> AccountLog { get; set; }
        public virtual DbSet<AccountBallance> AccountBallance { get; set; }
        public void OnModelCreatingAccount(ModelBuilder modelBuilder)
        {
            try
            {
                // The composite key allows one AccountClass per Moein–Tafsil pair, so saving a
                // second row with the same MoeinGuid and TafsilGuid violates the key.
                modelBuilder.Entity<AccountClass>()
                .HasKey(k => new { k.MoeinGuid, k.TafsilGuid });
                // Guid is not the key, but this unique index still keeps it distinct across all
                // accounts.
                modelBuilder.Entity<AccountClass>()
                    .HasIndex(p => p.Guid)
                    .IsUnique();
                // A separate index on TafsilGuid alone serves lookups by Tafsil, since TafsilGuid
                // is only the second column of the composite key.
                modelBuilder.Entity<AccountClass>()
                    .HasIndex(p => p.TafsilGuid);

                // AccountBallance is keyed by the same Moein–Tafsil pair, which allows at most one
                // balance row per account pair; this method configures no relationships for it.
                modelBuilder.Entity<AccountBallance>()
                    .HasKey(k => new { k.MoeinGuid, k.TafsilGuid });

                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.Accounts)
                    .WithOne(x => x.Moein)
                    .HasForeignKey(x => x.MoeinGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.Accounts)
                    .WithOne(x => x.Tafsil)
                    .HasForeignKey(x => x.TafsilGuid)
                    .OnDeleteNoAction();
                // AccountLog gets the same two links as AccountClass, but this method gives it no
                // key or index configuration, so its key comes from convention or its entity
                // class.
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.AccountLogs)
                    .WithOne(x => x.Moein)
                    .HasForeignKey(x => x.MoeinGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.AccountLogs)
                    .WithOne(x => x.Tafsil)
                    .HasForeignKey(x => x.TafsilGuid)
                    .OnDeleteNoAction();
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public virtual DbSet<Kol> Kol { get; set; }
        public void OnModelCreatingKol(ModelBuilder modelBuilder)
        {
            try
            {
                // Code must be unique across all Kol rows, so a duplicate fails when SaveChanges
                // writes it.
                modelBuilder.Entity<Kol>()
                    .HasIndex(p => p.Code)
                    .IsUnique();
                modelBuilder.Entity<HesabGroup>()
                    .HasMany(x => x.Kols)
                    .WithOne(x => x.HesabGroup)
                    .HasForeignKey(x => x.GroupGuid)
                    .OnDeleteNoAction();
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public virtual DbSet<MoeinTafsilGroupRelations> MoeinTafsilLevelRelation { get; set; }
        public void OnModelCreatingMoeinTafsilGroupRelation(ModelBuilder modelBuilder)
        {
            try
            {
                // Level is part of the key, so a Moein and TafsilGroup pair may appear once per
                // level: for example at levels 1 and 2, but not twice at level 1.
                modelBuilder.Entity<MoeinTafsilGroupRelations>()
                    .HasKey(k => new { k.MoeinGuid, k.TafsilGroupGuid , k.Level});
                
                // The database supplies the SQL default of 1 when EF Core omits Level on insert,
                // which it does when the property holds its CLR default.
                modelBuilder.Entity<MoeinTafsilGroupRelations>(q =>  q.Property(r => r.Level).HasDefaultValueSql("((1))"));

                modelBuilder.Entity<TafsilGroup>()
                    .HasMany(x => x.MoeinTafsilLevelRelations)
                    .WithOne(x => x.TafsilLevelItem)
                    .HasForeignKey(x => x.TafsilGroupGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<Moein>()
                        .HasMany(x => x.MoeinTafsilLevelRelation)
                        .WithOne(x => x.MoeinItem)
                        .HasForeignKey(x => x.MoeinGuid)
                        .OnDeleteNoAction();
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public virtual DbSet<Entities.SuggestedBank> SuggestedBanks { get; set; }
        public void OnModelCreatingSuggestedBank(ModelBuilder modelBuilder)
        {
            try
            {
                // BankName is unique, so adding a bank name that is already present fails when the
                // database applies the insert.
                modelBuilder.Entity<Entities.SuggestedBank>()
                    .HasIndex(q=>q.BankName)
                    .IsUnique();
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Nothing here configures GardeshTafsil, so its mapping rests on EF Core conventions and
        /// its entity class.
        /// </summary>
        public virtual DbSet<Entities.GardeshTafsil> GardeshTafsil { get; set; }
    }
}
