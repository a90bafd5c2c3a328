/*
 * Extends the receipt tables in the Dbo schema. Up adds seven pricing and metadata columns to
 * Hotel_ReciptDetal, plus DateM and an optional PresenterGuid link to Acc_Tafsil on Hotel_Recipt.
 * Down removes all of them again. EF Core runs Up when the database moves past this migration and
 * Down when it is rolled back over it. Order matters: a column must exist before its index and
 * foreign key are created, and Down removes them in reverse.
 */
#pragma warning disable

using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model {
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230415101649_Fix_Migrations")]
    public partial class Fix_Migrations : Migration {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder) {
            // Each non-nullable column here has a default of zero, so rows already in
            // Hotel_ReciptDetal get a value and the NOT NULL column can be added. decimal(18, 3)
            // keeps three places after the point, so a percent of 9.5 is stored as 9.500.
            migrationBuilder.AddColumn<decimal>(
                name: "AvarezPercent",
                table: "Hotel_ReciptDetal",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Discount",
                table: "Hotel_ReciptDetal",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "DiscountPercent",
                table: "Hotel_ReciptDetal",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);

            // No column type is given, so the provider's default mapping for int is used.
            migrationBuilder.AddColumn<int>(
                name: "ExtraCount",
                table: "Hotel_ReciptDetal",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<decimal>(
                name: "ExtraPrice",
                table: "Hotel_ReciptDetal",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);

            // MetaData is the only nullable column added to the detail table, so existing rows
            // hold null and no default is needed.
            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                table: "Hotel_ReciptDetal",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "TaxPercent",
                table: "Hotel_ReciptDetal",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);

            // Existing receipts receive 1753-01-01 as DateM, the earliest value SQL Server's
            // datetime type accepts, so adding the column succeeds on a table that already has
            // rows.
            migrationBuilder.AddColumn<DateTime>(
                name: "DateM",
                table: "Hotel_Recipt",
                type: "datetime",
                schema: "Dbo",
                nullable: false,
                defaultValue: new DateTime(1753, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            // Nullable, so existing receipts start with no presenter and still satisfy the foreign
            // key added below.
            migrationBuilder.AddColumn<Guid>(
                name: "PresenterGuid",
                table: "Hotel_Recipt",
                schema: "Dbo",
                nullable: true);

            // Must follow the AddColumn above, because the index is built on PresenterGuid.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_Recipt_PresenterGuid",
                table: "Hotel_Recipt",
                column: "PresenterGuid",
                schema: "Dbo");

            // Points PresenterGuid at Acc_Tafsil.Guid. With no onDelete argument, EF Core uses
            // ReferentialAction.NoAction, so deleting an Acc_Tafsil row fails while a receipt
            // still refers to it.
            migrationBuilder.AddForeignKey(
                name: "FK_Hotel_Recipt_Acc_Tafsil_PresenterGuid",
                table: "Hotel_Recipt",
                column: "PresenterGuid",
                principalTable: "Acc_Tafsil",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder) {
            // The foreign key and index go first, because SQL Server will not drop a column that a
            // constraint or index still depends on.
            migrationBuilder.DropForeignKey(
                name: "FK_Hotel_Recipt_Acc_Tafsil_PresenterGuid",
                table: "Hotel_Recipt",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Hotel_Recipt_PresenterGuid",
                table: "Hotel_Recipt",
                schema: "Dbo");

            // Dropping these columns discards their stored values; running Up again brings them
            // back only as zeros or nulls.
            migrationBuilder.DropColumn(
                name: "AvarezPercent",
                table: "Hotel_ReciptDetal",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Discount",
                table: "Hotel_ReciptDetal",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DiscountPercent",
                table: "Hotel_ReciptDetal",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ExtraCount",
                table: "Hotel_ReciptDetal",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ExtraPrice",
                table: "Hotel_ReciptDetal",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MetaData",
                table: "Hotel_ReciptDetal",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TaxPercent",
                table: "Hotel_ReciptDetal",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateM",
                table: "Hotel_Recipt",
                schema: "Dbo");

            // PresenterGuid can be dropped only now that its foreign key and index are gone.
            migrationBuilder.DropColumn(
                name: "PresenterGuid",
                table: "Hotel_Recipt",
                schema: "Dbo");
        }
    }
}
