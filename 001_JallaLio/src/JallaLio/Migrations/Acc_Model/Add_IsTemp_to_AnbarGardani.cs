/*
 * EF Core migration for the Acc_ModelContext: applying it adds a required boolean IsTemp column to
 * Dbo.Acc_PrdAnbarGardani, and reverting it removes the column again.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221114060038_Add_IsTemp_to_AnbarGardani")]
    public partial class Add_IsTemp_to_AnbarGardani : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows need a value; the default of false
            // fills them in.
            migrationBuilder.AddColumn<bool>(
                name: "IsTemp",
                table: "Acc_PrdAnbarGardani",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored IsTemp value, and a later Up resets all of
            // them to false.
            migrationBuilder.DropColumn(
                name: "IsTemp",
                table: "Acc_PrdAnbarGardani",
                schema: "Dbo");
        }
    }
}
