/*
 * Registers the card set and ties each CusCard to one Customer through CusGuid. If configuration
 * throws, the error is logged and the method returns without rethrowing.
 */
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using Serilog;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext
    {
        public virtual DbSet<CusCard> CustomerCard { get; set; }

        public void OnModelCreatingCustomerCard(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Customer>().HasMany(x => x.CusCard).WithOne(x => x.Customers).HasForeignKey(x => x.CusGuid).OnDeleteNoAction();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
