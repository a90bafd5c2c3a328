/*
 * Entity Framework Core migration for Acc_ModelContext that changes the check tables. Up drops
 * IDSanad from Acc_ViewCheckM and makes the two credit Guid columns nullable. It also adds an
 * optional VisitorGuid on Acc_ReceptionCheck, with an index and a foreign key to Acc_Tafsil.Guid.
 * Down undoes these steps, removing the foreign key before the index and column it depends on.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220318103627_Fix_ReceptionCheck_PardakhtCheckSh")]
    public partial class Fix_ReceptionCheck_PardakhtCheckSh : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Any data held in IDSanad is lost here; Down recreates the column but cannot restore
            // its values.
            migrationBuilder.DropColumn(
                name: "IDSanad",
                schema: "Dbo",
                table: "Acc_ViewCheckM");

            // Making the column nullable lets reception checks be saved without a credit account
            // reference; existing rows keep their values.
            migrationBuilder.AlterColumn<Guid>(
                name: "CreditA2reMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            // Nullable, so existing rows get null and need no default value.
            migrationBuilder.AddColumn<Guid>(
                name: "VisitorGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                nullable: true);

            migrationBuilder.AlterColumn<Guid>(
                name: "CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            // The index is created before the foreign key so lookups and constraint checks on
            // VisitorGuid can use it.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionCheck_VisitorGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                column: "VisitorGuid");

            // With NoAction, deleting an Acc_Tafsil row still referenced by a reception check is
            // rejected by the database rather than cascading.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ReceptionCheck_Acc_Tafsil_VisitorGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                column: "VisitorGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint has to go first, because the column it covers cannot be dropped while
            // it exists.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ReceptionCheck_Acc_Tafsil_VisitorGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ReceptionCheck_VisitorGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            migrationBuilder.DropColumn(
                name: "VisitorGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            // Every existing row gets 0 here, not the value it had before Up ran.
            migrationBuilder.AddColumn<int>(
                name: "IDSanad",
                schema: "Dbo",
                table: "Acc_ViewCheckM",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // If any row holds null in this column, the change back to non-nullable fails.
            migrationBuilder.AlterColumn<Guid>(
                name: "CreditA2reMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                type: "uniqueidentifier",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);

            migrationBuilder.AlterColumn<Guid>(
                name: "CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh",
                type: "uniqueidentifier",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);
        }
    }
}
