/*
 * An Entity Framework Core migration that adds a non-nullable short Ordinal column to two
 * open-invoice relation tables in the Dbo schema, and drops both on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240905065632_Add_Ordinal_to_OpenInvoiceRelations")]
    public partial class Add_Ordinal_to_OpenInvoiceRelations : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows receive the default 0, so every relation already stored starts with
            // the same ordinal.
            migrationBuilder.AddColumn<short>(
                name: "Ordinal",
                table: "Acc_OpenInvoicePlacementRelation",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            // Same column and default for the order relation table.
            migrationBuilder.AddColumn<short>(
                name: "Ordinal",
                table: "Acc_OpenInvoiceOrderRelation",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping discards any stored ordinals; running Up again resets them to 0.
            migrationBuilder.DropColumn(
                name: "Ordinal",
                table: "Acc_OpenInvoicePlacementRelation",
                schema: "Dbo");

            // Reverses the second AddColumn.
            migrationBuilder.DropColumn(
                name: "Ordinal",
                table: "Acc_OpenInvoiceOrderRelation",
                schema: "Dbo");
        }
    }
}
