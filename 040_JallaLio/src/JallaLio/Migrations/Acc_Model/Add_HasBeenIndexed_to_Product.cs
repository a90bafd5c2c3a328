/*
 * EF Core migration that adds a required boolean HasBeenIndexed column to the Dbo.Acc_Product
 * table in Up and drops it in Down.
 */
#nullable disable

using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230831072117_Add_HasBeenIndexed_to_Product")]
    public partial class Add_HasBeenIndexed_to_Product : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows get false because a non-nullable column needs a value for them, so
            // every current product starts as not indexed.
            migrationBuilder.AddColumn<bool>(
                name: "HasBeenIndexed",
                table: "Acc_Product",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any HasBeenIndexed values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "HasBeenIndexed",
                table: "Acc_Product",
                schema: "Dbo");
        }
    }
}
