/*
 * Configures Customer's indexes and its foreign keys to titles, groups, roles and visitor areas on
 * the given model builder. Customer and CustomerRole rows are reached through the two sets
 * declared here. Unlike the sibling configuration methods, any exception is logged through
 * WebErrorLog and then rethrown, so a failing mapping stops model building.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Entities.Customer;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<Customer> Customers { get; set; }
        public virtual DbSet<CustomerRole> CustomerRole { get; set; }

        /// <summary>
        /// Exceptions are logged and rethrown.
        /// </summary>
        public void OnModelCreatingCustomer(ModelBuilder modelBuilder)
        {
            try
            {
                #region
                modelBuilder.Entity<Customer>()
                    .HasIndex(p => p.ServerStatus);
                // The index is unique only among rows where User is not null, so any number of
                // customers may have no User, but two customers can never share the same non-null
                // User.
                modelBuilder.Entity<Customer>()
                    .HasIndex(p => p.User)
                    .HasFilter("[User] IS NOT NULL")
                    .IsUnique();
                // Email follows the same rule: duplicates are rejected only between non-null
                // values.
                modelBuilder.Entity<Customer>()
                    .HasIndex(p => p.Email)
                    .HasFilter("Email IS NOT NULL")
                    .IsUnique();
                #endregion

                #region
                // Each relationship is configured from the one side. The foreign key lives on
                // Customer: TitleGuid here, and GroupGuid, RoleGuid and AreaGuid below.
                modelBuilder.Entity<CustomerTitle>()
                    .HasMany(x => x.Customers)
                    .WithOne(x => x.CusTitle).HasForeignKey(x => x.TitleGuid).OnDeleteNoAction();
                #endregion

                #region
                modelBuilder.Entity<CustomerGroup>()
                    .HasMany(x => x.Customers)
                    .WithOne(x => x.CusGroup).HasForeignKey(x => x.GroupGuid).OnDeleteNoAction();
                #endregion

                #region
                modelBuilder.Entity<CustomerRole>()
                    .HasMany(x => x.Customers)
                    .WithOne(x => x.Role).HasForeignKey(x => x.RoleGuid).OnDeleteNoAction();
                #endregion

                #region
                modelBuilder.Entity<VisitorArea>()
                    .HasMany(x => x.Customers)
                    .WithOne(x => x.VisitorArea).HasForeignKey(x => x.AreaGuid).OnDeleteNoAction();
                #endregion

                #region
                // The index covers only rows whose ServerStatus is 0 or 3 and stores Guid inside
                // it, so a query for the Guids of those rows can be answered from the index alone.
                modelBuilder.Entity<Customer>()
                    .HasIndex(p => p.ServerStatus)
                    .HasFilter("[ServerStatus] IN (0,3)")
                    .IncludeProperties(p => p.Guid);
                modelBuilder.Entity<CustomerRole>()
                    .HasIndex(p => p.ServerStatus)
                    .HasFilter("[ServerStatus] IN (0,3)")
                    .IncludeProperties(p => p.Guid);
                #endregion
            }
            catch (System.Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }
    }
}
