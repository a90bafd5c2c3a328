/*
 * Adds a required decimal WagePrice column to the Acc_PardakhtBank table in the Dbo schema, and
 * Down removes it again.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230114120936_Add_WagePrice_to_PardakhtBank")]
    public partial class Add_WagePrice_to_PardakhtBank : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so the default of 0 gives every existing row a value.
            migrationBuilder.AddColumn<decimal>(
                name: "WagePrice",
                table: "Acc_PardakhtBank",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any WagePrice values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "WagePrice",
                table: "Acc_PardakhtBank",
                schema: "Dbo");
        }
    }
}
