/*
 * Adds a sale price table keyed by product and decimal, and unlinks products from detail accounts.
 * Up first drops the product's foreign key, then creates the price table with its keys, then
 * indexes its second key column.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model;

[DbContext(typeof(Acc_ModelContext))]
[Migration("20230301112012_Add_IsSpecial_to_Tafsil")]
public partial class Add_IsSpecial_to_Tafsil : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Only the constraint is removed, so the DetailAccountGuid column and its values stay in
        // Acc_Product.
        migrationBuilder.DropForeignKey(
            name: "FK_Acc_Product_Acc_DetailAccount_DetailAccountGuid",
            table: "Acc_Product");

        migrationBuilder.CreateTable(
            name: "Acc_ProductPrices",
            columns: table => new
            {
                ProductGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                DecimalGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                SalePrice = table.Column<double>(type: "float", nullable: false)
            },
            constraints: table =>
            {
                // The composite key allows one price per product and decimal pair, so inserting a
                // duplicate pair fails.
                table.PrimaryKey("PK_Acc_ProductPrices", x => new { x.ProductGuid, x.DecimalGuid });
                // With NoAction, deleting an Acc_Decimal row that still has prices is rejected
                // instead of cascading.
                table.ForeignKey(
                    name: "FK_Acc_ProductPrices_Acc_Decimal_DecimalGuid",
                    column: x => x.DecimalGuid,
                    principalTable: "Acc_Decimal",
                    principalColumn: "Guid",
                    principalSchema: "Dbo",
                    onDelete: ReferentialAction.NoAction);
                table.ForeignKey(
                    name: "FK_Acc_ProductPrices_Acc_Product_ProductGuid",
                    column: x => x.ProductGuid,
                    principalTable: "Acc_Product",
                    principalColumn: "Guid",
                    principalSchema: "Dbo",
                    onDelete: ReferentialAction.NoAction);
            });

        // The primary key leads with ProductGuid, so lookups by DecimalGuid alone rely on this
        // separate index.
        migrationBuilder.CreateIndex(
            name: "IX_Acc_ProductPrices_DecimalGuid",
            table: "Acc_ProductPrices",
            column: "DecimalGuid");
    }
}
