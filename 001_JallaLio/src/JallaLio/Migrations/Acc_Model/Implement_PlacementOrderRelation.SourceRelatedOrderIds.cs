/*
 * An Entity Framework Core migration that adds a table where each row links a source
 * PlacementOrder row to a related PlacementOrder row, with a relation type, both order codes, the
 * date and time the relation was added, and a row version. Up creates the table, its two foreign
 * keys and an index on each key column. Down drops the table, which also removes its keys, indexes
 * and all relation rows.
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
    [Migration("20240828112040_Implement_PlacementOrderRelation")]
    public partial class Implement_PlacementOrderRelation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The identity column numbers rows from 1 in steps of 1. SQL Server updates the
            // rowversion column on every write, so EF can detect concurrent edits.
            migrationBuilder.CreateTable(
                name: "PlacementOrderRelation",
                columns: table => new
                {
                    PlacementOrderRelationID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    RelationType = table.Column<byte>(type: "tinyint", nullable: false, comment: "0 - AccessoryOf, 1 - Variantof, 2 - ModelOf"),
                    SourceOrderCode = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    RelatedOrderCode = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    SourceOrderID = table.Column<int>(type: "int", nullable: false),
                    RelatedOrderID = table.Column<int>(type: "int", nullable: false),
                    AddingDateOfRelation = table.Column<DateTime>(type: "datetime2", nullable: false),
                    AddingTimeOfRelation = table.Column<TimeSpan>(type: "time", nullable: false),
                    Version = table.Column<byte[]>(type: "rowversion", rowVersion: true, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PlacementOrderRelation", x => x.PlacementOrderRelationID);
                    // Both keys point at PlacementOrder. With Restrict, a PlacementOrder row can't
                    // be deleted while any relation row names it as source or related. Cascade on
                    // both keys would give SQL Server two cascade paths to one table, which it
                    // rejects.
                    table.ForeignKey(
                        name: "FK_PlacementOrderRelation_PlacementOrder_RelatedOrderID",
                        column: x => x.RelatedOrderID,
                        principalTable: "PlacementOrder",
                        principalColumn: "PlacementOrderID",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_PlacementOrderRelation_PlacementOrder_SourceOrderID",
                        column: x => x.SourceOrderID,
                        principalTable: "PlacementOrder",
                        principalColumn: "PlacementOrderID",
                        onDelete: ReferentialAction.Restrict);
                },
                comment: "Represent different types of orders");

            // The two indexes let lookups run from either side of a relation. They also speed up
            // the reference checks SQL Server runs when a PlacementOrder row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_PlacementOrderRelation_RelatedOrderID",
                table: "PlacementOrderRelation",
                column: "RelatedOrderID");

            migrationBuilder.CreateIndex(
                name: "IX_PlacementOrderRelation_SourceOrderID",
                table: "PlacementOrderRelation",
                column: "SourceOrderID");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Only the relation table is dropped; the PlacementOrder table and its rows stay as
            // they are.
            migrationBuilder.DropTable(
                name: "PlacementOrderRelation");
        }
    }
}
