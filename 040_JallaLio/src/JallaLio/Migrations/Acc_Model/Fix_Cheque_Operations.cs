/*
 * Rewires the cheque tables of Acc_ModelContext so that each link to the accounts is a pair of
 * references, one into Acc_Moein and one into Acc_Tafsil, in place of a single reference into
 * Acc_Tafsil. It also adds a ChequeGuid column to three cheque operation tables. Up first removes
 * the old GuidBank and GuidSandogh links in the order foreign key, index, column. It then adds the
 * new columns, indexes them, and last ties them to their principal tables. Down mirrors those
 * steps: it strips everything Up added and rebuilds the two old columns with their index and
 * foreign key. Neither method copies data, so values in dropped columns are lost in either
 * direction.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220424120433_Fix_Cheque_Operations")]
    public partial class Fix_Cheque_Operations : Migration
    {
        /// <summary>
        /// EF Core runs this when the database is updated past this migration. The calls fall into
        /// groups whose order matters: first the old constraints, indexes and columns are removed,
        /// then the new columns are added, then the indexes and foreign keys that refer to those
        /// columns are created.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Foreign keys are dropped first because a column cannot be dropped while a constraint
            // still refers to it.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_BankCheque_Acc_Tafsil_GuidBank",
                schema: "Dbo",
                table: "Acc_BankCheque");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_SandoghCheque_Acc_Tafsil_GuidSandogh",
                schema: "Dbo",
                table: "Acc_SandoghCheque");

            // The indexes on the old columns are dropped before the columns, since a column that
            // an index still covers cannot be dropped.
            migrationBuilder.DropIndex(
                name: "IX_Acc_SandoghCheque_GuidSandogh",
                schema: "Dbo",
                table: "Acc_SandoghCheque");

            migrationBuilder.DropIndex(
                name: "IX_Acc_BankCheque_GuidBank",
                schema: "Dbo",
                table: "Acc_BankCheque");

            // Dropping GuidSandogh and GuidBank discards their values; no step in Up copies them
            // into the Moein/Tafsil columns added below.
            migrationBuilder.DropColumn(
                name: "GuidSandogh",
                schema: "Dbo",
                table: "Acc_SandoghCheque");

            migrationBuilder.DropColumn(
                name: "GuidBank",
                schema: "Dbo",
                table: "Acc_BankCheque");

            // Adding a non-nullable column to a table that may already hold rows needs a default,
            // and existing rows take the value given here. SandoghMoeinGuid and the
            // SandoghTafsilGuid column after it form the pair that replaces GuidSandogh.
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

            // CreditMoeinGuid is required while its partner CreditTafsilGuid is nullable, so a row
            // here can hold a Moein link with no Tafsil link.
            migrationBuilder.AddColumn<Guid>(
                name: "CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_ChequeVosol",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // No default is given because the column is nullable, so existing rows get NULL. The
            // foreign key added later does not check NULL values.
            migrationBuilder.AddColumn<Guid>(
                name: "CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_ChequeVosol",
                nullable: true);

            // ChequeGuid goes onto three operation tables with no index and no foreign key in this
            // migration, so the database does not check what these values refer to.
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

            // The table here is spelled Acc_CheckSHPardakht, with Check instead of Cheque, and
            // Down drops the column under the same spelling. The two must stay in step.
            migrationBuilder.AddColumn<Guid>(
                name: "ChequeGuid",
                schema: "Dbo",
                table: "Acc_CheckSHPardakht",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // Acc_BankCheque gets two pairs. BankMoeinGuid and BankTafsilGuid replace GuidBank and
            // are both required.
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

            // The Debit pair has the same shape as the Credit pair on Acc_ChequeVosol: the Moein
            // side is required and the Tafsil side is nullable.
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

            // Each new reference column gets its own index, created before the foreign keys that
            // use it. The ChequeGuid columns get none. The names follow IX_table_column, and Down
            // drops them by these exact names.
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

            // Every new column references the Guid column of a principal table, matched by its
            // name: the MoeinGuid columns point to Acc_Moein and the TafsilGuid columns to
            // Acc_Tafsil. With NoAction, the database refuses to delete a referenced Moein or
            // Tafsil row while dependents still point at it, instead of cascading the delete or
            // setting the column to null.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_BankCheque_Acc_Moein_BankMoeinGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "BankMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // BankTafsilGuid points at Acc_Tafsil, the same table the dropped GuidBank referenced.
            // The Bank pair therefore keeps the old Tafsil link and adds a Moein one.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_BankCheque_Acc_Tafsil_BankTafsilGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "BankTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_BankCheque_Acc_Moein_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "DebitMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // DebitTafsilGuid is nullable, so rows holding NULL satisfy this constraint.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_BankCheque_Acc_Tafsil_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "DebitTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // These are the two links of Acc_ChequeVosol. The Tafsil side, added next, is optional
            // for the same reason as on DebitTafsilGuid.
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

            // The Sandogh pair on Acc_SandoghCheque replaces GuidSandogh, which also pointed at
            // Acc_Tafsil, and both of its links are required.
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
        /// Undoes Up in mirror order: foreign keys first, then indexes, then columns, and last the
        /// old columns with their index and constraint. Values in the columns dropped here are not
        /// restored, and the rebuilt GuidSandogh and GuidBank columns hold only their default in
        /// existing rows.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // All eight foreign keys Up created are removed before any of their indexes or
            // columns, for the same dependency reason as in Up.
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

            // The eight indexes go next, by the names Up gave them. The ChequeGuid columns had
            // none, so only the reference columns appear here.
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

            // With no constraint or index left on them, all eleven added columns can now be
            // dropped, and their values go with them.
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

            // The ChequeGuid columns are removed from all three operation tables, matching the
            // three AddColumn calls in Up, including the Acc_CheckSHPardakht spelling.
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

            // Here the store type uniqueidentifier is given explicitly. In Up, the provider
            // chooses the column type from Guid.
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

            // As in Up, each rebuilt column is indexed before its foreign key is added, which
            // restores the schema Up started from.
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

            // Both old links reference only Acc_Tafsil, one column per table. That is the shape Up
            // replaced with Moein/Tafsil pairs.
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
