/*
 * Adds a nullable datetime column DisableActivationCodeDate to the Dpt_LkInfo table in schema Dbo
 * and fills it for existing rows from ExpireDate; Down removes the column again. EF Core runs Up
 * when the migration is applied and Down when it is rolled back. BuildTargetModel records the
 * shape the LkInfo entity has once this migration is applied, and EF compares it against later
 * model changes.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using JallaLio.Model;

namespace JallaLio.Migrations.Dpt_Model
{
    /// <summary>
    /// The DbContext attribute ties this migration to Dpt_ModelContext. EF sorts migrations by the
    /// Migration id and records that id in its history table once applied, so the id must not
    /// change after it has been applied anywhere.
    /// </summary>
    [DbContext(typeof(Dpt_ModelContext))]
    [Migration("20221119110159_Add_DisableActivationCode_to_LKInfo")]
    public class Add_DisableActivationCode_to_LKInfo : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is created nullable so existing rows need no default value; it must exist
            // before the update statement below runs.
            migrationBuilder.AddColumn<DateTime>(
                name: "DisableActivationCodeDate",
                table: "Dpt_LkInfo",
                type: "datetime",
                schema: "Dbo",
                nullable: true);
            // Copies each row's ExpireDate into the new column, so rows that exist at upgrade time
            // start with DisableActivationCodeDate equal to ExpireDate. Rows inserted later get
            // whatever the application writes, or null.
            migrationBuilder.Sql("Update Dpt_LkInfo Set DisableActivationCodeDate=ExpireDate");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its values, so rolling back and reapplying refills it
            // with ExpireDate copies rather than any values written in between.
            migrationBuilder.DropColumn(
                name: "DisableActivationCodeDate",
                table: "Dpt_LkInfo",
                schema: "Dbo");
        }

        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasDefaultSchema("Dbo")
                .HasAnnotation("ProductVersion", "3.1.22")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            // The entity is named by string rather than by CLR type, so this snapshot stays valid
            // even if the LkInfo class changes later.
            modelBuilder.Entity("JallaLio.Entities.Department.LkInfo", b =>
            {
                b.Property<long>("LKSerial")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("bigint")
                    .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                b.Property<short>("AccountingPackage")
                    .HasColumnType("smallint");

                b.Property<bool>("BarCode")
                    .HasColumnType("bit");

                b.Property<bool>("CallerID")
                    .HasColumnType("bit");

                b.Property<DateTime?>("DeliveryDate")
                    .HasColumnType("datetime");

                b.Property<int>("DeliveryId")
                    .HasColumnType("int");

                b.Property<string>("DeliveryMessage")
                    .HasColumnType("nvarchar(max)");

                b.Property<string>("DeliveryShortMessage")
                    .HasColumnType("nvarchar(max)");

                b.Property<string>("Description")
                    .IsRequired()
                    .HasColumnType("nvarchar(max)");

                // Nullable in the snapshot too, matching the column added in Up.
                b.Property<DateTime?>("DisableActivationCodeDate")
                    .HasColumnType("datetime");

                b.Property<DateTime>("ExpireDate")
                    .HasColumnType("datetime");

                b.Property<DateTime?>("FailedDate")
                    .HasColumnType("datetime");

                b.Property<string>("FailedDescription")
                    .HasColumnType("nvarchar(max)");

                b.Property<string>("HostRefrenced")
                    .HasColumnType("nvarchar(max)");

                b.Property<short>("HozoorType")
                    .HasColumnType("smallint");

                b.Property<short>("Hozor_Hoghogh")
                    .HasColumnType("smallint");

                b.Property<short>("MaxActivationDays")
                    .HasColumnType("smallint");

                b.Property<DateTime>("Modified")
                    .HasColumnType("datetime");

                b.Property<short>("Net_Accounting")
                    .HasColumnType("smallint");

                b.Property<short>("Net_Hozor")
                    .HasColumnType("smallint");

                b.Property<short>("Net_Scales")
                    .HasColumnType("smallint");

                b.Property<bool>("Scale")
                    .HasColumnType("bit");

                b.Property<short>("ScaleCount")
                    .HasColumnType("smallint");

                b.Property<short>("ServerStatus")
                    .HasColumnType("smallint");

                b.Property<bool>("SpecialAccountingPackage")
                    .HasColumnType("bit");

                b.Property<DateTime>("StartDate")
                    .HasColumnType("datetime");

                b.Property<bool>("Status")
                    .HasColumnType("bit");

                b.Property<Guid>("TafsilGuid")
                    .HasColumnType("uniqueidentifier");

                b.Property<bool>("Tolid")
                    .HasColumnType("bit");

                b.Property<short>("TypeAccounting")
                    .HasColumnType("smallint");

                // LKSerial, an identity bigint, is the sole primary key in this model.
                b.HasKey("LKSerial");

                b.ToTable("Dpt_LkInfo");
            });
        }
    }
}
