/*
 * Adds unique indexes on the code range bounds and name of the Dbo.Acc_TafsilGroup table, first
 * retyping Name from nvarchar(max) so it can be indexed; Down drops the indexes before restoring
 * the old type.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210519063802_Create_Index_In_TafsilGroup")]
    public partial class Create_Index_In_TafsilGroup : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // With no type given, the column takes the type from the model. This must come before
            // the Name index, because SQL Server cannot use an nvarchar(max) column as an index
            // key.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "Acc_TafsilGroup",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // Unique, so applying this fails if existing rows share a CodeMax value, and later
            // duplicates are rejected.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_TafsilGroup_CodeMax",
                table: "Acc_TafsilGroup",
                column: "CodeMax",
                schema: "Dbo",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Acc_TafsilGroup_CodeMin",
                table: "Acc_TafsilGroup",
                column: "CodeMin",
                schema: "Dbo",
                unique: true);

            // The filter leaves NULL names out of the index, so many rows may have no name while
            // non-null names stay unique.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_TafsilGroup_Name",
                table: "Acc_TafsilGroup",
                column: "Name",
                schema: "Dbo",
                unique: true,
                filter: "[Name] IS NOT NULL");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Acc_TafsilGroup_CodeMax",
                table: "Acc_TafsilGroup",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_TafsilGroup_CodeMin",
                table: "Acc_TafsilGroup",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_TafsilGroup_Name",
                table: "Acc_TafsilGroup",
                schema: "Dbo");

            // Runs after the index drops because the column cannot be widened back to
            // nvarchar(max) while an index still uses it.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "Acc_TafsilGroup",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string),
                oldNullable: true);
        }
    }
}
