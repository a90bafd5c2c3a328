/*
 * An Entity Framework Core migration for Acc_ModelContext in the Dbo schema: Up adds a required
 * GiftQuantity column to Acc_CouponDiscountDetail and creates two relation tables that tie a
 * coupon detail to customer codes or to product class codes, each indexed on
 * DiscountCouponDetailGuid. Down drops both tables and then the column.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230905124612_Fix_DiscountCoupon")]
    public partial class Fix_DiscountCoupon : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows get 0 so the NOT NULL column can be added to a filled table;
            // decimal(18, 3) keeps three fractional digits, e.g. 2.500.
            migrationBuilder.AddColumn<decimal>(
                name: "GiftQuantity",
                schema: "Dbo",
                table: "Acc_CouponDiscountDetail",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.CreateTable(
                name: "Acc_CustomerCouponRelation",
                schema: "Dbo",
                columns: table => new
                {
                    CouponCustomerDetailGuid = table.Column<Guid>(nullable: false),
                    DiscountCouponDetailGuid = table.Column<Guid>(nullable: false),
                    CustomerCode = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    // The key is a per-row Guid, so one coupon detail can link to many customers,
                    // and no constraint here stops the same CustomerCode repeating for one detail.
                    table.PrimaryKey("PK_Acc_CustomerCouponRelation", x => x.CouponCustomerDetailGuid);
                });

            migrationBuilder.CreateTable(
                name: "Acc_ProductCouponRelation",
                schema: "Dbo",
                columns: table => new
                {
                    CouponProductDetailGuid = table.Column<Guid>(nullable: false),
                    DiscountCouponDetailGuid = table.Column<Guid>(nullable: false),
                    BuyQuantity = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    ClassCode = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    // BuyQuantity uses the same decimal(18, 3) precision as GiftQuantity.
                    table.PrimaryKey("PK_Acc_ProductCouponRelation", x => x.CouponProductDetailGuid);
                });

            // Both relation tables are searched by coupon detail; no foreign key constraint is
            // created for that column in this migration.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_CustomerCouponRelation_DiscountCouponDetailGuid",
                schema: "Dbo",
                table: "Acc_CustomerCouponRelation",
                column: "DiscountCouponDetailGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductCouponRelation_DiscountCouponDetailGuid",
                schema: "Dbo",
                table: "Acc_ProductCouponRelation",
                column: "DiscountCouponDetailGuid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back deletes every relation row and every stored gift quantity.
            migrationBuilder.DropTable(
                name: "Acc_CustomerCouponRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_ProductCouponRelation",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "GiftQuantity",
                schema: "Dbo",
                table: "Acc_CouponDiscountDetail");
        }
    }
}
