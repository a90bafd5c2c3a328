/*
 * Changes the Acc_CouponDiscount table in the Dbo schema by removing the CouponCode column and
 * adding a nullable Title string column, with Down undoing this in reverse order.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231202080651_Rename_CouponCode")]
    public partial class Rename_CouponCode : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored coupon code; nothing copies those values
            // into Title.
            migrationBuilder.DropColumn(
                name: "CouponCode",
                table: "Acc_CouponDiscount",
                schema: "Dbo");

            // No column type is given, so the provider's default mapping for string applies, and
            // existing rows get null here.
            migrationBuilder.AddColumn<string>(
                name: "Title",
                table: "Acc_CouponDiscount",
                nullable: true,
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Title",
                table: "Acc_CouponDiscount",
                schema: "Dbo");

            // Recreates CouponCode as nullable nvarchar(max), but the values dropped by Up are not
            // restored, so all rows hold null.
            migrationBuilder.AddColumn<string>(
                name: "CouponCode",
                table: "Acc_CouponDiscount",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Dbo");
        }
    }
}
