/*
 * Adds entity sets and Entity Framework Core relationship setup to the accounting model context
 * for stock counts, depot transfers, fare order credits and product serials. Each OnModelCreating
 * method takes the ModelBuilder and declares one-to-many links from a principal such as Tafsil,
 * Moein, Depot, Product or Cashier to its dependents, naming the foreign key property and chaining
 * OnDeleteNoAction. Because ModelBuilder is only usable while the model is being built, these
 * methods only have an effect when run during model creation. Every method wraps its work in one
 * try block that logs failures through Serilog.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using System;
using System.Net.NetworkInformation;
using SignalRCoreConnectionCore;
using System.Data.SqlClient;
using Serilog;
using JallaLio.Entities;
using PacketParser;
using JallaLio.Entities.Accounting;


namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        /// <summary>
        /// Ties each fare order credit to one Tafsil through TafsilGuid and to one Moein through
        /// MoeinGuid, with the collections held on the account side.
        /// </summary>
        public void OnModelCreatingFareOrderCredit(ModelBuilder modelBuilder)
        {
            // An exception here is logged and swallowed, so model building goes on, but any
            // relationship after the failing statement in this method is never configured.
            try
            {
                modelBuilder.Entity<Tafsil>()
                  .HasMany(x => x.FareOrderCredits)
                  .WithOne(x => x.Tafsil)
                  .HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();

                modelBuilder.Entity<Moein>()
                  .HasMany(x => x.FareOrderCredits)
                  .WithOne(x => x.Moein)
                  .HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();

            }
            catch (Exception exp)
            {
                // The empty message template means the log entry carries only the exception
                // itself.
                Log.Error(exp, "");
            }
        }



        /// <summary>
        /// Set for the detail rows of a stock count, whose parent link is set up in the method
        /// below.
        /// </summary>
        public virtual DbSet<PrdAnbarGardaniDet> PrdAnbarGardaniDet { get; set; }
        /// <summary>
        /// Links count rows to their master through MasterGuid and to the counted depot and product
        /// through DptGuid and PrdGuid.
        /// </summary>
        public void OnModelCreatingAnbarGardaniDetail(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<PrdAnbarGardani>()
                  .HasMany(x => x.Details)
                  .WithOne(x => x.Master)
                  .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

                modelBuilder.Entity<Depot>()
                  .HasMany(x => x.AnbarGardani)
                  .WithOne(x => x.Depot)
                  .HasForeignKey(x => x.DptGuid).OnDeleteNoAction();

                modelBuilder.Entity<Product>()
                  .HasMany(x => x.AnbarGardani)
                  .WithOne(x => x.Product)
                  .HasForeignKey(x => x.PrdGuid).OnDeleteNoAction();

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }


        /// <summary>
        /// Set for stock count headers, configured by the method that follows.
        /// </summary>
        public virtual DbSet<PrdAnbarGardani> PrdAnbarGardani { get; set; }
        /// <summary>
        /// Links each count header to the cashier user through UserGuid and to Tafsil and Moein
        /// accounts through four pairs of foreign keys: Kasr debit, Kasr credit, Ezafe debit and
        /// Ezafe credit.
        /// </summary>
        public void OnModelCreatingAnbarGardani(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Cashier>()
                                      .HasMany(x => x.PrdAnbarGardanis)
                              .WithOne(x => x.CashierItem)
                              .HasForeignKey(x => x.UserGuid).OnDeleteNoAction();

                // IsRequired(false) makes the Tafsil side optional, so a dependent row may keep a
                // null KasrDebitTafsilGuid.
                modelBuilder.Entity<Tafsil>()
                  .HasMany(x => x.KasrDebit)
                  .WithOne(x => x.KasrDebitTafsil)
                  .HasForeignKey(x => x.KasrDebitTafsilGuid).IsRequired(false).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                  .HasMany(x => x.EzafeDebit)
                  .WithOne(x => x.EzafeDebitTafsil)
                  .HasForeignKey(x => x.EzafeDebitTafsilGuid).IsRequired(false).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                  .HasMany(x => x.EzafeCredit)
                  .WithOne(x => x.EzafeCreditTafsil)
                  .HasForeignKey(x => x.EzafeCreditTafsilGuid).IsRequired(false).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                  .HasMany(x => x.KasrDebit)
                  .WithOne(x => x.KasrDebitTafsil)
                  .HasForeignKey(x => x.KasrDebitTafsilGuid).IsRequired(false).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                  .HasMany(x => x.KasrCredit)
                  .WithOne(x => x.KasrCreditTafsil)
                  .HasForeignKey(x => x.KasrCreditTafsilGuid).IsRequired(false).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                  .HasMany(x => x.EzafeDebit)
                  .WithOne(x => x.EzafeDebitTafsil)
                  .HasForeignKey(x => x.EzafeDebitTafsilGuid).IsRequired(false).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                  .HasMany(x => x.EzafeCredit)
                  .WithOne(x => x.EzafeCreditTafsil)
                  .HasForeignKey(x => x.EzafeCreditTafsilGuid).IsRequired(false).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                  .HasMany(x => x.KasrCredit)
                  .WithOne(x => x.KasrCreditTafsil)
                  .HasForeignKey(x => x.KasrCreditTafsilGuid).IsRequired(false).OnDeleteNoAction();

                // Without IsRequired, EF Core decides whether the Moein links are required from
                // the nullability of the foreign key property type.
                modelBuilder.Entity<Moein>()
                  .HasMany(x => x.KasrCredit)
                  .WithOne(x => x.KasrCreditMoein)
                  .HasForeignKey(x => x.KasrCreditMoeinGuid).OnDeleteNoAction();

                modelBuilder.Entity<Moein>()
                  .HasMany(x => x.KasrDebit)
                  .WithOne(x => x.KasrDebitMoein)
                  .HasForeignKey(x => x.KasrDebitMoeinGuid).OnDeleteNoAction();

                modelBuilder.Entity<Moein>()
                  .HasMany(x => x.EzafeDebit)
                  .WithOne(x => x.EzafeDebitMoein)
                  .HasForeignKey(x => x.EzafeDebitMoeinGuid).OnDeleteNoAction();

                modelBuilder.Entity<Moein>()
                  .HasMany(x => x.EzafeCredit)
                  .WithOne(x => x.EzafeCreditMoein)
                  .HasForeignKey(x => x.EzafeCreditMoeinGuid).OnDeleteNoAction();

                // This names the same navigation pair as the Moein KasrDebit statement above, so
                // EF Core updates that one relationship rather than adding a second, and
                // IsRequired(true) is applied after NotRequiredInSqlite in the chain.
                modelBuilder.Entity<Moein>()
                  .HasMany(x => x.KasrDebit)
                  .WithOne(x => x.KasrDebitMoein)
                  .HasForeignKey(x => x.KasrDebitMoeinGuid).NotRequiredInSqlite().OnDeleteNoAction().IsRequired(true);

                modelBuilder.Entity<Moein>()
                  .HasMany(x => x.KasrCredit)
                  .WithOne(x => x.KasrCreditMoein)
                  .HasForeignKey(x => x.KasrCreditMoeinGuid).NotRequiredInSqlite().OnDeleteNoAction();

                modelBuilder.Entity<Moein>()
                  .HasMany(x => x.EzafeDebit)
                  .WithOne(x => x.EzafeDebitMoein)
                  .HasForeignKey(x => x.EzafeDebitMoeinGuid).NotRequiredInSqlite().OnDeleteNoAction();

                modelBuilder.Entity<Moein>()
                  .HasMany(x => x.EzafeCredit)
                  .WithOne(x => x.EzafeCreditMoein)
                  .HasForeignKey(x => x.EzafeCreditMoeinGuid).NotRequiredInSqlite().OnDeleteNoAction();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }
        /// <summary>
        /// Sets for depot transfer headers and their detail lines, related in the method below.
        /// </summary>
        public virtual DbSet<DepEnteghal> DepEnteghals { get; set; }
        public virtual DbSet<DepEnteghalDet> DepEnteghalDets { get; set; }

        /// <summary>
        /// Links each transfer to its cashier user and its lines, and links each line to depots, a
        /// product and a product unit.
        /// </summary>
        public void OnModelCreatingDepEnteqal(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Cashier>()
                  .HasMany(x => x.DepEnteghals)
                  .WithOne(x => x.CashierItem)
                  .HasForeignKey(x => x.UserGuid).OnDeleteNoAction();

                // Detail lines point to their transfer header through MasterGuid, matching how
                // count details use MasterGuid.
                modelBuilder.Entity<DepEnteghal>()
                  .HasMany(x => x.DepEnteghalDets)
                  .WithOne(x => x.DepEnteghal)
                  .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

                modelBuilder.Entity<Depot>()
                  .HasMany(x => x.DepEnteghalDets)
                  .WithOne(x => x.Depot)
                  .HasForeignKey(x => x.DptGuidDst).OnDeleteNoAction();

                modelBuilder.Entity<Depot>()
                  .HasMany(x => x.DepEnteghalDets)
                  .WithOne(x => x.Depot)
                  .HasForeignKey(x => x.DptGuidSrc).OnDeleteNoAction();

                // Each transfer line names exactly one product through PrdGuid.
                modelBuilder.Entity<Product>()
                  .HasMany(x => x.DepEnteghalDets)
                  .WithOne(x => x.Product)
                  .HasForeignKey(x => x.PrdGuid).OnDeleteNoAction();

                // The unit of a transfer line is a ProductVahed row reached through VahedGuid.
                modelBuilder.Entity<ProductVahed>()
                  .HasMany(x => x.DepEnteghalDets)
                  .WithOne(x => x.ProductVahed)
                  .HasForeignKey(x => x.VahedGuid).OnDeleteNoAction();
            }
            catch (Exception exp)
            {
                // As in the other methods, the error is only logged, so a failure leaves the
                // relationships after the failing statement unconfigured while the rest of the
                // model still builds.
                Log.Error(exp, "");
            }
        }
        /// <summary>
        /// Serial sets are exposed here with no relationship setup in this partial, so EF Core
        /// conventions decide their keys and links.
        /// </summary>
        public virtual DbSet<PrdSerial> PrdSerials { get; set; }
        public virtual DbSet<PrdSerialDetails> PrdSerialDetails { get; set; }
    }
}
