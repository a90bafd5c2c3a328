/*
 * Configures an Entity Framework Core context on SQL Server that exposes the LkInfo table, relying
 * on BaseModelContext for the connection string and construction data. Queries are untracked by
 * default, so loaded entities must be attached or updated explicitly before saving.
 */
using System;
using JallaLio.Entities;
using JallaLio.Entities.Department;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using PacketParser;
using System.Runtime.CompilerServices;

namespace JallaLio.Model
{
    public class Dpt_ModelContext : BaseModelContext
    {
        #region OnConfiguring
        protected override void OnConfiguring(DbContextOptionsBuilder options)
        {
            options
                 .UseSqlServer(ConnectionString, opt =>
                 {
                     // Entity Framework counts this command timeout in seconds, and it is a
                     // separate value from the timeout argument handed to the base constructor.
                     opt.CommandTimeout(150);
                     // This context's applied migrations are recorded in their own history table
                     // in dbo instead of the default one.
                     opt.MigrationsHistoryTable("__Migrations_Dpt", schema: "dbo");
                 })
           .UseQueryTrackingBehavior(QueryTrackingBehavior.NoTracking);


            options.ConfigureWarnings(warnings =>
            {
                // A bool property with a database default stops model building, because a false
                // value could not be told apart from unset and the database default would be
                // stored instead.
                warnings.Throw(RelationalEventId.BoolWithDefaultWarning);
            });

        }
        #endregion

        public Dpt_ModelContext(
           string connectionString, string tranName = "", string debugerMessage = "",
           int timeout = 60000,
           [CallerMemberName] string memberName = "",
           [CallerFilePath] string sourceFilePath = "",
           [CallerLineNumber] int sourceLineNumber = 0
           )
                : base(
          connectionString, tranName, timeout, debugInfo: debugerMessage,
             memberName: memberName, sourceFilePath: sourceFilePath, sourceLineNumber: sourceLineNumber)
        {

        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // A failure here is logged and rethrown, so the context is never built with an
            // incomplete model.
            try
            {
                base.OnModelCreating(modelBuilder);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
        }


        #region Tables

        public DbSet<LkInfo> LkInfo { get; set; }

        #endregion
    }
}
