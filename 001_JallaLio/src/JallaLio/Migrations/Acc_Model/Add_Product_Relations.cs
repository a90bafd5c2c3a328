/*
 * An EF Core migration that links each Acc_Product row to Acc_ProductGroup and Acc_ProductVahed
 * through their Guid keys. Up indexes the two referencing columns and then adds the foreign keys.
 * Down undoes this with the constraints removed before the indexes.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220626055536_Add_Product_Relations")]
    public partial class Add_Product_Relations : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // An index on the referencing column serves joins from products to groups and the
            // checks made when a group row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Product_GuidGroup",
                schema: "Dbo",
                table: "Acc_Product",
                column: "GuidGroup");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Product_GuidVahed",
                schema: "Dbo",
                table: "Acc_Product",
                column: "GuidVahed");

            // With NoAction, deleting a group that products still reference fails instead of
            // cascading. Any existing GuidGroup value with no matching Acc_ProductGroup Guid makes
            // this step fail.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Product_Acc_ProductGroup_GuidGroup",
                schema: "Dbo",
                table: "Acc_Product",
                column: "GuidGroup",
                principalSchema: "Dbo",
                principalTable: "Acc_ProductGroup",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // The same rule applies to GuidVahed against Acc_ProductVahed.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Product_Acc_ProductVahed_GuidVahed",
                schema: "Dbo",
                table: "Acc_Product",
                column: "GuidVahed",
                principalSchema: "Dbo",
                principalTable: "Acc_ProductVahed",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Keys go before indexes because some databases refuse to drop an index that a foreign
            // key still relies on.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Product_Acc_ProductGroup_GuidGroup",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Product_Acc_ProductVahed_GuidVahed",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Product_GuidGroup",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Product_GuidVahed",
                schema: "Dbo",
                table: "Acc_Product");
        }
    }
}
