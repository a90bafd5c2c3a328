/*
 * An EF Core migration that drops the TaxCode column from Dbo.Acc_Product when applied and
 * re-creates it when rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    // ReSharper disable once InconsistentNaming
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20230621113253_Remove_TaxCode_from_Product")]
    public partial class Remove_TaxCode_from_Product : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored TaxCode value.
            migrationBuilder.DropColumn(name: "TaxCode"        , schema: "Dbo", table: "Acc_Product");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rollback restores only the nullable nvarchar(200) column, so existing rows get null
            // rather than their former values.
            migrationBuilder.AddColumn<string>(name: "TaxCode"        , schema: "Dbo", table: "Acc_Product", type: "nvarchar(200)", maxLength: 200, nullable: true);
        }
    }
}
