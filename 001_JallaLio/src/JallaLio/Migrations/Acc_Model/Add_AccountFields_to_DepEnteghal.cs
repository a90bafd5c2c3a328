/*
 * Extends the Dbo.Acc_DepEnteghal table through an EF Core migration bound to Acc_ModelContext. Up
 * adds four nullable Guid columns, a credit and a debit pair, plus a required int SanadNo. It then
 * indexes each Guid column and links it by foreign key to the Guid column of either Acc_Moein or
 * Acc_Tafsil. Down undoes this in reverse dependency order: constraints first, then indexes, then
 * columns. EF Core runs Up when the migration is applied and Down when it is reverted, and it
 * tracks which migrations are applied by the id in the Migration attribute.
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
    [Migration("20250430121456_Add_AccountFields_to_DepEnteghal")]
    public partial class Add_AccountFields_to_DepEnteghal : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The Guid columns are nullable, so rows already in the table get NULL here. That lets
            // the foreign keys added below be created without every existing row needing a
            // matching Acc_Moein or Acc_Tafsil row.
            migrationBuilder.AddColumn<Guid>(
                name: "CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal",
                nullable: true);

            // The column is NOT NULL, so existing rows need a value. The defaultValue of 0 fills
            // them, and later inserts that omit the column also get 0.
            migrationBuilder.AddColumn<int>(
                name: "SanadNo",
                schema: "Dbo",
                table: "Acc_DepEnteghal",
                nullable: false,
                defaultValue: 0);

            // Each foreign key column gets its own index. Without it, joins on the column and
            // checks run when a referenced Acc_Moein or Acc_Tafsil row is deleted would have to
            // scan this table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepEnteghal_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal",
                column: "CreditMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepEnteghal_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal",
                column: "CreditTafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepEnteghal_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal",
                column: "DebitMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepEnteghal_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal",
                column: "DebitTafsilGuid");

            // No onDelete is passed, so the builder uses its NoAction default. Deleting a
            // referenced Acc_Moein row that is still in use here is rejected, not cascaded or set
            // to NULL.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_DepEnteghal_Acc_Moein_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal",
                column: "CreditMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid");

            // This uses the same pattern as the Moein key, but the target is Acc_Tafsil.Guid. The
            // credit side can therefore point at one row in each table.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_DepEnteghal_Acc_Tafsil_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal",
                column: "CreditTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid");

            // The debit columns mirror the credit pair and reference the same principal tables. A
            // row can name different targets on its debit and credit sides.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_DepEnteghal_Acc_Moein_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal",
                column: "DebitMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_DepEnteghal_Acc_Tafsil_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal",
                column: "DebitTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign keys must be dropped before the indexes and columns they rely on. The
            // database refuses to drop a column that a constraint still references.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_DepEnteghal_Acc_Moein_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_DepEnteghal_Acc_Tafsil_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_DepEnteghal_Acc_Moein_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_DepEnteghal_Acc_Tafsil_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal");

            // The indexes are dropped only once the constraints that use them are gone.
            migrationBuilder.DropIndex(
                name: "IX_Acc_DepEnteghal_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal");

            migrationBuilder.DropIndex(
                name: "IX_Acc_DepEnteghal_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal");

            migrationBuilder.DropIndex(
                name: "IX_Acc_DepEnteghal_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal");

            migrationBuilder.DropIndex(
                name: "IX_Acc_DepEnteghal_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal");

            // Dropping these columns deletes any values stored in them. Re-applying Up afterwards
            // brings the columns back empty (NULL), not with the old data.
            migrationBuilder.DropColumn(
                name: "CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal");

            migrationBuilder.DropColumn(
                name: "CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal");

            migrationBuilder.DropColumn(
                name: "DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal");

            migrationBuilder.DropColumn(
                name: "DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghal");

            // SanadNo has no index or constraint, so it can be dropped directly. Its stored
            // numbers are lost, and a later Up resets every existing row to 0.
            migrationBuilder.DropColumn(
                name: "SanadNo",
                schema: "Dbo",
                table: "Acc_DepEnteghal");
        }
    }
}
