/*
 * Adds a required boolean AutoGenerate column to the Dbo.Acc_CouponDiscount table and drops it on
 * rollback, as an Entity Framework Core migration bound to Acc_ModelContext.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20260309053205_Add_AutoGenerate_to_Coupon")]
    public partial class Add_AutoGenerate_to_Coupon : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills the new non-null column in rows that already exist, so the
            // column can be added to a table that already holds data.
            migrationBuilder.AddColumn<bool>(
                name: "AutoGenerate",
                schema: "Dbo",
                table: "Acc_CouponDiscount",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored AutoGenerate value, so reapplying the
            // migration after a rollback resets all rows to false.
            migrationBuilder.DropColumn(
                name: "AutoGenerate",
                schema: "Dbo",
                table: "Acc_CouponDiscount");
        }
    }
}
