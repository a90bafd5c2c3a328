/*
 * Adds two nullable Guid columns, DebitA2reMoeinGuid and DebitA2reTafsiGuid, to
 * Dbo.Acc_PardakhtCheckSh. Each column gets an index and a foreign key to the Guid column of
 * Dbo.Acc_Moein or Dbo.Acc_Tafsil. Up creates columns, then indexes, then keys, since a key needs
 * its column to exist. Down undoes these steps in reverse.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220327054606_Fix_PardakhtCheckSh")]
    public partial class Fix_PardakhtCheckSh : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable so existing rows simply get NULL; a non-nullable Guid column would need a
            // default value for rows already in the table.
            migrationBuilder.AddColumn<Guid>(
                name: "DebitA2reMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "DebitA2reTafsiGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo",
                nullable: true);

            // One index per new foreign key column, which speeds joins to the referenced table and
            // the checks the key runs when referenced rows are deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PardakhtCheckSh_DebitA2reMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                column: "DebitA2reMoeinGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PardakhtCheckSh_DebitA2reTafsiGuid",
                table: "Acc_PardakhtCheckSh",
                column: "DebitA2reTafsiGuid",
                schema: "Dbo");

            // NoAction means deleting an Acc_Moein row that is still referenced here is rejected
            // rather than cascading or setting the column to NULL.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PardakhtCheckSh_Acc_Moein_DebitA2reMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                column: "DebitA2reMoeinGuid",
                principalTable: "Acc_Moein",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PardakhtCheckSh_Acc_Tafsil_DebitA2reTafsiGuid",
                table: "Acc_PardakhtCheckSh",
                column: "DebitA2reTafsiGuid",
                principalTable: "Acc_Tafsil",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        /// <summary>
        /// Order matters here: the keys go first, then the indexes, because a column cannot be
        /// dropped while a constraint or index still uses it.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PardakhtCheckSh_Acc_Moein_DebitA2reMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PardakhtCheckSh_Acc_Tafsil_DebitA2reTafsiGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_PardakhtCheckSh_DebitA2reMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_PardakhtCheckSh_DebitA2reTafsiGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            // Dropping the columns last discards any values stored in them, so a later Up starts
            // again from NULL.
            migrationBuilder.DropColumn(
                name: "DebitA2reMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DebitA2reTafsiGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");
        }
    }
}
