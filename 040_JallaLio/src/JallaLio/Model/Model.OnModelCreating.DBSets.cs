using System;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Selection;
using JallaLio.Entities.Details;
using Microsoft.EntityFrameworkCore;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PacketParser;

namespace JallaLio.Model;

public partial class Acc_ModelContext : BaseModelContext
{
#if false // ServiceReceiptDetailRelation, PardakhtChequeEntezami and ReceptionChequeEntezami's DbSet: 001 declares them (Acc_ModelContext.HotelAndEntezamiCheques.cs and others), that copy is built
    public void OnModelCreatingServiceReceiptDetailRelation(ModelBuilder modelBuilder)
    {
        try
        {
            modelBuilder.Entity<ServiceReceiptDetailRelation>(entity =>
            {
                // The composite key lets each service appear only once per receipt detail, so
                // inserting a duplicate pair fails.
                entity.HasKey(k => new {k.ReceiptDetailGuid, k.ServiceGuid});

                // This configures other entities on the shared builder from inside the entity
                // lambda. It takes effect on the whole model just as if it were written outside.
                modelBuilder.Entity<ReceiptDetail>().HasMany(x => x.ServiceReceiptDetail)
                    .WithOne(x => x.ReceiptDetail)
                    .HasForeignKey(x => x.ReceiptDetailGuid)
                    .OnDeleteNoAction();

                // ServiceGuid is the foreign key to Product, so a "service" here is a product row.
                modelBuilder.Entity<JallaLio.Entities.Product>().HasMany(x => x.ServiceRecieptDetail)
                    .WithOne(x => x.Product)
                    .HasForeignKey(x => x.ServiceGuid)
                    .OnDeleteNoAction();
            });

        }
        catch (Exception e)
        {
            // Any exception thrown while configuring is logged with an empty message and then
            // swallowed, so model building goes on. The relations after the failing call in this
            // method are silently left out of the model.
            Serilog.Log.Error(e, "");
        }
    }
    public virtual DbSet<PardakhtChequeEntezami> PardakhtChequeEntezami { get; set; }

    public void OnModelCreatingPardakhtChequeEntezami(ModelBuilder modelBuilder)
    {
        try
        {
            // Moein has two separate relations to the same dependent, one for credit and one for
            // debit. Each navigation pair is mapped explicitly, because two links to one type
            // cannot be paired by convention.
            modelBuilder.Entity<JallaLio.Entities.Accounting.Moein>()
                .HasMany(x => x.PardakhtChequeEntezamiCredit).WithOne(x => x.CreditMoeinItem)
                .HasForeignKey(x => x.CreditMoeinGuid)
                .OnDeleteNoAction();

            modelBuilder.Entity<JallaLio.Entities.Accounting.Moein>()
                .HasMany(x => x.PardakhtChequeEntezamiDebit).WithOne(x => x.DebitMoeinItem)
                .HasForeignKey(x => x.DebitMoeinGuid)
                .OnDeleteNoAction();

            // Deletes never cascade on any of these links. SQL Server rejects a table reached by
            // more than one cascade path, and this dependent is reached through Moein, Tafsil and
            // Cashier.
            modelBuilder.Entity<JallaLio.Entities.Accounting.Tafsil>()
                .HasMany(x => x.PardakhtChequeEntezamiCredit).WithOne(x => x.CreditTafsilItem)
                .HasForeignKey(x => x.CreditTafsilGuid)
                .OnDeleteNoAction();

            modelBuilder.Entity<JallaLio.Entities.Accounting.Tafsil>()
                .HasMany(x => x.PardakhtChequeEntezamiDebit).WithOne(x => x.DebitTafsilItem)
                .HasForeignKey(x => x.DebitTafsilGuid)
                .OnDeleteNoAction();

            modelBuilder.Entity<JallaLio.Entities.Accounting.Cashier>()
                .HasMany(x => x.PardakhtChequeEntezami)
                .WithOne(x => x.CashierItem)
                .HasForeignKey(x => x.CashierGuid)
                .OnDeleteNoAction();

            // The generic argument puts the foreign key on the entezami side. Each cheque is
            // linked to at most one entezami row through ChequeGuid.
            modelBuilder.Entity<PardakhtCheckSh>()
                .HasOne(x => x.PardakhtChequeEntezami)
                .WithOne(x => x.ChequeItem)
                .HasForeignKey<PardakhtChequeEntezami>(q => q.ChequeGuid)
                .OnDeleteNoAction();
        }
        catch (Exception E)
        {
            Serilog.Log.Error(E, "");
        }
    }
    public virtual DbSet<ReceptionChequeEntezami> ReceptionChequeEntezami { get; set; }
#endif

