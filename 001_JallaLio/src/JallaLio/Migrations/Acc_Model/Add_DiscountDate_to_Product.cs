/*
 * Adds two nullable datetime columns, DiscountStartDate and DiscountEndDate, to the
 * Dbo.Acc_Product table for the Acc_ModelContext model. EF Core runs Up when migrating forward and
 * Down when reverting, and Down drops exactly the columns Up adds.
 */
using System;

using JallaLio.Model;
using JallaLio.Migrations.Acc_Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations.Internal;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240406085930_Add_DiscountDate_to_Product")]
    public partial class Add_DiscountDate_to_Product : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in Acc_Product get NULL here and no default value is
            // needed.
            migrationBuilder.AddColumn<DateTime>(
                name: "DiscountEndDate",
                schema: "Dbo",
                table: "Acc_Product",
                type: "datetime",
                nullable: true);

            // Same shape as the end date, so a product can have either date, both, or neither.
            migrationBuilder.AddColumn<DateTime>(
                name: "DiscountStartDate",
                schema: "Dbo",
                table: "Acc_Product",
                type: "datetime",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverting deletes any discount dates already stored; they cannot be recovered by
            // reapplying Up.
            migrationBuilder.DropColumn(
                name: "DiscountEndDate",
                schema: "Dbo",
                table: "Acc_Product");

            // The two drops are independent of each other, so their order does not matter.
            migrationBuilder.DropColumn(
                name: "DiscountStartDate",
                schema: "Dbo",
                table: "Acc_Product");
        }
    }
}
