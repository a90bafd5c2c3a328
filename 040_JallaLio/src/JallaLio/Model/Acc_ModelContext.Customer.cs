/*
 * Registers the Customer and CustomerRole sets and configures Customer indexes plus its links to
 * title, group, role and visitor area, each through a Guid column on Customer. Unlike its sibling
 * configuration methods, this one logs a failure and then rethrows it, so the error stops model
 * building instead of being swallowed.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Customer;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext
    {
        public virtual DbSet<Customer> Customers { get; set; }
        public virtual DbSet<CustomerRole> CustomerRole { get; set; }

        public void OnModelCreatingCustomer(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Customer>().HasIndex(p => p.ServerStatus);
                // The filter lets any number of rows leave User null while non-null values must
                // stay unique. User is bracket-quoted because it is a reserved word in SQL Server
                // syntax.
                modelBuilder.Entity<Customer>().HasIndex(p => new { p.User }).HasFilter("[User] IS NOT NULL").IsUnique(true);
                modelBuilder.Entity<Customer>().HasIndex(p => new { p.Email }).HasFilter("Email IS NOT NULL").IsUnique(true);
                
                modelBuilder.Entity<CustomerTitle>().HasMany(x=>x.Customers).WithOne(x=>x.CusTitle).HasForeignKey(x=>x.TitleGuid).OnDeleteNoAction();
                modelBuilder.Entity<CustomerGroup>().HasMany(x => x.Customers).WithOne(x => x.CusGroup).HasForeignKey(x => x.GroupGuid).OnDeleteNoAction();
                modelBuilder.Entity<SharedAccEntityFramworkPersistence.Entities.Customer.CustomerRole>().HasMany(x => x.Customers).WithOne(x => x.Role).HasForeignKey(x => x.RoleGuid).OnDeleteNoAction();
                modelBuilder.Entity<VisitorArea>().HasMany(x => x.Customers).WithOne(x => x.VisitorArea).HasForeignKey(x => x.AreaGuid).OnDeleteNoAction();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
