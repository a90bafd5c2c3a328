/*
 * Creates the ShippingMark table in Up and removes it in Down, as one migration tied to
 * Acc_ModelContext. Up builds the table with its primary key and foreign keys, then adds a unique
 * index on the mark number and a plain index on each foreign key column except UpdatedByFK. Last,
 * it attaches the UpdatedByFK foreign key as a separate step. The DocumentApprovalHistory,
 * FileDetail, RecvShpBasket, ShippingMarkType, User and Warehouse tables must already exist with
 * an Id column before Up runs. Down undoes Up in reverse order.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20260108090614_Add_ShippingMark")]
    public partial class Add_ShippingMark : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Id is an identity column seeded at 1000001 and stepping by 1, so the first inserted
            // row gets 1000001 and the next gets 1000002. UpdatedAtUtc and UpdatedByFK are
            // nullable, so a row can exist with no update recorded.
            migrationBuilder.CreateTable(
                name: "ShippingMark",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1000001, 1")
                        .Annotation("SqlServer:IdentityIncrement", 1),
                    RecvShpBasketId = table.Column<int>(type: "int", nullable: false),
                    ShippingMarkNo = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    WarehouseId = table.Column<int>(type: "int", nullable: false),
                    ShippingMarkTypeId = table.Column<int>(type: "int", nullable: false),
                    FileDetailId = table.Column<int>(type: "int", nullable: false),
                    DocumentApprovalHistoryId = table.Column<int>(type: "int", nullable: true),
                    RowVersion = table.Column<int>(type: "int", nullable: false),
                    CreatedAtUtc = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CreatedByFK = table.Column<int>(type: "int", nullable: false),
                    UpdatedAtUtc = table.Column<DateTime>(type: "datetime2", nullable: true),
                    UpdatedByFK = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ShippingMark", x => x.Id);
                    // DocumentApprovalHistoryId is nullable, so a mark with no approval history
                    // passes this check. When it is set, deleting the referenced history row
                    // deletes the mark too.
                    table.ForeignKey(
                        name: "FK_ShippingMark_DocumentApprovalHistory_DocumentApprovalHistoryId",
                        column: x => x.DocumentApprovalHistoryId,
                        principalTable: "DocumentApprovalHistory",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Cascade on this key and on the basket, type and warehouse keys means
                    // deleting any referenced row removes every shipping mark that points to it.
                    table.ForeignKey(
                        name: "FK_ShippingMark_FileDetailId",
                        column: x => x.FileDetailId,
                        principalTable: "FileDetail",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_ShippingMark_RecvShpBasketId",
                        column: x => x.RecvShpBasketId,
                        principalTable: "RecvShpBasket",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_ShippingMark_ShippingMarkTypeId",
                        column: x => x.ShippingMarkTypeId,
                        principalTable: "ShippingMarkType",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // No onDelete is given, so this key uses no action: a User row still named as
                    // the creator of any mark cannot be deleted.
                    table.ForeignKey(
                        name: "FK_ShippingMark_UserId",
                        column: x => x.CreatedByFK,
                        principalTable: "User",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_ShippingMark_Warehouse_WarehouseId",
                        column: x => x.WarehouseId,
                        principalTable: "Warehouse",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Because the index is unique, inserting or updating a mark with a number already used
            // by another row fails.
            migrationBuilder.CreateIndex(
                name: "IX_UQ_ShippingMark_ShippingMarkNo",
                table: "ShippingMark",
                column: "ShippingMarkNo",
                unique: true);

            // Each of these indexes covers one foreign key column, so filtering on it, or checking
            // it when a referenced row is deleted, can seek instead of scanning the table.
            migrationBuilder.CreateIndex(
                name: "IX_ShippingMark_CreatedByFK",
                table: "ShippingMark",
                column: "CreatedByFK");

            migrationBuilder.CreateIndex(
                name: "IX_ShippingMark_DocumentApprovalHistoryId",
                table: "ShippingMark",
                column: "DocumentApprovalHistoryId");

            migrationBuilder.CreateIndex(
                name: "IX_ShippingMark_FileDetailId",
                table: "ShippingMark",
                column: "FileDetailId");

            migrationBuilder.CreateIndex(
                name: "IX_ShippingMark_RecvShpBasketId",
                table: "ShippingMark",
                column: "RecvShpBasketId");

            migrationBuilder.CreateIndex(
                name: "IX_ShippingMark_ShippingMarkTypeId",
                table: "ShippingMark",
                column: "ShippingMarkTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_ShippingMark_WarehouseId",
                table: "ShippingMark",
                column: "WarehouseId");

            // This key is added after the table exists rather than inside CreateTable. Like the
            // creator key it has no delete action, so a User named as updater cannot be deleted,
            // while a null UpdatedByFK is not checked.
            migrationBuilder.AddForeignKey(
                name: "FK_ShippingMark_UpdatedByFK_UserId",
                table: "ShippingMark",
                column: "UpdatedByFK",
                principalTable: "User",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Up added this key separately, so it is dropped first. DropTable then removes the
            // table along with its remaining keys and indexes.
            migrationBuilder.DropForeignKey(
                name: "FK_ShippingMark_UpdatedByFK_UserId",
                table: "ShippingMark");

            migrationBuilder.DropTable(
                name: "ShippingMark");
        }
    }
}
