/*
 * Extends the Dbo.Acc_ReceptionHavale table with wage data: three nullable Guid columns and a
 * required decimal WagePrice. Two of the Guid columns, WageMoeinGuid and WageTafsilGuid, get an
 * index and a foreign key to the Guid column of Acc_Moein and Acc_Tafsil. Down undoes every step
 * of Up in reverse dependency order: foreign keys first, then indexes, then columns.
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
    [Migration("20230627133040_Add_Wage_to_Reception")]
    public partial class Add_Wage_to_Reception : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // WageGuid gets no index and no foreign key, so the database does not check that its
            // value refers to any row.
            migrationBuilder.AddColumn<Guid>(
                name: "WageGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "WageMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                nullable: true);

            // Existing rows get 0 through the default, which lets the column be non-null when it
            // is added. decimal(18, 3) allows 15 digits before the point and 3 after, so 1234.5678
            // would be stored rounded to three places.
            migrationBuilder.AddColumn<decimal>(
                name: "WagePrice",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<Guid>(
                name: "WageTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                nullable: true);

            // Indexing each foreign key column speeds lookups and joins from the referenced
            // tables.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionHavale_WageMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                column: "WageMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionHavale_WageTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                column: "WageTafsilGuid");

            // The column is nullable, so rows with null are exempt from the constraint, while a
            // non-null value must match an existing Acc_Moein.Guid.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ReceptionHavale_Acc_Moein_WageMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                column: "WageMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ReceptionHavale_Acc_Tafsil_WageTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                column: "WageTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Constraints go before the indexes and columns they depend on, since a column still
            // referenced by a constraint cannot be dropped.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ReceptionHavale_Acc_Moein_WageMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ReceptionHavale_Acc_Tafsil_WageTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ReceptionHavale_WageMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ReceptionHavale_WageTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");

            // Dropping these columns deletes their stored values; running Up again restores
            // WagePrice as 0 and the Guids as null.
            migrationBuilder.DropColumn(
                name: "WageGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");

            migrationBuilder.DropColumn(
                name: "WageMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");

            migrationBuilder.DropColumn(
                name: "WagePrice",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");

            migrationBuilder.DropColumn(
                name: "WageTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");
        }
    }
}
