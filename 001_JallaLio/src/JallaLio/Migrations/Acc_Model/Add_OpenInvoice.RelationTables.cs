/*
 * Adds two many-to-many link tables in the Dbo schema, one tying open invoices to orders and one
 * tying open invoices to placements. Each table holds only a pair of Guid columns, and their
 * composite primary key keeps each pairing unique. Foreign keys point at the Guid column of each
 * related table. Up creates both tables and Down drops them again, so rolling back discards every
 * stored pairing.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240827090729_Add_OpenInvoice")]
    public partial class Add_OpenInvoice : Migration
    {
        /// <summary>
        /// Each foreign key needs its principal table (Acc_OpenInvoice, Acc_Order or Acc_Placement)
        /// and its Guid column to exist already, or creating that constraint fails and the
        /// migration stops.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "Acc_OpenInvoiceOrderRelation",
                schema: "Dbo",
                columns: table => new
                {
                    InvoiceGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    OrderGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key lets one invoice link to many orders and one order link to
                    // many invoices, but the same pair can only be stored once: inserting (invoice
                    // A, order B) a second time is rejected.
                    table.PrimaryKey("PK_Acc_OpenInvoiceOrderRelation", x => new { x.InvoiceGuid, x.OrderGuid });
                    // With NoAction, deleting an invoice that still has rows here fails instead of
                    // cascading, so its link rows must be deleted first.
                    table.ForeignKey(
                        name: "FK_Acc_OpenInvoiceOrderRelation_Acc_OpenInvoice_InvoiceGuid",
                        column: x => x.InvoiceGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_OpenInvoice",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_Acc_OpenInvoiceOrderRelation_Acc_Order_OrderGuid",
                        column: x => x.OrderGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Order",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            migrationBuilder.CreateTable(
                name: "Acc_OpenInvoicePlacementRelation",
                schema: "Dbo",
                columns: table => new
                {
                    InvoiceGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    PlacementGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // Same rule as for orders: each invoice and placement pair is stored at most
                    // once.
                    table.PrimaryKey("PK_Acc_OpenInvoicePlacementRelation", x => new { x.InvoiceGuid, x.PlacementGuid });
                    table.ForeignKey(
                        name: "FK_Acc_OpenInvoicePlacementRelation_Acc_OpenInvoice_InvoiceGuid",
                        column: x => x.InvoiceGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_OpenInvoice",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // Deleting a placement that is still linked here fails; remove its link rows
                    // first.
                    table.ForeignKey(
                        name: "FK_Acc_OpenInvoicePlacementRelation_Acc_Placement_PlacementGuid",
                        column: x => x.PlacementGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Placement",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });
        }

        /// <summary>
        /// Drops only the two link tables and their stored pairs; the invoice, order and placement
        /// tables they reference remain.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "Acc_OpenInvoiceOrderRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_OpenInvoicePlacementRelation",
                schema: "Dbo");
        }
    }
}
