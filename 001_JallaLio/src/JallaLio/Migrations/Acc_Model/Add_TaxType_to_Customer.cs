/*
 * An Entity Framework Core migration that adds a required short TaxType column to the
 * Dbo.Acc_Customer table in Up and removes it in Down.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220307092547_Add_TaxType_to_Customer")]
    public partial class Add_TaxType_to_Customer : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so the default of 0 is what lets rows already in the
            // table take the column.
            migrationBuilder.AddColumn<short>(
                name: "TaxType",
                table: "Acc_Customer",
                nullable: false,
                defaultValue: (short)0,
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored tax type; running Up again refills all
            // rows with 0.
            migrationBuilder.DropColumn(
                name: "TaxType",
                table: "Acc_Customer",
                schema: "Dbo");
        }
    }
}
