/*
 * Entity Framework Core migration that removes the two cash-back columns from Acc_Product and adds
 * an order flag and a coupon Version column. Existing coupon rows are then stamped Version 1. Down
 * reverses the schema changes.
 */
#pragma warning disable 1591

namespace JallaLio.Migrations.Acc_Model
{
    using JallaLio.Model;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using System;



    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250524113027_Add_Version_to_Coupon")]
    public partial class Add_Version_to_Coupon : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, which Down cannot bring back.
            migrationBuilder.DropColumn("CashBackPercent", "Acc_Product", "Dbo");

            migrationBuilder.DropColumn("CashBackPrice", "Acc_Product", "Dbo");

            // The default of false fills existing order rows, so the non-null constraint holds.
            migrationBuilder.AddColumn<bool>(
                name: "IsCashBackProgressed",
                table: "Acc_Order",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            // The default of 0 lets the non-null column be added to a table that already has rows.
            migrationBuilder.AddColumn<int>(
                name: "Version",
                table: "Acc_CouponDiscount",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);


            // This must run after the AddColumn above. It lifts every existing coupon from 0 to 1,
            // while the column default stays 0.
            migrationBuilder.Sql("Update Acc_CouponDiscount Set Version = 1");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "IsCashBackProgressed",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Version",
                table: "Acc_CouponDiscount",
                schema: "Dbo");

            // Re-added columns hold 0m in every row, not their earlier values.
            migrationBuilder.AddColumn<decimal>(
                name: "CashBackPercent",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);
            migrationBuilder.AddColumn<decimal>(
                name: "CashBackPrice",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);
        }
    }
}

#pragma warning restore 1591
