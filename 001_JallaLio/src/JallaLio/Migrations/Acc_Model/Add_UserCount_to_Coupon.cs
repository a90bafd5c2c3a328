/*
 * Entity Framework Core migration that adds a required integer UsedCount column to
 * Dbo.Acc_CouponDiscount, and drops it on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20250611074706_Add_UserCount_to_Coupon")]
    public partial class Add_UserCount_to_Coupon : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of 0 fills existing rows, so the non-nullable column can be added to a
            // table that already holds data.
            migrationBuilder.AddColumn<int>(
                name: "UsedCount",
                schema: "Dbo",
                table: "Acc_CouponDiscount",
                nullable: false,
                defaultValue: 0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rollback discards all stored counts, and reapplying Up starts every row at 0 again.
            migrationBuilder.DropColumn(
                name: "UsedCount",
                schema: "Dbo",
                table: "Acc_CouponDiscount");
        }
    }
}
