/*
 * An Entity Framework Core migration that swaps the two coupon relation tables, one for customers
 * and one for products, for a single relation table that links a coupon discount detail to an
 * entity identified by its Guid and a short EntityType code. It also adds a DetailType column to
 * Acc_CouponDiscountDetail. Down undoes these steps in reverse order.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20231204053534_Add_CouponEntityRelation")]
    public partial class Add_CouponEntityRelation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Up copies no rows from the dropped tables into the new one, so their relation data
            // is lost when this migration is applied.
            migrationBuilder.DropTable(
                name: "Acc_CustomerCouponRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_ProductCouponRelation",
                schema: "Dbo");

            // The column is non-nullable, so the default of 0 is what every existing
            // Acc_CouponDiscountDetail row receives.
            migrationBuilder.AddColumn<int>(
                name: "DetailType",
                table: "Acc_CouponDiscountDetail",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);

            // Each row pairs DiscountCouponDetailGuid with EntityGuid, and EntityType tells which
            // kind of entity the Guid refers to.
            migrationBuilder.CreateTable(
                name: "Acc_CouponDiscountEntityRelation",
                schema: "Dbo",
                columns: table => new
                {
                    DiscountCouponDetailGuid = table.Column<Guid>(nullable: false),
                    EntityGuid = table.Column<Guid>(nullable: false),
                    EntityType = table.Column<short>(nullable: false),
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The new table and column go first, so Down's steps mirror Up's in reverse.
            migrationBuilder.DropTable(
                name: "Acc_CouponDiscountEntityRelation",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DetailType",
                table: "Acc_CouponDiscountDetail",
                schema: "Dbo");

            // The restored tables start empty, since Down has no data to put back.
            migrationBuilder.CreateTable(
                name: "Acc_CustomerCouponRelation",
                schema: "Dbo",
                columns: table => new
                {
                    DiscountCouponDetailGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CustomerGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreatedDate = table.Column<int>(type: "int", nullable: false)
                });

            migrationBuilder.CreateTable(
                name: "Acc_ProductCouponRelation",
                schema: "Dbo",
                columns: table => new
                {
                    DiscountCouponDetailGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ProductGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Price = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    CreatedDate = table.Column<int>(type: "int", nullable: false)
                });

            // Down creates these DiscountCouponDetailGuid indexes for the restored tables, while
            // Up creates no index on the new table.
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
    }
}
