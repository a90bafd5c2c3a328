/*
 * Maps open invoices, reservations and tax classes to Entity Framework Core tables. It declares
 * their DbSets and three OnModelCreating methods that register composite keys, unique and filtered
 * indexes, and one-to-many relations on the ModelBuilder they are given. Each method wraps all of
 * its configuration in one try block, so an exception is logged and the rest of that method's
 * configuration is skipped while model building goes on. The methods only record configuration, so
 * they take effect only if they run while the model is being built.
 */
#region using

using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Cheque;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;
using SharedAccEntityFramworkPersistence.Entities.Accounting.ReservationClass;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Tax;
using System;

#endregion using

namespace JallaLio.Model
{



    public partial class Acc_ModelContext : BaseModelContext
    {

        public virtual DbSet<OpenInvoice> OpenInvoice { get; set; }
        /// <summary>
        /// Join row that links an open invoice to an order. Its key is the (InvoiceGuid, OrderGuid)
        /// pair set in OnModelCreatingOpenInvoice.
        /// </summary>
        public virtual DbSet<OpenInvoiceOrderRelation> OpenInvoiceOrderRelation { get; set; }
        public virtual DbSet<OpenInvoicePlacementRelation> OpenInvoicePlacementRelation { get; set; }
        /// <summary>
        /// Join row that links a placement to an order. It is keyed by the (PlacementGuid,
        /// OrderGuid) pair.
        /// </summary>
        public virtual DbSet<PlacementOrderRelation> PlacementOrderRelation { get; set; }



        #region OpenInvoice
        public void OnModelCreatingOpenInvoice(ModelBuilder modelBuilder)
        {
            #region OpenInvoice

            // If any call below throws, every later relation in this block is left off the model.
            // The error is only logged, and building continues.
            try
            {
                // A composite key allows one row per invoice-order pair. Saving a second row with
                // the same two Guids breaks the primary key.
                modelBuilder.Entity<OpenInvoiceOrderRelation>()
                            .HasKey(k => new { k.InvoiceGuid, k.OrderGuid });

                modelBuilder.Entity<OpenInvoicePlacementRelation>()
                            .HasKey(k => new { k.InvoiceGuid, k.PlacementGuid });

                modelBuilder.Entity<PlacementOrderRelation>()
                            .HasKey(k => new { k.PlacementGuid, k.OrderGuid });



                // One Tafsil owns many open invoices through OpenInvoice.TafsilGuid. Cashier,
                // Reception and Pardakht below follow the same shape with their own Guid columns.
                modelBuilder.Entity<Tafsil>()
                                    .HasMany(x => x.OpenInvoices)
                                    .WithOne(x => x.TafsilItem)
                                    .HasForeignKey(x => x.TafsilGuid)
                                    .OnDeleteNoAction();


                modelBuilder.Entity<Cashier>()
                                    .HasMany(x => x.OpenInvoices)
                                    .WithOne(x => x.CashierItem)
                                    .HasForeignKey(x => x.CashierGuid)
                                    .OnDeleteNoAction();

                modelBuilder.Entity<Reception>()
                             .HasMany(x => x.OpenInvoices)
                             .WithOne(x => x.ReceptionItem)
                             .HasForeignKey(x => x.ReceptionGuid)
                             .OnDeleteNoAction();


                modelBuilder.Entity<Pardakht>()
                            .HasMany(x => x.OpenInvoices)
                            .WithOne(x => x.PardakhtItem)
                            .HasForeignKey(x => x.PardakhtGuid)
                            .OnDeleteNoAction();

                // This and the Order mapping below make OpenInvoiceOrderRelation a many-to-many
                // bridge. Each join row points to its invoice through InvoiceGuid and to its order
                // through OrderGuid.
                modelBuilder.Entity<OpenInvoice>()
                            .HasMany(x => x.OrderRelation)
                            .WithOne(x => x.MasterItem)
                            .HasForeignKey(x => x.InvoiceGuid)
                            .OnDeleteNoAction();



                modelBuilder.Entity<Order>()
                            .HasMany(x => x.OrderRelation)
                            .WithOne(x => x.OrderItem)
                            .HasForeignKey(x => x.OrderGuid)
                            .OnDeleteNoAction();




                // A second bridge, OpenInvoicePlacementRelation, joins invoices to placements. It
                // reuses InvoiceGuid as the invoice side.
                modelBuilder.Entity<OpenInvoice>()
                            .HasMany(x => x.PlacementRelation)
                            .WithOne(x => x.MasterItem)
                            .HasForeignKey(x => x.InvoiceGuid)
                            .OnDeleteNoAction();


                modelBuilder.Entity<Placement>()
                                    .HasMany(x => x.PlacementRelation)
                                    .WithOne(x => x.PlacementItem)
                                    .HasForeignKey(x => x.PlacementGuid)
                                    .OnDeleteNoAction();


        

                // PlacementOrderRelation joins orders and placements directly, independent of any
                // invoice. The Placement mapping that follows supplies its other side.
                modelBuilder.Entity<Order>()
                   .HasMany(x => x.PlacementOrderRelation)
                   .WithOne(x => x.OrderItem)
                   .HasForeignKey(x => x.OrderGuid)
                   .OnDeleteNoAction();


                            modelBuilder.Entity<Placement>()
                                                .HasMany(x => x.PlacementOrderRelation)
                                                .WithOne(x => x.PlacementItem)
                                                .HasForeignKey(x => x.PlacementGuid)
                                                .OnDeleteNoAction();


            }
            catch (Exception ex) 
            {
                // The exception is swallowed here, so the context still builds with an incomplete
                // open-invoice model.
                WebErrorLog.Instance.StartLog(ex);
            }
            #endregion OpenInvoice
        }
        #endregion OpenInvoice



