/*
 * Maps CustomerGroupRelation rows, keyed by CustomerGuid and GroupGuid together and linked to
 * CustomerGroup.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PacketParser.Entities;
using PacketParser;
using SharedAccEntityFramworkPersistence.Entities.Customer;
using System;
using JallaLio.Entities;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<CustomerGroupRelation> CustomerGroupRelation { get; set; }

        #region constructor
        public void OnModelCreatingCustomerGroupRelation(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
            try
            {
                // The composite key allows one row per customer and group; a second row with the
                // same CustomerGuid and GroupGuid is rejected.
                modelBuilder.Entity<CustomerGroupRelation>().HasKey(k => new { k.CustomerGuid, k.GroupGuid });

                // Only the group-side link is set here.
                modelBuilder.Entity<CustomerGroup>().HasMany(x => x.CustomerGroupRelations).WithOne(x => x.Group).HasForeignKey(x => x.GroupGuid).OnDeleteNoAction();
            }

            catch (Exception e) { WebErrorLog.Instance.StartLog(e, ""); }
        }
        #endregion

    }

}
