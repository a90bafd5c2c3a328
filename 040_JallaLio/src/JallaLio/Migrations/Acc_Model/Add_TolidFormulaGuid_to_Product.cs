/*
 * Adds a nullable TolidFormulaGuid column to Dbo.Acc_Product, indexes it, and links it by foreign
 * key to the Guid column of Dbo.Acc_Tolid_Formula. Down removes all three in reverse order.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221006061230_Add_TolidFormulaGuid_to_Product")]
    public partial class Add_TolidFormulaGuid_to_Product : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing rows get NULL and the migration needs no default
            // value.
            migrationBuilder.AddColumn<Guid>(
                name: "TolidFormulaGuid",
                schema: "Dbo",
                table: "Acc_Product",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Product_TolidFormulaGuid",
                schema: "Dbo",
                table: "Acc_Product",
                column: "TolidFormulaGuid");

            // With NoAction, deleting an Acc_Tolid_Formula row that a product still references
            // fails with a constraint error instead of cascading or clearing the column.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Product_Acc_Tolid_Formula_TolidFormulaGuid",
                schema: "Dbo",
                table: "Acc_Product",
                column: "TolidFormulaGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tolid_Formula",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        /// <summary>
        /// The foreign key is dropped first, then the index, then the column, because SQL Server
        /// refuses to drop a column that a constraint or index still uses.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Product_Acc_Tolid_Formula_TolidFormulaGuid",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Product_TolidFormulaGuid",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "TolidFormulaGuid",
                schema: "Dbo",
                table: "Acc_Product");
        }
    }
}
