/*
 * An Entity Framework Core migration that reshapes the Acc_ProductAttribute table in the Dbo
 * schema. Up drops six delivery and server columns, adds a required Slug of at most 24 characters,
 * fills it for existing rows with raw SQL and then puts a unique index on it. These steps must run
 * in that order, since the index can only be built once every row holds a distinct value. Down
 * undoes the schema changes in reverse order, but it cannot bring back the values that the dropped
 * columns held.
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
    [Migration("20240214134938_Add_Slug_to_ProductAttribute")]
    public partial class Add_Slug_to_ProductAttribute : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping a column deletes its data for good, and Down recreates these columns empty,
            // so a rollback loses whatever they held.
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                table: "Acc_ProductAttribute",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                table: "Acc_ProductAttribute",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                table: "Acc_ProductAttribute",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                table: "Acc_ProductAttribute",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                table: "Acc_ProductAttribute",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                table: "Acc_ProductAttribute",
                schema: "Dbo");

            // A NOT NULL column can be added to a table that already has rows only when a default
            // is given, so every existing row briefly holds the empty string here.
            migrationBuilder.AddColumn<string>(
                name: "Slug",
                table: "Acc_ProductAttribute",
                maxLength: 24,
                nullable: false,
                defaultValue: "",
                schema: "Dbo");

            // Fills every existing row, replacing the empty default so the unique index below can
            // be built. A row with Name "Red", Status 1 and Ordinal 3 gets "Red13". If Name is
            // NULL, the concatenation yields NULL, and the statement fails because the column is
            // NOT NULL. A Name too long for the column is cut so that Status and Ordinal still fit
            // in 24 characters.
            migrationBuilder.Sql("Update Acc_ProductAttribute Set Slug=LEFT(Name, 24-LEN(CAST(Status as nvarchar(20))+CAST(Ordinal as nvarchar(20))))+CAST(Status as nvarchar(20))+CAST(Ordinal as nvarchar(20))");

            // Creating the index fails if the backfill gave two rows the same Slug. For example,
            // Name "Red1" with Status 2 and Ordinal 3, and Name "Red" with Status 12 and Ordinal
            // 3, both become "Red123".
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductAttribute_Slug",
                table: "Acc_ProductAttribute",
                column: "Slug",
                unique: true,
                filter: "Slug IS NOT NULL",
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The index is dropped first because SQL Server refuses to drop a column that an index
            // still uses.
            migrationBuilder.DropIndex(
                name: "IX_Acc_ProductAttribute_Slug",
                table: "Acc_ProductAttribute",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Slug",
                table: "Acc_ProductAttribute",
                schema: "Dbo");

            // Existing rows get NULL here, not their former dates.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                table: "Acc_ProductAttribute",
                type: "datetime",
                nullable: true,
                schema: "Dbo");

            // Because this column is NOT NULL, it needs the default 0 before it can be added to
            // existing rows.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                table: "Acc_ProductAttribute",
                type: "int",
                nullable: false,
                defaultValue: 0,
                schema: "Dbo");

            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                table: "Acc_ProductAttribute",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Dbo");

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                table: "Acc_ProductAttribute",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Dbo");

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                table: "Acc_ProductAttribute",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Dbo");

            // Like DeliveryId, this column needs its default of 0 because it is NOT NULL, so every
            // existing row gets 0 rather than its earlier status.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                table: "Acc_ProductAttribute",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0,
                schema: "Dbo");
        }
    }
}
