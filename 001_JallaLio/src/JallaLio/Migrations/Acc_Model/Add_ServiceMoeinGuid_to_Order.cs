/*
 * Adds to Dbo.Acc_Order an optional ServiceMoeinGuid reference to Dbo.Acc_Moein, with an index and
 * foreign key, and a required SumService decimal column. Down removes all four changes in reverse
 * order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [Migration("20251023095241_Add_ServiceMoeinGuid_to_Order")]
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    public partial class Add_ServiceMoeinGuid_to_Order : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing orders stay valid with no value and orders may
            // lack this reference.
            migrationBuilder.AddColumn<System.Guid>(
                name: "ServiceMoeinGuid",
                schema: "Dbo",
                table: "Acc_Order",
                nullable: true);

            // The column is non-nullable, so existing rows are filled with 0. decimal(18, 3)
            // allows 15 digits before the point and 3 after.
            migrationBuilder.AddColumn<decimal>(
                name: "SumService",
                schema: "Dbo",
                table: "Acc_Order",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            // Indexes the foreign key column for lookups and joins on the referenced Moein.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Order_ServiceMoeinGuid",
                schema: "Dbo",
                table: "Acc_Order",
                column: "ServiceMoeinGuid");

            // NoAction means deleting or rekeying a referenced Moein row fails instead of
            // cascading to orders.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Order_Acc_Moein_ServiceMoeinGuid",
                schema: "Dbo",
                table: "Acc_Order",
                column: "ServiceMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key and index depend on ServiceMoeinGuid, so they are dropped before the
            // column.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Order_Acc_Moein_ServiceMoeinGuid",
                schema: "Dbo",
                table: "Acc_Order");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Order_ServiceMoeinGuid",
                schema: "Dbo",
                table: "Acc_Order");

            migrationBuilder.DropColumn(
                name: "ServiceMoeinGuid",
                schema: "Dbo",
                table: "Acc_Order");

            // Dropping the column discards any stored service sums.
            migrationBuilder.DropColumn(
                name: "SumService",
                schema: "Dbo",
                table: "Acc_Order");
        }
    }
}
