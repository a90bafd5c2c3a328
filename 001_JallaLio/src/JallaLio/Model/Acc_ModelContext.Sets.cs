using Microsoft.EntityFrameworkCore;
using SharedAccEntityFramworkPersistence.Entities.Accounting.OrderClass;

namespace JallaLio.Model
{
    /// <summary>
    /// The sets the repositories read by these names: the tax-office send log (Add_TaxOrderLog) and
    /// the coupon share of each order line.
    /// </summary>
    public partial class Acc_ModelContext
    {
        public virtual DbSet<TaxOrderLog> TaxOrderLog { get; set; }
        public virtual DbSet<OrderDetailCouponCalculation> OrderDetailCouponCalculation { get; set; }
        /// <summary>The other delivery addresses of customers (CustomerAddressPersistenceRepository).</summary>
        public virtual DbSet<JallaLio.Entities.CustomerAddress> CustomerAddress { get; set; }
    }
}
