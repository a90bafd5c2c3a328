/*
 * Adds two optional Guid columns to Dbo.Acc_AghsatAshkhas and links them to the Guid key of
 * Dbo.Acc_Moein and Dbo.Acc_Tafsil, with one index and one foreign key each. Down removes the same
 * objects again. Up builds in dependency order: columns, then indexes, then constraints. Down
 * undoes them in reverse. Existing rows get null in both new columns, so no data has to be filled
 * in to apply it.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240822062741_Add_SanadAcounts_to_AghsatM")]
    public partial class Add_SanadAcounts_to_AghsatM : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in the table stay valid without a value.
            migrationBuilder.AddColumn<Guid>(
                name: "CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                nullable: true);

            // Non-unique index, so many instalment rows may point at the same Acc_Moein row.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_AghsatAshkhas_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                column: "CreditMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_AghsatAshkhas_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                column: "CreditTafsilGuid");

            // With NoAction, deleting or rekeying an Acc_Moein row that is still referenced here
            // fails instead of cascading or setting the column to null.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_AghsatAshkhas_Acc_Moein_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                column: "CreditMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);

            // Same rule for Acc_Tafsil rows referenced through CreditTafsilGuid.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_AghsatAshkhas_Acc_Tafsil_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                column: "CreditTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys are dropped first because their columns cannot be removed while a
            // constraint still depends on them.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_AghsatAshkhas_Acc_Moein_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_AghsatAshkhas_Acc_Tafsil_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");

            // Indexes go before the columns they cover, for the same reason.
            migrationBuilder.DropIndex(
                name: "IX_Acc_AghsatAshkhas_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");

            migrationBuilder.DropIndex(
                name: "IX_Acc_AghsatAshkhas_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");

            // Dropping the columns discards every value stored in them, so rolling back loses
            // these links for good.
            migrationBuilder.DropColumn(
                name: "CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");

            migrationBuilder.DropColumn(
                name: "CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");
        }
    }
}
