/*
 * Adds four non-nullable columns in the Dbo schema when applied through Acc_ModelContext: two
 * decimal percentages on Acc_OrderDetail and two boolean flags on Acc_Order. Down drops the same
 * four columns, so rolling back discards any values stored in them.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230607095122_Add_TaxPercent_to_OrderDetail")]
    public partial class Add_TaxPercent_to_OrderDetail : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of 0 fills existing detail rows so the NOT NULL constraint holds, and
            // decimal(18, 3) keeps three fractional digits, so 9.5 is stored as 9.500.
            migrationBuilder.AddColumn<decimal>(
                name: "AvarezPercent",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "TaxPercent",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            // Existing orders receive false, because a NOT NULL column added to a populated table
            // needs a default.
            migrationBuilder.AddColumn<bool>(
                name: "KardexAffective",
                schema: "Dbo",
                table: "Acc_Order",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "SanadAffective",
                schema: "Dbo",
                table: "Acc_Order",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The columns are dropped in the same order Up added them, and no column depends on
            // another.
            migrationBuilder.DropColumn(
                name: "AvarezPercent",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropColumn(
                name: "TaxPercent",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropColumn(
                name: "KardexAffective",
                schema: "Dbo",
                table: "Acc_Order");

            migrationBuilder.DropColumn(
                name: "SanadAffective",
                schema: "Dbo",
                table: "Acc_Order");
        }
    }
}
