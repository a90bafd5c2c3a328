/*
 * Changes the database schema for Acc_ModelContext when EF Core applies this migration. Up adds
 * two columns to Dbo.Acc_Kardex and creates the Acc_Gift and Coupon_CouponDiscount tables. It then
 * creates Acc_CouponDiscountDetail, whose rows point at both of those tables through foreign keys.
 * The steps run in a fixed order because each foreign key needs its principal table to exist
 * first, and each foreign-key column then gets its own index. The DbContext and Migration
 * attributes bind the class to its context and give EF Core the identifier it uses to order and
 * record applied migrations.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;
using System.Diagnostics.CodeAnalysis;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [SuppressMessage("Major Code Smell", "S101:Types should be named in PascalCase", Justification = "Used in Entity Framework")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1649:File name should match first type name", Justification = "False alert about a name match")]
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230613145605_Add_DiscountCoupon")]
    public partial class Add_DiscountCoupon : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing Acc_Kardex rows receive NULL and no default
            // value is needed.
            migrationBuilder.AddColumn<Guid>(
                name: "V2Guid",
                schema: "Dbo",
                table: "Acc_Kardex",
                nullable: true);

            // A non-nullable column added to a table that may already hold rows needs a value for
            // those rows, so defaultValue 0m sets every existing row to 0. The decimal(18, 3) type
            // keeps three digits after the point, so 12.5 is stored as 12.500, which leaves at
            // most fifteen digits before the point.
            migrationBuilder.AddColumn<decimal>(
                name: "V2Qt",
                schema: "Dbo",
                table: "Acc_Kardex",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            // This table is created before Acc_CouponDiscountDetail because that table's GiftGuid
            // foreign key references Acc_Gift.Guid.
            migrationBuilder.CreateTable(
                name: "Acc_Gift",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Title = table.Column<string>(nullable: true),
                    Comment = table.Column<string>(nullable: true),
                    Text = table.Column<string>(nullable: true),
                    Code = table.Column<string>(nullable: true),
                    Status = table.Column<short>(nullable: false),
                    UpdateDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    Deleted = table.Column<bool>(nullable: false),
                    Delete_Kind = table.Column<short>(nullable: false),
                    Action_Date = table.Column<DateTime>(type: "datetime", nullable: true),
                    Action_UID = table.Column<int>(nullable: false),
                    Action_IP_Address = table.Column<string>(nullable: true),
                    Computer_Name = table.Column<string>(nullable: true),
                    Control_Assembly_Version = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // The key is the Guid column alone, and the migration gives it no default
                    // value, so every insert must supply one.
                    table.PrimaryKey("PK_Acc_Gift", x => x.Guid);
                });

            // This is also a principal table, because detail rows reference its Guid through
            // MasterGuid, so it must exist before the detail table is created.
            migrationBuilder.CreateTable(
                name: "Coupon_CouponDiscount",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    LName = table.Column<string>(nullable: true),
                    FName = table.Column<string>(nullable: true),
                    SaleDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    Time = table.Column<DateTime>(type: "datetime", nullable: true),
                    Value = table.Column<DateTime>(type: "datetime", nullable: false),
                    Status = table.Column<bool>(nullable: false),
                    Portion = table.Column<int>(nullable: false),
                    Total_Debtor = table.Column<int>(nullable: false),
                    Deleted = table.Column<bool>(nullable: false),
                    Delete_Kind = table.Column<short>(nullable: false),
                    Action_Date = table.Column<DateTime>(type: "datetime", nullable: true),
                    Action_UID = table.Column<int>(nullable: false),
                    Action_IP_Address = table.Column<string>(nullable: true),
                    Computer_Name = table.Column<string>(nullable: true),
                    Control_Assembly_Version = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // MasterGuid in Acc_CouponDiscountDetail points at this single-column Guid
                    // key.
                    table.PrimaryKey("PK_Coupon_CouponDiscount", x => x.Guid);
                });

            // The dependent table is created last. Each of its rows belongs to exactly one
            // Coupon_CouponDiscount row and may also reference one Acc_Gift row.
            migrationBuilder.CreateTable(
                name: "Acc_CouponDiscountDetail",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    CustomerGuid = table.Column<string>(nullable: true),
                    OrginalPrice = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    SalePrice = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    VatPrice = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    DiscountPrice = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    SumSalePrice = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    IsCalc = table.Column<bool>(nullable: false),
                    CalcType = table.Column<short>(nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    GiftGuid = table.Column<Guid>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_CouponDiscountDetail", x => x.Guid);
                    // GiftGuid is nullable, so a detail row with NULL here has no gift and the
                    // constraint does not check it. A non-null value must match an existing
                    // Acc_Gift.Guid. No onDelete argument is passed, so the builder's default
                    // referential action applies.
                    table.ForeignKey(
                        name: "FK_Acc_CouponDiscountDetail_Acc_Gift_GiftGuid",
                        column: x => x.GiftGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Gift",
                        principalColumn: "Guid");
                    // MasterGuid is non-nullable, so every detail row must reference an existing
                    // Coupon_CouponDiscount row, and an insert with an unknown MasterGuid is
                    // rejected by the constraint.
                    table.ForeignKey(
                        name: "FK_Acc_CouponDiscountDetail_Coupon_CouponDiscount_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Coupon_CouponDiscount",
                        principalColumn: "Guid");
                });

            // This index on the foreign-key column lets lookups of detail rows by gift, and the
            // constraint check when an Acc_Gift row is deleted, find matches without scanning the
            // whole table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_CouponDiscountDetail_GiftGuid",
                schema: "Dbo",
                table: "Acc_CouponDiscountDetail",
                column: "GiftGuid");

            // The same kind of index on MasterGuid serves queries that fetch all detail rows of
            // one Coupon_CouponDiscount row, and the constraint check when such a row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_CouponDiscountDetail_MasterGuid",
                schema: "Dbo",
                table: "Acc_CouponDiscountDetail",
                column: "MasterGuid");
        }
    }
}
