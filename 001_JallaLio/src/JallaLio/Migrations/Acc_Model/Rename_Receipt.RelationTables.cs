/*
 * Changes the schema of the Acc_ModelContext database through an EF Core migration. Up creates two
 * link tables in the Dbo schema: one pairs customers with receipts, and one pairs receipt details
 * with rows of Acc_Product. Each table is keyed on its two Guid columns, and each column
 * references the Guid column of the table it joins. Down drops both tables and creates a customer
 * link table whose names use the "Recipt" spelling.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20230814100650_Rename_Receipt")]
    public partial class Rename_Receipt : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each row links one customer to one receipt, so a customer with three receipts has
            // three rows here. Both columns are non-nullable, so a link always names both sides.
            migrationBuilder.CreateTable(
                name: "Hotel_CustomerReceiptRelation",
                schema: "Dbo",
                columns: table => new
                {
                    ReceiptGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CustomerGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key rejects a second row with the same customer and receipt
                    // pair. Its column order puts CustomerGuid first, so the key's index is
                    // ordered by customer, then by receipt.
                    table.PrimaryKey("PK_Hotel_CustomerReceiptRelation", x => new { x.CustomerGuid, x.ReceiptGuid });
                    // With NoAction, deleting or re-keying a customer that still has rows here
                    // fails instead of cascading, so its link rows must be removed first.
                    table.ForeignKey(
                        name: "FK_Hotel_CustomerReceiptRelation_Acc_Customer_CustomerGuid",
                        column: x => x.CustomerGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Customer",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                    // The same rule holds for receipts: a Hotel_Receipt row referenced here cannot
                    // be deleted while its links remain.
                    table.ForeignKey(
                        name: "FK_Hotel_CustomerReceiptRelation_Hotel_Receipt_ReceiptGuid",
                        column: x => x.ReceiptGuid,
                        principalSchema: "Dbo",
                        principalTable: "Hotel_Receipt",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                });

            // Links receipt detail lines to services. The service Guid must match a row of
            // Acc_Product, and Up fails unless Hotel_ReceiptDetail and Acc_Product already exist.
            migrationBuilder.CreateTable(
                name: "Hotel_ServiceReceiptDetailRelation",
                schema: "Dbo",
                columns: table => new
                {
                    ReceiptDetailGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ServiceGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // Unlike the customer table, this key leads with ReceiptDetailGuid, so its
                    // index groups all services of one detail line together. A repeated detail and
                    // service pair is rejected.
                    table.PrimaryKey("PK_Hotel_ServiceReceiptDetailRelation", x => new { x.ReceiptDetailGuid, x.ServiceGuid });
                    table.ForeignKey(
                        name: "FK_Hotel_ServiceReceiptDetailRelation_Hotel_ReceiptDetail_ReceiptDetailGuid",
                        column: x => x.ReceiptDetailGuid,
                        principalSchema: "Dbo",
                        principalTable: "Hotel_ReceiptDetail",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                    // Both foreign keys here use NoAction, so a detail line or product that is
                    // still linked here blocks its own deletion.
                    table.ForeignKey(
                        name: "FK_Hotel_ServiceReceiptDetailRelation_Acc_Product_ServiceGuid",
                        column: x => x.ServiceGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Product",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back drops both "Receipt" link tables that Up created, then creates the
            // misspelled "Recipt" table and its "ReciptGuid" column. Its foreign key targets
            // "Hotel_Recipt", which must already exist when Down runs.
            migrationBuilder.DropTable(
                name: "Hotel_CustomerReceiptRelation",
                schema: "Dbo");

            // This drop removes every detail-to-service link, and Down copies none of them
            // beforehand.
            migrationBuilder.DropTable(
                name: "Hotel_ServiceReceiptDetailRelation",
                schema: "Dbo");

            // The recreated table starts empty, because no rows from Hotel_CustomerReceiptRelation
            // are carried over.
            migrationBuilder.CreateTable(
                name: "Hotel_CustomerReciptRelation",
                schema: "Dbo",
                columns: table => new
                {
                    ReciptGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CustomerGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // The key layout matches the one in Up, customer first, with ReciptGuid in
                    // place of ReceiptGuid.
                    table.PrimaryKey("PK_Hotel_CustomerReciptRelation", x => new { x.CustomerGuid, x.ReciptGuid });
                    table.ForeignKey(
                        name: "FK_Hotel_CustomerReciptRelation_Acc_Customer_CustomerGuid",
                        column: x => x.CustomerGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Customer",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_Hotel_CustomerReciptRelation_Hotel_Recipt_ReciptGuid",
                        column: x => x.ReciptGuid,
                        principalSchema: "Dbo",
                        principalTable: "Hotel_Recipt",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                });
        }
    }
}
