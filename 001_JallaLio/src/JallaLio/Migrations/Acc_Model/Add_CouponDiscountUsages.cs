/*
 * Adds, and on rollback removes, a table in the "Dbo" schema that stores pairs of a discount id
 * and a coupon code id; Up and Down mirror each other.
 */
#region

using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#endregion

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250612054502_Add_CouponDiscountUsages")]
    public partial class Add_CouponDiscountUsages : Migration
    {
        #region -- Up --

        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both Guid columns are non-nullable, so every row must carry both ids.
            migrationBuilder.CreateTable(
                name: "Acc_CouponDiscountUsages",
                schema: "Dbo",
                columns: table => new
                {
                    DiscountId = table.Column<Guid>(nullable: false),
                    CouponCodeId = table.Column<Guid>(nullable: false)
                }
            );
        }

        #endregion

        #region -- Down --

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Name and schema must match those in Up, or the rollback targets a different table.
            migrationBuilder.DropTable(
                name: "Acc_CouponDiscountUsages",
                schema: "Dbo"
            );
        }
        #endregion
    }
}
