/*
 * Adds a required short StatusId column to the Dbo.Acc_DepEnteghal table for Acc_ModelContext, and
 * removes it when the migration is rolled back.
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
            // The default of 0 fills existing rows, so the non-nullable column can be added to a
            // table that already holds data.
            migrationBuilder.AddColumn<short>(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_DepEnteghal",
                nullable: false,
                defaultValue: (short)0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any stored status values are lost here, and running Up again sets every row back to
            // 0.
            migrationBuilder.DropColumn(
                name: "StatusId",
                schema: "Dbo",
                table: "Acc_DepEnteghal");
        }
    }
}
