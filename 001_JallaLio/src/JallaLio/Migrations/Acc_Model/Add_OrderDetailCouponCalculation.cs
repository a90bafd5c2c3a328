/*
 * An Entity Framework Core migration that removes three minimum-threshold decimal columns from
 * Acc_CouponDiscountDetail and creates Acc_OrderDetailCouponCalculation in schema Dbo. The new
 * table records, per coupon detail and optional product, the purchased quantity, total discount,
 * total price, TotalAghlam, an Index and a creation date. Up applies these changes and Down undoes
 * them in reverse order, dropping the new table before restoring the three columns.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231130120331_Add_OrderDetailCouponCalculation")]
    public partial class Add_OrderDetailCouponCalculation : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping these columns deletes their stored values. Down only re-adds empty columns
            // with a default of 0, so rolling back does not bring the earlier values back.
            migrationBuilder.DropColumn(
                name: "MinDiscountPrice",
                table: "Acc_CouponDiscountDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MinOrderAghlam",
                table: "Acc_CouponDiscountDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MinQuantityInOrder",
                table: "Acc_CouponDiscountDetail",
                schema: "Dbo");

            // The four amount columns use decimal(18, 3): up to 15 digits before the point and
            // exactly three after. For example, 1234.5 is stored as 1234.500.
            migrationBuilder.CreateTable(
                name: "Acc_OrderDetailCouponCalculation",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    DicountCouponDetailGuid = table.Column<Guid>(nullable: false),
                    ProductGuid = table.Column<Guid>(nullable: true),
                    PurchasedQuantity = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    TotalDiscount = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    TotalPrice = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    TotalAghlam = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Index = table.Column<int>(nullable: false),
                    CreationDate = table.Column<DateTime>(type: "datetime", nullable: false)
                },
                constraints: table =>
                {
                    // Guid is the key, and no default value is configured for it here, so each
                    // insert must supply its own Guid.
                    table.PrimaryKey("PK_Acc_OrderDetailCouponCalculation", x => x.Guid);
                    // Restrict blocks deleting a coupon discount detail row while any calculation
                    // row still references it.
                    table.ForeignKey(
                        name: "FK_Acc_OrderDetailCouponCalculation_Acc_CouponDiscountDetail_DicountCouponDetailGuid",
                        column: x => x.DicountCouponDetailGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_CouponDiscountDetail",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                    // Cascade deletes a product's calculation rows together with the product.
                    // Because ProductGuid is nullable, rows with no product are not tied to any
                    // product row.
                    table.ForeignKey(
                        name: "FK_Acc_OrderDetailCouponCalculation_Acc_Product_ProductGuid",
                        column: x => x.ProductGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Product",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Cascade);
                });

            // Both foreign key columns get an index, so rows can be looked up by coupon detail or
            // by product.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderDetailCouponCalculation_DicountCouponDetailGuid",
                table: "Acc_OrderDetailCouponCalculation",
                column: "DicountCouponDetailGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderDetailCouponCalculation_ProductGuid",
                table: "Acc_OrderDetailCouponCalculation",
                column: "ProductGuid",
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "Acc_OrderDetailCouponCalculation",
                schema: "Dbo");

            // The restored columns are non-nullable, so every existing row receives 0. The same
            // applies to the next two columns.
            migrationBuilder.AddColumn<decimal>(
                name: "MinDiscountPrice",
                table: "Acc_CouponDiscountDetail",
                type: "decimal(18, 3)",
                nullable: false,
                schema: "Dbo",
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "MinOrderAghlam",
                table: "Acc_CouponDiscountDetail",
                type: "decimal(18, 3)",
                nullable: false,
                schema: "Dbo",
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "MinQuantityInOrder",
                table: "Acc_CouponDiscountDetail",
                type: "decimal(18, 3)",
                nullable: false,
                schema: "Dbo",
                defaultValue: 0m);
        }
    }
}
