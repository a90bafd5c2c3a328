/*
 * Creates two related tables in the Dbo schema: a master table Acc_DepotReceipt and a detail table
 * Acc_DepotReceiptDetail, whose rows point to a master row through MasterGuid. Both tables are
 * keyed by a Guid column and link to existing tables through foreign keys. Up runs its steps in a
 * fixed order: the master table, then the detail table, then one index for each foreign-key
 * column. The Migration attribute ties the class to Acc_ModelContext, so the EF Core tools apply
 * it against that context's database.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240104100949_Add_DepotReceipt")]
    public partial class Add_DepotReceipt : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The master table must be created first, because the detail table's MasterGuid
            // foreign key refers to it. Number and Bed are capped at 500 characters. Description
            // and TagNumber have no maxLength, so the provider's default string type applies.
            migrationBuilder.CreateTable(
                name: "Acc_DepotReceipt",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    RowVersion = table.Column<int>(nullable: false),
                    DateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    CashierGuid = table.Column<Guid>(nullable: true),
                    Description = table.Column<string>(nullable: true),
                    Confirmed = table.Column<bool>(nullable: false),
                    TafsilGuid = table.Column<Guid>(nullable: false),
                    Number = table.Column<string>(maxLength: 500, nullable: true),
                    Bed = table.Column<string>(maxLength: 500, nullable: true),
                    CurrencyCoefficient = table.Column<short>(nullable: false),
                    DateTime1 = table.Column<DateTime>(type: "datetime", nullable: false),
                    Temporary = table.Column<bool>(nullable: false),
                    TagNumber = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // Guid is the only key column, and no default value is configured for it, so
                    // each insert must supply a distinct Guid.
                    table.PrimaryKey("PK_Acc_DepotReceipt", x => x.Guid);
                    // CashierGuid is nullable, so a receipt may have no cashier. No onDelete is
                    // given, which EF Core treats as no referential action, so deleting an
                    // Acc_Cashier row that is still referenced fails instead of cascading.
                    table.ForeignKey(
                        name: "FK_Acc_DepotReceipt_Acc_Cashier_CashierGuid",
                        column: x => x.CashierGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid");
                    // TafsilGuid is not nullable, so every receipt must point at an existing
                    // Acc_Tafsil row. As with the cashier key, no cascade is configured.
                    table.ForeignKey(
                        name: "FK_Acc_DepotReceipt_Acc_Tafsil_TafsilGuid",
                        column: x => x.TafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid");
                });

            // Quantity, QuantityFree, UnitPrice and TotalPrice use decimal(18, 3), which allows up
            // to 15 digits before the point and 3 after; 12.5 is stored as 12.500, and a fourth
            // decimal place cannot be kept. CurrencyCoefficient is nullable here, although it is
            // required on the master table.
            migrationBuilder.CreateTable(
                name: "Acc_DepotReceiptDetail",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    ProductGuid = table.Column<Guid>(nullable: false),
                    Quantity = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    QuantityFree = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Description = table.Column<string>(nullable: true),
                    ReferenceGuid = table.Column<Guid>(nullable: true),
                    UnitPrice = table.Column<decimal>(type: "decimal(18, 3)", nullable: true),
                    TotalPrice = table.Column<decimal>(type: "decimal(18, 3)", nullable: true),
                    RowVersion = table.Column<int>(nullable: false),
                    DateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    Confirmed = table.Column<bool>(nullable: false),
                    DepotGuid = table.Column<Guid>(nullable: false),
                    V2Guid = table.Column<Guid>(nullable: true),
                    CurrencyCoefficient = table.Column<short>(nullable: true),
                    TagNumber = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_DepotReceiptDetail", x => x.Guid);
                    table.ForeignKey(
                        name: "FK_Acc_DepotReceiptDetail_Acc_Depot_DepotGuid",
                        column: x => x.DepotGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Depot",
                        principalColumn: "Guid");
                    // MasterGuid is required, so a detail row cannot exist without its receipt.
                    // Because nothing cascades, the detail rows must be deleted before their
                    // Acc_DepotReceipt row can be.
                    table.ForeignKey(
                        name: "FK_Acc_DepotReceiptDetail_Acc_DepotReceipt_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_DepotReceipt",
                        principalColumn: "Guid");
                    table.ForeignKey(
                        name: "FK_Acc_DepotReceiptDetail_Acc_Product_ProductGuid",
                        column: x => x.ProductGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Product",
                        principalColumn: "Guid");
                    // ReferenceGuid and V2Guid (the next constraint) are nullable, so these links
                    // are optional, while DepotGuid and ProductGuid above are required.
                    table.ForeignKey(
                        name: "FK_Acc_DepotReceiptDetail_Acc_ViewSanadDetail_ReferenceGuid",
                        column: x => x.ReferenceGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_ViewSanadDetail",
                        principalColumn: "Guid");
                    table.ForeignKey(
                        name: "FK_Acc_DepotReceiptDetail_Acc_ProductVahed_V2Guid",
                        column: x => x.V2Guid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_ProductVahed",
                        principalColumn: "Guid");
                });

            // Indexes are created only after both tables exist, one on each foreign-key column, to
            // speed up lookups and joins on those columns.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepotReceipt_CashierGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                column: "CashierGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepotReceipt_TafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                column: "TafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepotReceiptDetail_DepotGuid",
                schema: "Dbo",
                table: "Acc_DepotReceiptDetail",
                column: "DepotGuid");

            // This index serves fetching all detail rows of one receipt by its MasterGuid.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepotReceiptDetail_MasterGuid",
                schema: "Dbo",
                table: "Acc_DepotReceiptDetail",
                column: "MasterGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepotReceiptDetail_ProductGuid",
                schema: "Dbo",
                table: "Acc_DepotReceiptDetail",
                column: "ProductGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepotReceiptDetail_ReferenceGuid",
                schema: "Dbo",
                table: "Acc_DepotReceiptDetail",
                column: "ReferenceGuid");

            // This is the last step of Up. Index names follow IX_<table>_<column>, in the same
            // style as the FK_<table>_<principal>_<column> constraint names above.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepotReceiptDetail_V2Guid",
                schema: "Dbo",
                table: "Acc_DepotReceiptDetail",
                column: "V2Guid");
        }
    }
}
