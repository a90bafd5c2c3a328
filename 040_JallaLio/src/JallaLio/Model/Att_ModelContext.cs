/*
 * Maps attendance data, currently only person leave records, onto SQL Server through Entity
 * Framework Core, with the same setup as Adv_ModelContext: a 150-second command timeout,
 * no-tracking queries and an exception for bool columns with database defaults.
 */
using System;
using PacketParser;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Attendance;
using Microsoft.Data.SqlClient;
using SignalRCoreConnectionCore;
using System.Runtime.CompilerServices;


namespace JallaLio.Model
{
    public class Att_ModelContext : BaseModelContext
    {
        protected override void OnConfiguring(DbContextOptionsBuilder options)
        {
            // The separate history table keeps this context's applied migrations apart from those
            // recorded by other contexts, such as the Adv table.
            options.UseSqlServer(ConnectionString, op => { op.CommandTimeout(150); op.MigrationsHistoryTable("__Migrations_Att", "dbo"); }
            ).UseQueryTrackingBehavior(QueryTrackingBehavior.NoTracking);
            options.ConfigureWarnings(warnings =>
            {
                warnings.Throw(RelationalEventId.BoolWithDefaultWarning);
            });
        }

        public Att_ModelContext(string connectionString, string tranName, string debugerMessage, int timeout = 60000, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0) : base(connectionString, tranName, timeout, debugerMessage, memberName, sourceFilePath, sourceLineNumber)
        {
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            try
            {
                // Only the base configuration applies here, and any error is logged and rethrown
                // so the context is not used with a half-built model.
                base.OnModelCreating(modelBuilder);

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public virtual DbSet<AttPersonLeave> AttPersonLeaves { get; set; }
  
    }

}
