/*
 * An Entity Framework Core migration removes the MasterGuid link from Acc_SanadDet rows to
 * Acc_Sanad in the Dbo schema, and Down restores it. Up drops the foreign key, then the index,
 * then the column. Down rebuilds them in the reverse order.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210904061544_Remove_SanadGuid_From_SanadDet")]
    public partial class Remove_SanadGuid_From_SanadDet : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The constraint and the index both use MasterGuid, so they are removed before the
            // column; dropping the column first would fail.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_SanadDet_Acc_Sanad_MasterGuid",
                table: "Acc_SanadDet",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_SanadDet_MasterGuid",
                table: "Acc_SanadDet",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MasterGuid",
                table: "Acc_SanadDet",
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so rows already in the table receive the default value
            // given here.
            migrationBuilder.AddColumn<Guid>(
                name: "MasterGuid",
                table: "Acc_SanadDet",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_SanadDet_MasterGuid",
                table: "Acc_SanadDet",
                column: "MasterGuid",
                schema: "Dbo");

            // This runs last because it needs the column to exist. NoAction makes the database
            // reject deleting an Acc_Sanad row that detail rows still reference, instead of
            // cascading the delete.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_SanadDet_Acc_Sanad_MasterGuid",
                table: "Acc_SanadDet",
                column: "MasterGuid",
                schema: "Dbo",
                principalTable: "Acc_Sanad",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
