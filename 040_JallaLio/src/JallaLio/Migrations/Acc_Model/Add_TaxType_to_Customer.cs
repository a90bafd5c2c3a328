/*
 * An Entity Framework Core migration that adds a required TaxType column to the Dbo.Acc_Customer
 * table on upgrade and drops it on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220307092547_Add_TaxType_to_Customer")]
    public partial class Add_TaxType_to_Customer : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is non-nullable, every existing customer row receives the default
            // of 0.
            migrationBuilder.AddColumn<short>(
                name: "TaxType",
                table: "Acc_Customer",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards stored TaxType values, so a rollback followed by a
            // re-apply leaves every row at 0.
            migrationBuilder.DropColumn(
                name: "TaxType",
                table: "Acc_Customer",
                schema: "Dbo");
        }
    }
}
