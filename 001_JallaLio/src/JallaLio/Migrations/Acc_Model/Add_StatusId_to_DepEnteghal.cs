/*
 * An Entity Framework Core migration that adds a required short StatusId column to the
 * Dbo.Acc_DepEnteghal table, and removes it again when rolled back.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221220074904_Add_StatusId_to_DepEnteghal")]
    public partial class Add_StatusId_to_DepEnteghal : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows get the default of 0.
            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_DepEnteghal",
                nullable: false,
                defaultValue: (short)0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, and applying Up again resets every
            // row to 0.
            migrationBuilder.DropColumn(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_DepEnteghal");
        }
    }
}
