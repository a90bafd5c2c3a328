/*
 * Adds reservation storage to the Dbo schema as two tables: a header table, Acc_Reservation, and a
 * detail table, Acc_ReservationDetail, whose rows point back to a header through MasterGuid. Up
 * must create the header table before the detail table, because the detail table's foreign key
 * references it. The referenced tables Acc_Cashier, Acc_Order, Acc_Reception, Acc_Tafsil and
 * Acc_Placement must already exist in Dbo when this runs. Each foreign key column then gets its
 * own non-unique index.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241008080705_Add_Reservation")]
    public partial class Add_Reservation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Header table. Guid has no database default, so the application must supply each key.
            // ReceptionGuid and OrderGuid are required, but CashierGuid and TafsilGuid are
            // nullable, so a reservation can be saved without a cashier or tafsil. Both timestamps
            // use the SQL "datetime" column type instead of the provider default.
            migrationBuilder.CreateTable(
                name: "Acc_Reservation",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    DateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    ReceptionGuid = table.Column<Guid>(nullable: false),
                    CashierGuid = table.Column<Guid>(nullable: true),
                    OrderGuid = table.Column<Guid>(nullable: false),
                    TafsilGuid = table.Column<Guid>(nullable: true),
                    Description = table.Column<string>(nullable: true),
                    CreationDateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    Status = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    // Acc_ReservationDetail.MasterGuid references this key.
                    table.PrimaryKey("PK_Acc_Reservation", x => x.Guid);
                    // NoAction means the database rejects deleting a cashier that still has
                    // reservations, rather than cascading or nulling the link. Every foreign key
                    // in this migration uses the same rule. A null CashierGuid is not checked
                    // against Acc_Cashier.
                    table.ForeignKey(
                        name: "FK_Acc_Reservation_Acc_Cashier_CashierGuid",
                        column: x => x.CashierGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                    // Required link, so every reservation row must name an existing order.
                    table.ForeignKey(
                        name: "FK_Acc_Reservation_Acc_Order_OrderGuid",
                        column: x => x.OrderGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Order",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                    // Required link to the reception that a reservation belongs to.
                    table.ForeignKey(
                        name: "FK_Acc_Reservation_Acc_Reception_ReceptionGuid",
                        column: x => x.ReceptionGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Reception",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                    // Optional link, and it is checked only when TafsilGuid is not null.
                    table.ForeignKey(
                        name: "FK_Acc_Reservation_Acc_Tafsil_TafsilGuid",
                        column: x => x.TafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                });

            // Detail rows carry a required start and end time. If this table were created before
            // Acc_Reservation, its MasterGuid foreign key would have no table to reference and the
            // migration would fail.
            migrationBuilder.CreateTable(
                name: "Acc_ReservationDetail",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    OrderGuid = table.Column<Guid>(nullable: false),
                    PlacementGuid = table.Column<Guid>(nullable: true),
                    StartDateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    EndDateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    Description = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // Detail rows are keyed by their own Guid, so one reservation can hold any
                    // number of them.
                    table.PrimaryKey("PK_Acc_ReservationDetail", x => x.Guid);
                    // Under NoAction, a reservation that still has details cannot be deleted. Its
                    // detail rows must be removed first.
                    table.ForeignKey(
                        name: "FK_Acc_ReservationDetail_Acc_Reservation_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Reservation",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                    // Each detail row stores its own OrderGuid, apart from the header's OrderGuid.
                    // Nothing in this schema forces the two values to match.
                    table.ForeignKey(
                        name: "FK_Acc_ReservationDetail_Acc_Order_OrderGuid",
                        column: x => x.OrderGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Order",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                    // Optional placement, and it is checked only when PlacementGuid is not null.
                    table.ForeignKey(
                        name: "FK_Acc_ReservationDetail_Acc_Placement_PlacementGuid",
                        column: x => x.PlacementGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Placement",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                });

            // Indexes the header's foreign key columns. They speed joins, and the lookups the
            // database runs when a referenced cashier, order, reception or tafsil row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Reservation_CashierGuid",
                schema: "Dbo",
                table: "Acc_Reservation",
                column: "CashierGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Reservation_OrderGuid",
                schema: "Dbo",
                table: "Acc_Reservation",
                column: "OrderGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Reservation_ReceptionGuid",
                schema: "Dbo",
                table: "Acc_Reservation",
                column: "ReceptionGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Reservation_TafsilGuid",
                schema: "Dbo",
                table: "Acc_Reservation",
                column: "TafsilGuid");

            // Serves loading all detail rows of one reservation, and the check made when a header
            // is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReservationDetail_MasterGuid",
                schema: "Dbo",
                table: "Acc_ReservationDetail",
                column: "MasterGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReservationDetail_OrderGuid",
                schema: "Dbo",
                table: "Acc_ReservationDetail",
                column: "OrderGuid");

            // Indexes the nullable PlacementGuid, the last of the seven foreign key columns.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReservationDetail_PlacementGuid",
                schema: "Dbo",
                table: "Acc_ReservationDetail",
                column: "PlacementGuid");
        }
    }
}
