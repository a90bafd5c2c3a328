/*
 * Maps the global schema on SQL Server. Connection setup matches the department context, with
 * untracked queries and a separate migrations history table. OnModelCreating adds composite keys,
 * indexes, unique constraints, one-to-many relations and a decimal column type on top of the base
 * mappings. Callers pass a connection string, tranName and debugerMessage. When the caller's
 * member, file and line are left out, the compiler fills them in and they are forwarded to the
 * base. The DbSet properties expose the mapped tables.
 */
using System;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Global;
using JallaLio.Entities.Tickets;
using JallaLio.Entities.Uploader;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using PacketParser;
using System.Runtime.CompilerServices;
using SharedAccEntityFramworkPersistence.Entities;
using SharedAccEntityFramworkPersistence.Entities.Global;
namespace JallaLio.Model
{
    public class Global_ModelContext : BaseModelContext
    {
        #region OnConfiguring
        protected override void OnConfiguring(DbContextOptionsBuilder options)
        {
            options
                 .UseSqlServer(ConnectionString, opt =>
                 {
                     // Command timeout in seconds for queries run through this context.
                     opt.CommandTimeout(150);
                     // Kept apart from the department context's history table, so each context
                     // records its own applied migrations.
                     opt.MigrationsHistoryTable("__Migrations_Global", schema: "dbo");
                 })
           .UseQueryTrackingBehavior(QueryTrackingBehavior.NoTracking);


            options.ConfigureWarnings(warnings =>
            {
                // A bool property with a database default makes model building fail, so the
                // problem is not merely logged.
                warnings.Throw(RelationalEventId.BoolWithDefaultWarning);
            });

        }
        #endregion

        /// <summary>
        /// Unlike the department context, tranName and debugerMessage have no defaults and must
        /// always be supplied.
        /// </summary>
        public Global_ModelContext(
           string connectionString, string tranName, string debugerMessage,
           int timeout = 60000,
           [CallerMemberName] string memberName = "",
           [CallerFilePath] string sourceFilePath = "",
           [CallerLineNumber] int sourceLineNumber = 0
           )
                : base(
          connectionString, tranName, timeout, debugerMessage: debugerMessage,
             memberName: memberName, sourceFilePath: sourceFilePath, sourceLineNumber: sourceLineNumber)
        {

        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Any exception in the mappings below is logged and rethrown, so the context is never
            // used with a partial model.
            try
            {
                // Base mappings run first, so the configuration below adds to them or replaces
                // them.
                base.OnModelCreating(modelBuilder);

                // Rows are identified by the pair RefrencedId and Order. One RefrencedId can own
                // several rows, one per Order value, and repeating a pair is rejected.
                modelBuilder.Entity<StimulQuery>().HasKey(k => new { k.RefrencedId, k.Order });

                modelBuilder.Entity<Desc>().HasIndex(p => p.ServerStatus);

                modelBuilder.Entity<ContactUs>().HasIndex(p => p.Type);

                // Three-part key. For example, two rows with the same EntityGuid and Key but
                // different EntityType are distinct, while a row that repeats all three values
                // fails.
                modelBuilder.Entity<MetaData>().HasKey(k => new { k.EntityGuid, k.EntityType, k.Key });

                modelBuilder.Entity<FileInfo>().HasIndex(p => p.Modified);
                modelBuilder.Entity<FileInfoReTryDownload>().HasIndex(p => p.Modified);
                modelBuilder.Entity<FileInfoReTryDownload>().HasIndex(p => p.ReTryCount);

                modelBuilder.Entity<UploadFilePart>().HasIndex(p => p.Guid);
                modelBuilder.Entity<UploadFilePart>().HasIndex(p => p.FileId);

                modelBuilder.Entity<TicketPart>().HasIndex(p => p.ServerStatus);

                modelBuilder.Entity<BackupLog>().HasIndex(p => p.DPId);
                modelBuilder.Entity<BackupLog>().HasIndex(p => p.FileId);


                modelBuilder.Entity<Ticket>().HasIndex(p => p.ServerStatus);
                modelBuilder.Entity<TicketDet>().HasIndex(p => p.ServerStatus);

                // Title is unique, so saving a second schedule with an existing title fails in the
                // database. Naghz.Message and Wage.ServerGuid below follow the same rule.
                modelBuilder.Entity<BackupSchedule>().HasIndex(p => p.Title).IsUnique(true);

                modelBuilder.Entity<UploadFile>().HasIndex(p => p.Guid);

                // Composite key of Guid and DateM, with the clustering flag passed as false.
                modelBuilder.Entity<Taghvim>().HasKey(p => new { p.Guid, p.DateM }).IsCluster(false);

                // The key gets false for the clustering flag and the LName index gets true. The
                // index is also unique, so LName values must be distinct.
                modelBuilder.Entity<En2Fa>().HasKey(p => new { p.Guid }).IsCluster(false);
                modelBuilder.Entity<En2Fa>().HasIndex(p => new { p.LName }).IsCluster(true).IsUnique(true);

                modelBuilder.Entity<Naghz>().HasIndex(p => new { p.Message }).IsUnique(true);
                modelBuilder.Entity<Wage>().HasIndex(p => new { p.ServerGuid }).IsUnique();

                // Each Ticket points at its TicketPart through PartGuid. The three relations after
                // this one follow the same master-detail shape through MasterGuid, and all four
                // are configured with OnDeleteNoAction.
                modelBuilder.Entity<TicketPart>().HasMany(x => x.Tickets)
                                .WithOne(x => x.Part)
                                .HasForeignKey(x => x.PartGuid)
                                .OnDeleteNoAction();

                modelBuilder.Entity<Ticket>().HasMany(x => x.TicketDets)
                      .WithOne(x => x.Ticket)
                      .HasForeignKey(x => x.MasterGuid)
                      .OnDeleteNoAction();

                modelBuilder.Entity<ReportGenerator>().HasMany(x => x.Details)
                 .WithOne(x => x.Master)
                 .HasForeignKey(x => x.MasterGuid)
                 .OnDeleteNoAction();

                modelBuilder.Entity<Menu>().HasMany(x => x.DetailItem)
                 .WithOne(x => x.MasterItem)
                 .HasForeignKey(x => x.MasterGuid)
                 .OnDeleteNoAction();

                // Stored with 18 digits in total and 4 after the point, which leaves at most 14
                // before it. A value such as 12.34567 keeps only four decimal places.
                modelBuilder.Entity<Wage>().Property(q => q.PriceOrPercent).HasColumnType("decimal(18,4)");


            }
            catch (Exception cus)
            {
                Serilog.Log.Error(cus, "");
                throw;
            }
        }


