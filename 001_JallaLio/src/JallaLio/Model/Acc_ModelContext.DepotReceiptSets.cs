/*
 * Declares the Moein, DepotReceipt and DepotReceiptDetail sets with no configuration here; Moein's
 * link to customer groups is set in OnModelCreatingCustomerGroup.
 */
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext:BaseModelContext
    {
      

        public virtual DbSet<Moein> Moein { get; set; }

        #region Depot Section

        public virtual DbSet<DepotReceipt> DepotReceipt { get; set; }
        public virtual DbSet<DepotReceiptDetail> DepotReceiptDetail { get; set; }

        #endregion
    }
}