    public void OnModelCreatingReceptionChequeEntezami(ModelBuilder modelBuilder)
    {
        try
        {

            modelBuilder.Entity<Moein>()
                .HasMany(x => x.ReceptionChequeEntezamiCredit).WithOne(x => x.CreditMoeinItem)
                .HasForeignKey(x => x.CreditMoeinGuid)
                .OnDeleteNoAction();

            modelBuilder.Entity<Moein>()
                .HasMany(x => x.ReceptionChequeEntezamiDebit).WithOne(x => x.DebitMoeinItem)
                .HasForeignKey(x => x.DebitMoeinGuid)
                .OnDeleteNoAction();

            modelBuilder.Entity<Tafsil>().HasMany(x => x.ReceptionChequeEntezamiCredit).WithOne(x => x.CreditTafsilItem)
                .HasForeignKey(x => x.CreditTafsilGuid)
                .OnDeleteNoAction();

            modelBuilder.Entity<Tafsil>().HasMany(x => x.ReceptionChequeEntezamiDebit).WithOne(x => x.DebitTafsilItem)
                .HasForeignKey(x => x.DebitTafsilGuid)
                .OnDeleteNoAction();

             modelBuilder.Entity<Cashier>()
                .HasMany(x => x.ReceptionChequeEntezami)
                .WithOne(x => x.CashierItem)
                .HasForeignKey(x => x.CashierGuid)
                .OnDeleteNoAction();

             
             // One-to-one relation with ChequeGuid on the entezami side, matching the payment
             // cheque mapping above.
             modelBuilder.Entity<ReceptionCheck>()
                 .HasOne(x => x.ReceptionChequeEntezami)
                 .WithOne(x => x.ChequeItem)
                 .HasForeignKey<ReceptionChequeEntezami>(q=>q.ChequeGuid)
                 .OnDeleteNoAction();
        }
        catch (Exception E)
        {
            Serilog.Log.Error(E, "");
        }
    }


    public void OnModelCreatingTempBill(ModelBuilder modelBuilder)
    {
        try

        {
            modelBuilder.Entity<TempBill>(entity =>
            {
                // There is at most one temp bill per order and placement pair.
                entity.HasKey(k => new {k.OrderGuid, k.PlacementGuid});

                modelBuilder.Entity<JallaLio.Entities.Order>().HasMany(x => x.TempBills)
                    .WithOne(x => x.Order)
                    .HasForeignKey(x => x.OrderGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Placement>().HasMany(x => x.TempBills)
                    .WithOne(x => x.Placement)
                    .HasForeignKey(x => x.PlacementGuid)
                    .OnDeleteNoAction();

                // Bill master and bill detail links are set up here too. A failure earlier in this
                // lambda also leaves them out of the model.
                modelBuilder.Entity<Cashier>()
                    .HasMany(x => x.BillMaster)
                    .WithOne(x => x.Cashier)
                    .HasForeignKey(x => x.CashierGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<BillMaster>()
                    .HasMany(x => x.BillDetail)
                    .WithOne(x => x.BillMaster)
                    .HasForeignKey(x => x.MasterGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Placement>()
                    .HasMany(x => x.BillDetails)
                    .WithOne(x => x.Placement)
                    .HasForeignKey(x => x.PlacementGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<JallaLio.Entities.Order>()
                    .HasMany(x => x.BillDetail)
                    .WithOne(x => x.Order)
                    .HasForeignKey(x => x.OrderGuid)
                    .OnDeleteNoAction();


                modelBuilder.Entity<JallaLio.Entities.Reception>()
                    .HasMany(x => x.BillMaster)
                    .WithOne(x => x.Reception)
                    .HasForeignKey(x => x.ReceptionGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<JallaLio.Entities.Pardakht>()
                    .HasMany(x => x.BillMaster)
                    .WithOne(x => x.Pardakht)
                    .HasForeignKey(x => x.PardakhtGuid)
                    .OnDeleteNoAction();
            });
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }


    }

    public virtual DbSet<ProductGroupRelation> PrdGroupRelation { get; set; }

    public void OnModelCreatingProductGroupRelation(ModelBuilder modelBuilder)
    {
        try
        {
            modelBuilder.Entity<ProductGroupRelation>(entity =>
            {
                // A product can belong to a given group only once.
                entity.HasKey(k => new {k.ProductGuid, k.GroupGuid});
          

                // Removing a product or a group does not remove its relation rows. Those rows have
                // to be deleted first.
                modelBuilder.Entity<JallaLio.Entities.Product>()
                    .HasMany(x => x.ProductGroupRelations)
                    .WithOne(x => x.Product)
                    .HasForeignKey(x => x.ProductGuid)
                    .OnDeleteNoAction();
                modelBuilder.Entity<JallaLio.Entities.ProductGroup>()
                    .HasMany(x => x.ProductGroupRelations)
                    .WithOne(x => x.Group)
                    .HasForeignKey(x => x.GroupGuid)
                    .OnDeleteNoAction();
            });

        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }

#if false // ProductPrices: 001 declares it, that copy is built
    public virtual DbSet<SharedAccEntityFramworkPersistence.Entities.Accounting.ProductDecimalRelation> ProductPrices { get; set; }
#endif


}
