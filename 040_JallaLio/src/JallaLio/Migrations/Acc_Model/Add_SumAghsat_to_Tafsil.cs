/*
 * Adds a required decimal column SumAghsat to table Dbo.Acc_Tafsil when applied, and drops it
 * again when the migration is reverted.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220419051132_Add_SumAghsat_to_Tafsil")]
    public partial class Add_SumAghsat_to_Tafsil : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is non-nullable, existing rows need a value, and the default of 0
            // fills them.
            migrationBuilder.AddColumn<decimal>(
                name: "SumAghsat",
                table: "Acc_Tafsil",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0.0m);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any values stored in SumAghsat are lost when it is dropped.
            migrationBuilder.DropColumn(
                name: "SumAghsat",
                table: "Acc_Tafsil",
                schema: "Dbo");
        }
    }
}
