/*
 * Creates the Dbo.Acc_ViewSanadDetailCover table when migrations are applied to the database of
 * Acc_ModelContext, the context named in the DbContext attribute. Up builds the table with its
 * columns, a nonclustered primary key and nine foreign keys, then adds seven single-column indexes
 * and three composite ones. The referenced tables (Acc_Cashier, Acc_Moein, Acc_Tafsil,
 * Acc_Decimal, Acc_Depot, Acc_Product, Acc_ProductVahed) must already exist, and the indexes can
 * only be built after the table exists, so the order of calls inside Up matters. EF Core sorts
 * migrations by the identifier in the Migration attribute to decide when this one runs relative to
 * the others.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CS1591

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221208114344_Add_ViewSanadDetailCover")]
    public partial class Add_ViewSanadDetailCover : Migration
    {
        /// <summary>
        /// Runs when the migration is applied. Each MigrationBuilder call queues an operation that
        /// EF Core turns into SQL Server DDL and runs in the order queued.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Columns with nullable: false need a value on every row. The Guid columns with
            // nullable: true (CreditTafsilGuid, DebitTafsilGuid, CashierGuid, DepotGuid,
            // ProductGuid, VahedGuid) may be NULL, which makes their foreign keys optional. Every
            // decimal column is decimal(18, 3), allowing up to 15 digits before the point and 3
            // after, so the largest storable value is 999999999999999.999. The datetime columns
            // use SQL Server datetime, which stores time in steps of about 3 milliseconds.
            migrationBuilder.CreateTable(
                name: "Acc_ViewSanadDetailCover",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    CreditMoeinGuid = table.Column<Guid>(nullable: false),
                    CreditTafsilGuid = table.Column<Guid>(nullable: true),
                    Date = table.Column<DateTime>(type: "datetime", nullable: false),
                    DecimalGuid = table.Column<Guid>(nullable: false),
                    Row = table.Column<int>(nullable: false),
                    Amount = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    SumAmount = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    DebitMoeinGuid = table.Column<Guid>(nullable: false),
                    Year = table.Column<int>(nullable: false),
                    Month = table.Column<short>(nullable: false),
                    Index = table.Column<int>(nullable: false),
                    DayCodeGuid = table.Column<Guid>(nullable: false),
                    DebitTafsilGuid = table.Column<Guid>(nullable: true),
                    Tedad = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Vazn = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    DecimalCode = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    DecimalExtraCharge = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    DecimalShowType = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    AsGuid = table.Column<string>(nullable: true),
                    AsType = table.Column<string>(nullable: true),
                    Description = table.Column<string>(nullable: true),
                    CashierGuid = table.Column<Guid>(nullable: true),
                    DepotGuid = table.Column<Guid>(nullable: true),
                    ProductGuid = table.Column<Guid>(nullable: true),
                    Time = table.Column<DateTime>(type: "datetime", nullable: true),
                    VahedGuid = table.Column<Guid>(nullable: true),
                    CurWeek = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    _Time = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    DocumentCover = table.Column<Guid>(nullable: false),
                    _TimeMani = table.Column<DateTime>(type: "datetime", nullable: false)
                },
                constraints: table =>
                {
                    // The primary key on Guid is nonclustered because SQL Server allows only one
                    // clustered index per table, and the AsGuid/AsType index created below takes
                    // that slot.
                    table.PrimaryKey("PK_Acc_ViewSanadDetailCover", x => x.Guid)
                        .Annotation("SqlServer:Clustered", false);
                    // Every foreign key uses NoAction for delete and update. SQL Server therefore
                    // rejects deleting a referenced principal row, or changing its key, while rows
                    // here still point at it, and nothing cascades into this table.
                    table.ForeignKey(
                        name: "FK_Acc_ViewSanadDetailCover_Acc_Cashier_CashierGuid",
                        column: x => x.CashierGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                    // CreditMoeinGuid is non-nullable, so every row must reference an existing
                    // Acc_Moein row. No single-column index is created for it because the
                    // CreditItems index below leads with this column.
                    table.ForeignKey(
                        name: "FK_Acc_ViewSanadDetailCover_Acc_Moein_CreditMoeinGuid",
                        column: x => x.CreditMoeinGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Moein",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                    // CreditTafsilGuid is nullable. A NULL skips the check, while any non-null
                    // value must match an Acc_Tafsil Guid.
                    table.ForeignKey(
                        name: "FK_Acc_ViewSanadDetailCover_Acc_Tafsil_CreditTafsilGuid",
                        column: x => x.CreditTafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                    // Acc_Moein is referenced twice, once for the credit side and once for the
                    // debit side. Cascading actions on both keys would give SQL Server multiple
                    // cascade paths from one table, which it refuses, and NoAction on each key
                    // avoids that.
                    table.ForeignKey(
                        name: "FK_Acc_ViewSanadDetailCover_Acc_Moein_DebitMoeinGuid",
                        column: x => x.DebitMoeinGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Moein",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                    // Mirrors the credit-side Tafsil key for the debit side and is likewise
                    // optional.
                    table.ForeignKey(
                        name: "FK_Acc_ViewSanadDetailCover_Acc_Tafsil_DebitTafsilGuid",
                        column: x => x.DebitTafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                    // DecimalGuid is required, so each row must point at an Acc_Decimal row.
                    table.ForeignKey(
                        name: "FK_Acc_ViewSanadDetailCover_Acc_Decimal_DecimalGuid",
                        column: x => x.DecimalGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Decimal",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_Acc_ViewSanadDetailCover_Acc_Depot_DepotGuid",
                        column: x => x.DepotGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Depot",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_Acc_ViewSanadDetailCover_Acc_Product_ProductGuid",
                        column: x => x.ProductGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Product",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                    // Points at Acc_ProductVahed rather than Acc_Product. Like ProductGuid and
                    // DepotGuid, VahedGuid is optional.
                    table.ForeignKey(
                        name: "FK_Acc_ViewSanadDetailCover_Acc_ProductVahed_VahedGuid",
                        column: x => x.VahedGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_ProductVahed",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                });

            // These single-column indexes cover the foreign-key columns that do not lead a
            // composite index. Lookups by them, and the NoAction checks made when a principal row
            // is deleted, can then seek instead of scanning this table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetailCover_CashierGuid",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                column: "CashierGuid");

            // CreditTafsilGuid gets its own index because it is only the second column of the
            // CreditItems index, which cannot serve a seek on it alone.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetailCover_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                column: "CreditTafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetailCover_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                column: "DebitTafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetailCover_DecimalGuid",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                column: "DecimalGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetailCover_DepotGuid",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                column: "DepotGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetailCover_ProductGuid",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                column: "ProductGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetailCover_VahedGuid",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                column: "VahedGuid");

            // This is the table's only clustered index, so rows are stored in AsGuid, AsType
            // order. It is not unique, so several rows may share the same pair.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetailCover_AsGuid_AsType",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                columns: new[] { "AsGuid", "AsType" })
                .Annotation("SqlServer:Clustered", true);

            // Leads with CreditMoeinGuid, then CreditTafsilGuid, then Date. A query filtering on
            // one Moein, optionally narrowed by Tafsil, can read its rows in date order, but a
            // filter on Date alone cannot seek through this index.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetailCover_CreditItems",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                columns: new[] { "CreditMoeinGuid", "CreditTafsilGuid", "Date" })
                .Annotation("SqlServer:Clustered", false);

            // Has the same shape for the debit side, keyed by DebitMoeinGuid, DebitTafsilGuid and
            // Date.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetailCover_DebitItems",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                columns: new[] { "DebitMoeinGuid", "DebitTafsilGuid", "Date" })
                .Annotation("SqlServer:Clustered", false);
        }
    }
}