        #region Reservation
        public virtual DbSet<Reservation> Reservation { get; set; }
        public virtual DbSet<ReservationDetail> ReservationDetail { get; set; }
        /// <summary>
        /// Configures reservations and their detail lines. It uses the same all-or-rest-skipped
        /// try/catch pattern as the open-invoice method.
        /// </summary>
        public void OnModelCreatingReservation(ModelBuilder modelBuilder)
        {
            #region Reservation

            try
            {
                // Reservation numbers must be unique. A second reservation with an existing Number
                // is rejected by the database when it is saved.
                modelBuilder.Entity<Reservation>()
                             .HasIndex(q => q.Number)
                             .IsUnique(true);

                modelBuilder.Entity<Tafsil>()
                            .HasMany(x => x.Reservation)
                            .WithOne(x => x.TafsilItem)
                            .HasForeignKey(x => x.TafsilGuid)
                            .OnDeleteNoAction();

                // An order relates to reservations at two levels: here through
                // Reservation.OrderGuid, and again through ReservationDetail.OrderGuid further
                // down.
                modelBuilder.Entity<Order>()
                            .HasMany(x => x.Reservation)
                            .WithOne(x => x.OrderItem)
                            .HasForeignKey(x => x.OrderGuid)
                            .OnDeleteNoAction();



                modelBuilder.Entity<Cashier>()
                            .HasMany(x => x.Reservation)
                            .WithOne(x => x.CashierItem)
                            .HasForeignKey(x => x.CashierGuid)
                            .OnDeleteNoAction();

                modelBuilder.Entity<Reception>()
                            .HasMany(x => x.Reservation)
                            .WithOne(x => x.ReceptionItem)
                            .HasForeignKey(x => x.ReceptionGuid)
                            .OnDeleteNoAction();


                // Detail lines hang off their reservation through MasterGuid. Each detail can also
                // point to a Placement and an Order.
                modelBuilder.Entity<Reservation>()
                            .HasMany(x => x.Details)
                            .WithOne(x => x.MasterItem)
                            .HasForeignKey(x => x.MasterGuid)
                            .OnDeleteNoAction();

                modelBuilder.Entity<Placement>()
                            .HasMany(x => x.ReservationDetail)
                            .WithOne(x => x.PlacementItem)
                            .HasForeignKey(x => x.PlacementGuid)
                            .OnDeleteNoAction();

                modelBuilder.Entity<Order>()
                            .HasMany(x => x.ReservationDetail)
                            .WithOne(x => x.OrderItem)
                            .HasForeignKey(x => x.OrderGuid)
                            .OnDeleteNoAction();

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            #endregion Reservation
        }
        #endregion Reservation



        public virtual DbSet<TaxClass> Tax { get; set; }
        public virtual DbSet<TaxClassDetail> TaxDetail { get; set; }
        #region Tax
        /// <summary>
        /// Configures tax classes, the products that use them and their detail rows.
        /// </summary>
        public void OnModelCreatingTax(ModelBuilder modelBuilder)
        {
            try
            {
                // Name and Slug get two separate unique indexes. Each must be unique on its own,
                // so two classes sharing only a Slug still conflict.
                modelBuilder.Entity<TaxClass>()
                                .HasIndex(p => p.Name)
                                .IsUnique(true);

                modelBuilder.Entity<TaxClass>()
                                .HasIndex(p => p.Slug)
                                .IsUnique(true);

                //TaxClass

                modelBuilder.Entity<TaxClass>()
                            .HasMany(x => x.Products)
                            .WithOne(x => x.TaxItem)
                            .HasForeignKey(x => x.TaxGuid)
                            .OnDeleteNoAction();


                // Tax details attach to their class through MasterGuid. This is the same
                // master/detail shape as Reservation.Details.
                modelBuilder.Entity<TaxClass>()
                             .HasMany(x => x.Details)
                             .WithOne(x => x.MasterItem)
                             .HasForeignKey(x => x.MasterGuid)
                             .OnDeleteNoAction();



                // A filtered index holds only tax classes whose ServerStatus is 0 or 3, and it
                // carries Guid as an included column. A query that filters on those statuses and
                // reads only Guid can then be answered from the index alone. nameof keeps the
                // filter text tied to the property name. The square-bracket quoting is SQL Server
                // syntax.
                modelBuilder.Entity<TaxClass>()
                            .HasIndex(p => p.ServerStatus)
                            .HasFilter($"[{nameof(TaxClass.ServerStatus)}] IN (0,3)")
                            .IncludeProperties(p => p.Guid);

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion Tax

            #region ChequeMOperation
            /// <summary>
            /// Cheque operations are exposed as a DbSet. None of the methods in this part
            /// configures them.
            /// </summary>
            public virtual DbSet<ChequeMOperation> ChequeMOperation { get; set; }

            #endregion ChequeMOperation


        }
}
