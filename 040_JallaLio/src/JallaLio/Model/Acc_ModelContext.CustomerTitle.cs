/*
 * Registers customer titles and enforces unique title names through a unique index on Name.
 * Customer rows reference titles through TitleGuid, as configured in OnModelCreatingCustomer.
 */
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using Serilog;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext
    {
        public virtual DbSet<CustomerTitle> CustomersTitle { get; set; }
      
        public void OnModelCreatingCustomerTitle(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<CustomerTitle>().HasIndex(p => p.Name).IsUnique(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
