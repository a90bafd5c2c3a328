/*
 * Replaces the boolean indexed flag on Dbo.Ralvibex_Product with a non-null short IndexingType
 * column when applied, and swaps them back when reverted.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Ralvibex_Model
{
    /// <inheritdoc />
    [DbContext(typeof(JallaLio.Model.Ralvibex_ModelContext))]
    [Migration("20230831080646_Fix_ProductIndexingType")]
    public partial class Fix_ProductIndexingType : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old column is dropped before the new one is added, so its per-row values are not
            // carried over into IndexingType.
            migrationBuilder.DropColumn(
                name: "HasBeenIndexed",
                table: "Ralvibex_Product",
                schema: "Dbo");

            // Existing rows all receive 0, because a non-null column added to a populated table
            // needs a default.
            migrationBuilder.AddColumn<short>(
                name: "IndexingType",
                table: "Ralvibex_Product",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverting discards every stored IndexingType value.
            migrationBuilder.DropColumn(
                name: "IndexingType",
                table: "Ralvibex_Product",
                schema: "Dbo");

            // Rows come back as false rather than with their earlier flag, because Up dropped that
            // data.
            migrationBuilder.AddColumn<bool>(
                name: "HasBeenIndexed",
                table: "Ralvibex_Product",
                schema: "Dbo",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }
    }
}
