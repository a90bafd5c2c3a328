/*
 * Adds a nullable IsRaw bit column to ProductDefinitions and a nullable Stages text column to
 * FoodMenus; Down drops both again.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211028093701_Improve_Tolid")]
    public partial class Improve_Tolid : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing product rows get NULL and no default value is needed.
            migrationBuilder.AddColumn<bool>(
                name: "IsRaw",
                table: "ProductDefinitions",
                type: "bit",
                nullable: true);

            // The int array is stored as text in a 50-character column, so its stored form must
            // fit that width.
            migrationBuilder.AddColumn<int[]>(
                name: "Stages",
                table: "FoodMenus",
                type: "NVARCHAR(50)",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping these columns discards any data written to them since Up ran.
            migrationBuilder.DropColumn(
                name: "IsRaw",
                table: "ProductDefinitions");

            migrationBuilder.DropColumn(
                name: "Stages",
                table: "FoodMenus");
        }
    }
}
