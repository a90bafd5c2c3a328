/*
 * Maps the accounting entities onto the database for the Acc_ModelContext partial class. It
 * declares the DbSets and has one OnModelCreating* method per entity area, each setting keys,
 * indexes and one-to-many relationships on a ModelBuilder. The settings only take effect if these
 * methods run while the EF Core model is being built. Every method logs an exception through
 * WebErrorLog and does not rethrow it, so a failed step skips the rest of that method without
 * stopping the build.
 */
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting.PhoneBook;
using System;
using PhoneBook = SharedAccEntityFramworkPersistence.Entities.Accounting.PhoneBook.PhoneBook;

#pragma warning disable CA1014 // Mark assemblies with CLSCompliant

namespace JallaLio.Model
{
    //Account
    public partial class Acc_ModelContext
    {
        /// <summary>
        /// Rows are keyed by their Moein and Tafsil pair (configured below), not by Guid, so each
        /// pair appears at most once.
        /// </summary>
        public virtual DbSet<SharedAccEntityFramworkPersistence.Entities.Accounting.Coding.AccountClass> Accounts { get; set; }
        public virtual DbSet<SharedAccEntityFramworkPersistence.Entities.Accounting.Coding.AccountLog> AccountLog { get; set; }
        public virtual DbSet<SharedAccEntityFramworkPersistence.Entities.Accounting.Coding.AccountBallance> AccountBallance { get; set; }

