/*
 * Entity Framework Core migration that adds four non-nullable columns to the Acc_Vam table in the
 * Dbo schema, and removes them again on rollback. Up adds them with zero defaults, and Down drops
 * the same four columns. The Migration attribute's identifier sets its order among the context's
 * migrations.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20241222110628_Add_some_Field_to_Vam")]
    public partial class Add_some_Field_to_Vam : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A non-nullable column added to a table that already has rows needs a default, so
            // each column added here gets zero.
            migrationBuilder.AddColumn<short>(
                name: "Average",
                table: "Acc_Vam",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            // decimal(18, 3) keeps three digits after the point, such as 12.345, and up to 15
            // before it.
            migrationBuilder.AddColumn<decimal>(
                name: "AverageSum",
                table: "Acc_Vam",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<int>(
                name: "AverageType",
                table: "Acc_Vam",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<decimal>(
                name: "ProfitPercent",
                table: "Acc_Vam",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);
        }

        /// <summary>
        /// Dropping these columns discards any values stored in them.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Average",
                table: "Acc_Vam",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "AverageSum",
                table: "Acc_Vam",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "AverageType",
                table: "Acc_Vam",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ProfitPercent",
                table: "Acc_Vam",
                schema: "Dbo");
        }
    }
}
