/*
 * Configures the Entity Framework Core model for the detail entities PardakhtCheckSh,
 * PardakhtCheckM, PardakhtNaghd and PardakhtBank. Each entity hangs off a Pardakht row through its
 * indexed MasterGuid key. Each method takes the caller's ModelBuilder and adds indexes, column
 * defaults and one-to-many relationships from Tafsil, Moein and other principal entities, ending
 * every relationship with OnDeleteNoAction. The methods share no state beyond that builder, and
 * each catches and logs its own exceptions so none escapes to the caller.
 */
using System;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Details;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using Serilog;

namespace JallaLio.Model;

public partial class Acc_ModelContext : BaseModelContext
{
    /// <summary>
    /// PardakhtCheckSh has several separate relations to both Tafsil and Moein (credit, A2re, debit
    /// A2re). EF Core tells these relations apart only by the navigation and foreign-key pairs
    /// given here, so each pair must stay distinct.
    /// </summary>
    public void OnModelCreatingPardakhtChequeSh(ModelBuilder modelBuilder)
    {
        try
        {
            // Indexes the foreign key to Pardakht configured below, so fetching all detail rows of
            // one Pardakht does not scan the table.
            modelBuilder.Entity<PardakhtCheckSh>().HasIndex(p => p.MasterGuid);
            // EF Core merges repeated Entity calls on the same type into one configuration. With a
            // SQL default set, a null string at insert is left out of the INSERT statement, and
            // the database stores the empty-string literal instead.
            modelBuilder.Entity<PardakhtCheckSh>((q =>
            {
                q.Property(r => r.SayadiName).HasDefaultValueSql("((''))");
            }));
            modelBuilder.Entity<PardakhtCheckSh>((q =>
            {
                q.Property(r => r.SayadiIdentity).HasDefaultValueSql("((''))");
            }));

            modelBuilder.Entity<Pardakht>().HasMany(x => x.PardakhtCheckShItem).WithOne(x => x.PardakhtItem)
                .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

            // Bank and credit relations both start at Tafsil but use different collections and
            // keys (BankTafsilGuid versus CreditTafsilGuid).
            modelBuilder.Entity<Tafsil>().HasMany(x => x.PardakhtCheckShBank).WithOne(x => x.BankTafsilItem)
                .HasForeignKey(x => x.BankTafsilGuid).OnDeleteNoAction();

            modelBuilder.Entity<Tafsil>()
                .HasMany(x => x.PardakhtCheckShCredit).WithOne(x => x.CreditTafsil).HasForeignKey(x => x.CreditTafsilGuid).NotRequiredInSqlite().OnDeleteNoAction();

            modelBuilder.Entity<Moein>().HasMany(x => x.PardakhtCheckShCredit).WithOne(x => x.CreditMoein)
                .HasForeignKey(x => x.CreditMoeinGuid).OnDeleteNoAction();

            modelBuilder.Entity<Cashier>().HasMany(x => x.CashierPardakhtCheckSh).WithOne(x => x.CashierItem)
                .HasForeignKey(x => x.UserGuid).OnDeleteNoAction();

            modelBuilder.Entity<Tafsil>().HasMany(x => x.PardakhtCheckShA2re).WithOne(x => x.TafsilItem)
                .HasForeignKey(x => x.A2re_TafsilGuid).OnDeleteNoAction();

            modelBuilder.Entity<Moein>().HasMany(x => x.PardakhtCheckShA2re).WithOne(x => x.MoeinItem)
                .HasForeignKey(x => x.A2re_MoeinGuid).OnDeleteNoAction();

            modelBuilder.Entity<Tafsil>().HasMany(x => x.PardakhtCheckShDebitA2re).WithOne(x => x.DebitA2reTafsil)
                .HasForeignKey(x => x.DebitA2reTafsiGuid).OnDeleteNoAction();

            modelBuilder.Entity<Moein>().HasMany(x => x.PardakhtCheckShDebitA2re).WithOne(x => x.DebitA2reMoein)
                .HasForeignKey(x => x.DebitA2reMoeinGuid).OnDeleteNoAction();
        }
        catch (Exception exception)
        {
            // Serilog receives an empty message template, so only the exception is recorded.
            // Because the exception is swallowed, any configuration applied before the failing
            // call stays in the model and the method returns normally.
            Log.Error(exception, "");
        }
    }