        /// <summary>
        /// Sets up AccountClass and AccountBallance, and links Moein and Tafsil to both Accounts
        /// and AccountLogs.
        /// </summary>
        public void OnModelCreatingAccount(ModelBuilder modelBuilder)
        {
            try
            {

                // Composite key: inserting a second account with the same MoeinGuid and TafsilGuid
                // fails with a key violation.
                modelBuilder.Entity<SharedAccEntityFramworkPersistence.Entities.Accounting.Coding.AccountClass>()
                    .HasKey(k => new { k.MoeinGuid, k.TafsilGuid });


                // Guid is not the key here, but the unique index still allows only one account per
                // Guid value.
                modelBuilder.Entity<SharedAccEntityFramworkPersistence.Entities.Accounting.Coding.AccountClass>()
                    .HasIndex(p => p.Guid)
                    .IsUnique();


                modelBuilder.Entity<SharedAccEntityFramworkPersistence.Entities.Accounting.Coding.AccountClass>()
                 .HasIndex(p => p.TafsilGuid);



                // AccountBallance uses the same composite key as AccountClass, so there is at most
                // one balance row per Moein and Tafsil pair.
                modelBuilder.Entity<SharedAccEntityFramworkPersistence.Entities.Accounting.Coding.AccountBallance>()
                    .HasKey(k => new { k.MoeinGuid, k.TafsilGuid });


                modelBuilder.Entity<JallaLio.Entities.Accounting.Moein>().HasMany(x => x.Accounts)
                    .WithOne(x => x.Moein).HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();


                modelBuilder.Entity<JallaLio.Entities.Accounting.Tafsil>().HasMany(x => x.Accounts)
                    .WithOne(x => x.Tafsil).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();


                modelBuilder.Entity<JallaLio.Entities.Accounting.Moein>().HasMany(x => x.AccountLogs)
                    .WithOne(x => x.Moein).HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Accounting.Tafsil>().HasMany(x => x.AccountLogs)
                    .WithOne(x => x.Tafsil).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();


                // This filtered index holds only rows whose ServerStatus is 0 or 3. Guid is
                // included so a lookup on those two values can read Guid from the index alone. The
                // filter is SQL Server bracket syntax passed through as raw text.
                modelBuilder.Entity<SharedAccEntityFramworkPersistence.Entities.Accounting.Coding.AccountClass>()
                    .HasIndex(p => p.ServerStatus).IncludeProperties(p => p.Guid).HasFilter("[ServerStatus] IN (0,3)");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }


    //Kol
    public partial class Acc_ModelContext
    {
        public virtual DbSet<JallaLio.Entities.Accounting.Kol> Kol { get; set; }


        /// <summary>
        /// Makes Kol codes unique, ties each Kol to its HesabGroup through GroupGuid, and adds the
        /// same filtered ServerStatus index used for accounts.
        /// </summary>
        public void OnModelCreatingKol(ModelBuilder modelBuilder)
        {
            try
            {
                // Unique index: two Kol rows with the same Code are rejected by the database.
                modelBuilder.Entity<JallaLio.Entities.Accounting.Kol>()
                    .HasIndex(p => p.Code).IsUnique();


                modelBuilder.Entity<JallaLio.Entities.Accounting.HesabGroup>().HasMany(x => x.Kols)
                    .WithOne(x => x.HesabGroup).HasForeignKey(x => x.GroupGuid).OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Accounting.Kol>()
              .HasIndex(p => p.ServerStatus).IncludeProperties(p => p.Guid).HasFilter("[ServerStatus] IN (0,3)");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

    }


    // MoeinTafsilGroupRelation
    public partial class Acc_ModelContext
    {

        public virtual DbSet<JallaLio.Entities.Accounting.MoeinTafsilGroupRelations> MoeinTafsilLevelRelation { get; set; }

        /// <summary>
        /// Links Moein rows to Tafsil groups, with Level as part of the relation's identity.
        /// </summary>
        public void OnModelCreatingMoeinTafsilGroupRelation(ModelBuilder modelBuilder)
        {
            try
            {
                // Because Level is in the key, the same Moein and TafsilGroup pair can appear once
                // per level. For example, levels 1 and 2 give two valid rows, and a second row at
                // level 1 is rejected.
                modelBuilder.Entity<JallaLio.Entities.Accounting.MoeinTafsilGroupRelations>()
                .HasKey(k => new { k.MoeinGuid, k.TafsilGroupGuid, k.Level });


                modelBuilder.Entity<JallaLio.Entities.Accounting.MoeinTafsilGroupRelations>(q =>
                {
                    // The database supplies 1 for Level whenever EF leaves the column out of an
                    // INSERT.
                    q.Property(r => r.Level).HasDefaultValueSql("((1))");
                });


                // On TafsilGroup the navigation is named MoeinTafsilLevelRelations, and on the
                // relation row it is TafsilLevelItem, joined through TafsilGroupGuid.
                modelBuilder.Entity<JallaLio.Entities.Accounting.TafsilGroup>().HasMany(x => x.MoeinTafsilLevelRelations)
                .WithOne(x => x.TafsilLevelItem).HasForeignKey(x => x.TafsilGroupGuid).OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Accounting.Moein>().HasMany(x => x.MoeinTafsilLevelRelation)
                    .WithOne(x => x.MoeinItem).HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

    }

    //SuggestedBanks
    public partial class Acc_ModelContext
    {

        public virtual DbSet<JallaLio.Entities.SuggestedBank> SuggestedBanks { get; set; }

        public void OnModelCreatingSuggestedBank(ModelBuilder modelBuilder)
        {
            try
            {
                // Each bank name may appear only once among the suggested banks.
                modelBuilder.Entity<JallaLio.Entities.SuggestedBank>().HasIndex(q => q.BankName)
                        .IsUnique();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }


    //Gardesh
    public partial class Acc_ModelContext
    {
        public virtual DbSet<JallaLio.Entities.GardeshTafsil> GardeshTafsil { get; set; }


        /// <summary>
        /// GardeshTafsil rows reference eight principals: product unit, decimal entity, cashier,
        /// Tafsil, depot, product, Kol and Moein. Tafsil, Moein and Kol also get explicit indexes.
        /// </summary>
        public void OnModelCreatingGardeshTafsil(ModelBuilder modelBuilder)
        {
            try
            {

                // These three single-column indexes serve lookups of GardeshTafsil rows by Tafsil,
                // Moein or Kol.
                modelBuilder.Entity<JallaLio.Entities.GardeshTafsil>()
                         .HasIndex(p => p.TafsilGuid);
                modelBuilder.Entity<JallaLio.Entities.GardeshTafsil>()
                         .HasIndex(p => p.MoeinGuid);
                modelBuilder.Entity<JallaLio.Entities.GardeshTafsil>()
                .HasIndex(p => p.KolGuid);


                modelBuilder.Entity<JallaLio.Entities.ProductVahed>().HasMany(x => x.GardeshTafsils)
                    .WithOne(x => x.ProductVahed).HasForeignKey(x => x.VGuid).OnDeleteNoAction();


                modelBuilder.Entity<JallaLio.Entities.Accounting.DecimalEntity>().HasMany(x => x.GardeshTafsils)
                    .WithOne(x => x.DecimalEntity).HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();

                // The cashier's foreign key on GardeshTafsil is UGuid, not a column named after
                // Cashier.
                modelBuilder.Entity<JallaLio.Entities.Accounting.Cashier>().HasMany(x => x.GardeshTafsils)
                    .WithOne(x => x.Cashier).HasForeignKey(x => x.UGuid).OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Accounting.Tafsil>().HasMany(x => x.GardeshTafsils)
                    .WithOne(x => x.Tafsil).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Depot>().HasMany(x => x.GardeshTafsils)
                    .WithOne(x => x.Depot).HasForeignKey(x => x.DepotGuid).OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Product>().HasMany(x => x.GardeshTafsils)
                    .WithOne(x => x.Product).HasForeignKey(x => x.PrdGuid).OnDeleteNoAction();


                modelBuilder.Entity<JallaLio.Entities.Accounting.Kol>().HasMany(x => x.GardeshTafsils)
                    .WithOne(x => x.Kol).HasForeignKey(x => x.KolGuid).OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Accounting.Moein>().HasMany(x => x.GardeshTafsils)
                    .WithOne(x => x.Moein).HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }



    //Moein
    public partial class Acc_ModelContext
    {


        /// <summary>
        /// Moein has no DbSet in this class. It is configured here and reached through Kol or the
        /// related sets.
        /// </summary>
        public void OnModelCreatingMoein(ModelBuilder modelBuilder)
        {
            try
            {
                // Moein codes are unique, in the same way as Kol codes.
                modelBuilder.Entity<JallaLio.Entities.Accounting.Moein>()
                    .HasIndex(p => p.Code).IsUnique();



                // Each Moein belongs to one Kol through KolGuid, which gives the Kol to Moein to
                // account hierarchy.
                modelBuilder.Entity<JallaLio.Entities.Accounting.Kol>().HasMany(x => x.Moeins)
                    .WithOne(x => x.Kol).HasForeignKey(x => x.KolGuid).OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Accounting.Moein>()
              .HasIndex(p => p.ServerStatus).IncludeProperties(p => p.Guid).HasFilter("[ServerStatus] IN (0,3)");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

    }


    //TafsilNumbers
    public partial class Acc_ModelContext
    {
        public virtual DbSet<JallaLio.Entities.Accounting.TafsilNumber> TafsilNumber { get; set; }

        public virtual DbSet<PhoneBook> PhoneBooks { get; set; }
        public virtual DbSet<PhoneBookNumber> PhoneBookNumbers { get; set; }

        /// <summary>
        /// Configures Tafsil phone numbers and the phone book tables, including their composite
        /// keys and fixed index names.
        /// </summary>
        public void OnModelCreatingTafsilNumbers(ModelBuilder modelBuilder)
        {
            try
            {
                // A Tafsil can store a given OriginalNumber only once, while different Tafsils may
                // share the same number.
                modelBuilder.Entity<JallaLio.Entities.Accounting.TafsilNumber>()
                         .HasKey(k => new { k.TafsilGuid, k.OriginalNumber });


                // This index is not unique, so several rows may carry the same CalcedNumber. Its
                // database name is set explicitly rather than generated.
                modelBuilder.Entity<JallaLio.Entities.Accounting.TafsilNumber>()
                    .HasIndex(s => s.CalcedNumber).HasName("IX_Acc_TafsilNumber_CalcedNumber");

                // OriginalNumber is the second column of the key, so the key cannot serve a search
                // on that column alone. This separate index covers such searches.
                modelBuilder.Entity<JallaLio.Entities.Accounting.TafsilNumber>()
                           .HasIndex(s => s.OriginalNumber).HasName("IX_Acc_TafsilNumber_OriginalNumber");

                #region PhoneBook

                // Phone book numbers point to their book through MasterGuid.
                modelBuilder.Entity<PhoneBook>().HasMany(x => x.Numbers)
                           .WithOne(x => x.PhoneBook).HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

                // A number may appear once per phone book. Adding it twice to the same MasterGuid
                // violates the key.
                modelBuilder.Entity<PhoneBookNumber>()
                    .HasKey(q => new { q.MasterGuid, q.Number });

                #endregion

                // On Tafsil the collection is named TafsilNumber, and on each number the
                // back-reference is TafsilItem.
                modelBuilder.Entity<JallaLio.Entities.Accounting.Tafsil>().HasMany(x => x.TafsilNumber)
                    .WithOne(x => x.TafsilItem).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

    }


    //Tafsil
    public partial class Acc_ModelContext
    {


    }



    public partial class Acc_ModelContext : BaseModelContext
    {
        /// <summary>
        /// HesabGroup rows own the Kol collection, and that relationship is set up in
        /// OnModelCreatingKol.
        /// </summary>
        public virtual DbSet<JallaLio.Entities.Accounting.HesabGroup> HesabGroup { get; set; }

    }




}
