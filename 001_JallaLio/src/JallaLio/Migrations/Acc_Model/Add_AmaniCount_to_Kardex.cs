/*
 * Schema migration that adds a required decimal AmaniCount column to Dbo.Acc_Kardex in Up and
 * removes it in Down, so the two steps undo each other.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    #nullable disable
    
    // DbContextAttribute
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(JallaLio.Model.Acc_ModelContext))]

    // MigrationAttribute
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20221009120914_Add_AmaniCount_to_Kardex")]
    public partial class Add_AmaniCount_to_Kardex : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is non-nullable, the default of 0 fills existing rows;
            // decimal(18, 3) holds up to 15 integer digits and 3 decimal places.
            migrationBuilder.AddColumn<decimal>(
                name: "AmaniCount",
                table: "Acc_Kardex",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses its stored values, and running Up again brings it back as
            // zeros.
            migrationBuilder.DropColumn(
                name: "AmaniCount",
                table: "Acc_Kardex",
                schema: "Dbo");
        }
    }
}
