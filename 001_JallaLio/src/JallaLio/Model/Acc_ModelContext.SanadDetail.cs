/*
 * Exposes Sanad_Det rows through a DbSet and configures the index on AsGuid and the foreign keys
 * from each detail row to Moein, Tafsil and DecimalEntity. An exception stops the remaining steps
 * and is logged rather than thrown.
 */
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using System;


namespace JallaLio.Model
{
    public partial class Acc_ModelContext:BaseModelContext
    {
        public virtual DbSet<Sanad_Det> SanadDets { get; set; }

        public void OnModelCreatingSanadDetail(ModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Sanad_Det>().HasIndex(p => p.AsGuid);
                modelBuilder.Entity<Entities.Accounting.Moein>()
               .HasMany(x => x.SanadDet)
               .WithOne(x => x.Moein)
               .HasForeignKey(x => x.MoeinGuid)
               .OnDeleteNoAction();


                // Tafsil has four separate links to Sanad_Det, through TafsilGuid to TafsilGuid4.
                // Each link is paired with its own collection and navigation, so one detail row
                // can refer to up to four different Tafsil rows. EF Core also needs this pairing
                // to tell the relationships apart.
                modelBuilder.Entity<Entities.Accounting.Tafsil>()
               .HasMany(x => x.SanadDet)
               .WithOne(x => x.Tafsil)
               .HasForeignKey(x => x.TafsilGuid)
               .OnDeleteNoAction();

                modelBuilder.Entity<Entities.Accounting.Tafsil>()
              .HasMany(x => x.SanadDet2)
              .WithOne(x => x.Tafsil2)
              .HasForeignKey(x => x.TafsilGuid2)
              .OnDeleteNoAction();

                modelBuilder.Entity<Entities.Accounting.Tafsil>()
              .HasMany(x => x.SanadDet3)
              .WithOne(x => x.Tafsil3)
              .HasForeignKey(x => x.TafsilGuid3)
              .OnDeleteNoAction();

                modelBuilder.Entity<Entities.Accounting.Tafsil>()
              .HasMany(x => x.SanadDet4)
              .WithOne(x => x.Tafsil4)
              .HasForeignKey(x => x.TafsilGuid4)
              .OnDeleteNoAction();

                // DecimalEntity links to detail rows through DecimalGuid, in the same way as the
                // Moein link.
                modelBuilder.Entity<Entities.Accounting.DecimalEntity>()
             .HasMany(x => x.SanadDet)
             .WithOne(x => x.Decimal)
             .HasForeignKey(x => x.DecimalGuid)
             .OnDeleteNoAction();
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }

        }
    }
}
