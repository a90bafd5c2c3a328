/*
 * Extends the Dbo.Acc_DepotReceipt table with five columns through an Entity Framework Core
 * migration. Up adds four nullable Guid columns. Each gets its own index and a foreign key to the
 * Guid column of either Acc_Moein or Acc_Tafsil, with one credit and one debit column per target
 * table. Up also adds a required int SanadNo. Down undoes the same steps in reverse dependency
 * order: constraints first, then indexes, then the columns they cover.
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
    [Migration("20251118070302_Add_SanadFields_to_DepotReceipt")]
    public partial class Add_SanadFields_to_DepotReceipt : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The four Guid columns are nullable, so rows already in the table stay valid with
            // NULL and need no backfill before the foreign keys below are added.
            migrationBuilder.AddColumn<Guid>(
                name: "CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                nullable: true);

            // SanadNo is NOT NULL, so the database needs a default to fill rows that already
            // exist; each existing receipt gets 0.
            migrationBuilder.AddColumn<int>(
                name: "SanadNo",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                nullable: false,
                defaultValue: 0);

            // One non-unique index per foreign-key column, so lookups and joins on these columns
            // do not have to scan the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepotReceipt_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                column: "CreditMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepotReceipt_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                column: "CreditTafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepotReceipt_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                column: "DebitMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepotReceipt_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                column: "DebitTafsilGuid");

            // No onDelete action is passed, so the builder's default NoAction applies. Deleting an
            // Acc_Moein row that a receipt still references fails instead of cascading, and NULL
            // values in the column are not checked.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_DepotReceipt_Acc_Moein_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                column: "CreditMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid");

            // Same pattern against Acc_Tafsil; each credit and debit pair points at one Acc_Moein
            // row and one Acc_Tafsil row.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_DepotReceipt_Acc_Tafsil_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                column: "CreditTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid");

            // Acc_Moein is referenced twice, so each constraint name carries its column name to
            // stay distinct.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_DepotReceipt_Acc_Moein_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                column: "DebitMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid");

            // Down drops all four constraints by exactly these names, so renaming one here means
            // renaming it there too.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_DepotReceipt_Acc_Tafsil_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                column: "DebitTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys go first because a column cannot be dropped while a constraint still
            // refers to it.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_DepotReceipt_Acc_Moein_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_DepotReceipt_Acc_Tafsil_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_DepotReceipt_Acc_Moein_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_DepotReceipt_Acc_Tafsil_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            // Indexes are dropped before their columns, since a database such as SQL Server
            // refuses to drop a column that an index still covers.
            migrationBuilder.DropIndex(
                name: "IX_Acc_DepotReceipt_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            migrationBuilder.DropIndex(
                name: "IX_Acc_DepotReceipt_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            migrationBuilder.DropIndex(
                name: "IX_Acc_DepotReceipt_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            migrationBuilder.DropIndex(
                name: "IX_Acc_DepotReceipt_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            // Dropping the Guid columns discards the stored links, so running Down and then Up
            // again brings the columns back holding NULL.
            migrationBuilder.DropColumn(
                name: "CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            migrationBuilder.DropColumn(
                name: "CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            migrationBuilder.DropColumn(
                name: "DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            migrationBuilder.DropColumn(
                name: "DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            // SanadNo values are lost as well; a later Up refills every row with the default 0.
            migrationBuilder.DropColumn(
                name: "SanadNo",
                schema: "Dbo",
                table: "Acc_DepotReceipt");
        }
    }
}
