/*
 * Adv_ModelContext is an Entity Framework Core context for advertising data stored in SQL Server.
 * It gets its connection string and caller details from BaseModelContext. OnConfiguring sets the
 * provider, the command timeout and read-only query tracking. OnModelCreating adds four Guid-keyed
 * relationships on top of the base model, and the other entity sets follow EF conventions.
 */
using JallaLio.Entities.Advertise;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Runtime.CompilerServices;

namespace JallaLio.Model
{
    public class Adv_ModelContext : BaseModelContext
    {
        /// <summary>
        /// Migrations for this context are recorded in their own dbo.__Migrations_Adv table.
        /// NoTracking means loaded entities are not change-tracked, so editing them changes nothing
        /// in the database unless they are attached or updated explicitly.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder options)
        {
            options.UseSqlServer(ConnectionString, op =>
            {
                op.CommandTimeout(150);
                op.MigrationsHistoryTable("__Migrations_Adv", "dbo");

            }).UseQueryTrackingBehavior(QueryTrackingBehavior.NoTracking);
            // A bool property with a database default becomes a hard error here instead of a
            // logged warning.
            options.ConfigureWarnings(warnings => warnings.Throw(RelationalEventId.BoolWithDefaultWarning));
        }
        /// <summary>
        /// The compiler fills memberName, sourceFilePath and sourceLineNumber at each call site, so
        /// the base class receives where the context was created.
        /// </summary>
        public Adv_ModelContext
            (string connectionString, string tranName = "",
            string debugerMessage = "", int timeout = 60000,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) :
            base(connectionString, tranName, timeout, debugerMessage, memberName, sourceFilePath, sourceLineNumber) { }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // An exception while building the model is logged and then rethrown, so the context is
            // never used with a partial set of relationship rules.
            try
            {
                base.OnModelCreating(modelBuilder);

                modelBuilder.Entity<State>().HasMany(x => x.Cities).WithOne(x => x.State).HasForeignKey(x => x.StateGuid).OnDeleteNoAction();

                // VisitorCity joins City and Visitor: each row points to one City through CityGuid
                // and, below, to one Visitor through VisitorGuid.
                modelBuilder.Entity<City>().HasMany(x => x.VisitorCities).WithOne(x => x.City).HasForeignKey(x => x.CityGuid).OnDeleteNoAction();

                modelBuilder.Entity<Visitor>().HasMany(x => x.VisitorCities).WithOne(x => x.Visitor).HasForeignKey(x => x.VisitorGuid).OnDeleteNoAction();

                // Owner rows reference their Visitor through VisitorGuid, the same foreign key
                // name that VisitorCity uses.
                modelBuilder.Entity<Visitor>().HasMany(x => x.Owners).WithOne(x => x.Visitor).HasForeignKey(x => x.VisitorGuid).OnDeleteNoAction();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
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
