/*
 * Adds a required three-decimal MinBuyQuantity column to the coupon discount detail table when
 * applied, and drops it on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20250722105434_Add_MinBuyQuantity_to_CouponDetail")]
    public partial class Add_MinBuyQuantity_to_CouponDetail : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is not nullable, existing rows need the 0 default, or adding the
            // column would fail.
            migrationBuilder.AddColumn<decimal>(
                name: "MinBuyQuantity",
                table:"Acc_CouponDiscountDetail",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards stored quantities; applying the migration again resets every
            // row to 0.
            migrationBuilder.DropColumn(
                name: "MinBuyQuantity",
                table: "Acc_CouponDiscountDetail",
                schema: "Dbo");
        }
    }
}
