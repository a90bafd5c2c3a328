/*
 * Replaces the BioDatas, BioDeviceRels and BioWriteDevices tables with four Att_-prefixed tables.
 * Att_Biometric is the master row, and Att_BiometricDetail, Att_BioDeviceRelation and
 * Att_BioWriteDevice each reference its Guid. Up first removes every constraint pointing at
 * BioDatas, drops the old tables, then creates the master before its three dependents so their
 * foreign keys can resolve. Down undoes this in mirror order and rebuilds the old table shapes;
 * neither direction copies rows, so data in dropped tables is lost. BuildTargetModel records the
 * resulting model, which EF Core diffs against when the next migration is generated.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Att_Model
{
    /// <summary>
    /// Binds the migration to Att_ModelContext. EF Core applies a context's migrations sorted by
    /// this id string and writes it to the migrations history table once Up completes.
    /// </summary>
    [DbContext(typeof(Att_ModelContext))]
    [Migration("20250804082145_Fix_Biometric")]
    public class Fix_Biometric : Migration
    {
        /// <summary>
        /// Order matters throughout: a table referenced by a foreign key cannot be dropped, and a
        /// foreign key cannot be created before its principal table exists.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Must run first, because BioWriteDeviceLogs.BioGuid still references BioDatas and SQL
            // Server refuses to drop a referenced table. Only the constraint goes; the BioGuid
            // column and the existing log rows stay.
            migrationBuilder.DropForeignKey(
                name: "FK_BioWriteDeviceLogs_BioDatas_BioGuid",
                table: "BioWriteDeviceLogs",
                schema: "Dbo");

            // BioDeviceRels holds a foreign key to BioDatas, so it is dropped before BioDatas. Its
            // rows are not carried over into Att_BioDeviceRelation.
            migrationBuilder.DropTable(
                name: "BioDeviceRels",
                schema: "Dbo");

            // As Down shows, this table has no foreign key to BioDatas, so any rows still waiting
            // in it are simply discarded.
            migrationBuilder.DropTable(
                name: "BioWriteDevices",
                schema: "Dbo");

            // Can be dropped only at this point, because both constraints that referenced it have
            // been removed above.
            migrationBuilder.DropTable(
                name: "BioDatas",
                schema: "Dbo");

            // Removes the index that served the dropped foreign key. BioWriteDeviceLogs.BioGuid is
            // left unindexed and unconstrained, which matches the target model, where the log
            // entity has no relationship.
            migrationBuilder.DropIndex(
                name: "IX_BioWriteDeviceLogs_BioGuid",
                table: "BioWriteDeviceLogs",
                schema: "Dbo");

            // Created before the other three tables because each declares a foreign key to its
            // Guid column. Columns with no explicit type get the provider defaults listed in
            // BuildTargetModel, for example Guid to uniqueidentifier, short to smallint and string
            // to nvarchar(max). The date columns are pinned to SQL Server datetime, which has a
            // narrower range and coarser precision than datetime2. PersonGuid is nullable, so a
            // row may exist with no person attached.
            migrationBuilder.CreateTable(
                name: "Att_Biometric",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    ServerStatus = table.Column<short>(nullable: false),
                    PersonGuid = table.Column<Guid>(nullable: true),
                    DeviceGroup = table.Column<short>(nullable: false),
                    HasCard = table.Column<bool>(nullable: false),
                    HasFace = table.Column<bool>(nullable: false),
                    HasPalm = table.Column<bool>(nullable: false),
                    HasPassword = table.Column<bool>(nullable: false),
                    FingerPrintCount = table.Column<short>(nullable: false),
                    DeliveryDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    DeliveryId = table.Column<int>(nullable: false),
                    DeliveryMessage = table.Column<string>(nullable: true),
                    DeliveryShortMessage = table.Column<string>(nullable: true),
                    HostRefrenced = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // The key is a single Guid. The target model marks it ValueGeneratedOnAdd, so
                    // EF Core supplies a value on insert when the entity leaves it unset.
                    table.PrimaryKey("PK_Att_Biometric", x => x.Guid);
                });

            // Links a biometric row to a device. FromDateM and ToDateM are nullable, so either
            // bound may be absent.
            migrationBuilder.CreateTable(
                name: "Att_BioDeviceRelation",
                schema: "Dbo",
                columns: table => new
                {
                    BioGuid = table.Column<Guid>(nullable: false),
                    DeviceGuid = table.Column<Guid>(nullable: false),
                    HardwareCode = table.Column<int>(nullable: false),
                    Privilage = table.Column<short>(nullable: false),
                    FromDateM = table.Column<DateTime>(type: "datetime", nullable: true),
                    ToDateM = table.Column<DateTime>(type: "datetime", nullable: true),
                    Status = table.Column<bool>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false)
                },
                constraints: table =>
                {
                    // This composite key allows one row per (BioGuid, DeviceGuid) pair, and
                    // inserting the same pair again fails with a key violation. Neither part is
                    // generated, so the caller must set both. The constraint name is the one
                    // BioDeviceRels used. It is free again only because that table was dropped
                    // earlier in Up, since constraint names must be unique within the schema.
                    table.PrimaryKey("PK_BioDeviceRels", x => new { x.BioGuid, x.DeviceGuid });
                    // With NoAction, deleting an Att_Biometric row that still has relation rows
                    // fails in the database, so those rows must be deleted first. The old
                    // BioDeviceRels key cascaded instead, as Down shows.
                    table.ForeignKey(
                        name: "FK_BioDeviceRels_BioDatas_BioGuid",
                        column: x => x.BioGuid,
                        principalSchema: "Dbo",
                        principalTable: "Att_Biometric",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // Holds any number of rows per master row, each carrying EnrolType and Ordinal. Only
            // the Guid key is unique, so nothing here stops two rows with the same MasterGuid,
            // EnrolType and Ordinal. Data is NOT NULL, so inserting a null value is rejected.
            migrationBuilder.CreateTable(
                name: "Att_BiometricDetail",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    EnrolType = table.Column<short>(nullable: false),
                    Ordinal = table.Column<int>(nullable: false),
                    Data = table.Column<string>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false)
                },
                constraints: table =>
                {
                    // The key is generated by EF Core on insert when unset, as for the master
                    // table.
                    table.PrimaryKey("PK_Att_BiometricDetail", x => x.Guid);
                    // NoAction again: a master row cannot be deleted while detail rows still
                    // reference it.
                    table.ForeignKey(
                        name: "FK_Att_BiometricDetail_Att_Biometric_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Att_Biometric",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // Compared with the old BioWriteDevices, NextTry becomes nullable, HarwareName is
            // capped at 250 characters instead of 200, and InsertedDate becomes InsertedDateM.
            migrationBuilder.CreateTable(
                name: "Att_BioWriteDevice",
                schema: "Dbo",
                columns: table => new
                {
                    BioGuid = table.Column<Guid>(nullable: false),
                    DeviceGuid = table.Column<Guid>(nullable: false),
                    HardwareCode = table.Column<int>(nullable: false),
                    HarwareName = table.Column<string>(maxLength: 250, nullable: true),
                    InsertedDateM = table.Column<DateTime>(type: "datetime", nullable: false),
                    TryCount = table.Column<short>(nullable: false),
                    NextTry = table.Column<DateTime>(type: "datetime", nullable: true),
                    UserGuid = table.Column<Guid>(nullable: false)
                },
                constraints: table =>
                {
                    // Keyed by the (BioGuid, DeviceGuid) pair rather than by its own Guid as the
                    // old table was, so at most one pending write exists per biometric row and
                    // device. The name reuses the old primary key name, which became free when
                    // BioWriteDevices was dropped.
                    table.PrimaryKey("PK_BioWriteDevices", x => new { x.BioGuid, x.DeviceGuid });
                    // BioGuid now has to match an existing Att_Biometric row, whereas the old
                    // table stored it as unconstrained text.
                    table.ForeignKey(
                        name: "FK_BioWriteDevices_BioDatas_BioGuid",
                        column: x => x.BioGuid,
                        principalSchema: "Dbo",
                        principalTable: "Att_Biometric",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // Non-unique index on DeviceGroup then PersonGuid. The bracketed SQL Server filter
            // leaves out rows whose PersonGuid is null, so a query that looks for unassigned rows
            // cannot be answered from this index.
            migrationBuilder.CreateIndex(
                name: "IX_Att_Biometric_DeviceGroup_PersonGuid",
                schema: "Dbo",
                table: "Att_Biometric",
                columns: new[] { "DeviceGroup", "PersonGuid" },
                filter: "[PersonGuid] IS NOT NULL");

            // SQL Server does not index foreign key columns on its own. The other two dependents
            // lead their primary keys with BioGuid, so only the detail table needs this separate
            // index for joins and for the reference check made when a master row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Att_BiometricDetail_MasterGuid",
                schema: "Dbo",
                table: "Att_BiometricDetail",
                column: "MasterGuid");
        }

        /// <summary>
        /// Down drops the dependents before Att_Biometric, then rebuilds the old tables with
        /// BioDatas first so that BioDeviceRels and the log foreign key can reference it. Every
        /// recreated table starts empty.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The three dependent tables go first, because each holds a foreign key to
            // Att_Biometric.
            migrationBuilder.DropTable(
                name: "Att_BioDeviceRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Att_BiometricDetail",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Att_BioWriteDevice",
                schema: "Dbo");

            // Dropped only after all three tables referencing it are gone.
            migrationBuilder.DropTable(
                name: "Att_Biometric",
                schema: "Dbo");

            // Restores the old column set with explicit store types. Here DeliveryMessage is NOT
            // NULL, unlike the nullable column in Att_Biometric.
            migrationBuilder.CreateTable(
                name: "BioDatas",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DeliveryMessage = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    DeviceGroup = table.Column<short>(type: "smallint", nullable: false),
                    FingerPrintCount = table.Column<int>(type: "int", nullable: false),
                    OrdinalCount = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BioDatas", x => x.Guid);
                });

            // Rebuilt with its own Guid key, BioGuid typed as nvarchar(max) and no foreign key, so
            // the database does not tie these rows to BioDatas.
            migrationBuilder.CreateTable(
                name: "BioWriteDevices",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    HardwareCode = table.Column<int>(type: "int", nullable: false),
                    BioGuid = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DeviceGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    HarwareName = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    InsertedDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    NextTry = table.Column<DateTime>(type: "datetime", nullable: false),
                    TryCount = table.Column<short>(type: "smallint", nullable: false),
                    UserGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // With the key on Guid alone, several rows may share the same BioGuid and
                    // DeviceGuid.
                    table.PrimaryKey("PK_BioWriteDevices", x => x.Guid);
                });

            // Must follow BioDatas, which its foreign key references.
            migrationBuilder.CreateTable(
                name: "BioDeviceRels",
                schema: "Dbo",
                columns: table => new
                {
                    BioGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DeviceGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    FromDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    HardwareCode = table.Column<int>(type: "int", nullable: false),
                    Privilage = table.Column<short>(type: "smallint", nullable: false),
                    Status = table.Column<bool>(type: "bit", nullable: false),
                    ToDate = table.Column<DateTime>(type: "datetime", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BioDeviceRels", x => new { x.BioGuid, x.DeviceGuid });
                    // Cascade: deleting a BioDatas row also deletes its BioDeviceRels rows in the
                    // database.
                    table.ForeignKey(
                        name: "FK_BioDeviceRels_BioDatas_BioGuid",
                        column: x => x.BioGuid,
                        principalSchema: "Dbo",
                        principalTable: "BioDatas",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Cascade);
                });

            // Recreates the index that Up dropped, before the foreign key that uses the column is
            // added back.
            migrationBuilder.CreateIndex(
                name: "IX_BioWriteDeviceLogs_BioGuid",
                schema: "Dbo",
                table: "BioWriteDeviceLogs",
                column: "BioGuid");

            // Added last, because it needs BioDatas to exist. SQL Server checks existing rows when
            // the constraint is added. BioDatas is empty at this point, so any log row with a
            // non-null BioGuid makes this step fail.
            migrationBuilder.AddForeignKey(
                name: "FK_BioWriteDeviceLogs_BioDatas_BioGuid",
                schema: "Dbo",
                table: "BioWriteDeviceLogs",
                column: "BioGuid",
                principalSchema: "Dbo",
                principalTable: "BioDatas",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        /// <summary>
        /// Describes the whole model as it stands after this migration, not only the tables changed
        /// here. EF Core reads it as the starting state for later diffs and does not run it against
        /// the database. Entity types are named by string, so it does not depend on the current CLR
        /// classes.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Every table below defaults to the Dbo schema. 128 is the SQL Server limit EF Core
            // uses when shortening generated key and index names. IdentityColumn only applies to
            // generated integer keys, and every key in this model is Guid-based.
            modelBuilder
                .HasDefaultSchema("Dbo")
                .HasAnnotation("ProductVersion", "3.1.22")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

            // Up leaves Att_Department and Att_PersonLeave unchanged. They appear because the
            // target model covers every entity of the context.
            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.AttDepartment", b =>
                {
                    // EF Core fills in this Guid on insert when the entity leaves it unset.
                    b.Property<Guid>("Guid")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid?>("AdminGuid")
                        .HasColumnType("uniqueidentifier");

                    b.Property<DateTime>("CreatedDate")
                        .HasColumnType("datetime");

                    b.Property<DateTime?>("DeliveryDate")
                        .HasColumnType("datetime");

                    // A non-nullable int, so a row that never sets it stores 0.
                    b.Property<int>("DeliveryId")
                        .HasColumnType("int");

                    b.Property<string>("DeliveryMessage")
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("DeliveryShortMessage")
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("HostRefrenced")
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("MetaData")
                        .HasColumnType("nvarchar(max)");

                    b.Property<DateTime>("Modified")
                        .HasColumnType("datetime");

                    // IsRequired maps to NOT NULL, and a value longer than 500 characters is
                    // rejected by the database on save.
                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("nvarchar(500)")
                        .HasMaxLength(500);

                    b.Property<short>("ServerStatus")
                        .HasColumnType("smallint");

                    b.Property<bool>("Status")
                        .HasColumnType("bit");

                    b.HasKey("Guid");

                    b.ToTable("Att_Department");
                });

            // Unchanged by this migration. Its dates are all SQL Server datetime, and only
            // DeliveryDate and ManagerDate may be null.
            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.AttPersonLeave", b =>
                {
                    b.Property<Guid>("Guid")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<DateTime>("DateFrom")
                        .HasColumnType("datetime");

                    b.Property<DateTime>("DateTo")
                        .HasColumnType("datetime");

                    b.Property<DateTime?>("DeliveryDate")
                        .HasColumnType("datetime");

                    b.Property<int>("DeliveryId")
                        .HasColumnType("int");

                    b.Property<string>("DeliveryMessage")
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("DeliveryShortMessage")
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("HostRefrenced")
                        .HasColumnType("nvarchar(max)");

                    b.Property<short>("Kind")
                        .HasColumnType("smallint");

                    b.Property<short>("LeaveStatus")
                        .HasColumnType("smallint");

                    b.Property<DateTime?>("ManagerDate")
                        .HasColumnType("datetime");

                    b.Property<string>("ManagerMessage")
                        .HasColumnType("nvarchar(max)");

                    b.Property<DateTime>("Modified")
                        .HasColumnType("datetime");

                    b.Property<Guid>("PersonGuid")
                        .HasColumnType("uniqueidentifier");

                    b.Property<short>("Quiddity")
                        .HasColumnType("smallint");

                    b.Property<string>("Reason")
                        .HasColumnType("nvarchar(max)");

                    b.Property<DateTime>("RequestDate")
                        .HasColumnType("datetime");

                    b.Property<short>("ServerStatus")
                        .HasColumnType("smallint");

                    b.Property<short>("Type")
                        .HasColumnType("smallint");

                    b.HasKey("Guid");

                    b.ToTable("Att_PersonLeave");
                });

            // Unlike the Guid-keyed entities, neither key part has ValueGeneratedOnAdd, which
            // matches the composite key created in Up.
            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.BioDeviceRelation", b =>
                {
                    b.Property<Guid>("BioGuid")
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid>("DeviceGuid")
                        .HasColumnType("uniqueidentifier");

                    b.Property<DateTime?>("FromDateM")
                        .HasColumnType("datetime");

                    b.Property<int>("HardwareCode")
                        .HasColumnType("int");

                    b.Property<DateTime>("Modified")
                        .HasColumnType("datetime");

                    b.Property<short>("Privilage")
                        .HasColumnType("smallint");

                    b.Property<bool>("Status")
                        .HasColumnType("bit");

                    b.Property<DateTime?>("ToDateM")
                        .HasColumnType("datetime");

                    // Key order BioGuid, DeviceGuid matches PK_BioDeviceRels, so the key index
                    // also serves lookups by BioGuid alone.
                    b.HasKey("BioGuid", "DeviceGuid");

                    b.ToTable("Att_BioDeviceRelation");
                });

            // Mirrors the Att_BioWriteDevice table created in Up, including the nullable NextTry
            // and the 250-character HarwareName.
            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.BioWriteDevice", b =>
                {
                    b.Property<Guid>("BioGuid")
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid>("DeviceGuid")
                        .HasColumnType("uniqueidentifier");

                    b.Property<int>("HardwareCode")
                        .HasColumnType("int");

                    b.Property<string>("HarwareName")
                        .HasColumnType("nvarchar(250)")
                        .HasMaxLength(250);

                    b.Property<DateTime>("InsertedDateM")
                        .HasColumnType("datetime");

                    b.Property<DateTime?>("NextTry")
                        .HasColumnType("datetime");

                    b.Property<short>("TryCount")
                        .HasColumnType("smallint");

                    b.Property<Guid>("UserGuid")
                        .HasColumnType("uniqueidentifier");

                    // The same composite key shape as the relation table, so one pending write per
                    // biometric row and device.
                    b.HasKey("BioGuid", "DeviceGuid");

                    b.ToTable("Att_BioWriteDevice");
                });

            // No relationship block follows for this entity, so BioGuid is a plain nullable
            // column. That is why Up dropped the log's foreign key and index.
            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.BioWriteDeviceLog", b =>
                {
                    b.Property<Guid>("Guid")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid?>("BioGuid")
                        .HasColumnType("uniqueidentifier");

                    b.Property<DateTime>("DateM")
                        .HasColumnType("datetime");

                    b.Property<string>("Description")
                        .HasColumnType("nvarchar(500)")
                        .HasMaxLength(500);

                    b.Property<Guid>("DeviceGuid")
                        .HasColumnType("uniqueidentifier");

                    b.Property<int>("HardwareCode")
                        .HasColumnType("int");

                    b.Property<string>("HardwareName")
                        .HasColumnType("nvarchar(255)")
                        .HasMaxLength(255);

                    b.Property<DateTime>("RequestDateM")
                        .HasColumnType("datetime");

                    b.Property<short>("Result")
                        .HasColumnType("smallint");

                    b.Property<Guid>("UserGuid")
                        .HasColumnType("uniqueidentifier");

                    b.HasKey("Guid");

                    b.ToTable("BioWriteDeviceLogs");
                });

            // Matches the Att_Biometric table from Up; its three dependents point at this entity
            // through the relationship blocks below.
            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.Biometric", b =>
                {
                    b.Property<Guid>("Guid")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<DateTime?>("DeliveryDate")
                        .HasColumnType("datetime");

                    b.Property<int>("DeliveryId")
                        .HasColumnType("int");

                    b.Property<string>("DeliveryMessage")
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("DeliveryShortMessage")
                        .HasColumnType("nvarchar(max)");

                    b.Property<short>("DeviceGroup")
                        .HasColumnType("smallint");

                    b.Property<short>("FingerPrintCount")
                        .HasColumnType("smallint");

                    b.Property<bool>("HasCard")
                        .HasColumnType("bit");

                    b.Property<bool>("HasFace")
                        .HasColumnType("bit");

                    b.Property<bool>("HasPalm")
                        .HasColumnType("bit");

                    b.Property<bool>("HasPassword")
                        .HasColumnType("bit");

                    b.Property<string>("HostRefrenced")
                        .HasColumnType("nvarchar(max)");

                    b.Property<DateTime>("Modified")
                        .HasColumnType("datetime");

                    b.Property<Guid?>("PersonGuid")
                        .HasColumnType("uniqueidentifier");

                    b.Property<short>("ServerStatus")
                        .HasColumnType("smallint");

                    b.HasKey("Guid");

                    // This must stay in step with the CreateIndex in Up, or the next migration
                    // generated will try to change the index.
                    b.HasIndex("DeviceGroup", "PersonGuid")
                        .HasFilter("[PersonGuid] IS NOT NULL");

                    b.ToTable("Att_Biometric");
                });

            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.BiometricDetail", b =>
                {
                    b.Property<Guid>("Guid")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    // IsRequired here is what made Data NOT NULL in Up.
                    b.Property<string>("Data")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<short>("EnrolType")
                        .HasColumnType("smallint");

                    b.Property<Guid>("MasterGuid")
                        .HasColumnType("uniqueidentifier");

                    b.Property<DateTime>("Modified")
                        .HasColumnType("datetime");

                    b.Property<int>("Ordinal")
                        .HasColumnType("int");

                    b.HasKey("Guid");

                    // Non-unique index, so many detail rows may share a MasterGuid.
                    b.HasIndex("MasterGuid");

                    b.ToTable("Att_BiometricDetail");
                });

            // Gives BioDeviceRelation a required BioItem navigation to Biometric, with the
            // BioDeviceRelations collection as its inverse. NoAction means EF Core issues no
            // cascading delete, so relation rows must be removed before their Biometric.
            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.BioDeviceRelation", b =>
                {
                    b.HasOne("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.Biometric", "BioItem")
                        .WithMany("BioDeviceRelations")
                        .HasForeignKey("BioGuid")
                        .OnDelete(DeleteBehavior.NoAction)
                        .IsRequired();
                });

            // The same pattern for BioWriteDevice: a required BioItem navigation with
            // BioWriteDevices as the collection on Biometric, and no cascading delete.
            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.BioWriteDevice", b =>
                {
                    b.HasOne("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.Biometric", "BioItem")
                        .WithMany("BioWriteDevices")
                        .HasForeignKey("BioGuid")
                        .OnDelete(DeleteBehavior.NoAction)
                        .IsRequired();
                });

            // Detail rows are joined through MasterGuid instead of BioGuid, with BiometricDetails
            // as the collection on Biometric. NoAction matches the ReferentialAction used in Up.
            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.BiometricDetail", b =>
                {
                    b.HasOne("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.Biometric", "BioItem")
                        .WithMany("BiometricDetails")
                        .HasForeignKey("MasterGuid")
                        .OnDelete(DeleteBehavior.NoAction)
                        .IsRequired();
                });
        }
    }
}
