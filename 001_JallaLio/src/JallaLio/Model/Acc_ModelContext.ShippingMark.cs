/*
 * Maps ShippingMark with a composite key and a separate unique Guid.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PacketParser.Entities;
using PacketParser;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using System;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<ShippingMark> ShippingMark { get; set; }

        #region constructor
        public void OnModelCreatingShippingMark(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
            try
            {
                // Name, AsGuid and AsType together identify a row, so a Name may repeat with a
                // different AsGuid or AsType.
                modelBuilder.Entity<ShippingMark>().HasKey(p => new { p.Name, p.AsGuid, p.AsType }).IsCluster();
                // Guid must still be unique though it is not the key.
                modelBuilder.Entity<ShippingMark>().HasIndex(p => p.Guid).IsUnique();
            }
            catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
        }
        #endregion
    }

}
