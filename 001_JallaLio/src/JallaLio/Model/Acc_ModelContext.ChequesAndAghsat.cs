/*
 * Sets up Entity Framework Core mappings for cheque operations, a cheque view, installment records
 * and account groups, as one part of a partial context class. Each OnModelCreating method receives
 * the shared ModelBuilder and declares one-to-many relationships with explicit foreign keys.
 * Several methods also give DateUtc a database-side default and add filtered indexes on
 * ServerStatus. Every relationship here ends with OnDeleteNoAction. Each method catches its own
 * exceptions and passes them to WebErrorLog, so a failing step stops only that method's remaining
 * mappings and the failure does not reach the caller.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Cheque;
using JallaLio.Entities.Details;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PacketParser;
using PacketParser.Entities;
using System;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {


        #region [LockableTable]

        #endregion

        /// <summary>
        /// Maps a cheque operation to its cheque, its cashier, and a separate debit side and credit
        /// side, each side holding a Moein and a Tafsil.
        /// </summary>
        public void OnModelCreatingChequeMOperation(ModelBuilder modelBuilder)
        {
            try
            {
                // getdate() runs in SQL Server, so DateUtc is filled by the database when an
                // insert leaves it out, not by application code.
                modelBuilder.Entity<ChequeMOperation>().Property(p => p.DateUtc).HasDefaultValueSql("getdate()");
                modelBuilder.Entity<ReceptionCheck>()
                     .HasMany(x => x.ChequeMOperation)
                     .WithOne(x => x.Cheque)
                     .HasForeignKey(x => x.GuidCheque)
                     .OnDeleteNoAction();
                modelBuilder.Entity<Cashier>()
                 .HasMany(x => x.ChequeMOperation)
                 .WithOne(x => x.Cashier)
                 .HasForeignKey(x => x.CashierGuid)
                 .OnDeleteNoAction();
                // Moein is configured twice because an operation points at two Moein rows, one for
                // debit and one for credit. Pairing each navigation with its own foreign key keeps
                // Entity Framework from having to guess which collection matches which reference.
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.ChequeMOperationDebit)
                    .WithOne(x => x.DebitMoein)
                    .HasForeignKey(x => x.DebitMoeinGuid)
                .OnDeleteNoAction();
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.ChequeMOperationCredit)
                    .WithOne(x => x.CreditMoein)
                    .HasForeignKey(x => x.CreditMoeinGuid)
                .OnDeleteNoAction();
                // The same debit/credit split as for Moein, here for Tafsil.
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.ChequeMOperationDebit)
                    .WithOne(x => x.DebitTafsil)
                    .HasForeignKey(x => x.DebitTafsilGuid)
                .OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.ChequeMOperationCredit)
                    .WithOne(x => x.CreditTafsil)
                    .HasForeignKey(x => x.CreditTafsilGuid)
                .OnDeleteNoAction();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }
        public virtual DbSet<ViewCheckSh> ViewCheckSh { get; set; }
        /// <summary>
        /// Only configures ViewCheckSh's own properties and index. It declares no relationships.
        /// </summary>
        public void OnModelCreatingViewChequeSh(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<ViewCheckSh>().Property(p => p.DateUtc).HasDefaultValueSql("getdate()");
                // The filter is raw SQL Server text, so the bracketed column name must follow any
                // rename of ServerStatus. Only rows with status 0 or 3 enter the index. Including
                // Guid lets a query on those statuses that reads Guid be answered from the index
                // alone.
                modelBuilder.Entity<ViewCheckSh>().HasIndex(p => p.ServerStatus).HasFilter("[ServerStatus] IN (0,3)").IncludeProperties(p => p.Guid);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }
        public virtual DbSet<JallaLio.Entities.Accounting.Aghsat.AghsatM> AghsatM { get; set; }
        public virtual DbSet<JallaLio.Entities.Accounting.Aghsat.AghsatM_Group> AghsatM_Group { get; set; }
        /// <summary>
        /// Links installment groups and installment records to their Tafsil, Moein, Cashier and
        /// Reception owners. Tafsil and Moein each get separate collections for the plain link and
        /// the credit link.
        /// </summary>
        public void OnModelCreatingAghsatM(ModelBuilder modelBuilder)
        {
            try
            {

                modelBuilder.Entity<Tafsil>()
                        .HasMany(x => x.AghsatGroup)
                        .WithOne(x => x.Tafsils)
                        .HasForeignKey(x => x.TafsilGuid)
                        .OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                        .HasMany(x => x.CreditAghsatGroup)
                        .WithOne(x => x.CreditTafsil)
                        .HasForeignKey(x => x.CreditTafsilGuid)
                        .OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>()
                     .HasMany(x => x.CreditAghsat)
                     .WithOne(x => x.CreditTafsil)
                     .HasForeignKey(x => x.CreditTafsilGuid)
                     .OnDeleteNoAction();
                modelBuilder.Entity<Moein>()
                      .HasMany(x => x.AghsatGroup)
                      .WithOne(x => x.Moeins)
                      .HasForeignKey(x => x.MoeinGuid)
                      .OnDeleteNoAction();
                modelBuilder.Entity<Moein>()
                      .HasMany(x => x.CreditAghsatGroup)
                      .WithOne(x => x.CreditMoein)
                      .HasForeignKey(x => x.CreditMoeinGuid)
                      .OnDeleteNoAction();
                modelBuilder.Entity<Moein>()
                     .HasMany(x => x.CreditAghsat)
                     .WithOne(x => x.CreditMoein)
                     .HasForeignKey(x => x.CreditMoeinGuid)
                     .OnDeleteNoAction();
                // The same database-side default as on the other entities, so AghsatM rows get
                // DateUtc even when the insert omits it.
                modelBuilder.Entity<JallaLio.Entities.Accounting.Aghsat.AghsatM>().Property(p => p.DateUtc).HasDefaultValueSql("getdate()");
                modelBuilder.Entity<Cashier>()
                        .HasMany(x => x.AghsatGroup)
                        .WithOne(x => x.CashierItem)
                        .HasForeignKey(x => x.CashierGuid)
                        .OnDeleteNoAction();
                modelBuilder.Entity<JallaLio.Entities.Accounting.Aghsat.AghsatM_Group>()
                        .HasMany(x => x.AghsatAshkhas)
                        .WithOne(x => x.Groups)
                        .HasForeignKey(x => x.GuidGroup)
                        .OnDeleteNoAction();
                // IsRequired(false) makes ReceptionGuid optional, so a row in AghsatAshkhas may
                // exist with no Reception. The other relationships in this file leave requiredness
                // to the foreign key's own type.
                modelBuilder.Entity<Reception>()
                        .HasMany(x => x.AghsatAshkhas)
                        .WithOne(x => x.Receptions)
                        .HasForeignKey(x => x.ReceptionGuid)
                        .IsRequired(false)
                        .OnDeleteNoAction();
                // Both installment tables get the same status-filtered index that includes Guid.
                // Any change to the filter must be repeated on each table that uses it.
                modelBuilder.Entity<JallaLio.Entities.Accounting.Aghsat.AghsatM>().HasIndex(p => p.ServerStatus).HasFilter("[ServerStatus] IN (0,3)").IncludeProperties(p => p.Guid);
                modelBuilder.Entity<JallaLio.Entities.Accounting.Aghsat.AghsatM_Group>().HasIndex(p => p.ServerStatus).HasFilter("[ServerStatus] IN (0,3)").IncludeProperties(p => p.Guid);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        public virtual DbSet<JallaLio.Entities.Accounting.Aghsat.AghsatSh> AghsatSh { get; set; }
        /// <summary>
        /// Maps personal installment records to Tafsil, Pardakht, Moein and Cashier.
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

                modelBuilder.Entity<JallaLio.Entities.Accounting.Aghsat.AghsatSh>().Property(p => p.DateUtc).HasDefaultValueSql("getdate()");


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
                // The foreign key to Cashier here is UserGuid rather than CashierGuid. It is named
                // explicitly so that Entity Framework does not look for a property by convention.
                modelBuilder.Entity<Cashier>()
                        .HasMany(x => x.AghsatShs)
                        .WithOne(x => x.CashierItem)
                        .HasForeignKey(x => x.UserGuid)
                        .OnDeleteNoAction();
                // Same filtered index as on the other installment and view tables.
                modelBuilder.Entity<JallaLio.Entities.Accounting.Aghsat.AghsatSh>().HasIndex(p => p.ServerStatus).HasFilter("[ServerStatus] IN (0,3)").IncludeProperties(p => p.Guid);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        /// <summary>
        /// Configures only the link from HesabTypes to its HesabGroups through TypeGuid.
        /// </summary>
        public void OnModelCreatingHesabGroup(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<HesabTypes>()
                        .HasMany(x => x.HesabGroups)
                        .WithOne(x => x.HesabTypes)
                        .HasForeignKey(x => x.TypeGuid)
                        .OnDeleteNoAction();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

    }
}
