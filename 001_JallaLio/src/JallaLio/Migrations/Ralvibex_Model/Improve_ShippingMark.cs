/*
 * Schema migration for Dbo.Ralvibex_ShippingMark: Up renames Weight to NetWeight and adds
 * GrossWeight, and Down undoes both in reverse order.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Ralvibex_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Ralvibex_ModelContext))]
    [Migration("20260110055715_Improve_ShippingMark")]
    public partial class Improve_ShippingMark : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A rename keeps the stored values, so existing weights carry over as NetWeight.
            migrationBuilder.RenameColumn(
                name: "Weight",
                schema: "Dbo",
                table: "Ralvibex_ShippingMark",
                newName: "NetWeight");

            // Non-nullable with default 0m, so existing rows get a GrossWeight of 0; decimal(18,
            // 3) keeps three fractional digits.
            migrationBuilder.AddColumn<decimal>(
                name: "GrossWeight",
                schema: "Dbo",
                table: "Ralvibex_ShippingMark",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any GrossWeight values are lost when this column is dropped.
            migrationBuilder.DropColumn(
                name: "GrossWeight",
                schema: "Dbo",
                table: "Ralvibex_ShippingMark");

            // Restores the Weight name, which keeps the NetWeight values.
            migrationBuilder.RenameColumn(
                name: "NetWeight",
                schema: "Dbo",
                table: "Ralvibex_ShippingMark",
                newName: "Weight");
        }
    }
}
