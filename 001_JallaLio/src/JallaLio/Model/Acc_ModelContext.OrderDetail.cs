/*
 * Configures how order lines relate to the rest of the model. Each OrderDetail points through a
 * Guid foreign key to its Order, Product, Depot, ProductVahed, DecimalEntity, a Tafsil and a
 * discount coupon line, and it can point to another OrderDetail as reference or group. The
 * MasterGuid index supports loading the lines of one order. Every relationship is declared from
 * the principal side with a named collection and back-navigation, so both ends stay paired.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Details;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;
using System;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<OrderDetail> OrderDet { get; set; }
        public void OnModelCreatingOrderDetail(ModelBuilder modelBuilder)
        {
            try
            {
                //indexes
                modelBuilder.Entity<OrderDetail>().HasIndex(p => p.MasterGuid);
                //FK
                modelBuilder.Entity<Order>().HasMany<OrderDetail>(x => x.OrderDetailItem).WithOne(x => x.OrderItem).HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();
                modelBuilder.Entity<Product>().HasMany<OrderDetail>(x => x.OrderDetails).WithOne(x => x.ProductItem).HasForeignKey(x => x.ProductGuid).OnDeleteNoAction(); ;
                modelBuilder.Entity<Depot>().HasMany<OrderDetail>(x => x.OrderDetailItem).WithOne(x => x.DepotItem).HasForeignKey(x => x.DepotGuid).OnDeleteNoAction();
                modelBuilder.Entity<ProductVahed>().HasMany<OrderDetail>(x => x.OrderDetailItem).WithOne(x => x.VahedItem).HasForeignKey(x => x.VGuid).OnDeleteNoAction();
                modelBuilder.Entity<DecimalEntity>().HasMany<OrderDetail>(x => x.OrderDetailItem).WithOne(x => x.DecimalItem).HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>().HasMany<OrderDetail>(x => x.ProductOrder).WithOne(x => x.ProductTafsilItem).HasForeignKey(x => x.ProductTafsilGuid).OnDeleteNoAction();

                // ReferenceGuid links a line to another row of the same table, and ReferenceDetail
                // lists the lines pointing back to it. The grouping relation below is a second,
                // separate self-link through GrouppingGuid, with its own navigation pair.
                modelBuilder.Entity<OrderDetail>().HasMany<OrderDetail>(x => x.ReferenceDetail).WithOne(x => x.Reference).HasForeignKey(x => x.ReferenceGuid).OnDeleteNoAction();

                modelBuilder.Entity<CouponDiscountDetail>().HasMany<OrderDetail>(x => x.OrderDetails).WithOne(x => x.Coupon).HasForeignKey(x => x.DicountCouponDetailGuid).OnDeleteNoAction();

                //Grouping
                modelBuilder.Entity<OrderDetail>().HasMany<OrderDetail>(x => x.GrouppedDetail).WithOne(x => x.Group).HasForeignKey(x => x.GrouppingGuid).OnDeleteNoAction();
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so mappings after the failing call are not
                // applied.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
            }
        }
    }
}
