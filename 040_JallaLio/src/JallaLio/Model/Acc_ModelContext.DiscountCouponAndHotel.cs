/*
 * Configures the Entity Framework Core model for coupon discounts and for hotel receipts,
 * placements and facilities, and exposes DbSets for several of these tables. Each OnModelCreating
 * method takes the shared ModelBuilder and declares one-to-many relationships with explicit
 * foreign keys, applying OnDeleteNoAction to each one. Link tables get composite primary keys.
 * Every method wraps its configuration in try/catch and only logs failures through Serilog, so one
 * failing method does not stop the others.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using System;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Gift;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using Entity = JallaLio.Entities.Order;
using PacketParser;

namespace JallaLio.Model
{
	public partial class Acc_ModelContext : BaseModelContext
	{
		#region DiscountCoupon

		/// <summary>
		/// Links a coupon discount to its detail rows through MasterGuid. It also links each detail
		/// to an optional Gift through GiftGuid, and each coupon discount to a Cashier through
		/// CashierGuid.
		/// </summary>
		public void OnModelCreatingDiscountCoupon(ModelBuilder modelBuilder)
		{
			// Any exception is logged and swallowed, so the model may be built without the
			// relationships that come after the failing statement.
			try
			{
				modelBuilder.Entity<CouponDiscount>().HasMany(x => x.CouponDiscountDetails).WithOne(x => x.Master)
				   .HasForeignKey(r => r.MasterGuid).OnDeleteNoAction();

				modelBuilder.Entity<Gift>().HasMany(x => x.CouponDiscountDetail).WithOne(x => x.Gift)
					   .HasForeignKey(r => r.GiftGuid).OnDeleteNoAction();

				modelBuilder.Entity<Cashier>().HasMany(x => x.CouponDiscounts).WithOne(x => x.Cashier)
					   .HasForeignKey(r => r.CashierGuid).OnDeleteNoAction();


			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public virtual DbSet<CustomerCouponRelation> CustomerCouponRelation { get; set; }
		public void OnModelCreatingCustomerCouponRelation(ModelBuilder modelBuilder)
		{
			try
			{
				// The composite key makes this a link table: a given customer can be tied to a
				// given coupon detail once only, so a second row with the same pair of Guids
				// breaks the key.
				modelBuilder.Entity<CustomerCouponRelation>().HasKey(q => new {q.CustomerGuid,q.DiscountCouponDetailGuid});
				modelBuilder.Entity<Customer>().HasMany(x => x.CustomerCouponRelation)
				   .WithOne(x => x.Customer)
				   .HasForeignKey(r => r.CustomerGuid).OnDeleteNoAction();

				modelBuilder.Entity<CouponDiscountDetail>().HasMany(x => x.CustomerCouponRelation)
				   .WithOne(x => x.Coupon)
				   .HasForeignKey(r => r.DiscountCouponDetailGuid).OnDeleteNoAction();


			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}


		public virtual DbSet<ProductCouponRelation> ProductCouponRelation { get; set; }
        public void OnModelCreatingProductCouponRelation(ModelBuilder modelBuilder)
        {
            try
            {
                // Same pattern as the customer link: the pair (ProductGuid,
                // DiscountCouponDetailGuid) is the key, so each product and coupon-detail pair
                // appears at most once.
                modelBuilder.Entity<ProductCouponRelation>().HasKey(q => new { q.ProductGuid, q.DiscountCouponDetailGuid });
                modelBuilder.Entity<Product>().HasMany(x => x.ProductCouponRelation)
                   .WithOne(x => x.Product)
                   .HasForeignKey(r => r.ProductGuid).OnDeleteNoAction();

                modelBuilder.Entity<CouponDiscountDetail>().HasMany(x => x.ProductCouponRelation)
                   .WithOne(x => x.Coupon)
                   .HasForeignKey(r => r.DiscountCouponDetailGuid).OnDeleteNoAction();


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Hotel

		public virtual DbSet<Receipt> Receipt { get; set; }
		public virtual DbSet<ReceiptDetail> ReciptDetals { get; set; }

		public void OnModelCreatingReceipt(ModelBuilder modelBuilder)
		{
			try
			{
				// Receipt points to Tafsil twice, through CustomerGuid and PresenterGuid. With two
				// foreign keys to the same type, the model cannot tell which navigation goes with
				// which key. Naming each navigation pair and key explicitly removes that
				// ambiguity.
				modelBuilder.Entity<Tafsil>().HasMany(x => x.Receipts).WithOne(x => x.Tafsil)
					.HasForeignKey(r => r.CustomerGuid).OnDeleteNoAction();

				modelBuilder.Entity<Tafsil>().HasMany(x => x.ReceiptsPresentor).WithOne(x => x.PresenterTafsil)
					.HasForeignKey(r => r.PresenterGuid).OnDeleteNoAction();

				// Entity is the alias for JallaLio.Entities.Order declared in the usings, so this
				// links orders to their receipts through OrderGuid.
				modelBuilder.Entity<Entity>().HasMany(x => x.Receipts).WithOne(x => x.Order)
					.HasForeignKey(r => r.OrderGuid).OnDeleteNoAction();

				modelBuilder.Entity<Receipt>().HasMany(x => x.ReceiptDetails).WithOne(x => x.Master)
					.HasForeignKey(r => r.MasterGuid).OnDeleteNoAction();

				// Each receipt detail line refers to one Placement through PlacementGuid, while
				// its parent receipt is reached through MasterGuid.
				modelBuilder.Entity<Placement>().HasMany(x => x.ReciptDetails).WithOne(x => x.placement)
					.HasForeignKey(r => r.PlacementGuid).OnDeleteNoAction();


			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}


		public virtual DbSet<Hall> Hall { get; set; }

		public virtual DbSet<Placement> Placement { get; set; }
		public virtual DbSet<PlacementFacilitiesRelation> PlacementFacilitieRelation { get; set; }
		public virtual DbSet<Facilities> Facilities { get; set; }

		public void OnModelCreatingPlacement(ModelBuilder modelBuilder)
		{
			try
			{

				// A Hall owns its placements through MasterGuid. Each placement also belongs to a
				// ProductGroup through GroupGuid.
				modelBuilder.Entity<Hall>().HasMany(x => x.Placement).WithOne(x => x.Master)
					.HasForeignKey(r => r.MasterGuid).OnDeleteNoAction();

				modelBuilder.Entity<ProductGroup>().HasMany(x => x.Placements).WithOne(x => x.ProductGroup)
					.HasForeignKey(r => r.GroupGuid).OnDeleteNoAction();

				modelBuilder.Entity<Placement>().HasMany(x => x.PlacementFacilities).WithOne(x => x.Room)
					.HasForeignKey(r => r.PlacementGuid).OnDeleteNoAction();

				modelBuilder.Entity<Facilities>().HasMany(x => x.PlacementFacilities).WithOne(x => x.Facility)
					.HasForeignKey(r => r.FacilitiesGuid).OnDeleteNoAction();


				// PlacementFacilitiesRelation joins placements and facilities many-to-many. Its
				// key is the pair of the two foreign keys configured just above.
				modelBuilder.Entity<PlacementFacilitiesRelation>().HasKey(k => new { k.PlacementGuid, k.FacilitiesGuid });


			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public virtual DbSet<CustomerReceiptRelation> CustomerReciptRelation { get; set; }

		public void OnModelCreatingCustomerReceiptRelation(ModelBuilder modelBuilder)
		{
			try
			{
				// Keyed by the (CustomerGuid, ReceiptGuid) pair, so a customer is attached to a
				// given receipt at most once.
				modelBuilder.Entity<CustomerReceiptRelation>().HasKey(k => new { k.CustomerGuid, k.ReceiptGuid });
				modelBuilder.Entity<Customer>().HasMany(x => x.CustomerReceipt).WithOne(x => x.Customer)
				  .HasForeignKey(r => r.CustomerGuid).OnDeleteNoAction();

				modelBuilder.Entity<Receipt>().HasMany(x => x.CustomerReceipt).WithOne(x => x.Receipt)
					.HasForeignKey(r => r.ReceiptGuid).OnDeleteNoAction();

			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
		#endregion
	}
}
