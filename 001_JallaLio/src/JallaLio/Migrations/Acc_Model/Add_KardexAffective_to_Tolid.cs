/*
 * An EF Core migration for Acc_ModelContext that adds two non-null bit flags, KardexAffective and
 * SanadAffective, to Acc_Tolid. It also gives Acc_DepotReceipt an optional OrderGuid column,
 * indexed and tied by a foreign key to Acc_Order.Guid. Down undoes these steps in reverse,
 * dropping the constraint before the index and columns it depends on.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20251006093318_Add_KardexAffective_to_Tolid")]
    public partial class Add_KardexAffective_to_Tolid : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is NOT NULL, so the SQL default of 1 fills every existing row with true.
            // Inserts that omit the column also get true.
            migrationBuilder.AddColumn<bool>(
                name: "KardexAffective",
                schema: "Dbo",
                table: "Acc_Tolid",
                type: "bit",
                nullable: false,
                defaultValueSql: "1");

            migrationBuilder.AddColumn<bool>(
                name: "SanadAffective",
                schema: "Dbo",
                table: "Acc_Tolid",
                type: "bit",
                nullable: false,
                defaultValueSql: "1");

            // Nullable, so existing receipts stay valid with no linked order.
            migrationBuilder.AddColumn<Guid>(
                name: "OrderGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                nullable: true);

            // An index on the foreign key column speeds lookups and joins of receipts by order.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepotReceipt_OrderGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                column: "OrderGuid");

            // With NoAction, the database rejects deleting an Acc_Order that a receipt still
            // references, instead of cascading the delete or clearing the link.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_DepotReceipt_Acc_Order_OrderGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                column: "OrderGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Order",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropped first because SQL Server will not drop a column that a foreign key still
            // uses.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_DepotReceipt_Acc_Order_OrderGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            migrationBuilder.DropIndex(
                name: "IX_Acc_DepotReceipt_OrderGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            migrationBuilder.DropColumn(
                name: "KardexAffective",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropColumn(
                name: "SanadAffective",
                schema: "Dbo",
                table: "Acc_Tolid");

            // Any receipt-to-order links stored in this column are lost on rollback.
            migrationBuilder.DropColumn(
                name: "OrderGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");
        }
    }
}
