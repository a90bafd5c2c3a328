/*
 * Renames the SerialNo and SerialDate columns of the Estimate and Billing tables to ReceiptNo and
 * ReceiptDate when applied, and Down restores the old names, so the two methods must stay exact
 * mirrors of each other.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Rename_Receipt : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Renaming rather than dropping and adding keeps each row's stored values, and the
            // four renames touch distinct columns, so their order does not matter.
            migrationBuilder.RenameColumn(
                name: "SerialNo",
                table: "Estimate",
                newName: "ReceiptNo");

            migrationBuilder.RenameColumn(
                name: "SerialDate",
                table: "Estimate",
                newName: "ReceiptDate");

            migrationBuilder.RenameColumn(
                name: "SerialNo",
                table: "Billing",
                newName: "ReceiptNo");

            migrationBuilder.RenameColumn(
                name: "SerialDate",
                table: "Billing",
                newName: "ReceiptDate");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down assumes Up has run: it expects ReceiptNo and ReceiptDate columns to exist in
            // both tables.
            migrationBuilder.RenameColumn(
                name: "ReceiptNo",
                table: "Estimate",
                newName: "SerialNo");

            migrationBuilder.RenameColumn(
                name: "ReceiptDate",
                table: "Estimate",
                newName: "SerialDate");

            migrationBuilder.RenameColumn(
                name: "ReceiptNo",
                table: "Billing",
                newName: "SerialNo");

            migrationBuilder.RenameColumn(
                name: "ReceiptDate",
                table: "Billing",
                newName: "SerialDate");
        }
    }
}
