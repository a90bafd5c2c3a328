/*
 * Maps the JallaLio global database for Entity Framework Core on SQL Server. OnConfiguring picks
 * the provider and query defaults, and OnModelCreating adds composite keys, indexes, unique
 * constraints and relationships on top of what BaseModelContext sets up. The DbSet properties at
 * the end expose the tables to queries. Connection details and logging context come through the
 * constructor and are held by the base class.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Global;
using JallaLio.Entities.Tickets;
using JallaLio.Entities.Uploader;
using PacketParser;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Entities.Global;
using SharedAccEntityFramworkPersistence.Entities.Global.Tasks;
using SharedAccEntityFramworkPersistence.Entities.Global.Tickets;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.EntityFrameworkCore.Infrastructure;
using System;
using System.Runtime.CompilerServices;

using FileInfo = JallaLio.Entities.FileInfo;
using Calendar = JallaLio.Entities.Calendar;

namespace JallaLio.Model
{
    public class Global_ModelContext : BaseModelContext
    {
        protected override void OnConfiguring(DbContextOptionsBuilder options)
        {
            // With no connection string the method returns before choosing a provider, so any
            // provider setup then has to come from elsewhere or the context cannot run queries.
            if (String.IsNullOrEmpty(ConnectionString) == true) return;

            // UseQueryTrackingBehavior(NoTracking) applies to every query on this context, so
            // loaded entities are not watched for changes and must be attached or updated
            // explicitly before SaveChanges will write edits to them.
            options.UseSqlServer(ConnectionString,
                op =>
                {
                    // The command timeout is in seconds, so each SQL command may run for up to 150
                    // seconds before it is cancelled.
                    op.CommandTimeout(150);
                    // Migrations for this context are recorded in dbo.__Migrations_Global instead
                    // of EF's default __EFMigrationsHistory table, so renaming this table would
                    // make EF treat every migration as unapplied.
                    op.MigrationsHistoryTable("__Migrations_Global", "dbo");
                }).UseQueryTrackingBehavior(QueryTrackingBehavior.NoTracking);

            // EF normally only warns when a bool column has a database default, because a false
            // value cannot be told apart from "not set". Here that warning becomes an exception,
            // so adding such a default to any bool property makes the model fail to build.
            options.ConfigureWarnings(warnings => warnings.Throw(RelationalEventId.BoolWithDefaultWarning));
        }

        /// <summary>
        /// The caller-info parameters are filled in by the compiler with the calling member, file
        /// and line. They are passed on with timeout placed before debugerMessage, which is the
        /// order the base constructor expects.
        /// </summary>
        public Global_ModelContext(string connectionString
            , string tranName = ""
            , string debugerMessage = ""
            , int timeout = 60000
            , [CallerMemberName] string memberName = ""
            , [CallerFilePath] string sourceFilePath = ""
            , [CallerLineNumber] int sourceLineNumber = 0)
            : base(connectionString, tranName, timeout, debugerMessage, memberName, sourceFilePath, sourceLineNumber)
        {
        }

        /// <summary>
        /// Any exception while configuring the model is logged and then rethrown, so the context
        /// is never used with a partly configured model.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            try
            {
                // The base configuration runs first so the calls below can add to or override it
                // on the same entities.
                base.OnModelCreating(modelBuilder);


                modelBuilder.Entity<Desc>()
                    .HasIndex(p => p.ServerStatus);

                // MetaData rows are identified by entity, entity type and key together, so one
                // entity holds at most one value per key.
                modelBuilder.Entity<Entities.Accounting.MetaData>()
                    .HasKey(k => new { k.EntityGuid, k.EntityType, k.Key });

                modelBuilder.Entity<FileInfo>()
                    .HasIndex(p => p.Modified);

                // FileInfoReTryDownload gets two separate single-column indexes here and below, so
                // queries on Modified or on ReTryCount alone can use one. They do not act as a
                // combined index for both.
                modelBuilder.Entity<FileInfoReTryDownload>()
                    .HasIndex(p => p.Modified);

                modelBuilder.Entity<FileInfoReTryDownload>()
                    .HasIndex(p => p.ReTryCount);

                modelBuilder.Entity<Entities.Uploader.UploadFilePart>()
                    .HasIndex(p => p.Guid);

                modelBuilder.Entity<Entities.Uploader.UploadFilePart>()
                    .HasIndex(p => p.FileId);

                modelBuilder.Entity<BackupLog>()
                    .HasIndex(p => p.DPId);

                modelBuilder.Entity<BackupLog>()
                    .HasIndex(p => p.FileId);

                // Key column order is MasterGuid, TargetGuid, TargetType, so a detail is unique
                // per part and target. The same Guid may appear under different target types.
                modelBuilder.Entity<TicketPartDetail>()
                    .HasKey(q => new
                    {
                        q.MasterGuid,
                        q.TargetGuid,
                        q.TargetType
                    });

                // Titles must be unique, so saving a second BackupSchedule with an existing Title
                // fails at the database with a DbUpdateException.
                modelBuilder.Entity<BackupSchedule>()
                    .HasIndex(p => p.Title).IsUnique(true);

                modelBuilder.Entity<UploadFile>()
                    .HasIndex(p => p.Guid);

                // A Calendar row is identified by Guid plus DateM, so one Guid can have a row for
                // each date.
                modelBuilder.Entity<Calendar>()
                    .HasKey(p => new { p.Guid, p.DateM })
                    .IsCluster(false);

                modelBuilder.Entity<Entities.Accounting.En2Fa>()
                    .HasKey(p => new { p.Guid })
                    .IsCluster(false);

                // The En2Fa key is marked IsCluster(false) and this unique LName index
                // IsCluster(true). No two rows may share an LName.
                modelBuilder.Entity<Entities.Accounting.En2Fa>()
                            .HasIndex(p => new { p.LName })
                            .IsUnique().IsCluster(true);

                // Naghz messages must be unique across the table.
                modelBuilder.Entity<Entities.Accounting.Naghz>()
                            .HasIndex(p => new { p.Message })
                            .IsUnique();

                // At most one Wage row may exist per ServerGuid.
                modelBuilder.Entity<Wage>()
                    .HasIndex(p => p.ServerGuid)
                    .IsUnique();

                modelBuilder.Entity<CardTargetRelation>()
                     .HasKey(k => new { k.CardGuid, k.TargetGuid });

                // A delivery status is kept per entity part, temp flag and entity Guid, so the
                // same entity can have a temp and a non-temp status for one part.
                modelBuilder.Entity<EntityDeliveryStatus>()
                    .HasKey(k => new
                    {
                        k.EntityPart,
                        k.IsTemp,
                        k.EntityGuid
                    });

                // Ticket details and referencing tickets both point back through Guid foreign
                // keys, and both relations use OnDeleteNoAction.
                modelBuilder.Entity<Ticket>()
                    .HasMany(x => x.TicketDets)
                    .WithOne(x => x.Ticket)
                    .HasForeignKey(x => x.MasterGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Ticket>()
                    .HasMany(x => x.Refrences)
                    .WithOne(x => x.MasterTicket)
                    .HasForeignKey(x => x.ReferenceGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<TicketPart>()
                    .HasMany(x => x.TicketPartDetails)
                    .WithOne(x => x.TicketPart)
                    .HasForeignKey(x => x.MasterGuid)
                    .OnDeleteNoAction();

                // The composite key lets a task be linked to each cashier at most once.
                modelBuilder.Entity<TaskCashierRelation>()
                    .HasKey(q => new
                    {
                        q.TaskGuid,
                        q.CashierGuid
                    });

                modelBuilder.Entity<TaskCashierRelation>()
                    .HasOne(x => x.Tasks)
                    .WithMany(x => x.TaskCashierRelation)
                    .HasForeignKey(x => x.TaskGuid)
                    .OnDeleteNoAction();


                // TaskClass links to its TaskClasses through MasterGuid. The unique index on Id2
                // below rejects a second TaskClass with the same Id2.
                modelBuilder.Entity<TaskClass>()
                    .HasMany(x => x.TaskClasses)
                    .WithOne(x => x.Tasks)
                    .HasForeignKey(x => x.MasterGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<TaskClass>()
                    .HasIndex(x => x.Id2)
                    .IsUnique(true);

                modelBuilder.Entity<ReportGenerator>()
                    .HasMany(x => x.Details)
                    .WithOne(x => x.Master)
                    .HasForeignKey(x => x.MasterGuid)
                    .OnDeleteNoAction();

                // Menu has two one-to-many relations whose dependents both use a MasterGuid
                // column: DetailItem through MasterItem and Details through Master.
                modelBuilder.Entity<Menu>()
                    .HasMany(x => x.DetailItem)
                    .WithOne(x => x.MasterItem)
                    .HasForeignKey(x => x.MasterGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Menu>()
                    .HasMany(x => x.Details)
                    .WithOne(x => x.Master)
                    .HasForeignKey(x => x.MasterGuid)
                    .OnDeleteNoAction();

                modelBuilder.Entity<Card>()
                    .HasMany(x => x.DetailItems)
                    .WithOne(x => x.CardItem)
                    .HasForeignKey(x => x.CardGuid)
                    .OnDeleteNoAction();

                // decimal(18,5) allows 13 digits before the point and 5 after, so 12.345678 is
                // stored as 12.34568.
                modelBuilder.Entity<Wage>().Property(q => q.PriceOrPercent)
                    .HasColumnType("decimal(18,5)");

                // DateM is filled by SQL Server's getdate() when EF leaves it out of the INSERT,
                // which happens when the property still holds its CLR default value.
                modelBuilder.Entity<TicketDet>()
                    .Property(x => x.DateM)
                    .HasDefaultValueSql("getdate()");

                // Keys Add_Task_and_Sarnakh gives the contact (SarNakh) detail tables.
                modelBuilder.Entity<SharedAccEntityFramworkPersistence.Entities.Global.Tasks.SarNakhLocation>()
                    .HasKey(k => new { k.SarNakhGuid, k.Ordinal });
                modelBuilder.Entity<SharedAccEntityFramworkPersistence.Entities.Global.Tasks.SarNakhNumbers>()
                    .HasKey(k => new { k.SarNakhGuid, k.Number });
                // SarNakhCashierRelation has no DbSet below. Configuring it through Entity<> still
                // makes it part of the model and gives it a table.
                modelBuilder.Entity<SharedAccEntityFramworkPersistence.Entities.Global.Tasks.SarNakhCashierRelation>()
                    .HasKey(k => new { k.SarNakhGuid, k.CashierGuid });
            }
            catch (Exception ex)
            {
                // The exception is passed to WebErrorLog before it is rethrown. A bare throw keeps
                // the original stack trace.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Under EF Core's default convention each table is named after its DbSet property, so
        /// renaming a property such as Calender, BackUpLog or FileInfoEntity renames the table in
        /// the next migration unless a table name is set elsewhere.
        /// </summary>
        public virtual DbSet<LocalSetting> LocalSettings { get; set; }
        public virtual DbSet<FileInfoReTryDownload> FileInfoReTryDownload { get; set; }
        public virtual DbSet<LogTable> Log { get; set; }
        public virtual DbSet<UserInformation> UserInformation { get; set; }
        public virtual DbSet<HyperLink> HyperLink { get; set; }
        public virtual DbSet<Entities.Uploader.UploadFile> UploadFile { get; set; }
        public virtual DbSet<Entities.Uploader.UploadFilePart> UploadFilePart { get; set; }

        public virtual DbSet<Entities.Tickets.Ticket> Ticket { get; set; }
        public virtual DbSet<Entities.Tickets.TicketDet> TicketDet { get; set; }
        public virtual DbSet<Entities.Tickets.TicketPart> TicketPart { get; set; }
        public virtual DbSet<SharedAccEntityFramworkPersistence.Entities.Global.Tickets.TicketPartDetail> TicketPartDetail { get; set; }
        public virtual DbSet<BackupLog> BackUpLog { get; set; }
        public virtual DbSet<BackupSchedule> BackupSchedules { get; set; }
        public virtual DbSet<BackupSettings> BackupSettings { get; set; }
        public virtual DbSet<BackupTime> BackupTimes { get; set; }
        public virtual DbSet<JallaLio.Entities.Desc> Desc { get; set; }
        /// <summary>
        /// The SarNakh sets here hold the contact entities whose keys are set in OnModelCreating.
        /// </summary>
        public virtual DbSet<SharedAccEntityFramworkPersistence.Entities.Global.Tasks.SarNakh> SarNakhs { get; set; }
        public virtual DbSet<SharedAccEntityFramworkPersistence.Entities.Global.Tasks.SarNakhLocation> SarNakhLocations { get; set; }
        public virtual DbSet<SharedAccEntityFramworkPersistence.Entities.Global.Tasks.SarNakhNumbers> SarNakhNumbers { get; set; }
        public virtual DbSet<Entities.Accounting.En2Fa> En2Fa { get; set; }
        public virtual DbSet<Entities.Accounting.Naghz> Naghz { get; set; }
        public virtual DbSet<CheckedSave> CheckedSaves { get; set; }
        public virtual DbSet<JallaLio.Entities.FileInfo> FileInfoEntity { get; set; }
        public virtual DbSet<JallaLio.Entities.Calendar> Calender { get; set; }
        public DbSet<PushNotification> PushNotification { get; set; }
        public DbSet<Entities.Accounting.MetaData> MetaData { get; set; }
        public virtual DbSet<ReportGenerator> ReportGenerator { get; set; }
        public virtual DbSet<ReportGeneratorDet> ReportGeneratorDet { get; set; }

        public virtual DbSet<Menu> Menu { get; set; }

        public virtual DbSet<MenuItem> MenuItems { get; set; }
        public virtual DbSet<Card> Card { get; set; }
        public virtual DbSet<CardTargetRelation> CardTargetRelation { get; set; }
        public virtual DbSet<SaveTemp> SaveTemp { get; set; }
        public virtual DbSet<IntroductionMethod> IntroductionMethod { get; set; }
        public virtual DbSet<Wage> Wage { get; set; }

        public virtual DbSet<Post> Post { get; set; }
        /// <summary>
        /// Tasks is the set of TaskClass entities, which are linked to cashiers through
        /// TaskCashierRelation.
        /// </summary>
        public virtual DbSet<TaskClass> Tasks { get; set; }
        public virtual DbSet<TaskCashierRelation> TaskCashierRelation { get; set; }

        public virtual DbSet<EntityDeliveryStatus> EntityDeliveryStatus { get; set; }
        public virtual DbSet<ContactUs> ContactUs { get; set; }
        public virtual DbSet<News> News { get; set; }
    }
}
