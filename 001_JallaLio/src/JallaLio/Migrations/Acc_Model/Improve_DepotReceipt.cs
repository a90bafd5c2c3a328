/*
 * Schema migration for Acc_ModelContext in the Dbo schema. Up removes the two price columns from
 * Acc_DepotReceiptDetail and adds three optional text columns to Acc_DepotReceipt. Down drops
 * those three columns and re-adds the price columns, so the column set returns to its earlier
 * shape, though not the old price data.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240106143606_Improve_DepotReceipt")]
    public partial class Improve_DepotReceipt : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored price; Down recreates the column but
            // cannot restore its values.
            migrationBuilder.DropColumn(
                name: "Price",
                schema: "Dbo",
                table: "Acc_DepotReceiptDetail");

            migrationBuilder.DropColumn(
                name: "V2Price",
                schema: "Dbo",
                table: "Acc_DepotReceiptDetail");

            // The new column is nullable with no default, so existing receipt rows simply get NULL
            // and need no backfill; maxLength caps the text at 150 characters.
            migrationBuilder.AddColumn<string>(
                name: "BarnameNo",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                maxLength: 150,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DriverPhone",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                maxLength: 150,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RefrencedNumber",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                maxLength: 150,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Removing these columns loses any values written to them after Up ran.
            migrationBuilder.DropColumn(
                name: "BarnameNo",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            migrationBuilder.DropColumn(
                name: "DriverPhone",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            migrationBuilder.DropColumn(
                name: "RefrencedNumber",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            // Price comes back non-nullable, so defaultValue 0m is what fills existing rows;
            // without a default, adding the column to a table that already holds rows would fail.
            migrationBuilder.AddColumn<decimal>(
                name: "Price",
                schema: "Dbo",
                table: "Acc_DepotReceiptDetail",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            // V2Price comes back nullable, so existing rows get NULL instead of their former
            // values.
            migrationBuilder.AddColumn<decimal>(
                name: "V2Price",
                schema: "Dbo",
                table: "Acc_DepotReceiptDetail",
                type: "decimal(18, 3)",
                nullable: true);
        }
    }
}
