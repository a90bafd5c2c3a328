/*
 * Adds two related tables to the Dbo schema as an EF Core migration bound to Acc_ModelContext: a
 * master table tied to a cashier, and a detail table tied to the master, a depot and a product. Up
 * creates the master before the detail, because the detail's MasterGuid foreign key needs its
 * target table to exist. It then indexes every foreign key column. Down removes the tables in the
 * reverse order.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221006102511_Add_TolidSummary")]
    public partial class Add_TolidSummary : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No database default is declared for Guid, so each insert must supply the key value.
            // The datetime columns use the SQL Server datetime type, which is coarser than .NET
            // DateTime. Description is non-nullable, so a row with no text must store an empty
            // string rather than null.
            migrationBuilder.CreateTable(
                name: "Acc_TolidSummary",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    DateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    InsertDateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    CashierGuid = table.Column<Guid>(nullable: false),
                    FQuantityDecimalCount = table.Column<int>(nullable: false),
                    Description = table.Column<string>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_TolidSummary", x => x.Guid);
                    // NoAction means the database rejects deleting a cashier while any master row
                    // still points at it. Nothing cascades.
                    table.ForeignKey(
                        name: "FK_Acc_TolidSummary_Acc_Cashier_CashierGuid",
                        column: x => x.CashierGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // The three quantity columns are decimal(18, 3), which holds 15 integer digits and 3
            // fractional digits. For example, 12.3456 is stored as 12.346.
            migrationBuilder.CreateTable(
                name: "TolidSummaryDetail",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    DateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    ProductGuid = table.Column<Guid>(nullable: false),
                    DepotGuid = table.Column<Guid>(nullable: false),
                    CashierID = table.Column<Guid>(nullable: true),
                    IncomeQuantity = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    OutcomeQuantity = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    FQuantity = table.Column<decimal>(type: "decimal(18, 3)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TolidSummaryDetail", x => x.Guid);
                    table.ForeignKey(
                        name: "FK_TolidSummaryDetail_Acc_Depot_DepotGuid",
                        column: x => x.DepotGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Depot",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // Because this key also uses NoAction, a master row can be deleted only after
                    // all of its detail rows are removed.
                    table.ForeignKey(
                        name: "FK_TolidSummaryDetail_Acc_TolidSummary_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_TolidSummary",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_TolidSummaryDetail_Acc_Product_ProductGuid",
                        column: x => x.ProductGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Product",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // There is one non-unique index per foreign key column. These indexes support joins
            // from child to parent and the key checks made when parent rows are deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_TolidSummary_CashierGuid",
                schema: "Dbo",
                table: "Acc_TolidSummary",
                column: "CashierGuid");

            migrationBuilder.CreateIndex(
                name: "IX_TolidSummaryDetail_DepotGuid",
                schema: "Dbo",
                table: "TolidSummaryDetail",
                column: "DepotGuid");

            migrationBuilder.CreateIndex(
                name: "IX_TolidSummaryDetail_MasterGuid",
                schema: "Dbo",
                table: "TolidSummaryDetail",
                column: "MasterGuid");

            migrationBuilder.CreateIndex(
                name: "IX_TolidSummaryDetail_ProductGuid",
                schema: "Dbo",
                table: "TolidSummaryDetail",
                column: "ProductGuid");
        }

        /// <summary>
        /// Dropping the tables also drops their indexes and foreign keys, so Down needs no separate
        /// DropIndex calls.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The detail table must go first. Dropping Acc_TolidSummary while the MasterGuid
            // foreign key still references it would fail.
            migrationBuilder.DropTable(
                name: "TolidSummaryDetail",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_TolidSummary",
                schema: "Dbo");
        }
    }
}
