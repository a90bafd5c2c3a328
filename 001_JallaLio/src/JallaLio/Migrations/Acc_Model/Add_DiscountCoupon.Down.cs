/*
 * Reverts this migration when rolled back, dropping three tables in the Dbo schema and then two
 * columns of Acc_Kardex; any data held in them is lost.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_DiscountCoupon : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "Acc_CouponDiscountDetail",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_Gift",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Coupon_CouponDiscount",
                schema: "Dbo");

            // Only these two columns are removed; Acc_Kardex itself, its other columns and its
            // rows remain.
            migrationBuilder.DropColumn(
                name: "V2Guid",
                schema: "Dbo",
                table: "Acc_Kardex");

            migrationBuilder.DropColumn(
                name: "V2Qt",
                schema: "Dbo",
                table: "Acc_Kardex");
        }
    }
}
