/*
 * Drops four receipt tables from schema Dbo and creates four new ones: a receipt header, its
 * detail lines and two relation tables, then adds non-unique indexes on their reference columns.
 * Because the old tables are dropped rather than altered, the new tables start empty; nothing here
 * copies rows across. Order matters: dependent tables go before the table they point to, and
 * Hotel_Receipt is created before Hotel_ReceiptDetail, which references it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20230814100650_Rename_Receipt")]
    public partial class Rename_Receipt : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The relation and detail tables are dropped first, so any foreign key from them to
            // Hotel_Recipt is gone before that table itself is dropped.
            migrationBuilder.DropTable(
                name: "Hotel_CustomerReciptRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Hotel_ServiceRecieptDetailRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Hotel_ReciptDetal",
                schema: "Dbo");

            // Hotel_Recipt is dropped last of the four, after every table that may reference it.
            migrationBuilder.DropTable(
                name: "Hotel_Recipt",
                schema: "Dbo");

            // Receipt header table. Money columns typed decimal(18, 3) hold up to 15 integer
            // digits and 3 decimals, so 12.3456 is stored as 12.346. ArticlePrice and
            // InterestPrice are int, so they hold whole numbers only, up to 2,147,483,647. The SQL
            // Server datetime columns reject dates before 1753 and round fractions of a second to
            // steps of about 3 ms.
            migrationBuilder.CreateTable(
                name: "Hotel_Receipt",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    PresenterGuid = table.Column<Guid>(nullable: false),
                    OrderGuid = table.Column<Guid>(nullable: false),
                    CustomerGuid = table.Column<Guid>(nullable: true),
                    Date = table.Column<DateTime>(type: "datetime", nullable: false),
                    IsValid = table.Column<bool>(nullable: false),
                    ArticlePrice = table.Column<int>(nullable: false),
                    ServicePrice = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    InterestPrice = table.Column<int>(nullable: false),
                    CreditBefore = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    CreatTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    Description = table.Column<string>(nullable: true),
                    Attach = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // The Guid column is the key, so each receipt row has its own Guid and no null
                    // key is allowed.
                    table.PrimaryKey("PK_Hotel_Receipt", x => x.Guid);
                    // CustomerGuid is nullable, so a receipt may have no customer; when set, it
                    // must match a Guid in Acc_Tafsil. Without an onDelete argument the action is
                    // NoAction, so an Acc_Tafsil row cannot be deleted while a receipt points to
                    // it.
                    table.ForeignKey(
                        name: "FK_Hotel_Receipt_Acc_Tafsil_CustomerGuid",
                        column: x => x.CustomerGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid");
                    // Every receipt must name an existing Acc_Order row. That table has to exist
                    // before this migration runs, or creating the constraint fails.
                    table.ForeignKey(
                        name: "FK_Hotel_Receipt_Acc_Order_OrderGuid",
                        column: x => x.OrderGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Order",
                        principalColumn: "Guid");
                    // PresenterGuid also references Acc_Tafsil, so one Acc_Tafsil row can appear
                    // as both presenter and customer of the same receipt.
                    table.ForeignKey(
                        name: "FK_Hotel_Receipt_Acc_Tafsil_PresenterGuid",
                        column: x => x.PresenterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid");
                });

            // Holds only two Guid columns and declares no key and no foreign key. Duplicate pairs
            // are therefore accepted, and ReceiptGuid is not checked against Hotel_Receipt.
            migrationBuilder.CreateTable(
                name: "Hotel_CustomerReceiptRelation",
                schema: "Dbo",
                columns: table => new
                {
                    Rules = table.Column<Guid>(nullable: false),
                    ReceiptGuid = table.Column<Guid>(nullable: false)
                },
                constraints: table =>
                {
                });

            // Detail lines of a receipt. Unlike the header, InterestPrice here is decimal(18, 3),
            // while ArticlePrice is still int.
            migrationBuilder.CreateTable(
                name: "Hotel_ReceiptDetail",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Time = table.Column<DateTime>(type: "datetime", nullable: false),
                    CreatTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    Standard = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Extrapolation = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Interstate = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    ExtraPrice = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Discount = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    PlacementGuid = table.Column<Guid>(nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    DueTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    IsValid = table.Column<bool>(nullable: false),
                    ArticlePrice = table.Column<int>(nullable: false),
                    ServicePrice = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    InterestPrice = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Serving = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Description = table.Column<string>(nullable: true),
                    FundamentalPrice = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    PriceAfterPercent = table.Column<decimal>(type: "decimal(18, 3)", nullable: false)
                },
                constraints: table =>
                {
                    // The key is the line's own Guid, not the pair of MasterGuid and
                    // PlacementGuid, so one receipt may hold several lines for the same placement.
                    table.PrimaryKey("PK_Hotel_ReceiptDetail", x => x.Guid);
                    // MasterGuid links each line to its receipt header. With NoAction on delete, a
                    // receipt that still has lines cannot be deleted, so the lines must be removed
                    // first.
                    table.ForeignKey(
                        name: "FK_Hotel_ReceiptDetail_Hotel_Receipt_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Hotel_Receipt",
                        principalColumn: "Guid");
                    // Each line must reference an existing Acc_Placement row, and that table must
                    // already exist.
                    table.ForeignKey(
                        name: "FK_Hotel_ReceiptDetail_Acc_Placement_PlacementGuid",
                        column: x => x.PlacementGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Placement",
                        principalColumn: "Guid");
                });

            // Declares no key and no foreign key, so the Guid column is not enforced as unique,
            // and ServiceGuid is not checked against another table.
            migrationBuilder.CreateTable(
                name: "Hotel_ServiceReceiptDetailRelation",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    ServiceGuid = table.Column<Guid>(nullable: false),
                    Percent = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    ServicePrice = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Serving = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Creditless = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Creditable = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Tax = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    TaxRate = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    TotalPrice = table.Column<decimal>(type: "decimal(18, 3)", nullable: false)
                },
                constraints: table =>
                {
                });

            // Indexes a column that has no foreign key, so that rows for one receipt can be found
            // without scanning the relation table.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_CustomerReceiptRelation_ReceiptGuid",
                schema: "Dbo",
                table: "Hotel_CustomerReceiptRelation",
                column: "ReceiptGuid");

            // Indexes each foreign key column of Hotel_Receipt, which speeds joins and the
            // NoAction checks run when a referenced row is deleted. None of these indexes is
            // unique.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_Receipt_CustomerGuid",
                schema: "Dbo",
                table: "Hotel_Receipt",
                column: "CustomerGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Hotel_Receipt_OrderGuid",
                schema: "Dbo",
                table: "Hotel_Receipt",
                column: "OrderGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Hotel_Receipt_PresenterGuid",
                schema: "Dbo",
                table: "Hotel_Receipt",
                column: "PresenterGuid");

            // Lets the lines of one receipt be fetched by MasterGuid. The same index serves the
            // check that blocks deleting a receipt which still has lines.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_ReceiptDetail_MasterGuid",
                schema: "Dbo",
                table: "Hotel_ReceiptDetail",
                column: "MasterGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Hotel_ReceiptDetail_PlacementGuid",
                schema: "Dbo",
                table: "Hotel_ReceiptDetail",
                column: "PlacementGuid");

            // The last step. Like the other indexes it is not unique, so several rows may share
            // one ServiceGuid.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_ServiceReceiptDetailRelation_ServiceGuid",
                schema: "Dbo",
                table: "Hotel_ServiceReceiptDetailRelation",
                column: "ServiceGuid");
        }
    }
}
