/*
 * Maps the advertising data (visitors, owners, cities, states, categories, tokens and
 * advertisements) onto SQL Server through Entity Framework Core. The constructor only forwards
 * connection details and caller information to the base context. OnConfiguring then picks the
 * provider, the timeout and the migrations table, and OnModelCreating adds four relationships on
 * top of the base model. Queries return untracked entities by default.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using JallaLio.Entities.Advertise;
using System;
using Microsoft.Data.SqlClient;
using SignalRCoreConnectionCore;
using System.Runtime.CompilerServices;
using PacketParser;
using Serilog;

namespace JallaLio.Model
{
    public class Adv_ModelContext : BaseModelContext
    {
        protected override void OnConfiguring(DbContextOptionsBuilder options)
        {
            // Commands time out after 150 seconds, and migrations are recorded in their own dbo
            // history table. Because tracking is off by default, loaded entities are not watched
            // for changes, so edits must be attached or updated before SaveChanges sees them.
            options.UseSqlServer(ConnectionString, op => { op.CommandTimeout(150); op.MigrationsHistoryTable("__Migrations_Adv", "dbo"); }).UseQueryTrackingBehavior(QueryTrackingBehavior.NoTracking);
            options.ConfigureWarnings(warnings =>
            {
                // A bool property with a database default raises an exception instead of a logged
                // warning, so such a mapping fails when the model is built.
                warnings.Throw(RelationalEventId.BoolWithDefaultWarning);
            });
        }

        /// <summary>
        /// The caller attributes fill memberName, the file path and the line from the call site.
        /// The base receives timeout before debugerMessage, which is not the order of this
        /// constructor's parameters.
        /// </summary>
        public Adv_ModelContext(string connectionString, string tranName, string debugerMessage, int timeout = 60000, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0) : base(connectionString, tranName, timeout, debugerMessage, memberName, sourceFilePath, sourceLineNumber)
        {
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            try
            {
                base.OnModelCreating(modelBuilder);
                // Each of these four one-to-many links names its Guid foreign key explicitly and
                // passes through OnDeleteNoAction.
                modelBuilder.Entity<State>().HasMany(x => x.Cities).WithOne(x => x.State).HasForeignKey(x => x.StateGuid).OnDeleteNoAction();
                modelBuilder.Entity<City>().HasMany(x => x.VisitorCities).WithOne(x => x.City).HasForeignKey(x => x.CityGuid).OnDeleteNoAction();
                modelBuilder.Entity<Visitor>().HasMany(x => x.VisitorCities).WithOne(x => x.Visitor).HasForeignKey(x => x.VisitorGuid).OnDeleteNoAction();
                modelBuilder.Entity<Visitor>().HasMany(x => x.Owners).WithOne(x => x.Visitor).HasForeignKey(x => x.VisitorGuid).OnDeleteNoAction();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public DbSet<Owner> Owners { get; set; }
        public DbSet<Visitor> Visitors { get; set; }
        public DbSet<AdvertiseLog> AdvertiseLogs { get; set; }
        public DbSet<SimCard> SimCards { get; set; }
        public DbSet<City> Cities { get; set; }
        public DbSet<State> States { get; set; }
        public DbSet<VisitorCity> VisitorCity { get; set; }
        public DbSet<VisitorAdv> VisitorAdv { get; set; }
        public DbSet<TitleBlackList> TitleBlackLists { get; set; }
        public DbSet<ContentBlackList> ContentBlackLists { get; set; }
        public DbSet<DivarCity> DivarCity { get; set; }
        public DbSet<SheypoorCity> SheypoorCity { get; set; }
        public DbSet<AdvTokens> AdvTokens { get; set; }
        public DbSet<AdvCategory> AdvCategory { get; set; }
        public DbSet<AdvGroup> AdvGroup { get; set; }
        public DbSet<AdvDepartment> AdvDepartment { get; set; }
        public DbSet<DepartmentCategory> DepartmentCategories { get; set; }
        public DbSet<ChatNumbers> ChatNumbers { get; set; }
        public DbSet<Advertise> Advertise { get; set; }
        public DbSet<CategoryGroup> AdvCategoryGroup { get; set; }
        public DbSet<Region> Regions { get; set; }
    }
}
