/*
 * Moves ProductTafsilGuid from the Acc_Order header table onto each Acc_OrderDetail row. Up adds
 * the detail column, copies each order's value into its details with a SQL join, rebuilds the
 * index and foreign key on the new column, then drops the old header column. Down reverses the
 * schema steps in mirror order.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250503063121_Add_ProductTafsilGuid_to_OrderDetail")]
    public partial class Add_ProductTafsilGuid_to_OrderDetail : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The foreign key and index on the header column are removed first, because SQL Server
            // will not drop a column that a constraint or index still depends on.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Order_Acc_Tafsil_ProductTafsilGuid",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Order_ProductTafsilGuid",
                table: "Acc_Order",
                schema: "Dbo");

            // Nullable so existing detail rows can receive the column before any value is copied,
            // and details whose order had no product stay null.
            migrationBuilder.AddColumn<Guid>(
                name: "ProductTafsilGuid",
                table: "Acc_OrderDetail",
                schema: "Dbo",
                nullable: true);

            // Each detail takes its order's value by matching MasterGuid to the order's Guid; an
            // order with three details gives the same Guid to all three. This must run before the
            // header column is dropped below.
            migrationBuilder.Sql(
                "update Acc_OrderDetail " +
                "set ProductTafsilGuid=Acc_Order.ProductTafsilGuid " +
                "from Acc_OrderDetail " +
                "inner join Acc_Order " +
                "on Acc_Order.Guid=Acc_OrderDetail.MasterGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderDetail_ProductTafsilGuid",
                table: "Acc_OrderDetail",
                column: "ProductTafsilGuid",
                schema: "Dbo");

            // With NoAction, deleting an Acc_Tafsil row fails while any detail still references
            // it.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_OrderDetail_Acc_Tafsil_ProductTafsilGuid",
                table: "Acc_OrderDetail",
                column: "ProductTafsilGuid",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // Dropped last, once the data copy above no longer needs it.
            migrationBuilder.DropColumn(
               name: "ProductTafsilGuid",
                table: "Acc_Order",
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_OrderDetail_Acc_Tafsil_ProductTafsilGuid",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_OrderDetail_ProductTafsilGuid",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ProductTafsilGuid",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            // The recreated header column starts empty: nothing copies the detail values back
            // before they are dropped above, so every order gets null.
            migrationBuilder.AddColumn<Guid>(
                name: "ProductTafsilGuid",
                table: "Acc_Order",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Order_ProductTafsilGuid",
                table: "Acc_Order",
                column: "ProductTafsilGuid",
                schema: "Dbo");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Order_Acc_Tafsil_ProductTafsilGuid",
                table: "Acc_Order",
                column: "ProductTafsilGuid",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
