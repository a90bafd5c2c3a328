/*
 * Configures part of the Entity Framework Core model for Acc_ModelContext: indexes and
 * relationships around Reception, and composite keys for the word-index tables. Each of the two
 * configuration methods applies fluent calls to the given ModelBuilder inside a try/catch. The
 * catch logs any exception through Serilog and returns normally, so model building goes on but the
 * calls after the failing one are not applied. The DbSet properties expose the product and
 * customer index tables, a temporary word table and FareOrderCredit for querying.
 */
using System;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Serilog;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Indexes;
using PacketParser;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        /// <summary>
        /// Declares three indexes on Reception and four relationships that involve Reception, each
        /// ending with OnDeleteNoAction.
        /// </summary>
        public void OnModelCreatingReception(ModelBuilder modelBuilder)
        {
            try
            {
                // Unique index, so two Reception rows cannot share an Id2 value and inserting a
                // duplicate fails in the database.
                modelBuilder.Entity<Reception>().HasIndex(p => p.Id2).IsUnique();
                modelBuilder.Entity<Reception>().HasIndex(p => p.ServerStatus);
                // The single-member anonymous type gives a one-column index on Date, the same as
                // writing p => p.Date.
                modelBuilder.Entity<Reception>().HasIndex(p => new { p.Date });

                // One-to-many from Tafsil, where each Reception's TafsilGuid names its Tafsil and
                // TafsilItem navigates back to it.
                modelBuilder.Entity<Tafsil>().HasMany(x => x.TafsilReception).WithOne(x => x.TafsilItem).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();

                modelBuilder.Entity<Moein>().HasMany(x => x.MoeinReception).WithOne(x => x.MoeinItem).HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();
                // The foreign key on Reception is UserGuid, not a cashier-named column, and it
                // links each Reception to the Cashier in CashierItem.
                modelBuilder.Entity<Cashier>().HasMany(x => x.Receptions).WithOne(x => x.CashierItem).HasForeignKey(x => x.UserGuid).OnDeleteNoAction();


                // One-to-one relationship in which Order holds the foreign key ReceptionGuid. The
                // generic HasForeignKey<Order> marks Order as the dependent side, since a
                // one-to-one relationship cannot infer it.
                modelBuilder.Entity<Order>().HasOne(x => x.ReceptionItem).WithOne(x => x.OrderItem).HasForeignKey<Order>(x => x.ReceptionGuid).OnDeleteNoAction();
            }
            catch (Exception exception)
            {
                // The empty message leaves only the exception in the log, and the method returns
                // without rethrowing.
                Log.Error(exception, "");
            }
        }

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

        public virtual DbSet<IxCustomerAllFields> IxCustomers { get; set; }
        /// <summary>
        /// Gives every index table a composite primary key of WordId plus EntityGuid, so a word is
        /// linked to a given entity at most once per table. One word can still map to many
        /// entities, and one entity to many words. FullTextWords_temp gets no key here.
        /// </summary>
        public void OnModelCreatingIndex(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<IxCustomerAllFields>()
                        .HasKey(k => new { k.WordId, k.EntityGuid });

                modelBuilder.Entity<IxProductAllFields>()
                    .HasKey(k => new { k.WordId, k.EntityGuid });

                modelBuilder.Entity<IxProductCodeField>()
                    .HasKey(k => new { k.WordId, k.EntityGuid });


                modelBuilder.Entity<IxProductDescField>()
                    .HasKey(k => new { k.WordId, k.EntityGuid });

                modelBuilder.Entity<IxProductNameAndCodeField>()
                    .HasKey(k => new { k.WordId, k.EntityGuid });

                modelBuilder.Entity<IxProductNameField>()
                    .HasKey(k => new { k.WordId, k.EntityGuid });

                modelBuilder.Entity<IxProductT1Field>()
                   .HasKey(k => new { k.WordId, k.EntityGuid });

                modelBuilder.Entity<IxProductT2Field>()
                   .HasKey(k => new { k.WordId, k.EntityGuid });

                modelBuilder.Entity<IxProductT3Field>()
                   .HasKey(k => new { k.WordId, k.EntityGuid });

                modelBuilder.Entity<IxProductT4Field>()
                   .HasKey(k => new { k.WordId, k.EntityGuid });

                modelBuilder.Entity<IxProductT5Field>()
                   .HasKey(k => new { k.WordId, k.EntityGuid });

                modelBuilder.Entity<IxProductT6Field>()
                   .HasKey(k => new { k.WordId, k.EntityGuid });

                modelBuilder.Entity<IxProductT7Field>()
                   .HasKey(k => new { k.WordId, k.EntityGuid });

                modelBuilder.Entity<IxProductT8Field>()
                   .HasKey(k => new { k.WordId, k.EntityGuid });
            }
            catch (Exception exception)
            {
                // A failure here leaves the tables listed after the failing call without their
                // composite key.
                Log.Error(exception, "");
            }
        }

        public virtual DbSet<FareOrderCredit> FareOrderCredits { get; set; }
    }
}
