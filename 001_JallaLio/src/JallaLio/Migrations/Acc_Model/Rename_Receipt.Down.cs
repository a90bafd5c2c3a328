/*
 * Undoes the receipt rename in the Down half of a partial Migration class: it drops the four
 * Hotel_Receipt-family tables and rebuilds four tables with the spellings and columns listed
 * below. Entity Framework Core runs Down when the database is rolled back past this migration. The
 * steps run in the written order: drops first, then table creation, then indexes. Rows in the
 * dropped tables are not carried over, so the rebuilt tables start empty. Creation order matters
 * because Hotel_ReciptDetal holds a foreign key to Hotel_Recipt, which must already exist.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Rename_Receipt : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The two relation tables and the detail table are dropped before Hotel_Receipt. If
            // any of them holds a foreign key to Hotel_Receipt, dropping it first is what lets the
            // final drop succeed.
            migrationBuilder.DropTable(
                name: "Hotel_CustomerReceiptRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Hotel_ServiceReceiptDetailRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Hotel_ReceiptDetail",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Hotel_Receipt",
                schema: "Dbo");

            // Every amount column here is decimal(18, 3), which allows up to 15 digits before the
            // point and 3 after, so a price of 1250.4567 is stored as 1250.457. The datetime
            // columns keep SQL Server's datetime precision of roughly 3 milliseconds.
            migrationBuilder.CreateTable(
                name: "Hotel_Recipt",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CustomerGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    RecieptDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    RecieptCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Price = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    RateNo = table.Column<int>(type: "int", nullable: false),
                    OrderGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    OtherAccompanimentCost = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    TaxCoefficient = table.Column<int>(type: "int", nullable: false),
                    PresenterGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    NonPhysicial = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    // Guid is the only key column, so each receipt row needs a distinct Guid. The
                    // column is non-nullable and gets no default here, so every insert must supply
                    // it.
                    table.PrimaryKey("PK_Hotel_Recipt", x => x.Guid);
                    // With NoAction, deleting an Acc_Tafsil row fails while any receipt still
                    // references it through CustomerGuid. Nothing cascades.
                    table.ForeignKey(
                        name: "FK_Hotel_Recipt_Acc_Tafsil_CustomerGuid",
                        column: x => x.CustomerGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_Hotel_Recipt_Acc_Order_OrderGuid",
                        column: x => x.OrderGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Order",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // This is a second, separately named key onto the same Acc_Tafsil table.
                    // PresenterGuid is nullable, so a receipt with no presenter stores null and is
                    // not checked; any non-null value must match an Acc_Tafsil Guid.
                    table.ForeignKey(
                        name: "FK_Hotel_Recipt_Acc_Tafsil_PresenterGuid",
                        column: x => x.PresenterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // This table has no constraints block, so the database enforces neither a key nor any
            // reference on its CustomerGuid and ReciptGuid pairs, and the same pair can be
            // inserted twice.
            migrationBuilder.CreateTable(
                name: "Hotel_CustomerReciptRelation",
                schema: "Dbo",
                columns: table => new
                {
                    CustomerGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ReciptGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                });

            // Each detail row belongs to one receipt through the required MasterGuid and to one
            // Acc_Placement row through the required PlacementGuid. Both are non-nullable, so a
            // detail row cannot be stored without either.
            migrationBuilder.CreateTable(
                name: "Hotel_ReciptDetal",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Milage = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    StartKm = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    EndKm = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    ConsumerToll = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    DateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    RateNo = table.Column<int>(type: "int", nullable: false),
                    Price = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    PlacementGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Date = table.Column<DateTime>(type: "datetime", nullable: false),
                    Weight = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    MasterGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    BuyCost = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    EntesharDateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    NonPhysicial = table.Column<bool>(type: "bit", nullable: false),
                    Num = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Toll = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    PlacementOperatorCost = table.Column<decimal>(type: "decimal(18, 3)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Hotel_ReciptDetal", x => x.Guid);
                    // This key is why Hotel_Recipt is created first. Because of NoAction, a
                    // receipt cannot be deleted while detail rows still point to it, so details
                    // must be removed before their receipt.
                    table.ForeignKey(
                        name: "FK_Hotel_ReciptDetal_Hotel_Recipt_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Hotel_Recipt",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // PlacementGuid must match an existing Acc_Placement Guid, and that placement
                    // cannot be deleted while any detail row references it.
                    table.ForeignKey(
                        name: "FK_Hotel_ReciptDetal_Acc_Placement_PlacementGuid",
                        column: x => x.PlacementGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Placement",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // Like the customer relation, this table has no key or foreign key. All eight cost
            // columns are required decimals with no default, so every insert must give each one a
            // value, zero included.
            migrationBuilder.CreateTable(
                name: "Hotel_ServiceRecieptDetailRelation",
                schema: "Dbo",
                columns: table => new
                {
                    ServiceGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ReciptDetailGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    RedundantCost = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    LowCost = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    HighWeightCost = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    EntesharCost = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    FragileCost = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    FrequentCost = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    AirlinesSafetyCost = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    ExtraCost = table.Column<decimal>(type: "decimal(18, 3)", nullable: false)
                });

            // Indexes are added only after all four tables exist, since each one names a table
            // created above. None is unique, so many rows may share a value, for example several
            // relation rows for one ReciptGuid.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_CustomerReciptRelation_ReciptGuid",
                table: "Hotel_CustomerReciptRelation",
                column: "ReciptGuid",
                schema: "Dbo");

            // Together with the OrderGuid and PresenterGuid indexes below, this gives every
            // foreign key column of Hotel_Recipt its own index, so the NoAction checks on the
            // referenced tables can seek rather than scan.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_Recipt_CustomerGuid",
                table: "Hotel_Recipt",
                column: "CustomerGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Hotel_Recipt_OrderGuid",
                table: "Hotel_Recipt",
                column: "OrderGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Hotel_Recipt_PresenterGuid",
                table: "Hotel_Recipt",
                column: "PresenterGuid",
                schema: "Dbo");

            // With MasterGuid indexed, fetching all details of one receipt, and the NoAction check
            // when a receipt is deleted, can seek rather than scan.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_ReciptDetal_MasterGuid",
                table: "Hotel_ReciptDetal",
                column: "MasterGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Hotel_ReciptDetal_PlacementGuid",
                table: "Hotel_ReciptDetal",
                column: "PlacementGuid",
                schema: "Dbo");

            // Only ServiceGuid is indexed on this relation table, so lookups by ReciptDetailGuid
            // have no index of their own.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_ServiceRecieptDetailRelation_ServiceGuid",
                table: "Hotel_ServiceRecieptDetailRelation",
                column: "ServiceGuid",
                schema: "Dbo");
        }
    }
}
