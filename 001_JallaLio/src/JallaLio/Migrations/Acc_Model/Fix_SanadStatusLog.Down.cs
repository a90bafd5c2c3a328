/*
 * Reverses the Fix_SanadStatusLog migration by dropping Acc_SanadStatusLog from the Dbo schema and
 * then rebuilding Acc_OrderStatusLog there. The rebuilt table gets its primary key, four foreign
 * keys and one index per foreign-key column. The recreated table starts empty because no rows are
 * copied across from the dropped one.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable
namespace JallaLio.Migrations.Acc_Model
{
    public partial class Fix_SanadStatusLog : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table removes all of its rows, and nothing here saves them first.
            migrationBuilder.DropTable("Acc_SanadStatusLog",schema: "Dbo");

            // OrderGuid is the only nullable column, so a log row may lack an order but must
            // always name a cashier and both statuses.
            migrationBuilder.CreateTable(
                  "Acc_OrderStatusLog",
                  table => new
                  {
                      Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                      CashierGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                      OldStatus = table.Column<int>(type: "int", nullable: false),
                      NewStatus = table.Column<int>(type: "int", nullable: false),
                      WriteDate = table.Column<DateTime>(type: "datetime", nullable: false),
                      CreationDate = table.Column<DateTime>(type: "datetime", nullable: false),
                      OrderGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                      Description = table.Column<int>(type: "int", nullable: false)
                  },
                  constraints: table =>
                  {
                      table.PrimaryKey("PK_Acc_OrderStatusLog", x => x.Guid);
                      // Each foreign key uses NoAction, so deleting a referenced cashier, status
                      // or order fails while log rows still point at it; the referenced tables
                      // must already exist in Dbo.
                      table.ForeignKey(
                          "FK_Acc_OrderStatusLog_Acc_Cashier_CashierGuid",
                          x => x.CashierGuid,
                          "Acc_Cashier",
                          "Guid",
                          principalSchema: "Dbo",
                          onDelete: ReferentialAction.NoAction);
                      // OldStatus and NewStatus both point at the Id column of
                      // Acc_SanadStatusReport, so each status value must match an existing Id
                      // there.
                      table.ForeignKey(
                          "FK_Acc_OrderStatusLog_Acc_SanadStatusReport_NewStatus",
                          x => x.NewStatus,
                          "Acc_SanadStatusReport",
                          "Id",
                          principalSchema: "Dbo",
                          onDelete: ReferentialAction.NoAction);
                      table.ForeignKey(
                          "FK_Acc_OrderStatusLog_Acc_SanadStatusReport_OldStatus",
                          x => x.OldStatus,
                          "Acc_SanadStatusReport",
                          "Id",
                          principalSchema: "Dbo",
                          onDelete: ReferentialAction.NoAction);
                      table.ForeignKey(
                          "FK_Acc_OrderStatusLog_Acc_Order_OrderGuid",
                          x => x.OrderGuid,
                          "Acc_Order",
                          "Guid",
                          principalSchema: "Dbo",
                          onDelete: ReferentialAction.NoAction);
                  },
                  schema: "Dbo");

            // Each foreign-key column gets its own index, so lookups by cashier, status or order
            // need not scan the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderStatusLog_CashierGuid",
                table: "Acc_OrderStatusLog",schema: "Dbo",
                column: "CashierGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderStatusLog_NewStatus",
                table: "Acc_OrderStatusLog",schema: "Dbo",
                column: "NewStatus");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderStatusLog_OldStatus",
                table: "Acc_OrderStatusLog",schema: "Dbo",
                column: "OldStatus");

            // OrderGuid is nullable, so this index also holds entries for rows with no order.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderStatusLog_OrderGuid",
                table: "Acc_OrderStatusLog",schema: "Dbo",
                column: "OrderGuid");

        }
    }
}
