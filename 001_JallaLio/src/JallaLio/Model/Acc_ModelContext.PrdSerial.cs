/*
 * Configures the PrdSerial and PrdSerialDetails mappings: unique filtered indexes, SQL defaults,
 * and the Product-to-serial and serial-to-detail links. As in the other model parts, an exception
 * stops the remaining steps and is logged rather than thrown.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using System;



namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        public void OnModelCreatingPrdSerial(ModelBuilder modelBuilder)
        {
            try
            {
                // Uniqueness applies only to rows with a non-null Serial: two rows with serial
                // "A1", the same ProductGuid and the same Status are rejected, but any number of
                // rows with a null Serial are allowed.
                modelBuilder.Entity<PrdSerial>().HasIndex(p => new { p.Serial, p.ProductGuid, p.Status }).HasFilter($"{nameof(PrdSerial.Serial)} IS NOT NULL").IsUnique();
                // Any number of rows may leave GarrantyCode null, but each non-null code may
                // appear only once.
                modelBuilder.Entity<PrdSerial>().HasIndex(p => p.GarrantyCode).HasFilter($"{nameof(PrdSerial.GarrantyCode)} IS NOT NULL").IsUnique();
                // The database fills InsertDate with the server time when an insert supplies no
                // value.
                modelBuilder.Entity<PrdSerial>(q => q.Property(r => r.InsertDate).HasDefaultValueSql("getdate()"));

                modelBuilder.Entity<PrdSerialDetails>(q => q.Property(r => r.Ordinal).HasDefaultValueSql("((0))"));

                modelBuilder.Entity<Product>()
                    .HasMany(x => x.Serials)
                    .WithOne(x => x.ProductItem)
                    .HasForeignKey(x => x.ProductGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<PrdSerial>()
                    .HasMany(x => x.DetailItem)
                    .WithOne(x => x.MasterItem)
                    .HasForeignKey(x => x.MasterGuid)
                    .OnDeleteNoAction();


                // Only rows whose ServerStatus is 0 or 3 enter this index, and Guid is included so
                // those rows' Guids can be read from the index alone.
                modelBuilder.Entity<PrdSerial>().HasIndex(p => p.ServerStatus).HasFilter($"[{nameof(PrdSerial.ServerStatus)}] IN (0,3)").IncludeProperties(p => new { p.Guid });
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }

        }
    }
}
