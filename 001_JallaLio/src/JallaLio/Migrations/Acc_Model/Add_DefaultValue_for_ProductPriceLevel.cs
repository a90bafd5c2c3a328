/*
 * An Entity Framework Core migration that gives the DiscountCoefficient column of
 * Dbo.Acc_ProductPriceLevel a database default of 1, and removes that default when rolled back.
 * Both directions keep the column as non-null decimal(18, 3) and change only its default.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20251026060620_Add_DefaultValue_for_ProductPriceLevel")]
    public partial class Add_DefaultValue_for_ProductPriceLevel : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // With a default of 1, an insert that omits DiscountCoefficient stores 1 instead of
            // breaking the non-null rule.
            migrationBuilder.AlterColumn<decimal>(
                name: "DiscountCoefficient",
                table: "Acc_ProductPriceLevel",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 1m,
                oldClrType: typeof(decimal),
                oldType: "decimal(18, 3)");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // oldDefaultValue of 1 states the default now in place, so this step drops it and
            // leaves the column with no default.
            migrationBuilder.AlterColumn<decimal>(
                name: "DiscountCoefficient",
                table: "Acc_ProductPriceLevel",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(decimal),
                oldType: "decimal(18, 3)",
                oldDefaultValue: 1m);
        }
    }
}
