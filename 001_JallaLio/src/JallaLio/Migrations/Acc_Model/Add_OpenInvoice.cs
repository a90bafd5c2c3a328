/*
 * Adds the database schema for open invoices when the migration is applied: one main table plus
 * two link tables that tie each open invoice to many orders and many placements. Up creates the
 * main table first, because both link tables hold foreign keys to it. It then adds indexes on the
 * foreign key columns. The referenced cashier, pardakht, reception, tafsil, order and placement
 * tables must already exist in the Dbo schema, or the foreign key creation fails.
 */
namespace JallaLio.Migrations.Acc_Model
{
    using System;

    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Metadata;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

    using JallaLio.Model;

    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240827090729_Add_OpenInvoice")]
    public partial class Add_OpenInvoice : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each row is keyed by its own Guid. ReceptionGuid and TafsilGuid are non-nullable, so
            // every open invoice must point at both a reception and a tafsil row. CashierGuid and
            // PardakhtGuid are nullable, so those two links are optional. Transport uses
            // decimal(18, 3), which keeps three digits after the point and at most fifteen before
            // it. For example, 1234.5 is stored as 1234.500.
            migrationBuilder.CreateTable(
                name: "Acc_OpenInvoice",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    CreationTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    IsHistory = table.Column<bool>(nullable: false),
                    LastModificationTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    ReceptionGuid = table.Column<Guid>(nullable: false),
                    TafsilGuid = table.Column<Guid>(nullable: false),
                    BankName = table.Column<string>(nullable: true),
                    CashierGuid = table.Column<Guid>(nullable: true),
                    PardakhtGuid = table.Column<Guid>(nullable: true),
                    TaskStateRaw = table.Column<int>(nullable: false),
                    TaskType = table.Column<int>(nullable: false),
                    Transport = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Description = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // The single-column key on Guid means the application supplies the identifier;
                    // nothing here makes the database generate it.
                    table.PrimaryKey("PK_Acc_OpenInvoice", x => x.Guid);
                    // No onDelete is given, so this key and the three that follow take the
                    // builder's default of no action. Deleting a cashier, pardakht, reception or
                    // tafsil row that an open invoice still references is rejected, rather than
                    // removing or nulling the invoice.
                    table.ForeignKey(
                        name: "FK_Acc_OpenInvoice_Acc_Cashier_CashierGuid",
                        column: x => x.CashierGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid");
                    table.ForeignKey(
                        name: "FK_Acc_OpenInvoice_Acc_Pardakht_PardakhtGuid",
                        column: x => x.PardakhtGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Pardakht",
                        principalColumn: "Guid");
                    table.ForeignKey(
                        name: "FK_Acc_OpenInvoice_Acc_Reception_ReceptionGuid",
                        column: x => x.ReceptionGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Reception",
                        principalColumn: "Guid");
                    table.ForeignKey(
                        name: "FK_Acc_OpenInvoice_Acc_Tafsil_TafsilGuid",
                        column: x => x.TafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid");
                });

            // Holds the many-to-many link between open invoices and orders. Each row pairs one
            // invoice with one order.
            migrationBuilder.CreateTable(
                name: "Acc_OpenInvoiceOrderRelation",
                schema: "Dbo",
                columns: table => new
                {
                    OpenInvoiceGuid = table.Column<Guid>(nullable: false),
                    OrderGuid = table.Column<Guid>(nullable: false)
                },
                constraints: table =>
                {
                    // The composite key stops the same invoice-order pair from being stored twice.
                    // Because OpenInvoiceGuid leads the key, the key's own index already serves
                    // lookups by invoice.
                    table.PrimaryKey("PK_Acc_OpenInvoiceOrderRelation", x => new { x.OpenInvoiceGuid, x.OrderGuid });
                    // Cascade on both sides means that deleting either an open invoice or an order
                    // removes its link rows. The other side is left untouched.
                    table.ForeignKey(
                        name: "FK_Acc_OpenInvoiceOrderRelation_Acc_OpenInvoice_OpenInvoiceGuid",
                        column: x => x.OpenInvoiceGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_OpenInvoice",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Acc_OpenInvoiceOrderRelation_Acc_Order_OrderGuid",
                        column: x => x.OrderGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Order",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "Acc_OpenInvoicePlacementRelation",
                schema: "Dbo",
                columns: table => new
                {
                    OpenInvoiceGuid = table.Column<Guid>(nullable: false),
                    PlacementGuid = table.Column<Guid>(nullable: false)
                },
                constraints: table =>
                {
                    // Same composite-key shape as the order links, so a given placement can be
                    // attached to a given invoice only once.
                    table.PrimaryKey("PK_Acc_OpenInvoicePlacementRelation", x => new { x.OpenInvoiceGuid, x.PlacementGuid });
                    table.ForeignKey(
                        name: "FK_Acc_OpenInvoicePlacementRelation_Acc_OpenInvoice_OpenInvoiceGuid",
                        column: x => x.OpenInvoiceGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_OpenInvoice",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Acc_OpenInvoicePlacementRelation_Acc_Placement_PlacementGuid",
                        column: x => x.PlacementGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Placement",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each nullable or required foreign key column on the main table gets its own index.
            // This speeds up joins and the checks made when a referenced row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_OpenInvoice_CashierGuid",
                schema: "Dbo",
                table: "Acc_OpenInvoice",
                column: "CashierGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_OpenInvoice_PardakhtGuid",
                schema: "Dbo",
                table: "Acc_OpenInvoice",
                column: "PardakhtGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_OpenInvoice_ReceptionGuid",
                schema: "Dbo",
                table: "Acc_OpenInvoice",
                column: "ReceptionGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_OpenInvoice_TafsilGuid",
                schema: "Dbo",
                table: "Acc_OpenInvoice",
                column: "TafsilGuid");

            // Only the second key column is indexed here. Lookups by OpenInvoiceGuid are already
            // covered by the composite primary key, whose leading column it is.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_OpenInvoiceOrderRelation_OrderGuid",
                schema: "Dbo",
                table: "Acc_OpenInvoiceOrderRelation",
                column: "OrderGuid");

            // Mirrors the order-link index, letting the database find all invoices for a placement
            // without scanning the whole link table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_OpenInvoicePlacementRelation_PlacementGuid",
                schema: "Dbo",
                table: "Acc_OpenInvoicePlacementRelation",
                column: "PlacementGuid");
        }
    }
}
