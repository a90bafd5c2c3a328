/*
 * Configures the Entity Framework Core model for cash, transfer and cheque reception rows and for
 * order details. Each method takes the ModelBuilder, indexes the child's MasterGuid column, then
 * declares one-to-many relationships from related entities to the child, each with an explicit
 * foreign key and OnDeleteNoAction. The methods share no state except the builder passed in. Each
 * wraps its calls in a try block that logs any exception through Serilog's static Log and returns,
 * so a failure skips the rest of that method but lets model building continue.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Details;

using PacketParser;

using Microsoft.EntityFrameworkCore;

using Serilog;

using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;

namespace JallaLio.Model;

public partial class Acc_ModelContext: BaseModelContext
{
    /// <summary>
    /// Cash reception rows hang off Reception through MasterGuid, and each row also points to one
    /// Tafsil, one Moein and one DecimalEntity through its own Guid column.
    /// </summary>
    public void OnModelCreatingReceptionNaqd(ModelBuilder modelBuilder)
    {
        try
        {
            // Indexes the column that joins to Reception, so loading all rows of one reception can
            // seek instead of scanning the table.
            modelBuilder.Entity<ReceptionNaghd>().HasIndex(p => p.MasterGuid);

            modelBuilder.Entity<Reception>()
                .HasMany(x => x.ReceptionNaghdItem)
                .WithOne(x => x.ReceptionItem)
                .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

            modelBuilder.Entity<Tafsil>()
                .HasMany(x => x.ReceptionNaghd)
                .WithOne(x => x.TafsilItem)
                .HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();

            modelBuilder.Entity<Moein>()
                .HasMany(x => x.ReceptionNaghd)
                .WithOne(x => x.MoeinItem)
                .HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();

            modelBuilder.Entity<DecimalEntity>()
                .HasMany(x => x.ReceptionNaghdItem)
                .WithOne(x => x.DeciamlItem)
                .HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();
        }
        catch (System.Exception ex)
        {
            // Because the exception is swallowed, a configuration error shows up only in the log;
            // the context is still built, without whatever came after the failing call.
            Log.Error(ex, "");
        }
    }

    public virtual DbSet<ReceptionHavale> ReceptionHavale { get; set; }

    /// <summary>
    /// Follows the same pattern as the cash method, but adds a second account pair (WageMoeinGuid,
    /// WageTafsilGuid) beside the main one.
    /// </summary>
    public void OnModelCreatingReceptionHavale(ModelBuilder modelBuilder)
    {
        try
        {
            modelBuilder.Entity<ReceptionHavale>().HasIndex(p => p.MasterGuid);

            modelBuilder.Entity<Reception>()
                .HasMany(x => x.ReceptionHavaleItem)
                .WithOne(x => x.ReceptionItem)
                .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

            modelBuilder.Entity<DecimalEntity>()
                .HasMany(x => x.ReceptionHavaleItem)
                .WithOne(x => x.DeciamlItem)
                .HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();

            // Moein and Tafsil each have two relationships to ReceptionHavale. With more than one
            // relationship between the same two types, EF Core cannot infer which navigation
            // matches which foreign key, so each pairing is stated explicitly.
            modelBuilder.Entity<Moein>()
                .HasMany(x => x.ReceptionHavaleWage)
                .WithOne(x => x.WageMoeinItem)
                .HasForeignKey(x => x.WageMoeinGuid).OnDeleteNoAction();

            modelBuilder.Entity<Moein>()
                .HasMany(x => x.ReceptionHavale)
                .WithOne(x => x.MoeinItem)
                .HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();

            modelBuilder.Entity<Tafsil>()
                .HasMany(x => x.ReceptionHavale)
                .WithOne(x => x.TafsilItem)
                .HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();

            modelBuilder.Entity<Tafsil>()
                .HasMany(x => x.ReceptionHavaleWage)
                .WithOne(x => x.WageTafsilItem)
                .HasForeignKey(x => x.WageTafsilGuid).OnDeleteNoAction();
        }
        catch (System.Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public virtual DbSet<ReceptionCheck> ReceptionCheck { get; set; }


    public void OnModelCreatingReceptionCheque(ModelBuilder modelBuilder)
    {
        try
        {
            modelBuilder.Entity<ReceptionCheck>().HasIndex(p => p.MasterGuid);

            // Column order matters here. Filters on Status, or on Status and Aval2re, can seek on
            // this index, while a filter on A2re_PardazandeTafsilGuid alone cannot. The explicit
            // name replaces the name EF would generate.
            modelBuilder.Entity<ReceptionCheck>().HasIndex(p => new { p.Status, p.Aval2re, p.A2re_PardazandeTafsilGuid })
                .HasName("IX_Acc_ReceptionCheque_Status_Aval2re_PardazandeTafsilGuid")
                .IsCluster(false);

            // The SQL default applies when an insert leaves out SayadiName. SayadiIdentity below
            // gets the same default.
            modelBuilder.Entity<ReceptionCheck>(q =>
                q.Property(r => r.SayadiName).HasDefaultValueSql("((''))"));

            modelBuilder.Entity<ReceptionCheck>(q =>
                q.Property(r => r.SayadiIdentity).HasDefaultValueSql("((''))"));




            modelBuilder.Entity<Reception>()
                .HasMany(x => x.ReceptionCheckMItem)
                .WithOne(x => x.ReceptionItem)
                .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();


            // The cashier is stored in UserGuid, so this foreign key is not named after the
            // Cashier type and has to be given explicitly.
            modelBuilder.Entity<Cashier>()
                .HasMany(x => x.CashierReceptionCheck)
                .WithOne(x => x.CashierItem)
                .HasForeignKey(x => x.UserGuid).OnDeleteNoAction();



            // Moein relates to ReceptionCheck in three roles: A2re_PardazandeMoeinGuid,
            // DebitMoeinGuid and CreditA2reMoeinGuid. Each role has its own collection on Moein.
            modelBuilder.Entity<Moein>()
                .HasMany(x => x.ReceptionCheck)
                .WithOne(x => x.A2re_MoeinItem)
                .HasForeignKey(x => x.A2re_PardazandeMoeinGuid).OnDeleteNoAction();

            modelBuilder.Entity<Moein>()
                .HasMany(x => x.DebitReceptionCheck)
                .WithOne(x => x.DebitMoein)
                .HasForeignKey(x => x.DebitMoeinGuid).OnDeleteNoAction();

            modelBuilder.Entity<Moein>()
                .HasMany(x => x.CreditReceptionCheck)
                .WithOne(x => x.CreditMoein)
                .HasForeignKey(x => x.CreditA2reMoeinGuid).OnDeleteNoAction();



            // Tafsil relates to ReceptionCheck in four roles: A2re_PardazandeTafsilGuid,
            // DebitTafsilGuid, VisitorGuid and CreditA2reTafsilGuid.
            modelBuilder.Entity<Tafsil>()
                .HasMany(x => x.ReceptionCheck)
                .WithOne(x => x.A2re_TafsilItem)
                .HasForeignKey(x => x.A2re_PardazandeTafsilGuid).OnDeleteNoAction();

            modelBuilder.Entity<Tafsil>()
                .HasMany(x => x.DebitReceptionCheck)
                .WithOne(x => x.DebitTafsil)
                .HasForeignKey(x => x.DebitTafsilGuid).OnDeleteNoAction();

            modelBuilder.Entity<Tafsil>()
                .HasMany(x => x.VisitorReceptionCheck)
                .WithOne(x => x.VisitorTafsil)
                .HasForeignKey(x => x.VisitorGuid).OnDeleteNoAction();

            modelBuilder.Entity<Tafsil>()
                .HasMany(x => x.CreditReceptionCheck)
                .WithOne(x => x.CreditTafsil)
                .HasForeignKey(x => x.CreditA2reTafsilGuid).OnDeleteNoAction();

        }
        catch (System.Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// The property name OrderDet differs from the type OrderDetail. By EF Core convention the
    /// table name comes from this property unless it is configured elsewhere.
    /// </summary>
    public virtual DbSet<OrderDetail> OrderDet { get; set; }

    /// <summary>
    /// Order details hang off Order through MasterGuid and point to Product, Depot, ProductVahed
    /// (via VGuid), DecimalEntity, a coupon detail and optionally another detail.
    /// </summary>
    public void OnModelCreatingOrderDetail(ModelBuilder modelBuilder)
    {
        try
        {
            modelBuilder.Entity<OrderDetail>().HasIndex(p => p.MasterGuid);

            modelBuilder.Entity<Order>()
                .HasMany(x => x.OrderDetailItem)
                .WithOne(x => x.OrderItem)
                .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

            modelBuilder.Entity<Product>()
                .HasMany(x => x.OrderDetails)
                .WithOne(x => x.ProductItem)
                .HasForeignKey(x => x.ProductGuid).OnDeleteNoAction();

            modelBuilder.Entity<Depot>()
                .HasMany(x => x.OrderDetailItem)
                .WithOne(x => x.DepotItem)
                .HasForeignKey(x => x.DepotGuid).OnDeleteNoAction();

            modelBuilder.Entity<ProductVahed>()
                .HasMany(x => x.OrderDetailItem)
                .WithOne(x => x.VahedItem)
                .HasForeignKey(x => x.VGuid).OnDeleteNoAction();

            modelBuilder.Entity<DecimalEntity>()
                .HasMany(x => x.OrderDetailItem)
                .WithOne(x => x.DecimalItem)
                .HasForeignKey(x => x.DecimalGuid).OnDeleteNoAction();

            // This is a self-referencing relationship: an OrderDetail may point through
            // ReferenceGuid to another OrderDetail, which lists such rows in ReferenceDetail.
            modelBuilder.Entity<OrderDetail>()
                .HasMany(x => x.ReferenceDetail)
                .WithOne(x => x.Reference)
                .HasForeignKey(x => x.ReferenceGuid).OnDeleteNoAction();

            // The foreign key property is spelled DicountCouponDetailGuid, and that spelling must
            // match the entity's property exactly.
            modelBuilder.Entity<CouponDiscountDetail>()
                .HasMany(x => x.OrderDetails)
                .WithOne(x => x.Coupon)
                .HasForeignKey(x => x.DicountCouponDetailGuid).OnDeleteNoAction();
        }
        catch (System.Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public virtual DbSet<AbadDet> AbadDets { get; set; }
    public virtual DbSet<OrderAbad> OrderAbads { get; set; }
}
