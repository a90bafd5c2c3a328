/*
 * Changes the primary key of table Acc_OrderDetailCouponCalculation in schema Dbo: Up makes it a
 * composite key over RefrencedId and Guid, and Down restores the key on Guid alone.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20231201121442_Resolve_OrderDetailCouponCalculation_PrimaryKey")]
    public partial class Resolve_OrderDetailCouponCalculation_PrimaryKey : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old constraint must be dropped first because the new key reuses its name.
            migrationBuilder.DropPrimaryKey("PK_Acc_OrderDetailCouponCalculation", "Acc_OrderDetailCouponCalculation", "Dbo");
            // Under this key the same Guid may appear in several rows if their RefrencedId values
            // differ.
            migrationBuilder.AddPrimaryKey("PK_Acc_OrderDetailCouponCalculation", "Acc_OrderDetailCouponCalculation", new string[] { "RefrencedId", "Guid" }, "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropPrimaryKey("PK_Acc_OrderDetailCouponCalculation", "Acc_OrderDetailCouponCalculation", "Dbo");
            // Re-adding a Guid-only key fails if any rows stored under the composite key share a
            // Guid.
            migrationBuilder.AddPrimaryKey("PK_Acc_OrderDetailCouponCalculation", "Acc_OrderDetailCouponCalculation", "Guid", "Dbo");
        }
    }
}
