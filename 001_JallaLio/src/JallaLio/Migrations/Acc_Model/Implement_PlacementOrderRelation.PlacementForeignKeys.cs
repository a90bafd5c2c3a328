/*
 * Creates the join table that links placements to orders many-to-many, where each row pairs one
 * placement Guid with one order Guid and both must match existing rows in the Dbo schema's
 * placement and order tables.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Implement_PlacementOrderRelation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both columns are non-nullable, so a link row cannot exist without both a placement
            // and an order.
            migrationBuilder.CreateTable(
                name: "Acc_PlacementOrderRelation",
                columns: table => new
                {
                    PlacementGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    OrderGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key over both Guids lets each placement-order pair appear only
                    // once, so inserting a duplicate pair fails.
                    table.PrimaryKey("PK_Acc_PlacementOrderRelation", x => new { x.PlacementGuid, x.OrderGuid });
                    // No onDelete action is given, so EF Core's default of no action applies: an
                    // order that still has link rows cannot be deleted until those rows are
                    // removed.
                    table.ForeignKey(
                        name: "FK_Acc_PlacementOrderRelation_Acc_Order_OrderGuid",
                        column: x => x.OrderGuid,
                        principalTable: "Acc_Order",
                        principalColumn: "Guid",
                        principalSchema: "Dbo");
                    // The placement side follows the same rule: every link row for a placement
                    // must be removed before that placement can be deleted.
                    table.ForeignKey(
                        name: "FK_Acc_PlacementOrderRelation_Acc_Placement_PlacementGuid",
                        column: x => x.PlacementGuid,
                        principalTable: "Acc_Placement",
                        principalColumn: "Guid",
                        principalSchema: "Dbo");
                });
        }
    }
}
