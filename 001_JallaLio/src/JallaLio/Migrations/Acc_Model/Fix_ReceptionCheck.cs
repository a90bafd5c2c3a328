/*
 * Adds two credit account references to the Dbo.Acc_ReceptionCheck table. Up creates the columns,
 * indexes them and ties them by foreign key to Acc_Moein and Acc_Tafsil. Down undoes this in
 * reverse dependency order. Each step depends on the one before it, so the calls keep this order.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220317123511_Fix_ReceptionCheck")]
    public partial class Fix_ReceptionCheck : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so rows already in the table need a value. They all
            // receive this fixed Guid, and Acc_Moein must contain a row with that Guid or the
            // foreign key added below fails.
            migrationBuilder.AddColumn<Guid>(
                name: "CreditA2reMoeinGuid",
                table: "Acc_ReceptionCheck",
                schema: "Dbo",
                nullable: false,
                defaultValue: new Guid("922bdaf3-a1f5-4837-8f48-80cf9c4563e2"));

            // This column is nullable, so existing rows stay null and the Tafsil reference is
            // optional.
            migrationBuilder.AddColumn<Guid>(
                name: "CreditA2reTafsilGuid",
                table: "Acc_ReceptionCheck",
                schema: "Dbo",
                nullable: true);

            // The indexes support lookups and joins on the new foreign key columns.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionCheck_CreditA2reMoeinGuid",
                table: "Acc_ReceptionCheck",
                column: "CreditA2reMoeinGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionCheck_CreditA2reTafsilGuid",
                table: "Acc_ReceptionCheck",
                column: "CreditA2reTafsilGuid",
                schema: "Dbo");

            // NoAction means the database rejects deleting an Acc_Moein row while a reception
            // check still points at it, rather than cascading or nulling the reference.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ReceptionCheck_Acc_Moein_CreditA2reMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                column: "CreditA2reMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ReceptionCheck_Acc_Tafsil_CreditA2reTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                column: "CreditA2reTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        /// <summary>
        /// Reverses Up, removing constraints first, then indexes, then columns.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign keys are dropped first because they depend on the columns removed later.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ReceptionCheck_Acc_Moein_CreditA2reMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ReceptionCheck_Acc_Tafsil_CreditA2reTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ReceptionCheck_CreditA2reMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ReceptionCheck_CreditA2reTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            // Dropping the columns discards any credit references stored in them, and Up cannot
            // restore those values.
            migrationBuilder.DropColumn(
                name: "CreditA2reMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            migrationBuilder.DropColumn(
                name: "CreditA2reTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");
        }
    }
}
