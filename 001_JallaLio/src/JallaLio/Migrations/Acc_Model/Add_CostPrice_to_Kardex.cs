/*
 * Adds a required decimal CostPrice column to the Dbo.Acc_Kardex table, and removes it on
 * rollback, as a migration bound to Acc_ModelContext.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;
namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250503123238_Add_CostPrice_to_Kardex")]
    public partial class Add_CostPrice_to_Kardex : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows receive 0.000 because the column is not nullable; decimal(18, 3) holds
            // up to 15 digits before the point and 3 after.
            migrationBuilder.AddColumn<decimal>(
                name: "CostPrice",
                table: "Acc_Kardex",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0.000m,
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every cost price stored since Up ran.
            migrationBuilder.DropColumn(
                name: "CostPrice",
                table: "Acc_Kardex",
                schema: "Dbo");
        }
    }
}
