/*
 * Configures the EF Core model for the Pardakht and Reception entities: indexes, a database-side
 * default for DateUtc, and their relationships to Tafsil, Moein, Cashier and Order. It also
 * exposes DbSets for Reception and for the product and customer index entities. Each configuration
 * method runs its steps inside a try/catch that logs to WebErrorLog and then returns, so an
 * exception skips the rest of that method's steps without failing the caller.
 */
using JallaLio.Entities;
using JallaLio.Entities.Indexes;
using Microsoft.EntityFrameworkCore;
using System;
using JallaLio.Entities.Accounting;
using PacketParser;
using PacketParser.Entities;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext:BaseModelContext
    {
        public void OnModelCreatingPardakht(ModelBuilder modelBuilder)
        {
            try
            {

                // Unique index, so the database rejects a second Pardakht row with the same Id2
                // value on save.
                modelBuilder.Entity<Pardakht>().HasIndex(p => p.Id2).IsUnique();

                // EF Core reuses an unnamed index declared on the same properties, so the filter
                // and included column set further down apply to this same ServerStatus index.
                modelBuilder.Entity<Pardakht>().HasIndex(p => p.ServerStatus);

                // When an insert leaves DateUtc at its default, SQL Server fills it with getdate()
                // at insert time.
                modelBuilder.Entity<Pardakht>().Property(p => p.DateUtc).HasDefaultValueSql("getdate()");

                #region Pardakht

                // Tafsil links to Pardakht through three independent relationships, each with its
                // own navigation pair and foreign key (TafsilGuid, TafsilGuid2, TafsilGuid3), so
                // one Pardakht can reference up to three Tafsil rows.
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.TafsilPardakht)
                    .WithOne(x => x.TafsilItem)
                    .HasForeignKey(x => x.TafsilGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.TafsilPardakht2)
                    .WithOne(x => x.TafsilItem2)
                    .HasForeignKey(x => x.TafsilGuid2)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.TafsilPardakht3)
                    .WithOne(x => x.TafsilItem3)
                    .HasForeignKey(x => x.TafsilGuid3)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.MoeinPardakht)
                    .WithOne(x => x.MoeinItem)
                    .HasForeignKey(x => x.MoeinGuid)
                    .OnDeleteNoAction();

                // The Cashier foreign key on Pardakht is the UserGuid column, not a property named
                // after Cashier.
                modelBuilder.Entity<Cashier>()
                    .HasMany(x => x.CashierPardakht)
                    .WithOne(x => x.CashierItem)
                    .HasForeignKey(x => x.UserGuid)
                    .OnDeleteNoAction();

                // One-to-one where Order is the dependent side: Order carries PardakhtGuid, and
                // Pardakht has no foreign key to Order.
                modelBuilder.Entity<Order>()
                    .HasOne(x => x.PardakhtItem)
                    .WithOne(x => x.OrderItem)
                    .HasForeignKey<Order>(x => x.PardakhtGuid)
                    .OnDeleteNoAction();


                // The filter limits the index to rows with ServerStatus 0 or 3 that are not
                // temporary and have Status true. Including Guid lets a query with the same
                // conditions that reads only Guid be answered from the index alone.
                modelBuilder.Entity<Pardakht>().HasIndex(p => p.ServerStatus)
                    .HasFilter("[ServerStatus] IN (0,3) and IsTemp='false' and Status='true'")
                    .IncludeProperties(p => p.Guid);

                #endregion
            }
            catch (Exception ex)
            {
                // The returned task is discarded, so the logging is not awaited.
                _ = WebErrorLog.Instance.StartLog(ex,memberName: nameof(OnModelCreatingPardakht));
            }
        }

        public virtual DbSet<Reception> Receptions { get; set; }


        /// <summary>
        /// Mirrors OnModelCreatingPardakht for Reception, with one extra plain index on Date.
        /// </summary>
        public void OnModelCreatingReception(ModelBuilder modelBuilder)
        {
            try
            {

                modelBuilder.Entity<Reception>().HasIndex(p => p.Id2).IsUnique();

                modelBuilder.Entity<Reception>().HasIndex(p => p.ServerStatus);

                modelBuilder.Entity<Reception>().HasIndex(p => p.Date);

                modelBuilder.Entity<Reception>().Property(p => p.DateUtc).HasDefaultValueSql("getdate()");



                #region Reception

                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.TafsilReception)
                    .WithOne(x => x.TafsilItem)
                    .HasForeignKey(x => x.TafsilGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.TafsilReception2)
                    .WithOne(x => x.TafsilItem2)
                    .HasForeignKey(x => x.TafsilGuid2)
                    .OnDeleteNoAction();

                // Third of the three Tafsil links, using TafsilGuid3 and the TafsilReception3
                // collection.
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.TafsilReception3)
                    .WithOne(x => x.TafsilItem3)
                    .HasForeignKey(x => x.TafsilGuid3)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.MoeinReception)
                    .WithOne(x => x.MoeinItem)
                    .HasForeignKey(x => x.MoeinGuid)
                    .OnDeleteNoAction();

                // On the Cashier side, the collection for this relationship is named Receptions.
                modelBuilder.Entity<Cashier>()
                    .HasMany(x => x.Receptions)
                    .WithOne(x => x.CashierItem)
                    .HasForeignKey(x => x.UserGuid)
                    .OnDeleteNoAction();

                // As with Pardakht, Order holds the ReceptionGuid foreign key.
                modelBuilder.Entity<Order>()
                    .HasOne(x => x.ReceptionItem)
                    .WithOne(x => x.OrderItem)
                    .HasForeignKey<Order>(x => x.ReceptionGuid)
                    .OnDeleteNoAction();


                // Same filtered ServerStatus index as for Pardakht, with the same conditions and
                // the same included Guid column.
                modelBuilder.Entity<Reception>().HasIndex(p => p.ServerStatus)
                    .HasFilter("[ServerStatus] IN (0,3) and IsTemp='false' and Status='true'")
                    .IncludeProperties(p => p.Guid);

                #endregion
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.Instance.StartLog(ex,memberName: nameof(OnModelCreatingReception));
            }
        }

        /// <summary>
        /// One DbSet per product index entity: all fields combined, name and code, name, code,
        /// description, and T1 through T8.
        /// </summary>
        public virtual DbSet<IxProductAllFields> IxProductAllFieldses { get; set; }

        public virtual DbSet<IxProductNameAndCodeField> IxProductNameAndCodeFields { get; set; }

        public virtual DbSet<IxProductNameField> IxProductNameFields { get; set; }

        public virtual DbSet<IxProductCodeField> IxProductCodeFields { get; set; }

        public virtual DbSet<IxProductDescField> IxProductDescFields { get; set; }


        public virtual DbSet<IxProductT1Field> IxProductT1Fields { get; set; }

        public virtual DbSet<IxProductT2Field> IxProductT2Fields { get; set; }

        public virtual DbSet<IxProductT3Field> IxProductT3Fields { get; set; }

        public virtual DbSet<IxProductT4Field> IxProductT4Fields { get; set; }

        public virtual DbSet<IxProductT5Field> IxProductT5Fields { get; set; }

        public virtual DbSet<IxProductT6Field> IxProductT6Fields { get; set; }

        public virtual DbSet<IxProductT7Field> IxProductT7Fields { get; set; }

        public virtual DbSet<IxProductT8Field> IxProductT8Fields { get; set; }

        public virtual DbSet<FullTextWords_temp> FullTextWordsTemp { get; set; }


        /// <summary>
        /// The customer index set is exposed as IxCustomers, not under its entity type name.
        /// </summary>
        public virtual DbSet<IxCustomerAllFields> IxCustomers { get; set; }
    }
}
