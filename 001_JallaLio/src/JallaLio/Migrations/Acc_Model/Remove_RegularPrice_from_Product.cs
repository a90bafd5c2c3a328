/*
 * Entity Framework Core migration that drops the RegularPrice column from Dbo.Acc_Product and,
 * when rolled back, adds it again as a non-nullable decimal(18, 3).
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250106085607_Remove_RegularPrice_from_Product")]
    public partial class Remove_RegularPrice_from_Product : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, so Down cannot restore them.
            migrationBuilder.DropColumn(
                name: "RegularPrice",
                table: "Acc_Product",
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Existing rows need a value for the non-nullable column, so every restored price
            // starts at 0.
            migrationBuilder.AddColumn<decimal>(
                name: "RegularPrice",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0.0m,
                schema: "Dbo");
        }
    }
}
