/*
 * Maps TempBarcodePrint and links each row to a Product through ProductGuid and to a Tafsil
 * through TafsilGuid.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PacketParser.Entities;
using PacketParser;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using System;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Global;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public virtual DbSet<TempBarcodePrint> TempBarcodePrint { get; set; }

        #region constructor
        public void OnModelCreatingTempBarcodePrint(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
            // An exception is logged through WebErrorLog and swallowed; a failure on the Product
            // link skips the Tafsil one.
            try
            {
                // Neither link is marked optional; requiredness follows each key property's
                // nullability.
                modelBuilder.Entity<Product>().HasMany(x => x.TempBarcodePrint).WithOne(x => x.ProductItem).HasForeignKey(x => x.ProductGuid).OnDeleteNoAction();
                modelBuilder.Entity<Tafsil>().HasMany(x => x.TempBarcodePrint).WithOne(x => x.TafsilItem).HasForeignKey(x => x.TafsilGuid).OnDeleteNoAction();
            }
            catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
        }
        #endregion
    }

}
