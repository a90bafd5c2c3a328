/*
 * Adds two optional links from rows of Dbo.Acc_Resid, an OrderGuid pointing at Acc_Order.Guid and
 * a ReceptionGuid pointing at Acc_Reception.Guid, as an Entity Framework Core migration. Up
 * creates each column, then its index, then its foreign key. Down removes them in the reverse
 * order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230813080013_Add_ReceptionGuid_to_Resid")]
    public partial class Add_ReceptionGuid_to_Resid : Migration
    {
        /// <summary>
        /// Order matters here: both columns must exist before an index or foreign key can name
        /// them.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows receive NULL and no default is needed; a NULL value is
            // not checked by the foreign key.
            migrationBuilder.AddColumn<Guid>(
                name: "OrderGuid",
                table: "Acc_Resid",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "ReceptionGuid",
                table: "Acc_Resid",
                schema: "Dbo",
                nullable: true);

            // Indexes each new foreign-key column so joins and lookups by order or reception need
            // no table scan.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Resid_OrderGuid",
                table: "Acc_Resid",
                column: "OrderGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Resid_ReceptionGuid",
                table: "Acc_Resid",
                column: "ReceptionGuid",
                schema: "Dbo");

            // NoAction means a delete or key update on Acc_Order fails while an Acc_Resid row
            // still references that Guid, instead of cascading or nulling.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Resid_Acc_Order_OrderGuid",
                table: "Acc_Resid",
                column: "OrderGuid",
                principalTable: "Acc_Order",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Resid_Acc_Reception_ReceptionGuid",
                table: "Acc_Resid",
                column: "ReceptionGuid",
                principalTable: "Acc_Reception",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);
        }

        /// <summary>
        /// Constraints are dropped first because the indexes and columns they depend on cannot be
        /// removed while they exist.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Resid_Acc_Order_OrderGuid",
                table: "Acc_Resid",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Resid_Acc_Reception_ReceptionGuid",
                table: "Acc_Resid",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Resid_OrderGuid",
                table: "Acc_Resid",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Resid_ReceptionGuid",
                table: "Acc_Resid",
                schema: "Dbo");

            // Dropping the columns discards every stored order and reception link, so rollback
            // loses that data.
            migrationBuilder.DropColumn(
                name: "OrderGuid",
                table: "Acc_Resid",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ReceptionGuid",
                table: "Acc_Resid",
                schema: "Dbo");
        }
    }
}
