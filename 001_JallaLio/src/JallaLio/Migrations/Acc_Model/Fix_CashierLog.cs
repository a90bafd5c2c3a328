/*
 * EF Core migration that reshapes the Dbo.Acc_CashiersLog table. Up removes the Description and
 * Part columns and adds a required LogType column. Down reverses this to the earlier column
 * layout.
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
            // Dropping Description and Part discards whatever values those columns held.
            migrationBuilder.DropColumn(
                name: "Description",
                table: "Acc_CashiersLog",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Part",
                table: "Acc_CashiersLog",
                schema: "Dbo");

            // Because LogType is non-nullable, existing rows are filled with the default of 0.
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

            // The columns come back empty. Description is null on every row, and Part is 0, since
            // the dropped data is not restored.
            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "Acc_CashiersLog",
                schema: "Dbo",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "Part",
                table: "Acc_CashiersLog",
                schema: "Dbo",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0);
        }
    }
}
