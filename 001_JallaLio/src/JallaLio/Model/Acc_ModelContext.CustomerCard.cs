/*
 * Maps each CusCard to one Customer through CusGuid, so a customer can have many cards; card rows
 * are read through the CustomerCard set.
 */
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<CusCard> CustomerCard { get; set; }

        public void OnModelCreatingCustomerCard(ModelBuilder modelBuilder)
        {
            try
            {
                #region
                modelBuilder.Entity<Customer>()
                    .HasMany(x => x.CusCard)
                    .WithOne(x => x.Customers)
                    .HasForeignKey(x => x.CusGuid).OnDeleteNoAction();
                #endregion
            }
            catch (System.Exception ex)
            {
                // The exception is logged but not rethrown, so the method returns normally with
                // the relationship left unconfigured.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
