/*
 * Entity Framework Core migration for Acc_ModelContext that removes the TaxCode column from
 * Dbo.Acc_Product on upgrade and adds it back on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230621113253_Remove_TaxCode_from_Product")]
    public partial class Remove_TaxCode_from_Product: Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column deletes every stored tax code value.
            migrationBuilder.DropColumn(
                name: "TaxCode",
                table: "Acc_Product",
                schema: "Dbo"
                );
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Added back as nullable nvarchar(200), so existing rows get null and the deleted
            // values are not restored.
            migrationBuilder.AddColumn<string>(
                name: "TaxCode",
                table: "Acc_Product",
                schema: "Dbo",
                type: "nvarchar(200)",
                maxLength: 200,
                nullable: true);
        }
    }
}
