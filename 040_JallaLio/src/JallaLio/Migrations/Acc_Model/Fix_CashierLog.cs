/*
 * Reshapes the Dbo.Acc_CashiersLog table: applying it replaces the Description and Part columns
 * with a required smallint LogType, and reverting it does the reverse. Entity Framework Core runs
 * Up when migrating forward and Down when rolling back.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210523122406_Fix_CashierLog")]
    public partial class Fix_CashierLog : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping discards the stored values, so Down recreates these columns empty rather
            // than with their old data.
            migrationBuilder.DropColumn(
                name: "Description",
                table: "Acc_CashiersLog",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Part",
                table: "Acc_CashiersLog",
                schema: "Dbo");

            // A non-nullable column needs a default to fill existing rows, so every existing row
            // gets LogType 0.
            migrationBuilder.AddColumn<short>(
                name: "LogType",
                table: "Acc_CashiersLog",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "LogType",
                table: "Acc_CashiersLog",
                schema: "Dbo");

            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "Acc_CashiersLog",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);

            // Each existing row gets Part 0 here, since its earlier values were lost when Up ran.
            migrationBuilder.AddColumn<short>(
                name: "Part",
                table: "Acc_CashiersLog",
                type: "smallint",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }
    }
}
