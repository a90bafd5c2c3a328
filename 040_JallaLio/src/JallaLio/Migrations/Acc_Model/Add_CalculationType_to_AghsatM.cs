/*
 * Entity Framework Core migration that adds a required short column "RasGiriType" to
 * Dbo.Acc_AghsatAshkhas in Up and removes it in Down.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230614085632_Add_CalculationType_to_AghsatM")]
    public partial class Add_CalculationType_to_AghsatM : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows need a value; the default of 0 fills
            // them when the column is added.
            migrationBuilder.AddColumn<short>(
                name: "RasGiriType",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                nullable: false,
                defaultValue: (short)0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column on rollback discards any values stored in it.
            migrationBuilder.DropColumn(
                name: "RasGiriType",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");
        }
    }
}
