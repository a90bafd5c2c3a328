using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using System;
using System.Runtime.CompilerServices;

namespace JallaLio.Model
{
    /// <summary>
    /// Context of the Ralvibex_* tables (Ralvibex_Product, Ralvibex_ShippingMark, Ralvibex_CallingLog,
    /// Ralvibex_CallingLogDetail, ...). The migrations under Migrations/Ralvibex_Model name it in their
    /// [DbContext] attribute and hold its model; it keeps its own migration history table.
    /// </summary>
    public class Ralvibex_ModelContext : BaseModelContext
    {
        protected override void OnConfiguring(DbContextOptionsBuilder options)
        {
            if (String.IsNullOrEmpty(ConnectionString) == true) return;

            options.UseSqlServer(ConnectionString,
                op =>
                {
                    op.CommandTimeout(150);
                    op.MigrationsHistoryTable("__Migrations_Ralvibex", "dbo");
                }).UseQueryTrackingBehavior(QueryTrackingBehavior.NoTracking);

            options.ConfigureWarnings(warnings => warnings.Throw(RelationalEventId.BoolWithDefaultWarning));
        }

        public Ralvibex_ModelContext(string connectionString
            , string tranName
            , string debugerMessage
            , int timeout = 60000
            , [CallerMemberName] string memberName = ""
            , [CallerFilePath] string sourceFilePath = ""
            , [CallerLineNumber] int sourceLineNumber = 0)
            : base(connectionString, tranName, timeout, debugerMessage, memberName, sourceFilePath, sourceLineNumber)
        {
        }
    }
}
