/*
 * Entity Framework Core migration that adds two non-nullable columns, DiscountCoefficient and
 * Type, to the Dbo.Acc_ProductPriceLevel table, and drops both again when rolled back.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241204084249_Add_Type_To_ProductPriceLevel")]
    public partial class Add_Type_To_ProductPriceLevel : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows get 0 because the column is non-nullable; decimal(18, 3) allows up to
            // 15 digits before the point and 3 after it.
            migrationBuilder.AddColumn<decimal>(
                name: "DiscountCoefficient",
                table: "Acc_ProductPriceLevel",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);

            // No store type is given, so the provider's default mapping for short is used;
            // existing rows get 0.
            migrationBuilder.AddColumn<short>(
                name: "Type",
                table: "Acc_ProductPriceLevel",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards the stored coefficients; running Up again brings back
            // only zeros.
            migrationBuilder.DropColumn(
                name: "DiscountCoefficient",
                table: "Acc_ProductPriceLevel",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Type",
                table: "Acc_ProductPriceLevel",
                schema: "Dbo");
        }
    }
}
