/*
 * Undoes the Add_OpenInvoice migration by dropping three open-invoice tables from the Dbo schema.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_OpenInvoice : Migration
    {
        /// <summary>
        /// EF Core runs this when the migration is rolled back; it only drops tables, so any rows
        /// in them are lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Both relation tables are dropped first, and Acc_OpenInvoice itself is dropped last.
            migrationBuilder.DropTable(
                name: "Acc_OpenInvoiceOrderRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_OpenInvoicePlacementRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_OpenInvoice",
                schema: "Dbo");
        }
    }
}
