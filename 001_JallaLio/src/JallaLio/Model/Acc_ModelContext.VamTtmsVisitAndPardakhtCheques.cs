/*
 * Configures part of the Entity Framework Core model for loan (Vam) records, TTMS master/detail
 * rows, visits and two kinds of cheque-payment records. Each OnModelCreating method takes the
 * shared ModelBuilder and adds foreign-key relationships, indexes and SQL default values, so it
 * only has an effect if it is called on the builder while the model is being built. Every
 * relationship declared here ends with OnDeleteNoAction. Each method wraps its configuration in
 * try/catch and logs to WebErrorLog instead of throwing, so a failure in one method leaves that
 * method's later steps unapplied while model building continues.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Details;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using System;
using Tafsil = JallaLio.Entities.Accounting.Tafsil;
using Moein = JallaLio.Entities.Accounting.Moein;
using Vam = JallaLio.Entities.Accounting.Vam;
using TTMS = SharedAccEntityFramworkPersistence.Entities.Accounting.TTMSObject.TTMS;
using TTMSDetail = SharedAccEntityFramworkPersistence.Entities.Accounting.TTMSObject.TTMSDetail;
using PacketParser.Entities;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        #region Girand

        /// <summary>
        /// Links each loan to its payment, to a Moein and a Tafsil in two separate roles, and to
        /// four guarantor Tafsil slots.
        /// </summary>
        public void OnModelCreatingVam(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
            // A throw from any builder call below jumps straight to the catch, so every
            // relationship after the failing one stays unconfigured.
            try
            {
                modelBuilder
               .Entity<Pardakht>()
               .HasMany(x => x.Vam)
               .WithOne(x => x.Pardakht)
               .HasForeignKey(x => x.PardakhtGuid)
               .OnDeleteNoAction();

                // Moein has two collections of Vam, separated by the keys VamMoeinGuid and
                // SepordeMoeinGuid. Naming the navigation on both ends of each relationship ties
                // every collection to exactly one reference and key.
                modelBuilder
                .Entity<Moein>()
                .HasMany(x => x.VamGirandeMoein)
                .WithOne(x => x.VamGirandeMoein)
                .HasForeignKey(x => x.VamMoeinGuid)
                .OnDeleteNoAction();

                modelBuilder
                .Entity<Moein>()
                .HasMany(x => x.VamSepordeMoein)
                .WithOne(x => x.VamSepordeMoein)
                .HasForeignKey(x => x.SepordeMoeinGuid)
                .OnDeleteNoAction();

                modelBuilder
                .Entity<Tafsil>()
                .HasMany(x => x.VamGirandeTafsil)
                .WithOne(x => x.VamGirandeTafsil)
                .HasForeignKey(x => x.VamTafsilGuid)
                .OnDeleteNoAction();


                modelBuilder
                .Entity<Tafsil>()
                .HasMany(x => x.VamSepordeTafsil)
                .WithOne(x => x.VamSepordeTafsil)
                .HasForeignKey(x => x.SepordeTafsilGuid)
                .OnDeleteNoAction();


                // The four guarantor slots each have their own collection, reference and key,
                // numbered 1 to 4. A further slot would need all three members and another block
                // like these.
                modelBuilder
                .Entity<Tafsil>()
                .HasMany(x => x.VamZamen1)
                .WithOne(x => x.Zamen1)
                .HasForeignKey(x => x.ZamenGuid1)
                .OnDeleteNoAction();


                modelBuilder
                .Entity<Tafsil>()
                .HasMany(x => x.VamZamen2)
                .WithOne(x => x.Zamen2)
                .HasForeignKey(x => x.ZamenGuid2)
                .OnDeleteNoAction();

                modelBuilder
                .Entity<Tafsil>()
                .HasMany(x => x.VamZamen3)
                .WithOne(x => x.Zamen3)
                .HasForeignKey(x => x.ZamenGuid3)
                .OnDeleteNoAction();

                modelBuilder
                .Entity<Tafsil>()
                .HasMany(x => x.VamZamen4)
                .WithOne(x => x.Zamen4)
                .HasForeignKey(x => x.ZamenGuid4)
                .OnDeleteNoAction();

            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so the caller gets no sign that the
                // loan relationships were only partly configured.
                WebErrorLog.Instance.StartLog(e);
            }
        }
        #endregion

        #region TTms
        /// <summary>
        /// Sets for TTMS headers and their detail lines, configured as master and detail in
        /// OnModelCreatingTtms.
        /// </summary>
        public virtual DbSet<TTMS> TTMS { get; set; }
        public virtual DbSet<TTMSDetail> TTMSDetails { get; set; }

        public void OnModelCreatingTtms(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
            try
            {

                // Each detail row points at its header through MasterGuid, and the header reaches
                // its rows through DetailList.
                modelBuilder
                 .Entity<TTMS>()
                 .HasMany(x => x.DetailList)
                 .WithOne(x => x.MasterItem)
                 .HasForeignKey(x => x.MasterGuid)
                 .OnDeleteNoAction();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }
        #endregion

        public virtual DbSet<Visit> Visit { get; set; }

        public void OnModelCreatingVisit(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
            try
            {
                // Adds a non-unique index so that queries filtering visits by ServerStatus can use
                // an index lookup.
                modelBuilder
                .Entity<Visit>()
                .HasIndex(p => p.ServerStatus);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        #region PardakhtBank

        /// <summary>
        /// Configures the PardakhtCheckSh cheque rows: indexes, database defaults, and links to
        /// their payment, bank, credit, cashier and A2re accounts.
        /// </summary>
        public void OnModelCreatingPardakhtChequeSh(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
            try
            {

                // Indexes MasterGuid, the same column used as the foreign key to Pardakht below.
                modelBuilder.Entity<PardakhtCheckSh>()
                    .HasIndex(p => p.MasterGuid);

                modelBuilder.Entity<PardakhtCheckSh>(q =>
                {
                    // Gives the column a SQL default. When EF inserts a row whose SayadiName is
                    // still the CLR default, it leaves the column out of the INSERT and the
                    // database fills it in.
                    q.Property(r => r.SayadiName).HasDefaultValueSql("((''))");
                });

                modelBuilder.Entity<PardakhtCheckSh>(q =>
                {
                    q.Property(r => r.SayadiIdentity).HasDefaultValueSql("((''))");
                });

                // getutcdate() is a SQL Server function, so rows saved without a DateUtc get the
                // server's UTC insert time.
                modelBuilder.Entity<PardakhtCheckSh>()
                    .Property(p => p.DateUtc)
                    .HasDefaultValueSql("getutcdate()");

                modelBuilder
                .Entity<Pardakht>()
                .HasMany(x => x.PardakhtCheckShItem)
                .WithOne(x => x.PardakhtItem)
                .HasForeignKey(x => x.MasterGuid)
                .OnDeleteNoAction();

                modelBuilder
                .Entity<Tafsil>()
                .HasMany(x => x.PardakhtCheckShBank)
                .WithOne(x => x.BankTafsilItem)
                .HasForeignKey(x => x.BankTafsilGuid)
                .OnDeleteNoAction();

                // This relationship is the only one in the method that also calls
                // NotRequiredInSqlite on its key.
                modelBuilder
                .Entity<Tafsil>()
                .HasMany(x => x.PardakhtCheckShCredit)
                .WithOne(x => x.CreditTafsil)
                .HasForeignKey(x => x.CreditTafsilGuid).NotRequiredInSqlite()
                .OnDeleteNoAction();

                modelBuilder
                .Entity<Moein>()
                .HasMany(x => x.PardakhtCheckShCredit)
                .WithOne(x => x.CreditMoein)
                .HasForeignKey(x => x.CreditMoeinGuid)
                .OnDeleteNoAction();

                // The key to Cashier is the column UserGuid, which is reached through the
                // CashierItem navigation.
                modelBuilder
                        .Entity<Entities.Accounting.Cashier>()
                        .HasMany(x => x.CashierPardakhtCheckSh)
                        .WithOne(x => x.CashierItem)
                        .HasForeignKey(x => x.UserGuid)
                        .OnDeleteNoAction();

                // The A2re Tafsil and Moein links below, together with the debit A2re pair, each
                // use their own key column and navigation pair.
                modelBuilder
               .Entity<Tafsil>()
               .HasMany(x => x.PardakhtCheckShA2re)
               .WithOne(x => x.TafsilItem)
               .HasForeignKey(x => x.A2re_TafsilGuid)
               .OnDeleteNoAction();

                modelBuilder
                .Entity<Moein>()
                .HasMany(x => x.PardakhtCheckShA2re)
                .WithOne(x => x.MoeinItem)
                .HasForeignKey(x => x.A2re_MoeinGuid)
                .OnDeleteNoAction();

                modelBuilder
              .Entity<Tafsil>()
              .HasMany(x => x.PardakhtCheckShDebitA2re)
              .WithOne(x => x.DebitA2reTafsil)
              .HasForeignKey(x => x.DebitA2reTafsiGuid)
              .OnDeleteNoAction();

                modelBuilder
                .Entity<Moein>()
                .HasMany(x => x.PardakhtCheckShDebitA2re)
                .WithOne(x => x.DebitA2reMoein)
                .HasForeignKey(x => x.DebitA2reMoeinGuid)
                .OnDeleteNoAction();

                // A filtered index that holds only rows whose ServerStatus is 0 or 3. Guid is
                // stored as an included column, so a query that reads Guid for those statuses can
                // be answered from the index alone. A query for any other status, for example 1,
                // cannot use this index. The filter text uses SQL Server bracket syntax.
                modelBuilder.Entity<PardakhtCheckSh>()
                .HasIndex(p => p.ServerStatus)
                .HasFilter("[ServerStatus] IN (0,3)")
                .IncludeProperties(p => p.Guid);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        public virtual DbSet<PardakhtCheckSh> PardakhtCheckSh { get; set; }

        #endregion

        #region PardakhtBankM

        /// <summary>
        /// Sets up PardakhtCheckM much like PardakhtCheckSh. It adds a link to ReceptionCheck
        /// through GuidCheck but has no SayadiIdentity or DateUtc defaults and no filtered index.
        /// </summary>
        public void OnModelCreatingPardakhtChequeM(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<PardakhtCheckM>()
                   .HasIndex(p => p.MasterGuid);

                modelBuilder.Entity<PardakhtCheckM>(q =>
                {
                    q.Property(r => r.SayadiName).HasDefaultValueSql("((''))");
                });

                modelBuilder
                .Entity<Pardakht>()
                .HasMany(x => x.PardakhtCheckMItem)
                .WithOne(x => x.PardakhtItem)
                .HasForeignKey(x => x.MasterGuid)
                .OnDeleteNoAction();

                // Ties each of these payment rows to a ReceptionCheck row through GuidCheck, and
                // the check lists its payment rows in PardakhtCheckMItem.
                modelBuilder
                .Entity<ReceptionCheck>()
                .HasMany(x => x.PardakhtCheckMItem)
                .WithOne(x => x.CheckItem)
                .HasForeignKey(x => x.GuidCheck)
                .OnDeleteNoAction();

                modelBuilder
                .Entity<Tafsil>()
                .HasMany(x => x.PardakhtCheckMCredit)
                .WithOne(x => x.CreditTafsil)
                .HasForeignKey(x => x.CreditTafsilGuid)
                .OnDeleteNoAction();

                modelBuilder
                .Entity<Moein>()
                .HasMany(x => x.PardakhtCheckMCredit)
                .WithOne(x => x.CreditMoein)
                .HasForeignKey(x => x.CreditMoeinGuid)
                .OnDeleteNoAction();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }
        /// <summary>
        /// Query and save set for the PardakhtCheckM rows configured above.
        /// </summary>
        public virtual DbSet<PardakhtCheckM> PardakhtCheckM { get; set; }

        #endregion

        #region PardakhtNaghd

        /// <summary>
        /// PardakhtNaghd gets a set here, but no relationships are configured for it in this
        /// partial.
        /// </summary>
        public virtual DbSet<PardakhtNaghd> PardakhtNaghd { get; set; }

        #endregion
    }
}
