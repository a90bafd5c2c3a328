/*
 * Drops the TamdidPrice_Total_1year_Net decimal column from Dpt_LkInfo, and Down adds it back as
 * non-null with a default of zero. BuildTargetModel gives the LkInfo shape after Up: the same
 * columns as the previous snapshot minus the price column, still keyed on the identity column
 * LKSerial.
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
    /// Its Migration id sorts between Remove_Guid_from_LkInfo and
    /// Add_DisableActivationCode_to_LKInfo. So it runs after the first on upgrade, and on rollback
    /// its Down runs before the first one's Down.
    /// </summary>
    [DbContext(typeof(Dpt_ModelContext))]
    [Migration("20220611082755_Remove_Price_From_LkInfo")]
    public class Remove_Price_From_LkInfo : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column deletes the stored prices, and nothing in Down can bring them
            // back.
            migrationBuilder.DropColumn(
                name: "TamdidPrice_Total_1year_Net",
                table: "Dpt_LkInfo",
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // A non-null column cannot be added to a filled table without a default, so rows
            // present during rollback get 0 in the restored column. For example, a row priced
            // 1500.000 before Up holds 0.000 after Down.
            migrationBuilder.AddColumn<decimal>(
                name: "TamdidPrice_Total_1year_Net",
                table: "Dpt_LkInfo",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);
        }

        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Model-wide settings: default schema Dbo, 128 as the longest identifier name, and
            // identity columns as the SQL Server key generation strategy.
            modelBuilder
                .HasDefaultSchema("Dbo")
                .HasAnnotation("ProductVersion", "3.1.22")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            modelBuilder.Entity("JallaLio.Entities.Department.LkInfo", b =>
            {
                // The database assigns LKSerial on insert, so new entities are inserted without a
                // value for it.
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

                // Description is the only string marked required, so it maps to NOT NULL while the
                // other nvarchar(max) columns accept null.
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

                // TafsilGuid is a plain non-null uniqueidentifier column, not a key.
                b.Property<Guid>("TafsilGuid")
                    .HasColumnType("uniqueidentifier");

                b.Property<bool>("Tolid")
                    .HasColumnType("bit");

                b.Property<short>("TypeAccounting")
                    .HasColumnType("smallint");

                // The key stays on LKSerial, and no price column appears in this entity, which is
                // what sets this snapshot apart from the previous one.
                b.HasKey("LKSerial");

                b.ToTable("Dpt_LkInfo");
            });
        }
    }
}
