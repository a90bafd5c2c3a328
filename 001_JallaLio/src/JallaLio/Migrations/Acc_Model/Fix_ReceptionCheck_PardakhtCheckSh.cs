/*
 * An Entity Framework Core migration for Acc_ModelContext. Up drops IDSanad from Acc_ViewCheckM,
 * makes two credit Guid columns nullable, and adds a nullable VisitorGuid to Acc_ReceptionCheck
 * with an index and a foreign key to Acc_Tafsil.Guid. Down reverses these steps in the opposite
 * order.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220318103627_Fix_ReceptionCheck_PardakhtCheckSh")]
    public partial class Fix_ReceptionCheck_PardakhtCheckSh : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "IDSanad",
                table: "Acc_ViewCheckM",
                schema: "Dbo");

            // Widening the column to nullable keeps every existing value, so this step cannot fail
            // on current data.
            migrationBuilder.AlterColumn<Guid>(
                name: "CreditA2reMoeinGuid",
                table: "Acc_ReceptionCheck",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            // Because the column is nullable, existing rows get null here and need no default
            // value or Acc_Tafsil link.
            migrationBuilder.AddColumn<Guid>(
                name: "VisitorGuid",
                table: "Acc_ReceptionCheck",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AlterColumn<Guid>(
                name: "CreditMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionCheck_VisitorGuid",
                table: "Acc_ReceptionCheck",
                column: "VisitorGuid",
                schema: "Dbo");

            // Only non-null VisitorGuid values must match an Acc_Tafsil.Guid, so the nulls left by
            // the earlier step still pass the constraint.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ReceptionCheck_Acc_Tafsil_VisitorGuid",
                table: "Acc_ReceptionCheck",
                column: "VisitorGuid",
                principalTable: "Acc_Tafsil",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");
        }

        /// <summary>
        /// The foreign key and the index depend on VisitorGuid, so they are removed before the
        /// column itself is dropped.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ReceptionCheck_Acc_Tafsil_VisitorGuid",
                table: "Acc_ReceptionCheck",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ReceptionCheck_VisitorGuid",
                table: "Acc_ReceptionCheck",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "VisitorGuid",
                table: "Acc_ReceptionCheck",
                schema: "Dbo");

            // Every existing row gets 0 in the re-added IDSanad; the values removed by Up do not
            // come back.
            migrationBuilder.AddColumn<int>(
                name: "IDSanad",
                table: "Acc_ViewCheckM",
                type: "int",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);

            // The database rejects this change if any row holds null in this column when Down
            // runs.
            migrationBuilder.AlterColumn<Guid>(
                name: "CreditA2reMoeinGuid",
                table: "Acc_ReceptionCheck",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);

            // The same null rule applies to this column.
            migrationBuilder.AlterColumn<Guid>(
                name: "CreditMoeinGuid",
                table: "Acc_PardakhtCheckSh",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);
        }
    }
}
