/*
 * Applies an EF Core schema change for Acc_ModelContext. Up adds two non-nullable decimal columns,
 * AvarezPercent and TaxPercent, to Dbo.Acc_OrderDetail, and two non-nullable bool columns,
 * KardexAffective and SanadAffective, to Dbo.Acc_Order. Down drops the same four columns.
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
            // decimal(18, 3) keeps three fractional digits and up to fifteen integer digits, so
            // 9.5 is stored as 9.500. The 0m default gives existing rows a value, which the NOT
            // NULL column requires.
            migrationBuilder.AddColumn<decimal>(
                name: "AvarezPercent",
                table: "Acc_OrderDetail",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "TaxPercent",
                table: "Acc_OrderDetail",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);

            // No store type is given here, so the provider's default mapping for bool is used, and
            // existing orders get false.
            migrationBuilder.AddColumn<bool>(
                name: "KardexAffective",
                table: "Acc_Order",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "SanadAffective",
                table: "Acc_Order",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards their data, so re-running Up afterwards restores only
            // the defaults.
            migrationBuilder.DropColumn(
                name: "AvarezPercent",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TaxPercent",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "KardexAffective",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "SanadAffective",
                table: "Acc_Order",
                schema: "Dbo");
        }
    }
}
