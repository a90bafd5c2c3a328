/*
 * An Entity Framework Core migration that gives each Acc_Product row an optional link to an
 * Acc_Tolid_Formula row through its Guid key, all in the Dbo schema. Up adds the column, indexes
 * it, then adds the foreign key. Down removes the same three objects in reverse order.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221006061230_Add_TolidFormulaGuid_to_Product")]    
    public partial class Add_TolidFormulaGuid_to_Product : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing products stay valid without a formula and the foreign key
            // accepts empty links.
            migrationBuilder.AddColumn<Guid>(
                name: "TolidFormulaGuid",
                table: "Acc_Product",
                schema: "Dbo",
                nullable: true);

            // Indexes the foreign-key column so lookups and joins from formulas to products avoid
            // scanning the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Product_TolidFormulaGuid",
                table: "Acc_Product",
                column: "TolidFormulaGuid",
                schema: "Dbo");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Product_Acc_Tolid_Formula_TolidFormulaGuid",
                table: "Acc_Product",
                column: "TolidFormulaGuid",
                principalTable: "Acc_Tolid_Formula",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint is dropped first because it depends on the index and column removed
            // below.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Product_Acc_Tolid_Formula_TolidFormulaGuid",
                table: "Acc_Product",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Product_TolidFormulaGuid",
                table: "Acc_Product",
                schema: "Dbo");

            // Any stored product-to-formula links are lost when the column is dropped.
            migrationBuilder.DropColumn(
                name: "TolidFormulaGuid",
                table: "Acc_Product",
                schema: "Dbo");
        }
    }
}
