/*
 * Replaces the RefrencedGuid column of the Dbo.Acc_PrdSerial table with indexed foreign keys on
 * DetailGuid, OrderGuid and PrdGuid. These keys point at the Guid columns of Acc_OrderDetail,
 * Acc_Order and Acc_Product. EF Core applies Up to move the schema forward and Down to undo it in
 * reverse order. The Migration attribute id places this step among the migrations of
 * Acc_ModelContext.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220413105821_Add_Relation_To_PrdSerail")]
    public partial class Add_Relation_To_PrdSerail : Migration
    {
        /// <summary>
        /// Drops the old column first, then builds one index per referencing column, then adds the
        /// constraints that use those columns. Adding each constraint checks existing rows, so
        /// every non-null DetailGuid, OrderGuid and PrdGuid value must already match a Guid in its
        /// target table, or the migration fails.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Whatever values RefrencedGuid held are discarded here.
            migrationBuilder.DropColumn(
                name: "RefrencedGuid",
                table: "Acc_PrdSerial",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerial_DetailGuid",
                table: "Acc_PrdSerial",
                column: "DetailGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerial_OrderGuid",
                table: "Acc_PrdSerial",
                column: "OrderGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerial_PrdGuid",
                table: "Acc_PrdSerial",
                column: "PrdGuid",
                schema: "Dbo");

            // With NoAction, the database refuses to delete an order detail while a serial row
            // still points to it, instead of cascading the delete. The two keys below follow the
            // same rule for orders and products.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PrdSerial_Acc_OrderDetail_DetailGuid",
                table: "Acc_PrdSerial",
                column: "DetailGuid",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalTable: "Acc_OrderDetail",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PrdSerial_Acc_Order_OrderGuid",
                table: "Acc_PrdSerial",
                column: "OrderGuid",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalTable: "Acc_Order",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PrdSerial_Acc_Product_PrdGuid",
                table: "Acc_PrdSerial",
                column: "PrdGuid",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalTable: "Acc_Product",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        /// <summary>
        /// Undoes Up in reverse order. The constraints are dropped first, so nothing still depends
        /// on the indexes when they are removed.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PrdSerial_Acc_OrderDetail_DetailGuid",
                table: "Acc_PrdSerial",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PrdSerial_Acc_Order_OrderGuid",
                table: "Acc_PrdSerial",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PrdSerial_Acc_Product_PrdGuid",
                table: "Acc_PrdSerial",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdSerial_DetailGuid",
                table: "Acc_PrdSerial",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdSerial_OrderGuid",
                table: "Acc_PrdSerial",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdSerial_PrdGuid",
                table: "Acc_PrdSerial",
                schema: "Dbo");

            // Re-adds the column as non-nullable, so every existing row takes the default value.
            // The values Up dropped are not brought back.
            migrationBuilder.AddColumn<Guid>(
                name: "RefrencedGuid",
                table: "Acc_PrdSerial",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");
        }
    }
}
