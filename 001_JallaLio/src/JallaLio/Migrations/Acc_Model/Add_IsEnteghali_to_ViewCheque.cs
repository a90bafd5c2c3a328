/*
 * Adds a non-nullable boolean column IsEnteghali to Acc_ViewCheckSh and Acc_ViewCheckM in schema
 * Dbo, and removes it again when the migration is rolled back.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220608044941_Add_IsEnteghali_to_ViewCheque")]
    public partial class Add_IsEnteghali_to_ViewCheque : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills every existing row, so the non-null column can be added to a
            // table that already holds data.
            migrationBuilder.AddColumn<bool>(
                name: "IsEnteghali",
                table: "Acc_ViewCheckSh",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            // Both tables get the same column, and Down must drop it from the same two tables.
            migrationBuilder.AddColumn<bool>(
                name: "IsEnteghali",
                table: "Acc_ViewCheckM",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards whatever values were stored in the column.
            migrationBuilder.DropColumn(
                name: "IsEnteghali",
                table: "Acc_ViewCheckSh",
                schema: "Dbo");

            // Second table, matching the second AddColumn in Up.
            migrationBuilder.DropColumn(
                name: "IsEnteghali",
                table: "Acc_ViewCheckM",
                schema: "Dbo");
        }
    }
}
