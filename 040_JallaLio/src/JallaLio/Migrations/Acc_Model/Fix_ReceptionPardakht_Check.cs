/*
 * Replaces the single bank ledger reference on issued checks (Acc_PardakhtCheckSh) with a required
 * CreditMoeinGuid and an optional CreditTafsilGuid, and gives received checks (Acc_ReceptionCheck)
 * a required DebitMoeinGuid and an optional DebitTafsilGuid. Each new column gets an index and a
 * foreign key to the Guid column of Acc_Moein or Acc_Tafsil. EF Core runs Up when the migration is
 * applied to Acc_ModelContext and Down when it is reverted. In both methods, constraints are
 * removed before the columns they cover and are added only after those columns exist and hold
 * their values.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220317055956_Fix_ReceptionPardakht_Check")]
    public partial class Fix_ReceptionPardakht_Check : Migration
    {
        /// <summary>
        /// Works in three stages: remove the old key, index and column, add the four new columns,
        /// then index them and attach foreign keys. Values in BankMoeinGuid are not carried over,
        /// so existing rows get the defaults set below.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The foreign key and the index go first because SQL Server refuses to drop a column
            // that a constraint or index still depends on.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PardakhtCheckSh_Acc_Moein_BankMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_PardakhtCheckSh_BankMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "BankMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            // Existing rows receive this fixed default Guid. The foreign key on this column is
            // added later in Up and checks existing rows, so if the table holds rows, that Guid
            // must already exist in Acc_Moein.Guid or adding the key fails.
            migrationBuilder.AddColumn<Guid>(
                name: "DebitMoeinGuid",
                table: "Acc_ReceptionCheck",
                schema: "Dbo",
                nullable: false,
                defaultValue: new Guid("e1f57f7b-fa60-413d-aa77-c97b937026f7"));

            // Nullable, so existing rows get null and need no matching Acc_Tafsil row, because a
            // null foreign key value is not checked.
            migrationBuilder.AddColumn<Guid>(
                name: "DebitTafsilGuid",
                table: "Acc_ReceptionCheck",
                schema: "Dbo",
                nullable: true);

            // Same rule as DebitMoeinGuid: existing rows take this different fixed Guid, and it
            // must match an Acc_Moein row before the credit foreign key can be created.
            migrationBuilder.AddColumn<Guid>(
                name: "CreditMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo",
                nullable: false,
                defaultValue: new Guid("77213d7f-7b3b-43a2-abe5-e813ee427986"));

            migrationBuilder.AddColumn<Guid>(
                name: "CreditTafsilGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo",
                nullable: true);

            // There is one index per new column, matching the index EF Core creates by convention
            // for each foreign key column.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionCheck_DebitMoeinGuid",
                table: "Acc_ReceptionCheck",
                column: "DebitMoeinGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionCheck_DebitTafsilGuid",
                table: "Acc_ReceptionCheck",
                column: "DebitTafsilGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PardakhtCheckSh_CreditMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                column: "CreditMoeinGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PardakhtCheckSh_CreditTafsilGuid",
                table: "Acc_PardakhtCheckSh",
                column: "CreditTafsilGuid",
                schema: "Dbo");

            // With NoAction on update and delete, deleting an Acc_Moein row or changing its Guid
            // fails while a check row still references it, instead of cascading to the check.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PardakhtCheckSh_Acc_Moein_CreditMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                column: "CreditMoeinGuid",
                principalTable: "Acc_Moein",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PardakhtCheckSh_Acc_Tafsil_CreditTafsilGuid",
                table: "Acc_PardakhtCheckSh",
                column: "CreditTafsilGuid",
                principalTable: "Acc_Tafsil",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ReceptionCheck_Acc_Moein_DebitMoeinGuid",
                table: "Acc_ReceptionCheck",
                column: "DebitMoeinGuid",
                principalTable: "Acc_Moein",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ReceptionCheck_Acc_Tafsil_DebitTafsilGuid",
                table: "Acc_ReceptionCheck",
                column: "DebitTafsilGuid",
                principalTable: "Acc_Tafsil",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.NoAction);
        }

        /// <summary>
        /// This reverses Up in the opposite order. The data in the debit and credit ledger columns
        /// is dropped, except that the credit ledger values fill the restored bank ledger column.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The keys and then the indexes are removed before any column is touched, for the same
            // reason as in Up.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PardakhtCheckSh_Acc_Moein_CreditMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PardakhtCheckSh_Acc_Tafsil_CreditTafsilGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ReceptionCheck_Acc_Moein_DebitMoeinGuid",
                table: "Acc_ReceptionCheck",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ReceptionCheck_Acc_Tafsil_DebitTafsilGuid",
                table: "Acc_ReceptionCheck",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ReceptionCheck_DebitMoeinGuid",
                table: "Acc_ReceptionCheck",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ReceptionCheck_DebitTafsilGuid",
                table: "Acc_ReceptionCheck",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_PardakhtCheckSh_CreditMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_PardakhtCheckSh_CreditTafsilGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DebitMoeinGuid",
                table: "Acc_ReceptionCheck",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DebitTafsilGuid",
                table: "Acc_ReceptionCheck",
                schema: "Dbo");

            // CreditTafsilGuid can go now, but CreditMoeinGuid stays until its values have been
            // copied into the restored column.
            migrationBuilder.DropColumn(
                name: "CreditTafsilGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            // Every row then takes its ledger Guid from CreditMoeinGuid. The column is
            // non-nullable, so a default is required when the table already has rows.
            migrationBuilder.AddColumn<Guid>(
                name: "BankMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // This must run after BankMoeinGuid is added and before CreditMoeinGuid is dropped. If
            // it ran later, every row would keep the column default. For example, a row whose
            // CreditMoeinGuid is G ends with BankMoeinGuid G.
            migrationBuilder.Sql(
                "UPDATE [Dbo].[Acc_PardakhtCheckSh] SET [BankMoeinGuid] = [CreditMoeinGuid]");

            // This column is dropped only after the copy above, because its values are the sole
            // source for BankMoeinGuid.
            migrationBuilder.DropColumn(
                name: "CreditMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PardakhtCheckSh_BankMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                column: "BankMoeinGuid",
                schema: "Dbo");

            // The key is added last, so its check runs on the copied values. Those values come
            // from a column that had a foreign key to Acc_Moein.Guid until the start of Down, so
            // they already match.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PardakhtCheckSh_Acc_Moein_BankMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                column: "BankMoeinGuid",
                principalTable: "Acc_Moein",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.NoAction);
        }
    }
}
