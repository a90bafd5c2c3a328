/*
 * Entity Framework Core migration that adds four columns to the Dbo.Acc_CouponDiscountDetail table
 * and can remove them again. Up adds GardeshStartDate and GardeshEndDate as nullable datetime
 * columns, and GardeshStartPrice and GardeshEndPrice as required decimal(18, 3) columns. Down
 * drops the same four columns, so running Down after Up returns the table to its earlier shape.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240618100807_Add_GardeshFileds_to_DiscountCouponDetail")]
    public partial class Add_GardeshFileds_to_DiscountCouponDetail : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so rows already in the table get NULL here and need no
            // default.
            migrationBuilder.AddColumn<DateTime>(
                name: "GardeshEndDate",
                schema: "Dbo",
                table: "Acc_CouponDiscountDetail",
                type: "datetime",
                nullable: true);

            // The column is non-nullable on a table that may already hold rows, so existing rows
            // are filled with 0.
            migrationBuilder.AddColumn<decimal>(
                name: "GardeshEndPrice",
                schema: "Dbo",
                table: "Acc_CouponDiscountDetail",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<DateTime>(
                name: "GardeshStartDate",
                schema: "Dbo",
                table: "Acc_CouponDiscountDetail",
                type: "datetime",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "GardeshStartPrice",
                schema: "Dbo",
                table: "Acc_CouponDiscountDetail",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping discards any values stored in these columns, so rolling back and reapplying
            // leaves NULL dates and 0 prices.
            migrationBuilder.DropColumn(
                name: "GardeshEndDate",
                schema: "Dbo",
                table: "Acc_CouponDiscountDetail");

            migrationBuilder.DropColumn(
                name: "GardeshEndPrice",
                schema: "Dbo",
                table: "Acc_CouponDiscountDetail");

            migrationBuilder.DropColumn(
                name: "GardeshStartDate",
                schema: "Dbo",
                table: "Acc_CouponDiscountDetail");

            migrationBuilder.DropColumn(
                name: "GardeshStartPrice",
                schema: "Dbo",
                table: "Acc_CouponDiscountDetail");
        }
    }
}
