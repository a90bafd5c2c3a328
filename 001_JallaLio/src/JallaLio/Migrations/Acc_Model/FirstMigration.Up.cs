/*
 * Creates four SQL Server tables when the migration is applied. Two of them pair an int WordId
 * with an EntityGuid. One stores a price per pair of GUIDs. One links products to depots through
 * foreign keys into the Dbo schema. The Acc_Depot and Acc_Product tables must already exist when
 * this runs.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class FirstMigration : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The composite key allows each (WordId, EntityGuid) pair only once, while one word
            // may map to many entities and one entity to many words.
            migrationBuilder.CreateTable(
                name: "Acc_IxProductT7Field",
                columns: table => new
                {
                    WordId = table.Column<int>(type: "int", nullable: false),
                    EntityGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_IxProductT7Field", x => new { x.WordId, x.EntityGuid });
                });

            // This table has the same shape and key rule as the previous one, under a separate
            // name.
            migrationBuilder.CreateTable(
                name: "Acc_IxProductT8Field",
                columns: table => new
                {
                    WordId = table.Column<int>(type: "int", nullable: false),
                    EntityGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_IxProductT8Field", x => new { x.WordId, x.EntityGuid });
                });

            migrationBuilder.CreateTable(
                name: "Acc_LastPrice",
                columns: table => new
                {
                    PrdGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TafsilGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    FollowCode = table.Column<string>(type: "nvarchar(50)", nullable: true),
                    PriceUnitGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    UnitPrice = table.Column<decimal>(type: "decimal(18,2)", nullable: false)
                },
                constraints: table =>
                {
                    // The key lists TafsilGuid first, so the key's index is ordered by TafsilGuid
                    // and holds at most one price row per (TafsilGuid, PrdGuid) pair.
                    table.PrimaryKey("PK_Acc_LastPrice", x => new { x.TafsilGuid, x.PrdGuid });
                });

            migrationBuilder.CreateTable(
                name: "Acc_PrdAnbarRelation",
                columns: table => new
                {
                    PrdGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    AnbarGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    MinOfOrder = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    DefaultPrdAnbar = table.Column<bool>(type: "bit", nullable: false),
                    MaxOfOrder = table.Column<decimal>(type: "decimal(18,4)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_PrdAnbarRelation", x => new { x.PrdGuid, x.AnbarGuid });
                    // With NoAction, deleting a depot that still has relation rows fails at the
                    // database instead of removing those rows.
                    table.ForeignKey(
                        name: "FK_Acc_PrdAnbarRelation_Acc_Depot_AnbarGuid",
                        column: x => x.AnbarGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Depot",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // The same rule applies to products, so their relation rows must be deleted
                    // before the product itself.
                    table.ForeignKey(
                        name: "FK_Acc_PrdAnbarRelation_Acc_Product_PrdGuid",
                        column: x => x.PrdGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Product",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });
        }
    }
}
