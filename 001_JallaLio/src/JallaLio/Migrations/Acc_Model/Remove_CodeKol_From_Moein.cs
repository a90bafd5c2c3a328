/*
 * Schema migration for Acc_ModelContext: Up removes the CodeKol column from Dbo.Acc_Moein and adds
 * unique indexes on Code in Acc_Moein and Acc_Kol, and Down undoes these steps in reverse order.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211229064452_Remove_CodeKol_From_Moein")]
    public partial class Remove_CodeKol_From_Moein : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "CodeKol",
                schema: "Dbo",
                table: "Acc_Moein");

            // Creating this unique index fails if Acc_Moein already holds two rows with the same
            // Code, so such duplicates must be resolved before the migration is applied.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Moein_Code",
                schema: "Dbo",
                table: "Acc_Moein",
                column: "Code",
                unique: true);

            // As with Acc_Moein, duplicate Code values already in Acc_Kol make this step fail.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Kol_Code",
                schema: "Dbo",
                table: "Acc_Kol",
                column: "Code",
                unique: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Acc_Moein_Code",
                schema: "Dbo",
                table: "Acc_Moein");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Kol_Code",
                schema: "Dbo",
                table: "Acc_Kol");

            // Values dropped in Up are not recovered: the column comes back non-nullable and every
            // existing row gets 0.
            migrationBuilder.AddColumn<int>(
                name: "CodeKol",
                schema: "Dbo",
                table: "Acc_Moein",
                type: "int",
                nullable: false,
                defaultValue: 0);
        }
    }
}
