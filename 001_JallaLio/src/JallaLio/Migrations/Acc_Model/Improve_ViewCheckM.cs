/*
 * Reshapes two tables in the Dbo schema. Up drops four text columns from Acc_ViewCheckM and the
 * Guid column from Acc_LastPrice, then adds a required PardazandeTafsilGuid column to
 * Acc_ViewCheckM. Down removes the added column and re-creates the dropped ones. EF Core finds
 * this class through its two attributes and runs Up when the database is updated and Down when it
 * is rolled back.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace JallaLio.Migrations.Acc_Model
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20210701114459_Improve_ViewCheckM")]
    public partial class Improve_ViewCheckM : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <summary>
        /// Each drop below discards all values stored in that column.
        /// </summary>
        protected override void Up(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "CustomerFullName",
                table: "Acc_ViewCheckM",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateBargashtORVosol",
                table: "Acc_ViewCheckM",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateSanad",
                table: "Acc_ViewCheckM",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "STName",
                table: "Acc_ViewCheckM",
                schema: "Dbo");

            // This is the only step in Up that touches Acc_LastPrice; every other step targets
            // Acc_ViewCheckM.
            migrationBuilder.DropColumn(
                name: "Guid",
                table: "Acc_LastPrice",
                schema: "Dbo");

            // The column is non-nullable, so rows already in the table get the supplied default
            // value when it is added.
            migrationBuilder.AddColumn<Guid>(
                name: "PardazandeTafsilGuid",
                table: "Acc_ViewCheckM",
                schema: "Dbo",
                nullable: false,
                defaultValue: new System.Guid("00000000-0000-0000-0000-000000000000"));
        }

        /// <summary>
        /// Reverses Up, starting with the column Up added last.
        /// </summary>
        protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "PardazandeTafsilGuid",
                table: "Acc_ViewCheckM",
                schema: "Dbo");

            // The restored text columns are nullable, so existing rows hold null in them; values
            // dropped by Up do not come back.
            migrationBuilder.AddColumn<string>(
                name: "CustomerFullName",
                table: "Acc_ViewCheckM",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DateBargashtORVosol",
                table: "Acc_ViewCheckM",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DateSanad",
                table: "Acc_ViewCheckM",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "STName",
                table: "Acc_ViewCheckM",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);

            // Non-nullable, so a default is required to fill rows already in Acc_LastPrice.
            migrationBuilder.AddColumn<Guid>(
                name: "Guid",
                table: "Acc_LastPrice",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                defaultValue: new System.Guid("00000000-0000-0000-0000-000000000000"));
        }
    }
}