        #region Tables

        /// <summary>
        /// Most sets are virtual so a subclass can override them; PushNotification and MetaData are
        /// not.
        /// </summary>
        public virtual DbSet<LocalSetting> LocalSettings { get; set; }
        public virtual DbSet<ContactUs> ContactUs { get; set; }
        public virtual DbSet<FileInfoReTryDownload> FileInfoReTryDownload { get; set; }
        public virtual DbSet<HyperLink> HyperLink { get; set; }
        public virtual DbSet<JallaLio.Entities.LogTable> Log { get; set; }
        public virtual DbSet<News> News { get; set; }
        public virtual DbSet<UserInformation> UserInformation { get; set; }
        public virtual DbSet<UploadFile> UploadFile { get; set; }
        public virtual DbSet<UploadFilePart> UploadFilePart { get; set; }
        public virtual DbSet<TicketDet> TicketDet { get; set; }
        public virtual DbSet<Ticket> Ticket { get; set; }
        public virtual DbSet<TicketPart> TicketPart { get; set; }
        public virtual DbSet<BackupLog> BackUpLog { get; set; }
        public virtual DbSet<BackupSchedule> BackupSchedules { get; set; }
        public virtual DbSet<BackupSettings> BackupSettings { get; set; }
        public virtual DbSet<BackupTime> BackupTimes { get; set; }
        public virtual DbSet<Desc> Desc { get; set; }
        public virtual DbSet<En2Fa> En2Fa { get; set; }
        public virtual DbSet<Naghz> Naghz { get; set; }
        public virtual DbSet<CheckedSave> CheckedSaves { get; set; }
        public virtual DbSet<FileInfo> FileInfoEntity { get; set; }
        public virtual DbSet<Taghvim> Taghvim { get; set; }
        public DbSet<PushNotification> PushNotification { get; set; }


        public DbSet<MetaData> MetaData { get; set; }
        public virtual DbSet<ReportGenerator> ReportGenerator { get; set; }
        public virtual DbSet<ReportGeneratorDet> ReportGeneratorDet { get; set; }
        public virtual DbSet<Menu> Menu { get; set; }
        public virtual DbSet<MenuItem> MenuItems { get; set; }
        public virtual DbSet<Card> Card { get; set; }
        public virtual DbSet<StimulQuery> StimulQuery { get; set; }
        public virtual DbSet<SaveTemp> SaveTemp { get; set; }
        public virtual DbSet<IntroductionMethod> IntroductionMethod { get; set; }
        public virtual DbSet<Wage> Wage { get; set; }
        public virtual DbSet<Post> Post { get; set; }

        #endregion
    }





}
