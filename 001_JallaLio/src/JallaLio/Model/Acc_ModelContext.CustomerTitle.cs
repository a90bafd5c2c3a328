/*
 * Makes CustomerTitle names unique and adds a ServerStatus index limited to values 0 and 3 that
 * also stores Guid. The link from titles to customers is configured in OnModelCreatingCustomer.
 */
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<CustomerTitle> CustomersTitle { get; set; }

        public void OnModelCreatingCustomerTitle(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<CustomerTitle>()
                    .HasIndex(p => p.Name)
                    .IsUnique();
                modelBuilder.Entity<CustomerTitle>()
                    .HasIndex(p => p.ServerStatus)
                    .HasFilter("[ServerStatus] IN (0,3)")
                    .IncludeProperties(p => p.Guid);
            }
            catch (System.Exception ex)
            {
                // Errors are logged only, and the caller continues as if configuration had
                // succeeded.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
