/*
 * Configures the Entity Framework Core model for orders, GPS records and full-text words on the
 * shared accounting context. OnModelCreatingOrder and OnModelCreatingGps each take the
 * ModelBuilder passed in by the caller and add indexes, a column default and relationships to it.
 * Each method wraps its whole body in one try block, so an exception stops the remaining
 * configuration lines of that method and is logged instead of being rethrown.
 */
#region  پردازش عملیات پشتیبانی نرم افزار حسابداری
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
#endregion
namespace JallaLio.Model
{
    #region Acc_ModelContext
    public partial class Acc_ModelContext : BaseModelContext
    {
        #region  Order
        public void OnModelCreatingOrder(ModelBuilder modelBuilder)
        {
            try
            {
                // Each HasIndex call adds a separate database index; the anonymous-type form is
                // needed even for the single DeliveryStatus column.
                modelBuilder.Entity<Order>().HasIndex(p => new { p.DeliveryStatus });
                modelBuilder.Entity<Order>().HasIndex(p => new { p.FactorType, p.Date });
                // The database rejects a second row with the same FactorType, Id2 and Status, so
                // one FactorType and Id2 pair can repeat only under a different Status value.
                modelBuilder.Entity<Order>().HasIndex(p => new { p.FactorType, p.Id2, p.Status }).IsUnique(true);
                // The database supplies DateUtc from getdate() only when an insert sends no value
                // for it.
                modelBuilder.Entity<Order>().Property(p => p.DateUtc).HasDefaultValueSql("getdate()");
                // Order holds many separate foreign keys to Moein, one per role such as product,
                // service, discount, fare, tax, Hazine1 to Hazine4 and B1 to B4. Each relationship
                // therefore names its own collection on Moein, its own reference on Order and its
                // own key property, so adding a role means adding all three and a matching line
                // here.
                modelBuilder.Entity<Moein>().HasMany(x => x.MoeinOrder).WithOne(x => x.MoeinItem).HasForeignKey(x => x.MoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.ProductOrder).WithOne(x => x.ProductMoeinItem).HasForeignKey(x => x.ProductMoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.ServiceOrder).WithOne(x => x.ServiceMoeinItem).HasForeignKey(x => x.ServiceMoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.DiscountOrder).WithOne(x => x.DiscountMoeinItem).HasForeignKey(x => x.DiscountMoeinGuid).OnDeleteNoAction();

                // Tafsil follows the same pattern as Moein, with one collection and foreign key
                // per role on Order.
                modelBuilder.Entity<Tafsil>().HasMany(x => x.TafsilOrder).WithOne(x => x.TafsilItem).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.DiscountOrder).WithOne(x => x.DiscountTafsilItem).HasForeignKey(x => x.DiscountTafsilGuid).OnDeleteNoAction();
                // The key column on Order for the cashier is UserAccGuid, not a name built from
                // Cashier.
                modelBuilder.Entity<Cashier>().HasMany(x => x.CashierOrder).WithOne(x => x.CashierItem).HasForeignKey(x => x.UserAccGuid).OnDeleteNoAction();

                modelBuilder.Entity<Moein>().HasMany(x => x.FareOrder).WithOne(x => x.FareMoeinItem).HasForeignKey(x => x.FareMoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.AvarezOrder).WithOne(x => x.AvarezMoeinItem).HasForeignKey(x => x.AvarezMoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.TaxOrder).WithOne(x => x.TaxMoeinItem).HasForeignKey(x => x.TaxMoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.Hazine4Order).WithOne(x => x.Hazine4MoeinItem).HasForeignKey(x => x.HazineMoeinGuid4).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.Hazine1Order).WithOne(x => x.Hazine1MoeinItem).HasForeignKey(x => x.HazineMoeinGuid1).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.Hazine2Order).WithOne(x => x.Hazine2MoeinItem).HasForeignKey(x => x.HazineMoeinGuid2).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.Hazine3Order).WithOne(x => x.Hazine3MoeinItem).HasForeignKey(x => x.HazineMoeinGuid3).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.B1Order).WithOne(x => x.B1MoeinItem).HasForeignKey(x => x.B1MoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.B2Order).WithOne(x => x.B2MoeinItem).HasForeignKey(x => x.B2MoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.B3Order).WithOne(x => x.B3MoeinItem).HasForeignKey(x => x.B3MoeinGuid).OnDeleteNoAction();
                modelBuilder.Entity<Moein>().HasMany(x => x.B4Order).WithOne(x => x.B4MoeinItem).HasForeignKey(x => x.B4MoeinGuid).OnDeleteNoAction();

                modelBuilder.Entity<Tafsil>().HasMany(x => x.FareOrder).WithOne(x => x.FareTafsilItem).HasForeignKey(x => x.FareTafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.AvarezOrder).WithOne(x => x.AvarezTafsilItem).HasForeignKey(x => x.AvarezTafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.Hazine1Order).WithOne(x => x.Hazine1TafsilItem).HasForeignKey(x => x.HazineTafsilGuid1).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.Hazine2Order).WithOne(x => x.Hazine2TafsilItem).HasForeignKey(x => x.HazineTafsilGuid2).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.Hazine3Order).WithOne(x => x.Hazine3TafsilItem).HasForeignKey(x => x.HazineTafsilGuid3).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.Hazine4Order).WithOne(x => x.Hazine4TafsilItem).HasForeignKey(x => x.HazineTafsilGuid4).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.B1Order).WithOne(x => x.B1TafsilItem).HasForeignKey(x => x.B1TafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.B2Order).WithOne(x => x.B2TafsilItem).HasForeignKey(x => x.B2TafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.B3Order).WithOne(x => x.B3TafsilItem).HasForeignKey(x => x.B3TafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.B4Order).WithOne(x => x.B4TafsilItem).HasForeignKey(x => x.B4TafsilGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.TaxOrder).WithOne(x => x.TaxTafsilItem).HasForeignKey(x => x.TaxTafsilGuid).OnDeleteNoAction();

                // This filtered index covers only orders whose ServerStatus is 0 or 3, whose
                // IsTemp is false and whose Status is true. Including Guid lets a query on that
                // set read Guid from the index alone. The filter is raw SQL, so renaming any of
                // these columns requires editing the string too.
                modelBuilder.Entity<Order>().HasIndex(p => p.ServerStatus).HasFilter("[ServerStatus] IN (0,3) and IsTemp='false' and Status='true'").IncludeProperties(p => p.Guid);
            }
            catch (System.Exception b)
            {
                // On failure only the exception and the method name are logged, and the model is
                // left with whatever lines ran before the error.
                WebErrorLog.Instance.StartLog(b, "", "OnModelCreatingOrder", @"D:\Projects\IXRIVAN\WebService_Team\WebService\SharedAccEntityFramworkPersistence\Model\AccountingConfigs\Order\OrderModelContext.cs", 64);
            }
        }
        #endregion
        #region  Gps
        /// <summary>
        /// Exposes the Gps entity set; the full type name is used because the set property has the
        /// same name.
        /// </summary>
        public virtual DbSet<Entities.Gps> Gps { get; set; }

        public void OnModelCreatingGps(ModelBuilder modelBuilder)
        {
            try
            {
                // ServerStatus is the only index defined for Gps here.
                modelBuilder.Entity<Entities.Gps>().HasIndex(p => new { p.ServerStatus });
            }
            catch (System.Exception b)
            {
                WebErrorLog.Instance.StartLog(b, "", "OnModelCreatingGps", @"D:\Projects\IXRIVAN\WebService_Team\WebService\SharedAccEntityFramworkPersistence\Model\AccountingConfigs\GpsModelContext.cs", 23);
            }
        }
        #endregion
        #region FullText Filter
        /// <summary>
        /// Exposes the FullTextWords entity set; nothing in this file configures its columns or
        /// indexes.
        /// </summary>
        public virtual DbSet<FullTextWords> FullTextWords { get; set; }
        #endregion
    }
    #endregion
}
