/*
 * An Entity Framework Core migration that swaps the two nullable datetime columns on
 * Dbo.Acc_CouponDiscountDetail for one required integer column, and swaps them back on rollback.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240804062617_Add_GardeshAffectiveDays_to_CouponDiscountDetail")]
    public partial class Add_GardeshAffectiveDays_to_CouponDiscountDetail : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The date columns are dropped without copying their values anywhere, so existing rows
            // lose them.
            migrationBuilder.DropColumn(name: "GardeshEndDate", table: "Acc_CouponDiscountDetail", schema: "Dbo");

            migrationBuilder.DropColumn(name: "GardeshStartDate", table: "Acc_CouponDiscountDetail", schema: "Dbo");

            // Because the column is not nullable, it needs a default for rows already in the
            // table; each of those rows gets 0.
            migrationBuilder.AddColumn<int>(
                name: "GardeshAffectiveDays",
                table: "Acc_CouponDiscountDetail",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(name: "GardeshAffectiveDays", table: "Acc_CouponDiscountDetail", schema: "Dbo");

            // The restored date columns are nullable with no default, so rows that already exist
            // hold NULL here after a rollback.
            migrationBuilder.AddColumn<DateTime>(
                name: "GardeshEndDate",
                table: "Acc_CouponDiscountDetail",
                type: "datetime",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "GardeshStartDate",
                table: "Acc_CouponDiscountDetail",
                type: "datetime",
                schema: "Dbo",
                nullable: true);
        }
    }
}
