/*
 * An Entity Framework Core migration that adds a required boolean HasBeenIndexed column to the
 * Dbo.Ralvibex_Product table, and removes it again when rolled back.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Ralvibex_Model
{
    [DbContext(typeof(Ralvibex_ModelContext))]
    [Migration("20230831072117_Add_HasBeenIndexed_to_Product")]
    public partial class Add_HasBeenIndexed_to_Product : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of false fills every existing row, which lets a non-nullable column be
            // added to a table that already holds data.
            migrationBuilder.AddColumn<bool>(
                name: "HasBeenIndexed",
                table: "Ralvibex_Product",
                nullable: false,
                defaultValue: false,
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards the stored flags, so running Up again resets every row
            // to false.
            migrationBuilder.DropColumn(
                name: "HasBeenIndexed",
                table: "Ralvibex_Product",
                schema: "Dbo");
        }
    }
}
