/*
 * Schema migration for Acc_ModelContext that adds a required short StatusId column to
 * Dbo.Acc_Resid; EF Core runs Up when migrating forward and Down when rolling back.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221123092758_Add_StatusId_to_Resid")]
    public partial class Add_StatusId_to_Resid : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows need a value and receive 0.
            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_Resid",
                nullable: false,
                defaultValue: (short)0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses all stored StatusId values, and running Up again resets
            // them to 0.
            migrationBuilder.DropColumn(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_Resid");
        }
    }
}
