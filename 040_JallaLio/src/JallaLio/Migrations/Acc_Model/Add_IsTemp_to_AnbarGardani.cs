/*
 * An Entity Framework Core migration for Acc_ModelContext: Up adds a required boolean IsTemp
 * column to Dbo.Acc_PrdAnbarGardani, and Down removes it again.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221114060038_Add_IsTemp_to_AnbarGardani")]
    public partial class Add_IsTemp_to_AnbarGardani : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is non-nullable, the default of false is what lets rows that
            // already exist receive a value.
            migrationBuilder.AddColumn<bool>(
                name: "IsTemp",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every stored IsTemp value.
            migrationBuilder.DropColumn(
                name: "IsTemp",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani");
        }
    }
}
