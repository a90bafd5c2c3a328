/*
 * Adds a required text column NameForDisplay to the Dbo.Acc_Product table for Acc_ModelContext,
 * and removes it again on rollback. The id in the Migration attribute sets its order among that
 * context's migrations.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20250526133241_Add_NameForDisplay_to_Product")]
    public partial class Add_NameForDisplay_to_Product : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows get the default value, so the non-nullable column can be added without
            // nulls.
            migrationBuilder.AddColumn<string>(
                name: "NameForDisplay",
                table: "Acc_Product",
                nullable: false,
                defaultValue: "",
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every value stored in it.
            migrationBuilder.DropColumn(
                name: "NameForDisplay",
                table: "Acc_Product",
                schema: "Dbo");
        }
    }
}
