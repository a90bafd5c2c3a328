/*
 * Entity Framework Core context for attendance and biometric data on SQL Server. OnConfiguring
 * sets the connection, a per-command timeout, its own migrations history table and no-tracking
 * queries by default. OnModelCreating builds on the base model, adding the links from Biometric to
 * its details, device relations and write devices, plus their composite keys and indexes.
 */
using SharedAccEntityFramworkPersistence.Entities.Attendance;
using SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric;
using Microsoft.EntityFrameworkCore;
using System.IO;
using System.Linq.Expressions;
using System;
using PacketParser;
using System.Runtime.CompilerServices;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Diagnostics;
using System.Data.Common;
using PacketParser.Entities;
using Microsoft.Extensions.Logging;

namespace JallaLio.Model {
    public class Att_ModelContext : BaseModelContext {
        private static readonly ILoggerFactory MyLoggerFactory
           = LoggerFactory.Create(builder => { });

        protected override void OnConfiguring(DbContextOptionsBuilder options) {
            // Because of NoTracking, entities read through this context are not change-tracked, so
            // edits must be attached or updated explicitly before SaveChanges.
            options.UseSqlServer(ConnectionString, op => {
                // This is 150 seconds for each SQL command, separate from the timeout argument
                // passed to the base constructor.
                op.CommandTimeout(150);
                // Keeps this context's migrations in their own history table, apart from the
                // default one.
                op.MigrationsHistoryTable("__Migrations_Att", "dbo");
            }).UseQueryTrackingBehavior(QueryTrackingBehavior.NoTracking);



            // Model building fails if a bool property has a database default, because a CLR false
            // could not be told apart from an unset value.
            options.ConfigureWarnings(warnings => warnings.Throw(RelationalEventId.BoolWithDefaultWarning));
        }
        /// <summary>
        /// The compiler fills the caller arguments from the call site, and they are passed on to
        /// the base with the other values.
        /// </summary>
        public Att_ModelContext(string connectionString,
            string tranName = "", string debugerMessage = "", int timeout = 60000,
            [CallerMemberName] string memberName="",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0) : base(connectionString, tranName,timeout, debugerMessage,memberName,sourceFilePath,sourceLineNumber) {
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder) {
            try {
                base.OnModelCreating(modelBuilder);
                // With no cascade, dependent rows must be deleted before their Biometric, or the
                // database rejects the delete.
                modelBuilder.Entity<Biometric>()
                    .HasMany(x => x.BiometricDetails)
                    .WithOne(x => x.BioItem)
                    .HasForeignKey(x => x.MasterGuid).OnDeleteNoAction();

                modelBuilder.Entity<Biometric>()
                    .HasMany(x => x.BioDeviceRelations)
                    .WithOne(x => x.BioItem)
                    .HasForeignKey(x => x.BioGuid).OnDeleteNoAction();

                modelBuilder.Entity<Biometric>()
                    .HasMany(x => x.BioWriteDevices)
                    .WithOne(x => x.BioItem)
                    .HasForeignKey(x => x.BioGuid).OnDeleteNoAction();

                // A bio and device pair can appear only once.
                modelBuilder.Entity<BioDeviceRelation>().HasKey(k => new { k.BioGuid, k.DeviceGuid });
                modelBuilder.Entity<BioWriteDevice>().HasKey(k => new { k.BioGuid, k.DeviceGuid,k.HardwareCode });

                // The filter leaves rows without a PersonGuid out of the index.
                modelBuilder.Entity<Biometric>().HasIndex(k => new { k.DeviceGroup, k.PersonGuid }).HasFilter("[PersonGuid] IS NOT NULL");
                // Across all biometrics, a given DeviceGuid and HardwareCode pair can occur in
                // only one row.
                modelBuilder.Entity<BioDeviceRelation>().HasIndex(k => new { k.DeviceGuid, k.HardwareCode }).IsUnique();
                modelBuilder.Entity<BioWriteDevice>().HasIndex(k => new { k.DeviceGuid, k.HardwareCode }).IsUnique();





            } catch (Exception ex) {
                // A failure here is logged and rethrown, so the context never runs with a partly
                // built model.
                WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
        }


        public virtual DbSet<AttPersonLeave> AttPersonLeaves { get; set; }
        public virtual DbSet<AttDepartment> AttDepartments { get; set; }
        
        #region BiometricHD
        public virtual DbSet<BiometricDetail> BioDatas { get; set; }
        public virtual DbSet<Biometric> Biometrics { get; set; }
        public virtual DbSet<BioDeviceRelation> BioDeviceRelations { get; set; }
        public virtual DbSet<BioWriteDevice> BioWriteDevices { get; set; }

        public virtual DbSet<BioWriteDeviceLog> BioWriteDeviceLogs { get; set; }





        #endregion
    }
}
