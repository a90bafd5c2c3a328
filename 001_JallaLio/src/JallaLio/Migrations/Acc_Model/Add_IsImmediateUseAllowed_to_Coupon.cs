/*
 * An Entity Framework Core migration that adds a required boolean IsImmediateUseAllowed column to
 * the Dbo.Acc_CouponDiscount table and drops it on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250524083317_Add_IsImmediateUseAllowed_to_Coupon")]
    public partial class Add_IsImmediateUseAllowed_to_Coupon : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so the default of false fills it for rows that already
            // exist.
            migrationBuilder.AddColumn<bool>("IsImmediateUseAllowed", "Acc_CouponDiscount", schema: "Dbo", nullable: false, defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses every value stored in it.
            migrationBuilder.DropColumn("IsImmediateUseAllowed", "Acc_CouponDiscount", schema: "Dbo");
        }
    }
}
