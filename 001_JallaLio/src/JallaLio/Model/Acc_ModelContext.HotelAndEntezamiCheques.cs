/*
 * Maps the hotel, receipt, placement and "entezami" cheque entities onto the Entity Framework Core
 * model for this partial context by exposing their DbSets and configuring relationships on a
 * ModelBuilder. Each OnModelCreating method takes the builder it is handed and declares
 * one-to-many links by foreign key, composite keys for the relation entities, and a one-to-one
 * link for cheques, all ending in OnDeleteNoAction. Every method wraps its mappings in its own
 * try/catch that passes exceptions to WebErrorLog, so a failure skips that method's remaining
 * mappings without stopping the caller.
 */
using System;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception;


namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<Hall> Hall { get; set; }

        public void OnModelCreatingReceipt(ModelBuilder modelBuilder)
        {
            // An exception in any step lands in the catch below, so mappings after the failing one
            // are not applied and model building carries on without them.
            try
            {
                // Tafsil reaches Receipt by two separate foreign keys (CustomerGuid and
                // PresenterGuid), so both links are declared explicitly; EF Core cannot pair two
                // navigation sets between the same two types on its own.
                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.Receipts)
                    .WithOne(x => x.Tafsil)
                    .HasForeignKey(x => x.CustomerGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.ReceiptsPresentor)
                    .WithOne(x => x.PresenterTafsil)
                    .HasForeignKey(x => x.PresenterGuid)
                    .OnDeleteNoAction();


                modelBuilder.Entity<Order>()
                    .HasMany(x => x.Receipts)
                    .WithOne(x => x.Order)
                    .HasForeignKey(x => x.OrderGuid)
                    .OnDeleteNoAction();


                // Master/detail link: each ReceiptDetail points back to its Receipt through
                // MasterGuid.
                modelBuilder.Entity<Receipt>()
                    .HasMany(x => x.ReceiptDetails)
                    .WithOne(x => x.Master)
                    .HasForeignKey(x => x.MasterGuid)
                    .OnDeleteNoAction();

                // The navigation names placement and ReciptDetails are mapped exactly as spelled
                // on the entities.
                modelBuilder.Entity<Placement>()
                    .HasMany(x => x.ReciptDetails)
                    .WithOne(x => x.placement)
                    .HasForeignKey(x => x.PlacementGuid)
                    .OnDeleteNoAction();

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public virtual DbSet<Placement> Placement { get; set; }
        public virtual DbSet<PlacementFacilitiesRelation> PlacementFacilitieRelation { get; set; }
        public virtual DbSet<Facilities> Facilities { get; set; }

        /// <summary>
        /// Links Hall to its placements, groups placements by ProductGroup, and joins placements to
        /// facilities through PlacementFacilitiesRelation.
        /// </summary>
        public void OnModelCreatingPlacement(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Hall>()
                   .HasMany(x => x.Placement)
                   .WithOne(x => x.Master)
                   .HasForeignKey(x => x.MasterGuid)
                   .OnDeleteNoAction();

                modelBuilder.Entity<ProductGroup>()
                    .HasMany(x => x.Placements)
                    .WithOne(x => x.ProductGroup)
                    .HasForeignKey(x => x.GroupGuid)
                    .OnDeleteNoAction();

                // PlacementFacilitiesRelation serves as a join entity: this link and the
                // Facilities link below give placements and facilities a many-to-many relation.
                modelBuilder.Entity<Placement>()
                    .HasMany(x => x.PlacementFacilities)
                    .WithOne(x => x.Room)
                    .HasForeignKey(x => x.PlacementGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Facilities>()
                       .HasMany(x => x.PlacementFacilities)
                       .WithOne(x => x.Facility)
                       .HasForeignKey(x => x.FacilitiesGuid)
                       .OnDeleteNoAction();

                // The composite key means a given placement and facility pair can occur only once;
                // adding the same pair twice breaks the key.
                modelBuilder.Entity<PlacementFacilitiesRelation>().HasKey(k => new { k.PlacementGuid, k.FacilitiesGuid });
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public virtual DbSet<CustomerReceiptRelation> CustomerReciptRelation { get; set; }


        /// <summary>
        /// Pairs customers and receipts through CustomerReceiptRelation, which depends on both
        /// sides.
        /// </summary>
        public void OnModelCreatingCustomerReceiptRelation(ModelBuilder modelBuilder)
        {
            try
            {
                // Composite key (CustomerGuid, ReceiptGuid): each customer and receipt pair is
                // stored at most once.
                modelBuilder.Entity<CustomerReceiptRelation>().HasKey(k => new { k.CustomerGuid, k.ReceiptGuid });

                modelBuilder.Entity<Customer>()
                    .HasMany(x => x.CustomerReceipt)
                    .WithOne(x => x.Customer)
                    .HasForeignKey(x => x.CustomerGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Receipt>()
                    .HasMany(x => x.CustomerReceipt)
                    .WithOne(x => x.Receipt)
                    .HasForeignKey(x => x.ReceiptGuid)
                    .OnDeleteNoAction();

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Attaches services to receipt details through ServiceReceiptDetailRelation, whose
        /// ServiceGuid column points at a Product.
        /// </summary>
        public void OnModelCreatingServiceReceiptDetailRelation(ModelBuilder modelBuilder)
        {
            try
            {
                // Composite key (ReceiptDetailGuid, ServiceGuid) stops the same service being
                // attached twice to one receipt detail.
                modelBuilder.Entity<ServiceReceiptDetailRelation>().HasKey(k => new { k.ReceiptDetailGuid, k.ServiceGuid });

                modelBuilder.Entity<ReceiptDetail>()
                    .HasMany(x => x.ServiceReceiptDetail)
                    .WithOne(x => x.ReceiptDetail)
                    .HasForeignKey(x => x.ReceiptDetailGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Product>()
                    .HasMany(x => x.ServiceRecieptDetail)
                    .WithOne(x => x.Product)
                    .HasForeignKey(x => x.ServiceGuid)
                    .OnDeleteNoAction();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }

        public virtual DbSet<PardakhtChequeEntezami> PardakhtChequeEntezami { get; set; }
        /// <summary>
        /// Gives each PardakhtChequeEntezami a cashier, a credit and a debit Moein, a credit and a
        /// debit Tafsil, and one cheque.
        /// </summary>
        public void OnModelCreatingPardakhtChequeEntezami(ModelBuilder modelBuilder)
        {
            try
            {

                // Moein and Tafsil each reach PardakhtChequeEntezami by a credit key and a debit
                // key, so all four links are declared separately and each uses its own foreign key
                // column.
                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.PardakhtChequeEntezamiCredit)
                    .WithOne(x => x.CreditMoeinItem)
                    .HasForeignKey(x => x.CreditMoeinGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Moein>()
                    .HasMany(x => x.PardakhtChequeEntezamiDebit)
                    .WithOne(x => x.DebitMoeinItem)
                    .HasForeignKey(x => x.DebitMoeinGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.PardakhtChequeEntezamiCredit)
                    .WithOne(x => x.CreditTafsilItem)
                    .HasForeignKey(x => x.CreditTafsilGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>()
                    .HasMany(x => x.PardakhtChequeEntezamiDebit)
                    .WithOne(x => x.DebitTafsilItem)
                    .HasForeignKey(x => x.DebitTafsilGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Cashier>()
                    .HasMany(x => x.PardakhtChequeEntezami)
                    .WithOne(x => x.CashierItem)
                    .HasForeignKey(x => x.CashierGuid)
                    .OnDeleteNoAction();

                // One-to-one link; the generic HasForeignKey marks PardakhtChequeEntezami as the
                // dependent side holding ChequeGuid, which EF Core cannot infer for a one-to-one.
                modelBuilder.Entity<JallaLio.Entities.Details.PardakhtCheckSh>()
                    .HasOne(x => x.PardakhtChequeEntezami).WithOne(x => x.ChequeItem)
                    .HasForeignKey<PardakhtChequeEntezami>(q => q.ChequeGuid)
                    .OnDeleteNoAction();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }

        /// <summary>
        /// Exposes ReceptionChequeEntezami for querying; its relationships are not configured in
        /// this part of the class.
        /// </summary>
        public virtual DbSet<ReceptionChequeEntezami> ReceptionChequeEntezami { get; set; }

    }
}
