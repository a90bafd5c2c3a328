/*
 * Applies the indexing and relational constraints for the price-item table and its history table.
 * Lookup indexes go on the currency, customer, item and last-update columns, plus uniqueness rules
 * for local ids and for item, customer and currency combinations. Foreign keys then tie each price
 * row to its item, customer and currency, and each history row to its price row.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_LastPrice_Relations : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateIndex(
                name: "IX_ET_PriceItem_currencyId",
                schema: "dbo",
                table: "ET_PriceItem",
                column: "currencyId");

            migrationBuilder.CreateIndex(
                name: "IX_ET_PriceItem_customerId",
                schema: "dbo",
                table: "ET_PriceItem",
                column: "customerId");

            migrationBuilder.CreateIndex(
                name: "IX_ET_PriceItem_itemId",
                schema: "dbo",
                table: "ET_PriceItem",
                column: "itemId");

            migrationBuilder.CreateIndex(
                name: "IX_ET_PriceItem_lastUpdate",
                schema: "dbo",
                table: "ET_PriceItem",
                column: "lastUpdate");

            // Unique, so inserting a second price row with an existing localId fails.
            migrationBuilder.CreateIndex(
                name: "IX_ET_PriceItem_localId",
                schema: "dbo",
                table: "ET_PriceItem",
                column: "localId",
                unique: true);

            // Composite unique index: at most one price row per item, customer and currency
            // triple, e.g. a second row for the same item, customer and currency is rejected.
            migrationBuilder.CreateIndex(
                name: "ItemPriceForCurrency",
                schema: "dbo",
                table: "ET_PriceItem",
                columns: new[] { "itemId", "customerId", "currencyId" },
                unique: true);

            // Unique on id, which is also the foreign key to ET_PriceItem.Id below, so each price
            // row has at most one history row.
            migrationBuilder.CreateIndex(
                name: "IX_ET_PriceItemHistory_id",
                schema: "dbo",
                table: "ET_PriceItemHistory",
                column: "id",
                unique: true);

            // Restrict: deleting an item that still has price rows is refused.
            migrationBuilder.AddForeignKey(
                name: "FK_ET_PriceItem_ET_Item_itemId",
                schema: "dbo",
                table: "ET_PriceItem",
                column: "itemId",
                principalSchema: "dbo",
                principalTable: "ET_Item",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            // SetNull: deleting a customer keeps its price rows but clears their customerId.
            migrationBuilder.AddForeignKey(
                name: "FK_ET_PriceItem_ET_Customer_customerId",
                schema: "dbo",
                table: "ET_PriceItem",
                column: "customerId",
                principalSchema: "dbo",
                principalTable: "ET_Customer",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Restrict: a currency still used by price rows cannot be deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_ET_PriceItem_ET_Currency_currencyId",
                schema: "dbo",
                table: "ET_PriceItem",
                column: "currencyId",
                principalSchema: "dbo",
                principalTable: "ET_Currency",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            // Cascade: deleting a price row also deletes its history row.
            migrationBuilder.AddForeignKey(
                name: "FK_ET_PriceItemHistory_ET_PriceItem_id",
                schema: "dbo",
                table: "ET_PriceItemHistory",
                column: "id",
                principalSchema: "dbo",
                principalTable: "ET_PriceItem",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
