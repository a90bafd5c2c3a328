/*
 * Reworks how the cheque tables of the Acc_ModelContext database point at account rows. Up swaps
 * the single GuidBank and GuidSandogh links to Acc_Tafsil for paired Moein and Tafsil references,
 * adds debit and credit pairs on Acc_BankCheque and Acc_ChequeVosol, and gives three
 * cheque-operation tables a ChequeGuid column. Both Up and Down work in three phases: remove
 * constraints, reshape columns, then rebuild indexes and foreign keys. A column cannot be dropped
 * while a key or index still uses it, and a key cannot be added before its column exists. Down
 * undoes Up in reverse, so any change to one needs the matching change in the other.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220424120433_Fix_Cheque_Operations")]
    public partial class Fix_Cheque_Operations : Migration
    {
        /// <summary>
        /// Applies the new shape in a fixed order: drop old foreign keys, drop old indexes, drop
        /// old columns, add new columns, index them, then add foreign keys; moving a drop of a
        /// column ahead of the drop of its key or index makes the database reject the step and
        /// abort the migration.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old foreign keys go first, because SQL Server will not drop GuidBank or
            // GuidSandogh while a constraint still references the column.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_BankCheque_Acc_Tafsil_GuidBank",
                schema: "Dbo",
                table: "Acc_BankCheque");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_SandoghCheque_Acc_Tafsil_GuidSandogh",
                schema: "Dbo",
                table: "Acc_SandoghCheque");

            // The indexes on the old columns must also be gone before the columns themselves, or
            // the column drop fails for the same reason as with the foreign keys.
            migrationBuilder.DropIndex(
                name: "IX_Acc_SandoghCheque_GuidSandogh",
                schema: "Dbo",
                table: "Acc_SandoghCheque");

            migrationBuilder.DropIndex(
                name: "IX_Acc_BankCheque_GuidBank",
                schema: "Dbo",
                table: "Acc_BankCheque");

            // Dropping GuidSandogh and GuidBank discards the values they held; no step in Up
            // copies them into the Moein or Tafsil columns added below.
            migrationBuilder.DropColumn(
                name: "GuidSandogh",
                schema: "Dbo",
                table: "Acc_SandoghCheque");

            migrationBuilder.DropColumn(
                name: "GuidBank",
                schema: "Dbo",
                table: "Acc_BankCheque");

            // A non-nullable column added to a table that may already hold rows needs a value for
            // those rows, so each such AddColumn passes a defaultValue that existing rows receive.
            migrationBuilder.AddColumn<Guid>(
                name: "SandoghMoeinGuid",
                schema: "Dbo",
                table: "Acc_SandoghCheque",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<Guid>(
                name: "SandoghTafsilGuid",
                schema: "Dbo",
                table: "Acc_SandoghCheque",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<Guid>(
                name: "CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_ChequeVosol",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // CreditTafsilGuid is nullable and has no default, so an Acc_ChequeVosol row may carry
            // a Moein reference without a Tafsil one; DebitTafsilGuid on Acc_BankCheque follows
            // the same rule.
            migrationBuilder.AddColumn<Guid>(
                name: "CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_ChequeVosol",
                nullable: true);

            // ChequeGuid is added to Acc_ChequeSHEbtal, Acc_ChequeSHBargasht and
            // Acc_CheckSHPardakht, but Up gives it no index and no foreign key, so the database
            // does not check its values against any table.
            migrationBuilder.AddColumn<Guid>(
                name: "ChequeGuid",
                schema: "Dbo",
                table: "Acc_ChequeSHEbtal",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<Guid>(
                name: "ChequeGuid",
                schema: "Dbo",
                table: "Acc_ChequeSHBargasht",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<Guid>(
                name: "ChequeGuid",
                schema: "Dbo",
                table: "Acc_CheckSHPardakht",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // Acc_BankCheque gets two reference pairs, Bank and Debit, each made of a Moein column
            // and a Tafsil column; the foreign keys further down tie every Moein column to
            // Acc_Moein and every Tafsil column to Acc_Tafsil.
            migrationBuilder.AddColumn<Guid>(
                name: "BankMoeinGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<Guid>(
                name: "BankTafsilGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<Guid>(
                name: "DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<Guid>(
                name: "DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                nullable: true);

            // Each of the eight new reference columns gets its own single-column index, named
            // IX_<table>_<column> as EF Core names foreign-key indexes, so joins and lookups on
            // those keys do not scan the table; these names must match the DropIndex calls in
            // Down.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_SandoghCheque_SandoghMoeinGuid",
                schema: "Dbo",
                table: "Acc_SandoghCheque",
                column: "SandoghMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_SandoghCheque_SandoghTafsilGuid",
                schema: "Dbo",
                table: "Acc_SandoghCheque",
                column: "SandoghTafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeVosol_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_ChequeVosol",
                column: "CreditMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeVosol_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_ChequeVosol",
                column: "CreditTafsilGuid");

            // The four Acc_BankCheque indexes cover both pairs, Bank and Debit, one index per
            // column rather than one composite index per pair.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_BankCheque_BankMoeinGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "BankMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_BankCheque_BankTafsilGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "BankTafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_BankCheque_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "DebitMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_BankCheque_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "DebitTafsilGuid");

            // Every new foreign key uses ReferentialAction.NoAction: deleting an Acc_Moein or
            // Acc_Tafsil row that a cheque row still references fails instead of cascading or
            // setting the reference to null. These calls must come after the AddColumn calls,
            // since a key cannot name a column that does not yet exist.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_BankCheque_Acc_Moein_BankMoeinGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "BankMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_BankCheque_Acc_Tafsil_BankTafsilGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "BankTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // DebitMoeinGuid is non-nullable, so every bank cheque row must reference an existing
            // Acc_Moein row; DebitTafsilGuid below is nullable, and SQL Server skips the
            // foreign-key check for a row whose value is null.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_BankCheque_Acc_Moein_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "DebitMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_BankCheque_Acc_Tafsil_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "DebitTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // The credit pair on Acc_ChequeVosol follows the debit pattern on Acc_BankCheque: a
            // required Moein reference and an optional Tafsil reference.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ChequeVosol_Acc_Moein_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_ChequeVosol",
                column: "CreditMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ChequeVosol_Acc_Tafsil_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_ChequeVosol",
                column: "CreditTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // The Sandogh pair replaces GuidSandogh; where the old column pointed only at
            // Acc_Tafsil, the cheque row now points at both an Acc_Moein row and an Acc_Tafsil
            // row, and both references are required.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_SandoghCheque_Acc_Moein_SandoghMoeinGuid",
                schema: "Dbo",
                table: "Acc_SandoghCheque",
                column: "SandoghMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_SandoghCheque_Acc_Tafsil_SandoghTafsilGuid",
                schema: "Dbo",
                table: "Acc_SandoghCheque",
                column: "SandoghTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        /// <summary>
        /// Restores the schema as it was before Up ran, undoing each Up step in reverse order: new
        /// foreign keys, then new indexes, then new columns, then the old columns with their
        /// indexes and keys.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // All eight foreign keys added by Up are dropped first and by the same names, so the
            // column drops below succeed; renaming a key in Up means renaming it here as well.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_BankCheque_Acc_Moein_BankMoeinGuid",
                schema: "Dbo",
                table: "Acc_BankCheque");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_BankCheque_Acc_Tafsil_BankTafsilGuid",
                schema: "Dbo",
                table: "Acc_BankCheque");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_BankCheque_Acc_Moein_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_BankCheque");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_BankCheque_Acc_Tafsil_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_BankCheque");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ChequeVosol_Acc_Moein_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_ChequeVosol");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ChequeVosol_Acc_Tafsil_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_ChequeVosol");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_SandoghCheque_Acc_Moein_SandoghMoeinGuid",
                schema: "Dbo",
                table: "Acc_SandoghCheque");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_SandoghCheque_Acc_Tafsil_SandoghTafsilGuid",
                schema: "Dbo",
                table: "Acc_SandoghCheque");

            // The eight indexes from Up are removed before their columns for the same reason the
            // old indexes were removed first in Up.
            migrationBuilder.DropIndex(
                name: "IX_Acc_SandoghCheque_SandoghMoeinGuid",
                schema: "Dbo",
                table: "Acc_SandoghCheque");

            migrationBuilder.DropIndex(
                name: "IX_Acc_SandoghCheque_SandoghTafsilGuid",
                schema: "Dbo",
                table: "Acc_SandoghCheque");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ChequeVosol_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_ChequeVosol");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ChequeVosol_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_ChequeVosol");

            migrationBuilder.DropIndex(
                name: "IX_Acc_BankCheque_BankMoeinGuid",
                schema: "Dbo",
                table: "Acc_BankCheque");

            migrationBuilder.DropIndex(
                name: "IX_Acc_BankCheque_BankTafsilGuid",
                schema: "Dbo",
                table: "Acc_BankCheque");

            migrationBuilder.DropIndex(
                name: "IX_Acc_BankCheque_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_BankCheque");

            migrationBuilder.DropIndex(
                name: "IX_Acc_BankCheque_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_BankCheque");

            // Dropping the new columns discards their values, including any ChequeGuid data; none
            // of it is carried back into GuidBank or GuidSandogh.
            migrationBuilder.DropColumn(
                name: "SandoghMoeinGuid",
                schema: "Dbo",
                table: "Acc_SandoghCheque");

            migrationBuilder.DropColumn(
                name: "SandoghTafsilGuid",
                schema: "Dbo",
                table: "Acc_SandoghCheque");

            migrationBuilder.DropColumn(
                name: "CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_ChequeVosol");

            migrationBuilder.DropColumn(
                name: "CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_ChequeVosol");

            // ChequeGuid had no index or key in Up, so it can be dropped directly here, with no
            // constraint removal needed beforehand.
            migrationBuilder.DropColumn(
                name: "ChequeGuid",
                schema: "Dbo",
                table: "Acc_ChequeSHEbtal");

            migrationBuilder.DropColumn(
                name: "ChequeGuid",
                schema: "Dbo",
                table: "Acc_ChequeSHBargasht");

            migrationBuilder.DropColumn(
                name: "ChequeGuid",
                schema: "Dbo",
                table: "Acc_CheckSHPardakht");

            migrationBuilder.DropColumn(
                name: "BankMoeinGuid",
                schema: "Dbo",
                table: "Acc_BankCheque");

            migrationBuilder.DropColumn(
                name: "BankTafsilGuid",
                schema: "Dbo",
                table: "Acc_BankCheque");

            migrationBuilder.DropColumn(
                name: "DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_BankCheque");

            migrationBuilder.DropColumn(
                name: "DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_BankCheque");

            // Down states the store type uniqueidentifier explicitly, where Up leaves the column
            // type to the provider's Guid mapping; the re-created columns are non-nullable, so
            // existing rows receive the defaultValue.
            migrationBuilder.AddColumn<Guid>(
                name: "GuidSandogh",
                schema: "Dbo",
                table: "Acc_SandoghCheque",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<Guid>(
                name: "GuidBank",
                schema: "Dbo",
                table: "Acc_BankCheque",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // The old indexes come back under their original names, which the DropIndex calls at
            // the start of Up rely on if the migration is applied again.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_SandoghCheque_GuidSandogh",
                schema: "Dbo",
                table: "Acc_SandoghCheque",
                column: "GuidSandogh");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_BankCheque_GuidBank",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "GuidBank");

            // The old keys point only at Acc_Tafsil with NoAction, matching the state Up started
            // from, and are added last because they need both the re-created columns and their
            // indexes in place.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_BankCheque_Acc_Tafsil_GuidBank",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "GuidBank",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_SandoghCheque_Acc_Tafsil_GuidSandogh",
                schema: "Dbo",
                table: "Acc_SandoghCheque",
                column: "GuidSandogh",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
