/*
 * An Entity Framework Core migration that links notes to Tafsil rows: Up adds an optional Guid
 * column TafsilGuid to Dbo.Acc_Note, indexes it and ties it by foreign key to Acc_Tafsil.Guid, and
 * Down removes these in reverse order.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241111130610_Add_TafsilGuid_to_Note")]
    public partial class Add_TafsilGuid_to_Note : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing notes get null and need no default value.
            migrationBuilder.AddColumn<Guid>(
                name: "TafsilGuid",
                table: "Acc_Note",
                schema: "Dbo",
                nullable: true);

            // Indexes the new column to speed up finding the notes that point at a given Tafsil
            // row.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Note_TafsilGuid",
                table: "Acc_Note",
                column: "TafsilGuid",
                schema: "Dbo");

            // With NoAction, deleting or rekeying an Acc_Tafsil row that notes still reference
            // fails instead of cascading.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Note_Acc_Tafsil_TafsilGuid",
                table: "Acc_Note",
                column: "TafsilGuid",
                principalTable: "Acc_Tafsil",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint goes first, since a referenced column cannot be dropped while the key
            // still uses it.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Note_Acc_Tafsil_TafsilGuid",
                table: "Acc_Note",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Note_TafsilGuid",
                table: "Acc_Note",
                schema: "Dbo");

            // Any stored links from notes to Tafsil rows are lost, and running Up again brings
            // back only null values.
            migrationBuilder.DropColumn(
                name: "TafsilGuid",
                table: "Acc_Note",
                schema: "Dbo");
        }
    }
}
