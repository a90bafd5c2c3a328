/*
 * Adds Entity Framework Core model configuration to the Acc_ModelContext partial class, which
 * derives from BaseModelContext. OnModelCreatingAnbarGardani sets a column default, a filtered
 * index and the Cashier, Tafsil and Moein relationships of the entities on the other side of those
 * navigations. OnModelCreatingDepEnteqal links DepEnteghal headers and their detail rows to
 * Cashier, Depot, Product, ProductVahed, Moein and Tafsil. Both only write to the ModelBuilder
 * passed in, so they take effect only when called during model creation. The file also exposes
 * DbSets for DepEnteghal, DepEnteghalDet, PrdSerial and PrdSerialDetails.
 */
using System;
using JallaLio.Entities.Accounting;
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public void OnModelCreatingAnbarGardani(ModelBuilder modelBuilder)
        {
            // Any exception is logged and swallowed, so no error reaches the caller. Every
            // statement after the one that threw is skipped, and the model is built without that
            // configuration.
            try
            {
                // The database fills DateUtc with getdate(), the SQL Server current date and time,
                // when an insert leaves the column to it.
                modelBuilder.Entity<PrdAnbarGardani>().Property(p => p.DateUtc).HasDefaultValueSql(("getdate()"));

                modelBuilder.Entity<Cashier>().HasMany(x => x.PrdAnbarGardanis).WithOne(x => x.CashierItem)
                     .HasForeignKey(x => x.UserGuid).OnDeleteNoAction();

                // IsRequired(false) lets each of the four Tafsil foreign keys hold null, so a row
                // can exist without any Tafsil link.
                modelBuilder.Entity<Tafsil>().HasMany(x => x.KasrDebit).WithOne(x => x.KasrDebitTafsil).
                    HasForeignKey(x => x.KasrDebitTafsilGuid).IsRequired(false).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.EzafeDebit).WithOne(x => x.EzafeDebitTafsil).
                        HasForeignKey(x => x.EzafeDebitTafsilGuid).IsRequired(false).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.EzafeCredit).WithOne(x => x.EzafeCreditTafsil).
                    HasForeignKey(x => x.EzafeCreditTafsilGuid).IsRequired(false).OnDeleteNoAction();
                // These four chains use the same navigations and keys as the four above. Fluent
                // calls on an existing navigation pair refine that same relationship and do not
                // add a second one.
                modelBuilder.Entity<Tafsil>().HasMany(x => x.KasrDebit).WithOne(x => x.KasrDebitTafsil).
                           HasForeignKey(x => x.KasrDebitTafsilGuid).IsRequired(false).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.KasrCredit).WithOne(x => x.KasrCreditTafsil).
                    HasForeignKey(x => x.KasrCreditTafsilGuid).IsRequired(false).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.EzafeDebit).WithOne(x => x.EzafeDebitTafsil).
                        HasForeignKey(x => x.EzafeDebitTafsilGuid).IsRequired(false).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.EzafeCredit).WithOne(x => x.EzafeCreditTafsil).
                    HasForeignKey(x => x.EzafeCreditTafsilGuid).IsRequired(false).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.KasrCredit).WithOne(x => x.KasrCreditTafsil).
                    HasForeignKey(x => x.KasrCreditTafsilGuid).IsRequired(false).OnDeleteNoAction();

                // Unlike the Tafsil links, these Moein chains set no requiredness.
                modelBuilder.Entity<Moein>().HasMany(x => x.KasrCredit).WithOne(x => x.KasrCreditMoein).
                    HasForeignKey(x => x.KasrCreditMoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.KasrDebit).WithOne(x => x.KasrDebitMoein).
                    HasForeignKey(x => x.KasrDebitMoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.EzafeDebit).WithOne(x => x.EzafeDebitMoein).
                        HasForeignKey(x => x.EzafeDebitMoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.EzafeCredit).WithOne(x => x.EzafeCreditMoein).
                    HasForeignKey(x => x.EzafeCreditMoeinGuid).OnDeleteNoAction();
                // Only this chain ends with IsRequired(true), and it is applied after
                // NotRequiredInSqlite.
                modelBuilder.Entity<Moein>().HasMany(x => x.KasrDebit).WithOne(x => x.KasrDebitMoein).
                    HasForeignKey(x => x.KasrDebitMoeinGuid).NotRequiredInSqlite().OnDeleteNoAction().IsRequired(true);
                modelBuilder.Entity<Moein>().HasMany(x => x.KasrCredit).WithOne(x => x.KasrCreditMoein).
                    HasForeignKey(x => x.KasrCreditMoeinGuid).NotRequiredInSqlite().OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.EzafeDebit).WithOne(x => x.EzafeDebitMoein).
                        HasForeignKey(x => x.EzafeDebitMoeinGuid).NotRequiredInSqlite().OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.EzafeCredit).WithOne(x => x.EzafeCreditMoein).
                    HasForeignKey(x => x.EzafeCreditMoeinGuid).NotRequiredInSqlite().OnDeleteNoAction();

                // The filter limits the index to rows whose ServerStatus is 0 or 3, and it
                // includes Guid so those rows' Guids can be read from the index alone. Using
                // nameof keeps the bracketed column name in step with the property.
                modelBuilder.Entity<PrdAnbarGardani>().HasIndex(p => p.ServerStatus).HasFilter($"[{nameof(Entities.Accounting.PrdAnbarGardani.ServerStatus)}] IN (0,3)").IncludeProperties(p => p.Guid);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        public virtual DbSet<DepEnteghal> DepEnteghals { get; set; }

        public virtual DbSet<DepEnteghalDet> DepEnteghalDets { get; set; }

        public void OnModelCreatingDepEnteqal(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Cashier>().HasMany(x => x.DepEnteghals).WithOne(x => x.CashierItem)
                    .HasForeignKey(x => x.UserGuid).OnDeleteNoAction();

                // Each DepEnteghalDet points to its DepEnteghal header through MasterGuid.
                modelBuilder.Entity<DepEnteghal>().HasMany(x => x.DepEnteghalDets).WithOne(x => x.DepEnteghal).HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

                // Depot has two relationships with DepEnteghalDet, so each needs its own key. This
                // one, on DptGuidDst, has no navigation properties, which leaves
                // Depot.DepEnteghalDets and DepEnteghalDet.Depot to the DptGuidSrc relationship
                // below.
                modelBuilder.Entity<Depot>().HasMany<DepEnteghalDet>().WithOne().HasForeignKey(x => x.DptGuidDst).OnDeleteNoAction();
                modelBuilder.Entity<Depot>().HasMany(x => x.DepEnteghalDets).WithOne(x => x.Depot).HasForeignKey(x => x.DptGuidSrc).OnDeleteNoAction();

                modelBuilder.Entity<Product>().HasMany(x => x.DepEnteghalDets).WithOne(x => x.Product).HasForeignKey(x => x.PrdGuid).OnDeleteNoAction();

                modelBuilder.Entity<ProductVahed>().HasMany(x => x.DepEnteghalDets).WithOne(x => x.ProductVahed).HasForeignKey(x => x.VahedGuid).OnDeleteNoAction();

                // Debit and credit use separate navigations and keys, so EF Core maps two distinct
                // Moein relationships. The Tafsil pair below works the same way.
                modelBuilder.Entity<Moein>().HasMany(x => x.DebitDepEnteghal).WithOne(x => x.DebitMoeinItem).HasForeignKey(x => x.DebitMoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.CreditDepEnteghal).WithOne(x => x.CreditMoeinItem).HasForeignKey(x => x.CreditMoeinGuid).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>().HasMany(x => x.DebitDepEnteghal).WithOne(x => x.DebitTafsilItem).HasForeignKey(x => x.DebitTafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.CreditDepEnteghal).WithOne(x => x.CreditTafsilItem).HasForeignKey(x => x.CreditTafsilGuid).OnDeleteNoAction();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// PrdSerial and PrdSerialDetails get no relationship configuration in this file.
        /// </summary>
        public virtual DbSet<PrdSerial> PrdSerials { get; set; }

        public virtual DbSet<PrdSerialDetails> PrdSerialDetails { get; set; }
    }
}
