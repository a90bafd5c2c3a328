/*
 * Extends the Acc_AghsatM_Group table in the Dbo schema with two optional Guid references,
 * CreditMoeinGuid and CreditTafsilGuid, pointing at the Guid keys of Acc_Moein and Acc_Tafsil. Up
 * adds the columns, then indexes them, then adds the foreign keys. Down undoes these steps in the
 * opposite order.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240819104840_Add_CreditAccounts_to_AghsatMGroup")]
    public partial class Add_CreditAccounts_to_AghsatMGroup : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so rows already in the table get NULL and no default value
            // is needed. A non-nullable column would need a default before existing rows could
            // satisfy it.
            migrationBuilder.AddColumn<Guid>(
                name: "CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_AghsatM_Group",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_AghsatM_Group",
                nullable: true);

            // Each new column gets its own single-column index, which serves joins and lookups
            // through the new foreign keys.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_AghsatM_Group_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_AghsatM_Group",
                column: "CreditMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_AghsatM_Group_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_AghsatM_Group",
                column: "CreditTafsilGuid");

            // No onDelete argument is passed, so the builder's default referential action applies.
            // Deleting an Acc_Moein row that a group still references is therefore not cascaded.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_AghsatM_Group_Acc_Moein_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_AghsatM_Group",
                column: "CreditMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid");

            // Both references are independent and nullable, so a group may set either one, both or
            // neither.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_AghsatM_Group_Acc_Tafsil_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_AghsatM_Group",
                column: "CreditTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign keys are dropped first because they depend on the indexed columns
            // removed below.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_AghsatM_Group_Acc_Moein_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_AghsatM_Group");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_AghsatM_Group_Acc_Tafsil_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_AghsatM_Group");

            migrationBuilder.DropIndex(
                name: "IX_Acc_AghsatM_Group_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_AghsatM_Group");

            migrationBuilder.DropIndex(
                name: "IX_Acc_AghsatM_Group_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_AghsatM_Group");

            // Dropping the columns discards any credit references stored since Up ran, so a
            // rollback loses that data.
            migrationBuilder.DropColumn(
                name: "CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_AghsatM_Group");

            migrationBuilder.DropColumn(
                name: "CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_AghsatM_Group");
        }
    }
}
