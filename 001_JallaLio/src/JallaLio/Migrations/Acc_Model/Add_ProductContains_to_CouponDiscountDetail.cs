/*
 * Replaces the integer DetailType column of Dbo.Acc_CouponDiscountDetail with two non-null boolean
 * flags, CustomerContains and ProductContains, and Down rebuilds the earlier shape by reversing
 * those steps.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231204125426_Add_ProductContains_to_CouponDiscountDetail")]
    public partial class Add_ProductContains_to_CouponDiscountDetail : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, and nothing copies them into the new
            // flags before the drop.
            migrationBuilder.DropColumn(
                name: "DetailType",
                table: "Acc_CouponDiscountDetail",
                schema: "Dbo");
            
            // Rows already in the table receive false, since a non-null column needs a default
            // value to be added to a populated table.
            migrationBuilder.AddColumn<bool>(
                name: "CustomerContains",
                table: "Acc_CouponDiscountDetail",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);
            
            migrationBuilder.AddColumn<bool>(
                name: "ProductContains",
                table: "Acc_CouponDiscountDetail",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the two flags loses whatever values were written to them since Up ran.
            migrationBuilder.DropColumn(
                name: "CustomerContains",
                table: "Acc_CouponDiscountDetail",
                schema: "Dbo");
            
            migrationBuilder.DropColumn(
                name: "ProductContains",
                table: "Acc_CouponDiscountDetail",
                schema: "Dbo");

            // Because the column comes back as non-null with default 0, every row ends up with
            // DetailType 0 rather than the value it held before Up.
            migrationBuilder.AddColumn<int>(
                name: "DetailType",
                table: "Acc_CouponDiscountDetail",
                schema: "Dbo",
                type: "int",
                nullable: false,
                defaultValue: 0);
        }
    }
}
