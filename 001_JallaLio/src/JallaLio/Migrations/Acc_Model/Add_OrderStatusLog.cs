/*
 * Creates the Acc_OrderStatusLog table in the Dbo schema when the migration is applied, and drops
 * it when it is reverted. Up builds the table with its primary key and four foreign keys first,
 * then adds one index per foreign-key column. The tables Acc_Order, Acc_Cashier and
 * Acc_SanadStatusReport must already exist before Up runs, because the foreign keys point at them.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230418100123_Add_OrderStatusLog")]
    public partial class Add_OrderStatusLog : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The CashierGuid column is nullable, so a log row may have no cashier. Date is a
            // datetime, while Time is a separate int column.
            migrationBuilder.CreateTable(
                name: "Acc_OrderStatusLog",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    OrderGuid = table.Column<Guid>(nullable: false),
                    CashierGuid = table.Column<Guid>(nullable: true),
                    OldStatus = table.Column<int>(nullable: false),
                    NewStatus = table.Column<int>(nullable: false),
                    Date = table.Column<DateTime>(type: "datetime", nullable: false),
                    Time = table.Column<int>(nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime", nullable: false)
                },
                constraints: table =>
                {
                    // Guid is the only key column. The Guid values come from the inserting code,
                    // because nothing here sets a default for the column.
                    table.PrimaryKey("PK_Acc_OrderStatusLog", x => x.Guid);
                    // No onDelete argument is given, so this key and the others use the default
                    // no-action rule. A referenced row cannot be deleted while log rows still
                    // point at it. A null CashierGuid is not checked against Acc_Cashier.
                    table.ForeignKey(
                        name: "FK_Acc_OrderStatusLog_Acc_Cashier_CashierGuid",
                        column: x => x.CashierGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid");
                    // OldStatus and NewStatus both reference Acc_SanadStatusReport.Id. They need
                    // two constraints with different names.
                    table.ForeignKey(
                        name: "FK_Acc_OrderStatusLog_Acc_SanadStatusReport_NewStatus",
                        column: x => x.NewStatus,
                        principalSchema: "Dbo",
                        principalTable: "Acc_SanadStatusReport",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Acc_OrderStatusLog_Acc_SanadStatusReport_OldStatus",
                        column: x => x.OldStatus,
                        principalSchema: "Dbo",
                        principalTable: "Acc_SanadStatusReport",
                        principalColumn: "Id");
                    // OrderGuid is required, so every log row must match an existing order.
                    table.ForeignKey(
                        name: "FK_Acc_OrderStatusLog_Acc_Order_OrderGuid",
                        column: x => x.OrderGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Order",
                        principalColumn: "Guid");
                });

            // The indexes are created after CreateTable because each one needs the table to exist.
            // There is one index for each foreign-key column, which speeds up lookups by that
            // column and the checks made when a principal row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderStatusLog_CashierGuid",
                schema: "Dbo",
                table: "Acc_OrderStatusLog",
                column: "CashierGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderStatusLog_NewStatus",
                schema: "Dbo",
                table: "Acc_OrderStatusLog",
                column: "NewStatus");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderStatusLog_OldStatus",
                schema: "Dbo",
                table: "Acc_OrderStatusLog",
                column: "OldStatus");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderStatusLog_OrderGuid",
                schema: "Dbo",
                table: "Acc_OrderStatusLog",
                column: "OrderGuid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its keys and indexes, so no separate drop calls are
            // needed.
            migrationBuilder.DropTable(
                name: "Acc_OrderStatusLog",
                schema: "Dbo");
        }
    }
}
