/*
 * Reshapes the Dbo schema for billing. It removes the room table and its link from receipt lines,
 * moves the hall and facilities tables under Acc_ names, and builds bill, placement and
 * temporary-bill tables whose keys tie bills to receptions, orders and halls. Up runs as one
 * ordered sequence. Each constraint that points at a table or column is dropped before that object
 * goes, and each table is created only after the tables its foreign keys name already exist.
 * Existing RoomGuid values on receipt lines are discarded, and nothing here maps them onto
 * placements.
 */
#nullable disable

using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230813153910_Add_Bill_and_Placement")]
    public partial class Add_Bill_and_Placement : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The foreign key from receipt lines to rooms has to go first, because SQL Server
            // refuses to drop a table that a foreign key still references; without this step the
            // Hotel_Room drop below would fail.
            migrationBuilder.DropForeignKey(
                name: "FK_Hotel_ReciptDetal_Hotel_Room_RoomGuid",
                schema: "Dbo",
                table: "Hotel_ReciptDetal");

            // Dropped ahead of Hotel_Room; the rows it holds are lost, and nothing in Up carries
            // them over to Acc_PlacementFacilitiesRelation.
            migrationBuilder.DropTable(
                name: "Hotel_RoomFacilitiesRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Hotel_Room",
                schema: "Dbo");

            // The index on RoomGuid must be removed before the column itself, since SQL Server
            // will not drop a column that an index still uses.
            migrationBuilder.DropIndex(
                name: "IX_Hotel_ReciptDetal_RoomGuid",
                schema: "Dbo",
                table: "Hotel_ReciptDetal");

            // Renaming a table leaves its constraint names unchanged, so both keys are dropped
            // here and re-created under the PK_Acc_ names once the tables are renamed.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Hotel_Hall",
                schema: "Dbo",
                table: "Hotel_Hall");

            migrationBuilder.DropPrimaryKey(
                name: "PK_Hotel_Facilities",
                schema: "Dbo",
                table: "Hotel_Facilities");

            // Every receipt line loses its room reference at this point; the values are not copied
            // anywhere.
            migrationBuilder.DropColumn(
                name: "RoomGuid",
                schema: "Dbo",
                table: "Hotel_ReciptDetal");

            // RenameTable keeps the rows and columns as they are; only the table name changes, so
            // existing hall and facilities data survives under the new name.
            migrationBuilder.RenameTable(
                name: "Hotel_Hall",
                schema: "Dbo",
                newName: "Acc_Hall",
                newSchema: "Dbo");

            migrationBuilder.RenameTable(
                name: "Hotel_Facilities",
                schema: "Dbo",
                newName: "Acc_Facilities",
                newSchema: "Dbo");

            // Existing receipt lines take NULL here: no placement exists yet for them to point at,
            // and the foreign key below accepts NULL.
            migrationBuilder.AddColumn<Guid>(
                name: "PlacementGuid",
                schema: "Dbo",
                table: "Hotel_ReciptDetal",
                nullable: true);

            // Re-adding the key on Guid fails if the renamed table holds duplicate or NULL Guid
            // values. It must also exist before Acc_Placement is created, because that table's
            // foreign key needs a primary or unique key on Acc_Hall.Guid to refer to.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_Hall",
                schema: "Dbo",
                table: "Acc_Hall",
                column: "Guid");

            // Same key rebuild for facilities; no foreign key in this migration points at
            // Acc_Facilities, not even from the relation table created below.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_Facilities",
                schema: "Dbo",
                table: "Acc_Facilities",
                column: "Guid");

            // ReceptionGuid is required, while CashierGuid and PardakhtGuid may be NULL, so a
            // header row can be stored without a cashier or Pardakht link. PishFactor as
            // decimal(18, 3) holds up to 15 digits before the point and 3 after, and SQL Server
            // rounds extra fractional digits, so 12.3456 is stored as 12.346.
            migrationBuilder.CreateTable(
                name: "Acc_BillMaster",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    ReceptionGuid = table.Column<Guid>(nullable: false),
                    CashierGuid = table.Column<Guid>(nullable: true),
                    PardakhtGuid = table.Column<Guid>(nullable: true),
                    SodoorNo = table.Column<short>(nullable: false),
                    No = table.Column<int>(nullable: false),
                    SodoorTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    PishFactor = table.Column<decimal>(type: "decimal(18, 3)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_BillMaster", x => x.Guid);
                    // Acc_Cashier, Acc_Pardakht and Acc_Reception are not created in this
                    // migration and must already exist in Dbo. With NoAction, deleting a row from
                    // any of them fails while a bill header still points at it.
                    table.ForeignKey(
                        name: "FK_Acc_BillMaster_Acc_Cashier_CashierGuid",
                        column: x => x.CashierGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_Acc_BillMaster_Acc_Pardakht_PardakhtGuid",
                        column: x => x.PardakhtGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Pardakht",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_Acc_BillMaster_Acc_Reception_ReceptionGuid",
                        column: x => x.ReceptionGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Reception",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // Each placement hangs off a hall through MasterGuid. SalePrice and OffersPrice use
            // the same decimal(18, 3) rounding as the bill header. AddDateTime uses the datetime
            // type, which SQL Server stores in steps of about 3.33 milliseconds.
            migrationBuilder.CreateTable(
                name: "Acc_Placement",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    AddDateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    IsActive = table.Column<bool>(nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    Capacity = table.Column<int>(nullable: false),
                    IsCapicity = table.Column<short>(nullable: false),
                    SalePrice = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    OffersPrice = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    No = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_Placement", x => x.Guid);
                    table.ForeignKey(
                        name: "FK_Acc_Placement_Acc_Hall_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Hall",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // Created after both Acc_BillMaster and Acc_Placement because its foreign keys name
            // them. Each detail row needs a header, a placement and an Acc_Order row, and the
            // Acc_Order table must already exist.
            migrationBuilder.CreateTable(
                name: "Acc_BillDetail",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    PlacementGuid = table.Column<Guid>(nullable: false),
                    OrderGuid = table.Column<Guid>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_BillDetail", x => x.Guid);
                    table.ForeignKey(
                        name: "FK_Acc_BillDetail_Acc_BillMaster_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_BillMaster",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_Acc_BillDetail_Acc_Order_OrderGuid",
                        column: x => x.OrderGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Order",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_Acc_BillDetail_Acc_Placement_PlacementGuid",
                        column: x => x.PlacementGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Placement",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // This table gets no primary key and no foreign keys, so the database accepts
            // duplicate PlacementGuid/FacilitiesGuid pairs and values that match no placement or
            // facility.
            migrationBuilder.CreateTable(
                name: "Acc_PlacementFacilitiesRelation",
                schema: "Dbo",
                columns: table => new
                {
                    PlacementGuid = table.Column<Guid>(nullable: false),
                    FacilitiesGuid = table.Column<Guid>(nullable: false)
                });

            // Like the relation table, Acc_TempBill has no key or constraints; any pairing of
            // placement and order, repeated or not, is stored as given.
            migrationBuilder.CreateTable(
                name: "Acc_TempBill",
                schema: "Dbo",
                columns: table => new
                {
                    PlacementGuid = table.Column<Guid>(nullable: false),
                    OrderGuid = table.Column<Guid>(nullable: false)
                });

            // The index on the new nullable column covers NULL rows too, so the existing receipt
            // lines, all NULL after the AddColumn above, are included in it.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_ReciptDetal_PlacementGuid",
                schema: "Dbo",
                table: "Hotel_ReciptDetal",
                column: "PlacementGuid");

            // Each foreign key column of the new bill tables gets its own index, so lookups of
            // detail rows by header, order or placement do not need a full table scan.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_BillDetail_MasterGuid",
                schema: "Dbo",
                table: "Acc_BillDetail",
                column: "MasterGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_BillDetail_OrderGuid",
                schema: "Dbo",
                table: "Acc_BillDetail",
                column: "OrderGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_BillDetail_PlacementGuid",
                schema: "Dbo",
                table: "Acc_BillDetail",
                column: "PlacementGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_BillMaster_CashierGuid",
                schema: "Dbo",
                table: "Acc_BillMaster",
                column: "CashierGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_BillMaster_PardakhtGuid",
                schema: "Dbo",
                table: "Acc_BillMaster",
                column: "PardakhtGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_BillMaster_ReceptionGuid",
                schema: "Dbo",
                table: "Acc_BillMaster",
                column: "ReceptionGuid");

            // Lets placements be found by hall through MasterGuid, the column that the Acc_Hall
            // foreign key uses.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Placement_MasterGuid",
                schema: "Dbo",
                table: "Acc_Placement",
                column: "MasterGuid");

            // The relation table and Acc_TempBill each get a single-column index, on
            // FacilitiesGuid and PlacementGuid respectively, even though neither column is a
            // foreign key.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PlacementFacilitiesRelation_FacilitiesGuid",
                schema: "Dbo",
                table: "Acc_PlacementFacilitiesRelation",
                column: "FacilitiesGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_TempBill_PlacementGuid",
                schema: "Dbo",
                table: "Acc_TempBill",
                column: "PlacementGuid");

            // This foreign key is added last because Acc_Placement did not exist when
            // PlacementGuid was added.
            migrationBuilder.AddForeignKey(
                name: "FK_Hotel_ReciptDetal_Acc_Placement_PlacementGuid",
                schema: "Dbo",
                table: "Hotel_ReciptDetal",
                column: "PlacementGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Placement",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
