/*
 * Migration that replaces the Acc_OrderStatusLog table in the Dbo schema with a new
 * Acc_SanadStatusLog table. Up drops the old table, creates the new one with a Guid primary key
 * and four foreign keys, and then indexes each foreign-key column. Acc_Cashier,
 * Acc_SanadStatusReport and Acc_Order must already exist when it runs, or adding the constraints
 * fails.
 */
#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    using System;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using JallaLio.Model;

    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230418122621_Fix_SanadStatusLog")]
    public partial class Fix_SanadStatusLog : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the table deletes every row in it; none of its data is copied into the new
            // table.
            migrationBuilder.DropTable(
                name: "Acc_OrderStatusLog",
                schema: "Dbo");

            // Only CashierGuid and CreatorUserGuid accept null, so each log row must name an order
            // and both an old and a new status.
            migrationBuilder.CreateTable(
                name: "Acc_SanadStatusLog",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    OrderGuid = table.Column<Guid>(nullable: false),
                    ActionType = table.Column<short>(nullable: false),
                    CashierGuid = table.Column<Guid>(nullable: true),
                    OldStatus = table.Column<int>(nullable: false),
                    NewStatus = table.Column<int>(nullable: false),
                    OldStatusSetDateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    NewStatusSetDateTime = table.Column<int>(nullable: false),
                    CreationDateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    CreatorUserGuid = table.Column<Guid>(nullable: true)
                },
                constraints: table =>
                {
                    // Guid is the only key column, so the application must supply a distinct value
                    // for each row.
                    table.PrimaryKey("PK_Acc_SanadStatusLog", x => x.Guid);
                    // No onDelete is given, so the migration builder's default referential action
                    // applies when a cashier row is deleted.
                    table.ForeignKey(
                        name: "FK_Acc_SanadStatusLog_Acc_Cashier_CashierGuid",
                        column: x => x.CashierGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid");
                    // NewStatus and OldStatus both point at the same Id column, so each row must
                    // name two existing status rows, which may be the same row.
                    table.ForeignKey(
                        name: "FK_Acc_SanadStatusLog_Acc_SanadStatusReport_NewStatus",
                        column: x => x.NewStatus,
                        principalSchema: "Dbo",
                        principalTable: "Acc_SanadStatusReport",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Acc_SanadStatusLog_Acc_SanadStatusReport_OldStatus",
                        column: x => x.OldStatus,
                        principalSchema: "Dbo",
                        principalTable: "Acc_SanadStatusReport",
                        principalColumn: "Id");
                    // Restrict blocks deleting an order while any log row still references it.
                    table.ForeignKey(
                        name: "FK_Acc_SanadStatusLog_Acc_Order_OrderGuid",
                        column: x => x.OrderGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Order",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                });

            // The indexes are non-unique, so one cashier can appear in many log rows.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_SanadStatusLog_CashierGuid",
                schema: "Dbo",
                table: "Acc_SanadStatusLog",
                column: "CashierGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_SanadStatusLog_NewStatus",
                schema: "Dbo",
                table: "Acc_SanadStatusLog",
                column: "NewStatus");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_SanadStatusLog_OldStatus",
                schema: "Dbo",
                table: "Acc_SanadStatusLog",
                column: "OldStatus");

            // CreateIndex needs the table to exist, which is why every index follows CreateTable.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_SanadStatusLog_OrderGuid",
                schema: "Dbo",
                table: "Acc_SanadStatusLog",
                column: "OrderGuid");
        }
    }
}
