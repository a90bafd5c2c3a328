/*
 * Entity Framework Core migration that removes the IdProductLower column and its index from the
 * Dbo.Acc_Product table; Up drops the index and then the column, and Down rebuilds both in the
 * reverse order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210511050120_Remove_IdProductLower_From_Product")]
    public partial class Remove_IdProductLower_From_Product : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The index is dropped first because it is built on the column dropped below.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Product_IdProductLower",
                table: "Acc_Product",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "IdProductLower",
                table: "Acc_Product",
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows get NULL; values removed by Up are not restored.
            migrationBuilder.AddColumn<string>(
                name: "IdProductLower",
                table: "Acc_Product",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: true,
                schema: "Dbo");

            // Created only after the column it indexes exists again.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Product_IdProductLower",
                table: "Acc_Product",
                column: "IdProductLower",
                schema: "Dbo");
        }
    }
}