    /// <summary>
    /// DbContext assigns public settable DbSet properties when it is constructed, so this is
    /// normally set even though it is declared nullable.
    /// </summary>
    public virtual DbSet<PardakhtCheckM>? PardakhtCheckM { get; set; }
    public void OnModelCreatingPardakhtChequeM(ModelBuilder modelBuilder)
    {
        try
        {
            modelBuilder.Entity<PardakhtCheckM>().HasIndex(p => p.MasterGuid);
            modelBuilder.Entity<PardakhtCheckM>((q =>
            {
                q.Property(r => r.SayadiName).HasDefaultValueSql("((''))");
            }));

            modelBuilder.Entity<Pardakht>().HasMany(x => x.PardakhtCheckMItem).WithOne(x => x.PardakhtItem)
                .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

            // Besides its Pardakht header, each PardakhtCheckM row references a ReceptionCheck row
            // through GuidCheck.
            modelBuilder.Entity<ReceptionCheck>().HasMany(x => x.PardakhtCheckMItem).WithOne(x => x.CheckItem)
                .HasForeignKey(x => x.GuidCheck).OnDeleteNoAction();

            modelBuilder.Entity<Tafsil>()
                .HasMany(x => x.PardakhtCheckMCredit).WithOne(x => x.CreditTafsil)
                .HasForeignKey(x => x.CreditTafsilGuid).OnDeleteNoAction();

            modelBuilder.Entity<Moein>().HasMany(x => x.PardakhtCheckMCredit).WithOne(x => x.CreditMoein)
                .HasForeignKey(x => x.CreditMoeinGuid).OnDeleteNoAction();

        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }


    public virtual DbSet<PardakhtNaghd>? PardakhtNaghd { get; set; }

    public void OnModelCreatingPardakhtNaqd(ModelBuilder modelBuilder)
    {
        try
        {
            modelBuilder.Entity<PardakhtNaghd>().HasIndex(p => p.MasterGuid);

            modelBuilder.Entity<Pardakht>().HasMany(x => x.PardakhtNaghdItem).WithOne(x => x.PardakhtItem)
                .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

            modelBuilder.Entity<Tafsil>().HasMany(x => x.PardakhtNaghd).WithOne(x => x.TafsilItem)
                .HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();

            modelBuilder.Entity<Moein>().HasMany(x => x.PardakhtNaghd).WithOne(x => x.MoeinItem)
                .HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();

            // PardakhtNaghd and PardakhtBank both reference DecimalEntity through a DecimalGuid
            // key, configured the same way in each method.
            modelBuilder.Entity<DecimalEntity>().HasMany(x => x.PardakhtNaghdItem).WithOne(x => x.DeciamlItem)
                .HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();

        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }


    public virtual DbSet<PardakhtBank>? PardakhtBank { get; set; }
    /// <summary>
    /// Configures PardakhtBank with two Moein/Tafsil relation pairs, one through
    /// MoeinGuid/TafsilGuid and one through WageMoeinGuid/WageTafsilGuid, plus its Pardakht and
    /// DecimalEntity links.
    /// </summary>
    public void OnModelCreatingPardakhtHavale(ModelBuilder modelBuilder)
    {
        try
        {
            modelBuilder.Entity<PardakhtBank>().HasIndex(p => p.MasterGuid);

            modelBuilder.Entity<Moein>().HasMany(x => x.PardakhtBank).WithOne(x => x.MoeinItem)
                .HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();

            modelBuilder.Entity<Moein>().HasMany(x => x.PardakhtBankWage).WithOne(x => x.WageMoeinItem)
                .HasForeignKey(x => x.WageMoeinGuid).OnDeleteNoAction();

            modelBuilder.Entity<Tafsil>().HasMany(x => x.PardakhtBankWage).WithOne(x => x.WageTafsilItem)
                .HasForeignKey(x => x.WageTafsilGuid).OnDeleteNoAction();

            modelBuilder.Entity<Tafsil>().HasMany(x => x.PardakhtBank).WithOne(x => x.TafsilItem)
                .HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();

            modelBuilder.Entity<DecimalEntity>().HasMany(x => x.PardakhtBankItem).WithOne(x => x.DeciamlItem)
                .HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();

            modelBuilder.Entity<Pardakht>().HasMany(x => x.PardakhtBankItem).WithOne(x => x.PardakhtItem)
                .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }


    /// <summary>
    /// Only the query property; this partial adds no model configuration for ReceptionNaghd.
    /// </summary>
    public virtual DbSet<ReceptionNaghd>? ReceptionNaghd { get; set; }

}
