/*
 * An EF Core migration that links each row of Dbo.Acc_Order to a row of Dbo.Acc_Moein and,
 * optionally, to a row of Dbo.Acc_Tafsil. Up adds two Guid columns, indexes them and adds foreign
 * keys to each target's Guid column. Up creates the columns before the indexes and keys that refer
 * to them, and Down undoes the steps in reverse order.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220314123822_Add_ProductMoeinTafsil_To_Order")]
    public partial class Add_ProductMoeinTafsil_To_Order : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is not nullable, so existing orders get this fixed Guid. If any orders
            // exist, that Guid must already be an Acc_Moein.Guid, or the foreign key added below
            // would reject those rows.
            migrationBuilder.AddColumn<Guid>(
                name: "ProductMoeinGuid",
                table: "Acc_Order",
                schema: "Dbo",
                nullable: false,
                defaultValue: new Guid("129d0009-d2b6-4358-99c5-0ab4a2e385fa"));

            // The column is nullable, so existing orders get null, and the foreign key allows an
            // order with no Tafsil row.
            migrationBuilder.AddColumn<Guid>(
                name: "ProductTafsilGuid",
                table: "Acc_Order",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Order_ProductMoeinGuid",
                table: "Acc_Order",
                column: "ProductMoeinGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Order_ProductTafsilGuid",
                table: "Acc_Order",
                column: "ProductTafsilGuid",
                schema: "Dbo");

            // NoAction means deleting or re-keying an Acc_Moein row that an order still references
            // is refused, not cascaded to the orders.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Order_Acc_Moein_ProductMoeinGuid",
                table: "Acc_Order",
                column: "ProductMoeinGuid",
                principalTable: "Acc_Moein",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Order_Acc_Tafsil_ProductTafsilGuid",
                table: "Acc_Order",
                column: "ProductTafsilGuid",
                principalTable: "Acc_Tafsil",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);
        }

        /// <summary>
        /// The keys and indexes are removed first, so no constraint or index still refers to the
        /// columns when they are dropped.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Order_Acc_Moein_ProductMoeinGuid",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Order_Acc_Tafsil_ProductTafsilGuid",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Order_ProductMoeinGuid",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Order_ProductTafsilGuid",
                table: "Acc_Order",
                schema: "Dbo");

            // Dropping the columns discards their values, and running Up again refills
            // ProductMoeinGuid with the default, not the old values.
            migrationBuilder.DropColumn(
                name: "ProductMoeinGuid",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ProductTafsilGuid",
                table: "Acc_Order",
                schema: "Dbo");
        }
    }
}
