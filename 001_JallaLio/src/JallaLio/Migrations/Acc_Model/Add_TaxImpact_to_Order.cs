/*
 * Adds a non-nullable decimal TaxImpact column to the Dbo.Acc_Order table when the migration is
 * applied, and removes it again when it is rolled back.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

#nullable disable

#pragma warning disable CA1061 // Do not hide base class methods

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250419120144_Add_TaxImpact_to_Order")]
    public partial class Add_TaxImpact_to_Order : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows get 0 because the column is non-nullable; decimal(18, 3) keeps three
            // decimal places and up to 15 integer digits, for example 123.456.
            migrationBuilder.AddColumn<decimal>(
               name: "TaxImpact",
               table: "Acc_Order",
               type: "decimal(18, 3)",
               schema: "Dbo",
               nullable: false,
               defaultValue: 0m);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any stored TaxImpact values, so a rollback loses that
            // data.
            migrationBuilder.DropColumn(
               name: "TaxImpact",
               table: "Acc_Order",
               schema: "Dbo");
        }
    }
}
#pragma warning restore CA1061 // Do not hide base class methods
