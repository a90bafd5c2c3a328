/*
 * EF Core migration for the Acc_ModelContext schema: Up adds a required boolean BaseOnGardesh
 * column to Dbo.Acc_CouponDiscountDetail, and Down removes it again.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240618134254_Add_BaseOnGardesh_in_CouponDetail")]
    public partial class Add_BaseOnGardesh_in_CouponDetail : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills existing rows, so a non-nullable column can be added to a
            // table that already holds data.
            migrationBuilder.AddColumn<bool>(
                name: "BaseOnGardesh",
                schema: "Dbo",
                table: "Acc_CouponDiscountDetail",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, and reapplying Up resets every row
            // to false.
            migrationBuilder.DropColumn(
                name: "BaseOnGardesh",
                schema: "Dbo",
                table: "Acc_CouponDiscountDetail");
        }
    }
}
