/*
 * Moves the primary key of Dpt_LkInfo from a Guid column to the existing LKSerial column and drops
 * the Guid column; Down restores the Guid column as the key. Both directions follow the same
 * order: remove the named key constraint, change the columns, then add a constraint under the same
 * name, PK_Dpt_LkInfo. This order is needed because a column in a key cannot be dropped and a
 * constraint name cannot be reused while the old constraint exists. BuildTargetModel gives the
 * entity shape after Up, which at this point still includes the price column
 * TamdidPrice_Total_1year_Net.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using System;
using JallaLio.Model;

namespace JallaLio.Migrations.Dpt_Model
{
    /// <summary>
    /// Its Migration id places it before Remove_Price_From_LkInfo and
    /// Add_DisableActivationCode_to_LKInfo in EF's ordering, which is why its snapshot still
    /// carries the price column.
    /// </summary>
    [DbContext(typeof(Dpt_ModelContext))]
    [Migration("20220507081548_Remove_Guid_from_LkInfo")]
    public class Remove_Guid_from_LkInfo : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // This must come first, because the Guid column cannot be dropped while it is part of
            // the key.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Dpt_LkInfo",
                table: "Dpt_LkInfo",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Guid",
                table: "Dpt_LkInfo",
                schema: "Dbo");

            // Keeps LKSerial as a non-null bigint, since a primary key column must be non-null.
            migrationBuilder.AlterColumn<long>(
                name: "LKSerial",
                table: "Dpt_LkInfo",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(long),
                oldType: "bigint");

            // Reuses the constraint name dropped above, now on LKSerial alone, so each row is
            // identified by its LKSerial value. Those values must already be unique, or the
            // statement fails.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Dpt_LkInfo",
                table: "Dpt_LkInfo",
                column: "LKSerial",
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rollback mirrors Up in reverse: the key on LKSerial has to go before Guid can become
            // the key.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Dpt_LkInfo",
                table: "Dpt_LkInfo",
                schema: "Dbo");

            // OldAnnotation records that the column being altered was an identity column with seed
            // 1 and step 1, so EF knows the state it is changing from.
            migrationBuilder.AlterColumn<long>(
                name: "LKSerial",
                table: "Dpt_LkInfo",
                type: "bigint",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(long))
                .OldAnnotation("SqlServer:Identity", "1, 1");

            // The column is non-null, so rows that already exist take the default value given
            // here, a new Guid for each row.
            migrationBuilder.AddColumn<Guid>(
                name: "Guid",
                table: "Dpt_LkInfo",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "NEWID()");

            // With each row given a NEWID value above, the new key on Guid has unique values to
            // build on.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Dpt_LkInfo",
                table: "Dpt_LkInfo",
                column: "Guid",
                schema: "Dbo");
        }

        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasDefaultSchema("Dbo")
                .HasAnnotation("ProductVersion", "3.1.22")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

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

                // This snapshot still holds the price column as a non-null decimal with 18 digits,
                // 3 of them after the point; Remove_Price_From_LkInfo removes it later.
                b.Property<decimal>("TamdidPrice_Total_1year_Net")
                    .HasColumnType("decimal(18, 3)");

                b.Property<bool>("Tolid")
                    .HasColumnType("bit");

                b.Property<short>("TypeAccounting")
                    .HasColumnType("smallint");

                // LKSerial is the key here, matching the state Up leaves behind.
                b.HasKey("LKSerial");

                b.ToTable("Dpt_LkInfo");
            });
        }
    }
}
