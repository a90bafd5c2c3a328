/*
 * Configures Entity Framework Core relationships, keys and indexes for cashier product selections,
 * shortcuts, cheque books, cheque operations, last prices and payments (Pardakht) in a partial
 * DbContext, and exposes DbSets for several of them. Each OnModelCreating method takes the shared
 * ModelBuilder and only has an effect if it is called while the model is being built. Most
 * relationships are one-to-many, ending in OnDeleteNoAction. Each method wraps its configuration
 * in try/catch, logs any exception through Serilog and carries on.
 */
using System;
using AccSqlServerNinject.Ninject;
using JallaLio.Ioc;
using JallaLio.Entities;
using JallaLio.Service.Authentication.Packet;
using SignalRCoreConnection;
using WebSMS;
using JallaLio.Entities.Customer;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Details;
using JallaLio.Service.User;
using JallaLio.General.Packet;
using JallaLio.General.Response;
using PacketParser;
using EntityCache;
using Crc32NET;
using JallaLio.Service.Management;
using JallaLio.Entities.WebService;
using Microsoft.EntityFrameworkCore;
using JallaLio.Entities.Accounting.CentersRecommendation;
using JallaLio.Entities.Card;
using JallaLio.Entities.Labels;
using Microsoft.Extensions.Logging;
using Serilog;
using JallaLio.Entities.Accounting.Cheque;
using JallaLio.Entities.Collect;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Selection.ProductGroup;
using JallaLio.Entities.Accounting.Selection.Tafsil;
using JallaLio.Entities.Accounting.BankRequestPayment;
using JallaLio.Entities.Accounting.Formula;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        #region ProductSelection " selection 'of product by cashier "
        /// <summary>
        /// Links three entities through ProductGroupSelectedDetails: a Cashier owns selections,
        /// each selection owns detail rows, and each detail row points at one ProductGroup by
        /// GroupGuid. Together this acts as a many-to-many between selections and groups, with the
        /// detail row as the join entity.
        /// </summary>
        public void OnModelCreatingProductGroupSelection(ModelBuilder modelBuilder)
        {
            // If one relationship call throws, the relationships after it in this method are
            // skipped. The exception is only logged, so model building continues with a partial
            // configuration.
            try
            {
                modelBuilder.Entity<Cashier>()
                  .HasMany(x => x.ProductGroupSelected)
                  .WithOne(x => x.CashierItem)
                  .HasForeignKey(x => x.CashierGuid)
                  .OnDeleteNoAction();

                modelBuilder.Entity<ProductGroupSelected>()
                   .HasMany(x => x.ProductGroupSelectedDetails)
                   .WithOne(x => x.Master)
                   .HasForeignKey(x => x.MasterGuid)
                      .OnDeleteNoAction();

                modelBuilder.Entity<ProductGroup>()
                  .HasMany(x => x.ProductGroupSelectedDetails)
                  .WithOne(x => x.GroupItem)
                  .HasForeignKey(x => x.GroupGuid)
                  .OnDeleteNoAction();

            }
            catch (Exception e)
            {
                // The message template is empty, so the log entry is identified only by the
                // exception it carries.
                Log.Error(e, "");
            }



        }
        #endregion

        #region ShortCut
        public virtual DbSet<ShortCut> ShortCuts { get; set; }
        /// <summary>
        /// Ties each ShortCut to one Cashier through CashierGuid. The ShortCuts DbSet above is what
        /// code uses to query these rows.
        /// </summary>
        public void OnModelCreatingShortCut(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Cashier>()
                    .HasMany(x => x.ShortCuts)
                    .WithOne(x => x.Cashier)
                    .HasForeignKey(x => x.CashierGuid)
                    .OnDeleteNoAction();

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

        }
        #endregion

        #region ChequeBook
        public virtual DbSet<ChequeBook> ChequeBook { get; set; }
        public void OnModelCreatingChequeBook(ModelBuilder modelBuilder)
        {
            try
            {
                // The ChequeBook foreign key is named BankGuid but references Tafsil, so a cheque
                // book's bank is stored as a Tafsil row.
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.ChequeBooks)
                    .WithOne(x => x.Tafsil)
                    .HasForeignKey(x => x.BankGuid)
                    .OnDeleteNoAction();

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

        }
        #endregion



        #region ChequeShOperation
        public virtual DbSet<ChequeShOperation> ChequeShOperation { get; set; }
        public void OnModelCreatingChequeShOperation(ModelBuilder modelBuilder)
        {
            try
            {
                // The cheque of a ChequeShOperation is a PardakhtCheckSh row, joined through
                // ChequeGuid.
                modelBuilder.Entity<PardakhtCheckSh>()
                    .HasMany(x => x.ChequeShOperation)
                    .WithOne(x => x.Cheque)
                    .HasForeignKey(x => x.ChequeGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Cashier>()
                   .HasMany(x => x.ChequeShOperation)
                   .WithOne(x => x.Cashier)
                   .HasForeignKey(x => x.CashierGuid)
                   .OnDeleteNoAction();

                // Moein is linked to ChequeShOperation twice, once as credit and once as debit.
                // Each link needs its own collection and navigation pair, so EF can tell which
                // foreign key a navigation belongs to. The Tafsil pair below follows the same
                // pattern.
                modelBuilder.Entity<Moein>()
                 .HasMany(x => x.ChequeShOperationCredit)
                 .WithOne(x => x.CreditMoein)
                 .HasForeignKey(x => x.CreditMoeinGuid)
                 .OnDeleteNoAction();

                modelBuilder.Entity<Moein>()
                 .HasMany(x => x.ChequeShOperationDebit)
                 .WithOne(x => x.DebitMoein)
                 .HasForeignKey(x => x.DebitMoeinGuid)
                 .OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.ChequeShOperationCredit)
                    .WithOne(x => x.CreditTafsil)
                    .HasForeignKey(x => x.CreditTafsilGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.ChequeShOperationDebit)
                    .WithOne(x => x.DebitTafsil)
                    .HasForeignKey(x => x.DebitTafsilGuid)
                    .OnDeleteNoAction();


            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

        }
        #endregion

        #region ChequeMOperation
        public virtual DbSet<ChequeMOperation> ChequeMOperation { get; set; }
        public void OnModelCreatingChequeMOperation(ModelBuilder modelBuilder)
        {
            try
            {
                // The foreign key here is GuidCheque, not ChequeGuid as in ChequeShOperation.
                // Queries written for one operation type do not carry over to the other unchanged.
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

                // Debit and credit are configured as separate relationships for the same reason as
                // in ChequeShOperation. The two Moein links and the two Tafsil links each map to
                // their own foreign key column.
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
                Log.Error(e, "");
            }

        }
        #endregion

        #region LastPrice
        public virtual DbSet<LastPrice> LastPrice { get; set; }
        public void OnModelCreatingLastPrice(ModelBuilder modelBuilder)
        {
            try
            {
                // The composite key allows at most one LastPrice row per Tafsil and product pair.
                // For example, a second row for the same TafsilGuid A and PrdGuid P conflicts with
                // the first, so an existing price must be updated rather than inserted again.
                modelBuilder.Entity<LastPrice>()
                    .HasKey(k => new { k.TafsilGuid, k.PrdGuid });

                // Both halves of the composite key are also foreign keys, to Product and to
                // Tafsil, so a LastPrice row always refers to existing rows on both sides.
                modelBuilder.Entity<Product>()
                   .HasMany(x => x.LastPrice)
                   .WithOne(x => x.Product)
                   .HasForeignKey(x => x.PrdGuid)
                   .OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.LastPrice)
                    .WithOne(x => x.Tafsil)
                    .HasForeignKey(x => x.TafsilGuid)
                    .OnDeleteNoAction();

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

        }
        #endregion

        #region Pardakht
        public virtual DbSet<Pardakht> Pardakht { get; set; }
        public void OnModelCreatingPardakht(ModelBuilder modelBuilder)
        {
            try
            {

                // The unique index makes the database reject saving two Pardakht rows with the
                // same Id2.
                modelBuilder.Entity<Pardakht>()
                .HasIndex(p => p.Id2)
                .IsUnique(true);

                // A non-unique index on ServerStatus, so many payments may share a status while
                // filtering by it stays indexed.
                modelBuilder.Entity<Pardakht>()
                   .HasIndex(p => p.ServerStatus);

                modelBuilder.Entity<Tafsil>()
                 .HasMany(x => x.TafsilPardakht)
                 .WithOne(x => x.TafsilItem)
                 .HasForeignKey(x => x.TafsilGuid)
                 .OnDeleteNoAction();

                modelBuilder.Entity<Moein>()
                 .HasMany(x => x.MoeinPardakht)
                 .WithOne(x => x.MoeinItem)
                 .HasForeignKey(x => x.MoeinGuid)
                 .OnDeleteNoAction();

                // The Cashier side of a Pardakht is stored in a column named UserGuid, not
                // CashierGuid as elsewhere in this class.
                modelBuilder.Entity<Cashier>()
                .HasMany(x => x.CashierPardakht)
                .WithOne(x => x.CashierItem)
                .HasForeignKey(x => x.UserGuid)
                .OnDeleteNoAction();

                // One-to-one with the foreign key on the Order side, set by HasForeignKey<Order>,
                // so Order.PardakhtGuid points at the payment. EF Core gives a one-to-one foreign
                // key a unique index, so each Pardakht can be referenced by at most one Order.
                modelBuilder.Entity<Order>()
               .HasOne(x => x.PardakhtItem)
               .WithOne(x => x.OrderItem)
               .HasForeignKey<Order>(x => x.PardakhtGuid)
               .OnDeleteNoAction();

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

        }
        #endregion



        /// <summary>
        /// Receptions is exposed as a DbSet with no relationship configuration in this part of the
        /// class.
        /// </summary>
        public virtual DbSet<Reception> Receptions { get; set; }


    }

}
