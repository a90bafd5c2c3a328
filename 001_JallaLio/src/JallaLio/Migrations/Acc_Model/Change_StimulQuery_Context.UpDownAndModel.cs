/*
 * Changes the SQL Server schema behind Acc_ModelContext and describes the model that results. Up
 * adds five non-null text columns to Pdt_Sttl_StimulQuery, creates a history table and a payable
 * table with identity keys, and then adds three indexes. Down reverses those steps, so running Up
 * and then Down leaves the schema as it was. Any rows in the two new tables and any values in the
 * five columns are lost along the way. BuildTargetModel gives EF the entity model as it stands
 * once Up has run, including two relationships that link child rows to a StimulQuery through its
 * Pak value instead of its Id.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.EntityFrameworkCore.Storage;
using System;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20260430071252_Change_StimulQuery_Context")]
    public partial class Change_StimulQuery_Context : Migration
    {
        /// <summary>
        /// Runs in three phases: column additions, then two CreateTable calls, then three
        /// CreateIndex calls. The indexes come last because two of them sit on tables that exist
        /// only after the CreateTable calls above have run.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Adding a NOT NULL column to a table that already holds rows needs a value for those
            // rows. SQL Server fills every existing row with the "-" default, which is why
            // defaultValue is set. varchar(10) with unicode false stores at most 10 non-Unicode
            // characters. An 11-character value is rejected by the database, or by EF's length
            // check if validation is used.
            migrationBuilder.AddColumn<string>(
                name: "IdParentPak",
                table: "Pdt_Sttl_StimulQuery",
                type: "varchar(10)",
                unicode: false,
                maxLength: 10,
                nullable: false,
                defaultValue: "-");

            // Same shape as IdParentPak. A row that existed before this migration reads back "-"
            // here until something writes a real value.
            migrationBuilder.AddColumn<string>(
                name: "IdSOSC",
                table: "Pdt_Sttl_StimulQuery",
                type: "varchar(10)",
                unicode: false,
                maxLength: 10,
                nullable: false,
                defaultValue: "-");

            // Non-null with the "-" default, like the two columns above, so existing rows get "-"
            // instead of failing the ALTER.
            migrationBuilder.AddColumn<string>(
                name: "IdServiceOrder",
                table: "Pdt_Sttl_StimulQuery",
                type: "varchar(10)",
                unicode: false,
                maxLength: 10,
                nullable: false,
                defaultValue: "-");

            // Fourth of the five new columns, all of which are varchar, non-null and default to
            // "-".
            migrationBuilder.AddColumn<string>(
                name: "IdServiceOrderService",
                table: "Pdt_Sttl_StimulQuery",
                type: "varchar(10)",
                unicode: false,
                maxLength: 10,
                nullable: false,
                defaultValue: "-");

            // Wider than the other new columns (256 characters) but follows the same rule:
            // existing rows receive "-" so the NOT NULL constraint holds from the start.
            migrationBuilder.AddColumn<string>(
                name: "ServePackageUnitName",
                table: "Pdt_Sttl_StimulQuery",
                type: "varchar(256)",
                unicode: false,
                maxLength: 256,
                nullable: false,
                defaultValue: "-");

            // Creates the history table. Its Id is an identity with seed 1 and step 1, so the
            // first inserted row gets Id 1 and the next gets 2. The Ts column is a rowversion,
            // which SQL Server sets by itself on every insert and update even though it is
            // declared nullable here. TrsScope and PayPeriodDate are the only columns that accept
            // null, apart from Ts.
            migrationBuilder.CreateTable(
                name: "Pdt_Sttl_StimulQuery_HistoryServiceOrder",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    IdParentPak = table.Column<string>(type: "varchar(10)", unicode: false, maxLength: 10, nullable: false),
                    Psid = table.Column<long>(type: "bigint", nullable: false),
                    Pak = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "datetime", nullable: false),
                    CreatedBy = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: false),
                    LastUpdated = table.Column<DateTime>(type: "datetime", nullable: false),
                    LastUpdatedBy = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: false),
                    ConcurrencyStamp = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: false),
                    Ts = table.Column<byte[]>(type: "rowversion", rowVersion: true, nullable: true),
                    Status = table.Column<string>(type: "char(1)", unicode: false, maxLength: 1, nullable: false),
                    StatusFlow = table.Column<string>(type: "varchar(10)", unicode: false, maxLength: 10, nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    TrsScope = table.Column<byte>(type: "tinyint", nullable: true),
                    TermOfPayment = table.Column<int>(type: "int", nullable: false),
                    DocDate = table.Column<DateTime>(type: "date", nullable: false),
                    StatusDocPaybleAdv = table.Column<string>(type: "char(1)", unicode: false, maxLength: 1, nullable: false),
                    StatusQuery = table.Column<string>(type: "char(1)", unicode: false, maxLength: 1, nullable: false),
                    StatusQueryDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    ServePackageTimes = table.Column<int>(type: "int", nullable: false),
                    ServePackageUnit = table.Column<string>(type: "varchar(10)", unicode: false, maxLength: 10, nullable: false),
                    ServePackageUnitName = table.Column<string>(type: "varchar(256)", unicode: false, maxLength: 256, nullable: false),
                    ServeManHour = table.Column<decimal>(type: "decimal(14,2)", nullable: false),
                    ServeManHourMargin = table.Column<decimal>(type: "decimal(4,2)", nullable: false),
                    ServeManHourMarginInMinute = table.Column<decimal>(type: "decimal(14,2)", nullable: false),
                    PayableAmnt = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    PayablePph = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    PayPeriodDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    IdServiceOrder = table.Column<string>(type: "varchar(10)", unicode: false, maxLength: 10, nullable: false),
                    IdServiceOrderService = table.Column<string>(type: "varchar(10)", unicode: false, maxLength: 10, nullable: false),
                    IdSOSC = table.Column<string>(type: "varchar(10)", unicode: false, maxLength: 10, nullable: false)
                },
                constraints: table =>
                {
                    // Id is the table's only key. IdParentPak gets an ordinary index further down,
                    // and nothing makes it unique, so many history rows can carry the same parent
                    // value.
                    table.PrimaryKey("PK_Pdt_Sttl_StimulQuery_HistoryServiceOrder", x => x.Id);
                });

            // Creates the payable table. Its numeric columns bound what they can hold:
            // decimal(4,2) goes up to 99.99, decimal(3,0) holds whole numbers up to 999, and
            // decimal(19,2) gives StandardDurationInMinute room for five more integer digits than
            // the decimal(14,2) StandardDuration. Among its string columns, only IdParentSOSC
            // accepts null.
            migrationBuilder.CreateTable(
                name: "Pdt_Sttl_StimulQuery_ServiceOrderPayable",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    IdStimulQuery = table.Column<string>(type: "varchar(10)", unicode: false, maxLength: 10, nullable: false),
                    IdServiceOrder = table.Column<string>(type: "varchar(10)", unicode: false, maxLength: 10, nullable: false),
                    IdServiceOrderService = table.Column<string>(type: "varchar(10)", unicode: false, maxLength: 10, nullable: false),
                    IdSOSC = table.Column<string>(type: "varchar(10)", unicode: false, maxLength: 10, nullable: false),
                    ServiceCode = table.Column<string>(type: "varchar(20)", unicode: false, maxLength: 20, nullable: false),
                    ServiceName = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: false),
                    StandardDuration = table.Column<decimal>(type: "decimal(14,2)", nullable: false),
                    StandardDurationInMinute = table.Column<decimal>(type: "decimal(19,2)", nullable: false),
                    ServicePrice = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    ServiceScore = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    ServicePackageApplyType = table.Column<string>(type: "char(1)", unicode: false, maxLength: 1, nullable: false),
                    ServeTimes = table.Column<int>(type: "int", nullable: false),
                    ServeManHour = table.Column<decimal>(type: "decimal(14,2)", nullable: false),
                    ServeManHourMargin = table.Column<decimal>(type: "decimal(4,2)", nullable: false),
                    ServeManHourMarginInMinute = table.Column<decimal>(type: "decimal(14,2)", nullable: false),
                    ServeTechnicianTotal = table.Column<int>(type: "int", nullable: false),
                    PayableAmnt = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    PayablePph = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    IdServiceFlowProcess = table.Column<string>(type: "varchar(10)", unicode: false, maxLength: 10, nullable: false),
                    IdServiceFlowProcessCallback = table.Column<string>(type: "varchar(10)", unicode: false, maxLength: 10, nullable: false),
                    ServicePackageReqType = table.Column<byte>(type: "tinyint", nullable: true),
                    ServicePackageUnit = table.Column<string>(type: "varchar(10)", unicode: false, maxLength: 10, nullable: false),
                    ServicePackageMinPerson = table.Column<decimal>(type: "decimal(3,0)", nullable: false),
                    ServicePackageMaxPerson = table.Column<decimal>(type: "decimal(3,0)", nullable: false),
                    ServicePackageType = table.Column<byte>(type: "tinyint", nullable: true),
                    ServicePackageFixPrice = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    ServicePackageDiffPrice = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    ServicePackageFixTime = table.Column<decimal>(type: "decimal(4,2)", nullable: false),
                    ServicePackageDiffTime = table.Column<decimal>(type: "decimal(4,2)", nullable: false),
                    ServicePackageNominalPpob = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    ServicePackageIsStandard = table.Column<bool>(type: "bit", nullable: true),
                    ProcessGroup = table.Column<byte>(type: "tinyint", nullable: false),
                    IdParentSOSC = table.Column<string>(type: "varchar(10)", unicode: false, maxLength: 10, nullable: true),
                    ItemName = table.Column<string>(type: "varchar(100)", maxLength: 100, nullable: false),
                    MinDuration = table.Column<decimal>(type: "decimal(14,2)", nullable: false),
                    MaxDuration = table.Column<decimal>(type: "decimal(14,2)", nullable: false),
                    StandardTime = table.Column<decimal>(type: "decimal(14,2)", nullable: false),
                    MinManpower = table.Column<int>(type: "int", nullable: false),
                    MaxManpower = table.Column<int>(type: "int", nullable: false),
                    Uom = table.Column<string>(type: "varchar(20)", unicode: false, maxLength: 20, nullable: false),
                    AssemblyPrice = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    WarrantyLabourFee = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    ResourceHistory = table.Column<string>(type: "varchar(10)", unicode: false, maxLength: 10, nullable: false),
                    ParameterUsage = table.Column<string>(type: "varchar(10)", unicode: false, maxLength: 10, nullable: false),
                    now = table.Column<DateTime>(type: "datetime", nullable: false),
                    IdServiceMappingSOA = table.Column<string>(type: "varchar(10)", unicode: false, maxLength: 10, nullable: false)
                },
                constraints: table =>
                {
                    // Id is the primary key. IdStimulQuery is indexed below without a uniqueness
                    // rule, so one StimulQuery value can have many payable rows.
                    table.PrimaryKey("PK_Pdt_Sttl_StimulQuery_ServiceOrderPayable", x => x.Id);
                });

            // The unique index makes creation fail if Pdt_Reims_PayPeriod already holds two rows
            // with the same Pak. Once it exists, any second row with an equal Pak is rejected.
            // That includes two rows that both keep the "-" default the model gives Pak.
            migrationBuilder.CreateIndex(
                name: "IX_Pdt_Reims_PayPeriod_Pak",
                table: "Pdt_Reims_PayPeriod",
                column: "Pak",
                unique: true);

            // A non-unique index to speed up lookups of history rows by IdParentPak. It matches
            // the HasIndex call in the history entity below.
            migrationBuilder.CreateIndex(
                name: "IX_Pdt_Sttl_StimulQuery_HistoryServiceOrder_IdParentPak",
                table: "Pdt_Sttl_StimulQuery_HistoryServiceOrder",
                column: "IdParentPak");

            // A non-unique index for finding payable rows by IdStimulQuery, matching the HasIndex
            // call on the payable entity.
            migrationBuilder.CreateIndex(
                name: "IX_Pdt_Sttl_StimulQuery_ServiceOrderPayable_IdStimulQuery",
                table: "Pdt_Sttl_StimulQuery_ServiceOrderPayable",
                column: "IdStimulQuery");
        }

        /// <summary>
        /// Describes each entity by its type name as a string instead of by CLR type. This keeps
        /// the described model independent of the current model classes, so it still holds if those
        /// classes change later.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder ModelBuilder)
        {
#pragma warning disable 612, 618
            ModelBuilder
                .HasAnnotation("ProductVersion", "2.2.3-servicing-35854")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            // Maps EF_PayPeriod to Pdt_Reims_PayPeriod. This table is touched by this migration
            // only through the unique Pak index.
            ModelBuilder.Entity("JallaLio.Model.EF_PayPeriod", b =>
                {
                    // ValueGeneratedOnAdd on the identity key means EF leaves Id out of the INSERT
                    // and reads back the value SQL Server assigned.
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .HasAnnotation("SqlServer:Identity", "1, 1");

                    // Marked as generated on both add and update, so EF expects the database to
                    // supply the value and reads it back after saving. Its concurrency flag is set
                    // as a plain annotation rather than with IsConcurrencyToken.
                    b.Property<string>("ConcurrencyStamp")
                        .IsRequired()
                        .ValueGeneratedOnAddOrUpdate()
                        .HasColumnType("varchar(50)")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasAnnotation("ConcurrencyToken", true)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    // getdate() returns the server's local date and time, so CreatedAt reflects
                    // the database server's clock, not the caller's.
                    b.Property<DateTime>("CreatedAt")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("datetime")
                        .HasDefaultValueSql("getdate()")
                        .HasAnnotation("Relational:DefaultValueSql", "getdate()");

                    b.Property<string>("CreatedBy")
                        .IsRequired()
                        .HasColumnType("nvarchar(30)")
                        .HasMaxLength(30)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    // The column type is date, so the getdate() default loses its time part. A row
                    // inserted at 14:30 gets that day's date with no time.
                    b.Property<DateTime>("DateFrom")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("date")
                        .HasDefaultValueSql("getdate()")
                        .HasAnnotation("Relational:DefaultValueSql", "getdate()");

                    // Uses the same default as DateFrom. A row inserted without either value
                    // therefore has DateFrom and DateTo both equal to the insert day.
                    b.Property<DateTime>("DateTo")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("date")
                        .HasDefaultValueSql("getdate()")
                        .HasAnnotation("Relational:DefaultValueSql", "getdate()");

                    // Unlike the dates, IsDeleted has a default but is not marked
                    // ValueGeneratedOnAdd.
                    b.Property<bool>("IsDeleted")
                        .HasColumnType("bit")
                        .HasDefaultValue(false)
                        .HasAnnotation("Relational:DefaultValue", false);

                    b.Property<DateTime>("LastUpdated")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("datetime")
                        .HasDefaultValueSql("getdate()")
                        .HasAnnotation("Relational:DefaultValueSql", "getdate()");

                    b.Property<string>("LastUpdatedBy")
                        .IsRequired()
                        .HasColumnType("nvarchar(30)")
                        .HasMaxLength(30)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    // Pak defaults to "-" and carries the unique index below. Only one row in this
                    // table can be left at the default.
                    b.Property<string>("Pak")
                        .IsRequired()
                        .HasColumnType("varchar(50)")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    b.Property<long>("Psid")
                        .HasColumnType("bigint");

                    // Because Ts is a concurrency token, EF adds its original value to the WHERE
                    // clause of UPDATE and DELETE. If another writer changed the row first, zero
                    // rows match and SaveChanges throws DbUpdateConcurrencyException.
                    b.Property<byte[]>("Ts")
                        .IsConcurrencyToken()
                        .ValueGeneratedOnAddOrUpdate()
                        .HasColumnType("rowversion");

                    b.HasKey("Id");

                    // Unique index on Pak. It is the same index that Up creates as
                    // IX_Pdt_Reims_PayPeriod_Pak.
                    b.HasIndex("Pak")
                        .IsUnique();

                    b.ToTable("Pdt_Reims_PayPeriod");
                });

            // First of two configuration blocks for EF_StimulQuery. EF merges this block with the
            // one further down into a single entity.
            ModelBuilder.Entity("JallaLio.Model.EF_StimulQuery", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .HasAnnotation("SqlServer:Identity", "1, 1");

                    b.Property<string>("ConcurrencyStamp")
                        .IsRequired()
                        .ValueGeneratedOnAddOrUpdate()
                        .HasColumnType("varchar(50)")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasAnnotation("ConcurrencyToken", true)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    b.Property<DateTime>("CreatedAt")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("datetime")
                        .HasDefaultValueSql("getdate()")
                        .HasAnnotation("Relational:DefaultValueSql", "getdate()");

                    b.Property<string>("CreatedBy")
                        .IsRequired()
                        .HasColumnType("nvarchar(30)")
                        .HasMaxLength(30)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    // DocDate has no default and is a non-nullable DateTime. An unset value saves
                    // as 0001-01-01, which the date type accepts.
                    b.Property<DateTime>("DocDate")
                        .HasColumnType("date");

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("bit")
                        .HasDefaultValue(false)
                        .HasAnnotation("Relational:DefaultValue", false);

                    b.Property<decimal>("Iva")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("IvaPpob")
                        .HasColumnType("decimal(18,2)");

                    // With ValueGeneratedOnAdd and a "-" default, EF omits the column from the
                    // INSERT when the property still holds null, and the database default fills in
                    // "-". A value the caller sets is sent as given.
                    b.Property<string>("IdParentPak")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    b.Property<string>("IdSOSC")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    b.Property<string>("IdServiceOrder")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    b.Property<string>("IdServiceOrderService")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    b.Property<DateTime>("LastUpdated")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("datetime")
                        .HasDefaultValueSql("getdate()")
                        .HasAnnotation("Relational:DefaultValueSql", "getdate()");

                    b.Property<string>("LastUpdatedBy")
                        .IsRequired()
                        .HasColumnType("nvarchar(30)")
                        .HasMaxLength(30)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    // PaymentPriority is a nullable bit, so it has three states: true, false and
                    // null. PayableType is a nullable tinyint, limited to 0 through 255.
                    b.Property<bool?>("PaymentPriority")
                        .HasColumnType("bit");

                    b.Property<byte?>("PayableType")
                        .HasColumnType("tinyint");

                    // decimal(18,2) leaves 16 digits before the point, so amounts up to
                    // 9999999999999999.99 fit. Any more digits than that overflow.
                    b.Property<decimal>("PayableTotAmnt")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("PayableTotPPN")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("PayablePPh")
                        .HasColumnType("decimal(18,2)");

                    // Both payment dates are nullable datetime, so a row can exist before either
                    // date is known.
                    b.Property<DateTime?>("PayPeriodDate")
                        .HasColumnType("datetime");

                    b.Property<DateTime?>("PayableDate")
                        .HasColumnType("datetime");

                    b.Property<string>("Pak")
                        .IsRequired()
                        .HasColumnType("varchar(50)")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    b.Property<decimal>("Pbbkb")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("PbbkbPpob")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("PpnPpob")
                        .HasColumnType("decimal(18,2)");

                    // PaymentNotes is the one text property in this block that is not marked
                    // required. It is Unicode, with room for 100 characters.
                    b.Property<string>("PaymentNotes")
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<long>("Psid")
                        .HasColumnType("bigint");

                    b.Property<int>("ServePackageTimes")
                        .HasColumnType("int");

                    b.Property<string>("ServePackageUnit")
                        .IsRequired()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    // Unlike the other four new columns, this block gives ServePackageUnitName no
                    // default. The "-" default comes from the second EF_StimulQuery block further
                    // down.
                    b.Property<string>("ServePackageUnitName")
                        .IsRequired()
                        .HasColumnType("varchar(256)")
                        .HasMaxLength(256)
                        .IsUnicode(false);

                    b.Property<decimal>("ServeManHour")
                        .HasColumnType("decimal(14,2)");

                    // decimal(4,2) allows values up to 99.99. A margin of 100 or more cannot be
                    // stored.
                    b.Property<decimal>("ServeManHourMargin")
                        .HasColumnType("decimal(4,2)");

                    b.Property<decimal>("ServeManHourMarginInMinute")
                        .HasColumnType("decimal(14,2)");

                    // char(1) is fixed at one character, so Status holds a single code letter or
                    // the "-" default.
                    b.Property<string>("Status")
                        .IsRequired()
                        .HasColumnType("char(1)")
                        .HasMaxLength(1)
                        .IsUnicode(false)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    b.Property<string>("StatusFlow")
                        .IsRequired()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    b.Property<string>("StatusQuery")
                        .IsRequired()
                        .HasColumnType("char(1)")
                        .HasMaxLength(1)
                        .IsUnicode(false)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    // StatusQueryDate is filled by getdate() when it is not supplied, so it
                    // records the server time of insert.
                    b.Property<DateTime>("StatusQueryDate")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("datetime")
                        .HasDefaultValueSql("getdate()")
                        .HasAnnotation("Relational:DefaultValueSql", "getdate()");

                    b.Property<string>("StatusDocPaybleAdv")
                        .IsRequired()
                        .HasColumnType("char(1)")
                        .HasMaxLength(1)
                        .IsUnicode(false)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    b.Property<int>("TermOfPayment")
                        .HasColumnType("int");

                    // TrsScope is a nullable tinyint, so its values are null or 0 through 255.
                    b.Property<byte?>("TrsScope")
                        .HasColumnType("tinyint");

                    b.Property<byte[]>("Ts")
                        .IsConcurrencyToken()
                        .ValueGeneratedOnAddOrUpdate()
                        .HasColumnType("rowversion");

                    b.HasKey("Id");

                    b.ToTable("Pdt_Sttl_StimulQuery");
                });

            // Describes the history entity. It repeats many StimulQuery properties, but gives most
            // of them no defaults. It also makes PaymentPriority and PayableType non-nullable,
            // where StimulQuery allows null for both.
            ModelBuilder.Entity("JallaLio.Model.EF_StimulQuery_HistoryServiceOrder", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .HasAnnotation("SqlServer:Identity", "1, 1");

                    b.Property<string>("ConcurrencyStamp")
                        .IsRequired()
                        .ValueGeneratedOnAddOrUpdate()
                        .HasColumnType("varchar(50)")
                        .HasMaxLength(50)
                        .IsUnicode(false)
                        .HasAnnotation("ConcurrencyToken", true)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    b.Property<DateTime>("CreatedAt")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("datetime")
                        .HasDefaultValueSql("getdate()")
                        .HasAnnotation("Relational:DefaultValueSql", "getdate()");

                    b.Property<string>("CreatedBy")
                        .IsRequired()
                        .HasColumnType("nvarchar(30)")
                        .HasMaxLength(30)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    // Stored as date, so any time of day in the CLR value is dropped when saved.
                    b.Property<DateTime>("DocDate")
                        .HasColumnType("date");

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("bit")
                        .HasDefaultValue(false)
                        .HasAnnotation("Relational:DefaultValue", false);

                    // Required here with no default. It is the foreign key configured further down
                    // to point at StimulQuery.Pak.
                    b.Property<string>("IdParentPak")
                        .IsRequired()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false);

                    b.Property<string>("IdServiceOrder")
                        .IsRequired()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false);

                    b.Property<string>("IdServiceOrderService")
                        .IsRequired()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false);

                    b.Property<string>("IdSOSC")
                        .IsRequired()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false);

                    b.Property<DateTime>("LastUpdated")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("datetime")
                        .HasDefaultValueSql("getdate()")
                        .HasAnnotation("Relational:DefaultValueSql", "getdate()");

                    b.Property<string>("LastUpdatedBy")
                        .IsRequired()
                        .HasColumnType("nvarchar(30)")
                        .HasMaxLength(30)
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    // Non-nullable in this entity, while the matching StimulQuery property is
                    // bool?. A null from StimulQuery cannot be stored here as it stands.
                    b.Property<bool>("PaymentPriority")
                        .HasColumnType("bit");

                    b.Property<byte>("PayableType")
                        .HasColumnType("tinyint");

                    b.Property<decimal>("PayableTotAmnt")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("PayableTotPPN")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("PayablePPh")
                        .HasColumnType("decimal(18,2)");

                    b.Property<DateTime?>("PayPeriodDate")
                        .HasColumnType("datetime");

                    b.Property<DateTime?>("PayableDate")
                        .HasColumnType("datetime");

                    b.Property<string>("Pak")
                        .IsRequired()
                        .HasColumnType("varchar(50)")
                        .HasMaxLength(50)
                        .IsUnicode(false);

                    b.Property<decimal>("Pbbkb")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("PbbkbPpob")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("PpnPpob")
                        .HasColumnType("decimal(18,2)");

                    b.Property<string>("PaymentNotes")
                        .HasColumnType("nvarchar(100)")
                        .HasMaxLength(100);

                    b.Property<long>("Psid")
                        .HasColumnType("bigint");

                    b.Property<int>("ServePackageTimes")
                        .HasColumnType("int");

                    b.Property<string>("ServePackageUnit")
                        .IsRequired()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false);

                    b.Property<string>("ServePackageUnitName")
                        .IsRequired()
                        .HasColumnType("varchar(256)")
                        .HasMaxLength(256)
                        .IsUnicode(false);

                    b.Property<decimal>("ServeManHour")
                        .HasColumnType("decimal(14,2)");

                    b.Property<decimal>("ServeManHourMargin")
                        .HasColumnType("decimal(4,2)");

                    b.Property<decimal>("ServeManHourMarginInMinute")
                        .HasColumnType("decimal(14,2)");

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasColumnType("char(1)")
                        .HasMaxLength(1)
                        .IsUnicode(false);

                    b.Property<string>("StatusFlow")
                        .IsRequired()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false);

                    b.Property<string>("StatusQuery")
                        .IsRequired()
                        .HasColumnType("char(1)")
                        .HasMaxLength(1)
                        .IsUnicode(false);

                    // StatusQueryDate has no getdate() default here, unlike the StimulQuery
                    // version, so a value has to come from the caller.
                    b.Property<DateTime>("StatusQueryDate")
                        .HasColumnType("datetime");

                    b.Property<string>("StatusDocPaybleAdv")
                        .IsRequired()
                        .HasColumnType("char(1)")
                        .HasMaxLength(1)
                        .IsUnicode(false);

                    b.Property<int>("TermOfPayment")
                        .HasColumnType("int");

                    b.Property<byte?>("TrsScope")
                        .HasColumnType("tinyint");

                    b.Property<byte[]>("Ts")
                        .IsConcurrencyToken()
                        .ValueGeneratedOnAddOrUpdate()
                        .HasColumnType("rowversion");

                    b.HasKey("Id");

                    // Non-unique index on IdParentPak, matching the index Up creates.
                    b.HasIndex("IdParentPak");

                    b.ToTable("Pdt_Sttl_StimulQuery_HistoryServiceOrder");
                });

            // Describes the payable entity. It has no Ts or ConcurrencyStamp property, so EF saves
            // changes to these rows without any concurrency check.
            ModelBuilder.Entity("JallaLio.Model.EF_StimulQuery_ServiceOrderPayable", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .HasAnnotation("SqlServer:Identity", "1, 1");

                    // Required key text. It is the foreign key configured further down, which
                    // relates each payable row to a StimulQuery by its Pak.
                    b.Property<string>("IdStimulQuery")
                        .IsRequired()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false);

                    b.Property<string>("IdSOSC")
                        .IsRequired()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false);

                    b.Property<string>("IdServiceOrder")
                        .IsRequired()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false);

                    b.Property<string>("IdServiceOrderService")
                        .IsRequired()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false);

                    b.Property<string>("ServiceCode")
                        .IsRequired()
                        .HasColumnType("varchar(20)")
                        .HasMaxLength(20)
                        .IsUnicode(false);

                    // No column type is given. EF maps a string with a maximum length of 256 to
                    // nvarchar(256) on SQL Server, which matches the type Up declares.
                    b.Property<string>("ServiceName")
                        .IsRequired()
                        .HasMaxLength(256);

                    b.Property<decimal>("StandardDuration")
                        .HasColumnType("decimal(14,2)");

                    // decimal(19,2) is wider than StandardDuration's decimal(14,2), leaving 17
                    // digits before the point.
                    b.Property<decimal>("StandardDurationInMinute")
                        .HasColumnType("decimal(19,2)");

                    b.Property<decimal>("ServicePrice")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("ServiceScore")
                        .HasColumnType("decimal(18,2)");

                    b.Property<string>("ServicePackageApplyType")
                        .IsRequired()
                        .HasColumnType("char(1)")
                        .HasMaxLength(1)
                        .IsUnicode(false);

                    b.Property<int>("ServeTimes")
                        .HasColumnType("int");

                    b.Property<decimal>("ServeManHour")
                        .HasColumnType("decimal(14,2)");

                    b.Property<decimal>("ServeManHourMargin")
                        .HasColumnType("decimal(4,2)");

                    b.Property<decimal>("ServeManHourMarginInMinute")
                        .HasColumnType("decimal(14,2)");

                    b.Property<int>("ServeTechnicianTotal")
                        .HasColumnType("int");

                    b.Property<decimal>("PayableAmnt")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("PayablePph")
                        .HasColumnType("decimal(18,2)");

                    b.Property<string>("IdServiceFlowProcess")
                        .IsRequired()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false);

                    b.Property<string>("IdServiceFlowProcessCallback")
                        .IsRequired()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false);

                    b.Property<byte?>("ServicePackageReqType")
                        .HasColumnType("tinyint");

                    b.Property<string>("ServicePackageUnit")
                        .IsRequired()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false);

                    // decimal(3,0) holds only whole numbers, from -999 to 999, although the CLR
                    // type is decimal.
                    b.Property<decimal>("ServicePackageMinPerson")
                        .HasColumnType("decimal(3,0)");

                    b.Property<decimal>("ServicePackageMaxPerson")
                        .HasColumnType("decimal(3,0)");

                    b.Property<byte?>("ServicePackageType")
                        .HasColumnType("tinyint");

                    b.Property<decimal>("ServicePackageFixPrice")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("ServicePackageDiffPrice")
                        .HasColumnType("decimal(18,2)");

                    // decimal(4,2), like the margins, caps these times at 99.99.
                    b.Property<decimal>("ServicePackageFixTime")
                        .HasColumnType("decimal(4,2)");

                    b.Property<decimal>("ServicePackageDiffTime")
                        .HasColumnType("decimal(4,2)");

                    b.Property<decimal>("ServicePackageNominalPpob")
                        .HasColumnType("decimal(18,2)");

                    // A nullable bit, so the flag can be true, false or unknown.
                    b.Property<bool?>("ServicePackageIsStandard")
                        .HasColumnType("bit");

                    b.Property<byte>("ProcessGroup")
                        .HasColumnType("tinyint");

                    // IdParentSOSC is not marked required, so a payable row may have no parent
                    // value.
                    b.Property<string>("IdParentSOSC")
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false);

                    b.Property<string>("ItemName")
                        .IsRequired()
                        .HasMaxLength(100);

                    b.Property<decimal>("MinDuration")
                        .HasColumnType("decimal(14,2)");

                    b.Property<decimal>("MaxDuration")
                        .HasColumnType("decimal(14,2)");

                    b.Property<decimal>("StandardTime")
                        .HasColumnType("decimal(14,2)");

                    b.Property<int>("MinManpower")
                        .HasColumnType("int");

                    b.Property<int>("MaxManpower")
                        .HasColumnType("int");

                    b.Property<string>("Uom")
                        .IsRequired()
                        .HasColumnType("varchar(20)")
                        .HasMaxLength(20)
                        .IsUnicode(false);

                    b.Property<decimal>("AssemblyPrice")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("WarrantyLabourFee")
                        .HasColumnType("decimal(18,2)");

                    b.Property<string>("ResourceHistory")
                        .IsRequired()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false);

                    b.Property<string>("ParameterUsage")
                        .IsRequired()
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false);

                    // The property is named now, a datetime that has no default and is
                    // non-nullable in the CLR type.
                    b.Property<DateTime>("now")
                        .HasColumnType("datetime");

                    b.Property<string>("IdServiceMappingSOA")
                        .HasColumnType("varchar(10)")
                        .HasMaxLength(10)
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // Non-unique index on IdStimulQuery, matching the index Up creates.
                    b.HasIndex("IdStimulQuery");

                    b.ToTable("Pdt_Sttl_StimulQuery_ServiceOrderPayable");
                });

            // Second block for EF_StimulQuery, which EF merges into the first. It marks the five
            // columns added in Up as generated on add with a "-" default. For the first four this
            // repeats what the earlier block already set. For ServePackageUnitName it is the only
            // place the default is set.
            ModelBuilder.Entity("JallaLio.Model.EF_StimulQuery", b =>
                {
                    b.Property<string>("IdParentPak")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    b.Property<string>("IdSOSC")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    b.Property<string>("IdServiceOrder")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    b.Property<string>("IdServiceOrderService")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");

                    // Gives ServePackageUnitName the same "-" default the column receives in Up.
                    // When the property is null, EF then leaves it out of the INSERT.
                    b.Property<string>("ServePackageUnitName")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValue("-")
                        .HasAnnotation("Relational:DefaultValue", "-");
                });

            ModelBuilder.Entity("JallaLio.Model.EF_StimulQuery_HistoryServiceOrder", b =>
                {
                    // Relates each history row to one StimulQuery through IdParentPak. The key on
                    // the StimulQuery side is Pak, not Id, and EF treats a principal key set this
                    // way as an alternate key that must be unique. Cascade means deleting a
                    // StimulQuery also removes the history rows that point at it.
                    b.HasOne("JallaLio.Model.EF_StimulQuery", "StimulQuery")
                        .WithMany("HistoryServiceOrders")
                        .HasForeignKey("IdParentPak")
                        .HasPrincipalKey("Pak")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            ModelBuilder.Entity("JallaLio.Model.EF_StimulQuery_ServiceOrderPayable", b =>
                {
                    // Same pattern for payable rows: IdStimulQuery refers to StimulQuery.Pak, and
                    // cascade delete removes a StimulQuery's payable rows together with it.
                    b.HasOne("JallaLio.Model.EF_StimulQuery", "StimulQuery")
                        .WithMany("ServiceOrderPayables")
                        .HasForeignKey("IdStimulQuery")
                        .HasPrincipalKey("Pak")
                        .OnDelete(DeleteBehavior.Cascade);
                });
#pragma warning restore 612, 618
        }

        /// <summary>
        /// Drops the two tables first, then the PayPeriod index, then the five columns. Dropping a
        /// table also drops its indexes, which is why the IdParentPak and IdStimulQuery indexes are
        /// not removed separately.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "Pdt_Sttl_StimulQuery_HistoryServiceOrder");

            migrationBuilder.DropTable(
                name: "Pdt_Sttl_StimulQuery_ServiceOrderPayable");

            // This index sits on a table that stays, so it has to be dropped explicitly for the
            // schema to match its state before Up.
            migrationBuilder.DropIndex(
                name: "IX_Pdt_Reims_PayPeriod_Pak",
                table: "Pdt_Reims_PayPeriod");

            // Dropping the column discards its values. Running Up again afterwards refills
            // existing rows with "-", not with the earlier values.
            migrationBuilder.DropColumn(
                name: "IdParentPak",
                table: "Pdt_Sttl_StimulQuery");

            migrationBuilder.DropColumn(
                name: "IdSOSC",
                table: "Pdt_Sttl_StimulQuery");

            migrationBuilder.DropColumn(
                name: "IdServiceOrder",
                table: "Pdt_Sttl_StimulQuery");

            migrationBuilder.DropColumn(
                name: "IdServiceOrderService",
                table: "Pdt_Sttl_StimulQuery");

            // Last step. After it, Pdt_Sttl_StimulQuery has none of the five columns Up added.
            migrationBuilder.DropColumn(
                name: "ServePackageUnitName",
                table: "Pdt_Sttl_StimulQuery");
        }
    }
}
