/*
 * Schema migration for the Acc_TafsilGroup table in the Dbo schema. Up removes the unique indexes
 * on CodeMax and CodeMin and drops the Checked and Id columns. Down re-adds both columns and
 * recreates the indexes as unique.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230816131321_Remove_TafsilGroup_Indexes")]
    public partial class Remove_TafsilGroup_Indexes : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Once these indexes are dropped, duplicate CodeMax or CodeMin values can be stored.
            migrationBuilder.DropIndex(
                name: "IX_Acc_TafsilGroup_CodeMax",
                table: "Acc_TafsilGroup",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_TafsilGroup_CodeMin",
                table: "Acc_TafsilGroup",
                schema: "Dbo");

            // Dropping a column deletes its stored values, and Down cannot restore them.
            migrationBuilder.DropColumn(
                name: "Checked",
                table: "Acc_TafsilGroup",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Id",
                table: "Acc_TafsilGroup",
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so every existing row gets the default false.
            migrationBuilder.AddColumn<bool>(
                name: "Checked",
                table: "Acc_TafsilGroup",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            // Every existing row gets Id 0, not its earlier value.
            migrationBuilder.AddColumn<short>(
                name: "Id",
                table: "Acc_TafsilGroup",
                type: "smallint",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            // This fails if duplicate CodeMax values were stored while the index was absent.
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
        }
    }
}
