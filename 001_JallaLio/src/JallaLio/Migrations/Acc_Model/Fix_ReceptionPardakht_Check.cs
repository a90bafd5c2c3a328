/*
 * Schema migration for Acc_ModelContext that replaces the single BankMoeinGuid link on
 * Acc_PardakhtCheckSh with credit-side Moein and Tafsil links, and adds debit-side Moein and
 * Tafsil links to Acc_ReceptionCheck. Up removes the old foreign key, index and column, then adds
 * four columns, indexes each one and ties it to the Guid column of Acc_Moein or Acc_Tafsil. Down
 * reverses this, keeping only the credit Moein values by copying them into the recreated
 * BankMoeinGuid. The builder applies operations in call order, so constraints and indexes are
 * removed before their columns, and columns exist before their indexes and keys.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220317055956_Fix_ReceptionPardakht_Check")]
    public partial class Fix_ReceptionPardakht_Check : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The key goes first because SQL Server will not drop a column that a constraint still
            // references.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PardakhtCheckSh_Acc_Moein_BankMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh");

            // The index also references the column, so it too must go before the column drop.
            migrationBuilder.DropIndex(
                name: "IX_Acc_PardakhtCheckSh_BankMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh");

            // Values held in this column are discarded here and not carried into CreditMoeinGuid,
            // so existing rows end up with the default given below.
            migrationBuilder.DropColumn(
                name: "BankMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh");

            // A non-nullable column added to a table with rows needs a default, and every existing
            // row receives this one. The key added later checks existing rows, so it succeeds only
            // if Acc_Moein holds a row with this Guid.
            migrationBuilder.AddColumn<System.Guid>(
                name: "DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                nullable: false,
                defaultValue: new System.Guid("e1f57f7b-fa60-413d-aa77-c97b937026f7"));

            // Nullable, so existing rows get NULL, which the later foreign key accepts without a
            // matching Acc_Tafsil row.
            migrationBuilder.AddColumn<System.Guid>(
                name: "DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                nullable: true);

            // As with DebitMoeinGuid, every existing row gets this default, and the later key
            // needs it to exist in Acc_Moein.
            migrationBuilder.AddColumn<System.Guid>(
                name: "CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh",
                nullable: false,
                defaultValue: new System.Guid("77213d7f-7b3b-43a2-abe5-e813ee427986"));

            // Nullable like DebitTafsilGuid, so existing rows are left NULL.
            migrationBuilder.AddColumn<System.Guid>(
                name: "CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh",
                nullable: true);

            // One single-column index is created for each new link column, before its foreign key
            // is added.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionCheck_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                column: "DebitMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionCheck_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                column: "DebitTafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PardakhtCheckSh_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh",
                column: "CreditMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PardakhtCheckSh_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh",
                column: "CreditTafsilGuid");

            // NoAction means deleting an Acc_Moein row fails while any check row still points at
            // it, rather than cascading or nulling.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PardakhtCheckSh_Acc_Moein_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh",
                column: "CreditMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // NULL values are not checked, so only non-null CreditTafsilGuid values must match an
            // Acc_Tafsil row.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PardakhtCheckSh_Acc_Tafsil_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh",
                column: "CreditTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // Same rule on the reception side: a referenced Acc_Moein row cannot be deleted while
            // reception checks point at it.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ReceptionCheck_Acc_Moein_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                column: "DebitMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // Deleting an Acc_Tafsil row fails while a non-null DebitTafsilGuid still references
            // it.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ReceptionCheck_Acc_Tafsil_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                column: "DebitTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down removes the four keys first, since the columns they reference are dropped or
            // replaced further on.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PardakhtCheckSh_Acc_Moein_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PardakhtCheckSh_Acc_Tafsil_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ReceptionCheck_Acc_Moein_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ReceptionCheck_Acc_Tafsil_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            // The indexes go next, again before their columns.
            migrationBuilder.DropIndex(
                name: "IX_Acc_ReceptionCheck_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ReceptionCheck_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            migrationBuilder.DropIndex(
                name: "IX_Acc_PardakhtCheckSh_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh");

            migrationBuilder.DropIndex(
                name: "IX_Acc_PardakhtCheckSh_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh");

            // Dropping these columns loses the debit and credit links stored in them, except that
            // the credit ledger values are copied into the restored BankMoeinGuid below.
            migrationBuilder.DropColumn(
                name: "DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            // Dropped with no copy, so the reception checks lose their debit Tafsil link.
            migrationBuilder.DropColumn(
                name: "DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            // Credit Tafsil values are not kept because the restored schema has no column for
            // them.
            migrationBuilder.DropColumn(
                name: "CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh");

            // The restored column is non-nullable, so existing rows first receive the default given
            // here, then their CreditMoeinGuid, which the foreign key below finds in Acc_Moein.
            // Its type is stated explicitly as uniqueidentifier.
            migrationBuilder.AddColumn<System.Guid>(
                name: "BankMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new System.Guid("00000000-0000-0000-0000-000000000000"));

            // Must run while both columns exist; every row takes its CreditMoeinGuid, replacing
            // the default.
            migrationBuilder.Sql("UPDATE [Dbo].[Acc_PardakhtCheckSh] SET [BankMoeinGuid] = [CreditMoeinGuid]");

            // Dropped only after the copy above, since its values are the source of the restored
            // column.
            migrationBuilder.DropColumn(
                name: "CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh");

            // Recreated under the name Up drops, so Up can be applied again after Down.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PardakhtCheckSh_BankMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh",
                column: "BankMoeinGuid");

            // Added after the copy, so existing rows hold CreditMoeinGuid values, which the key
            // checks against Acc_Moein.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PardakhtCheckSh_Acc_Moein_BankMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh",
                column: "BankMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
