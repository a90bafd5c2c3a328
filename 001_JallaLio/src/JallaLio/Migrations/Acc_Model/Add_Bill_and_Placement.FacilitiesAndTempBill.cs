/*
 * Extends a database schema with an Entity Framework Core migration. Its Up step makes sure two
 * schemas exist and then creates three link tables. Each table has exactly two non-null
 * uniqueidentifier columns, which together form a composite primary key. Each column is also a
 * foreign key to the Guid column of an existing table in the Dbo schema. The tables record
 * many-to-many pairings of placements with facilities, orders with placements, and rooms with
 * facilities. The referenced tables are not created here, so they must already exist when Up runs.
 */
using System;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_Bill_and_Placement : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // EnsureSchema creates the schema only when it is absent, so running against a
            // database that already has it does not fail; every foreign key below names Dbo as its
            // principal schema.
            migrationBuilder.EnsureSchema(
                name: "Dbo");

            migrationBuilder.EnsureSchema(
                name: "Monitor");

            migrationBuilder.CreateTable(
                name: "Acc_PlacementFacilitiesRelation",
                columns: table => new
                {
                    PlacementGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    FacilitiesGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // PlacementGuid comes first in the key and each pair is unique: placement P
                    // with facility F1 and P with F2 give two rows, but adding P with F1 a second
                    // time is rejected.
                    table.PrimaryKey("PK_Acc_PlacementFacilitiesRelation", x => new { x.PlacementGuid, x.FacilitiesGuid });
                    // No onDelete is passed, so the builder's default NoAction applies: deleting a
                    // facility fails while a link row still refers to it.
                    table.ForeignKey(
                        name: "FK_Acc_PlacementFacilitiesRelation_Acc_Facilities_FacilitiesGuid",
                        column: x => x.FacilitiesGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Facilities",
                        principalColumn: "Guid");
                    table.ForeignKey(
                        name: "FK_Acc_PlacementFacilitiesRelation_Acc_Placement_PlacementGuid",
                        column: x => x.PlacementGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Placement",
                        principalColumn: "Guid");
                });

            migrationBuilder.CreateTable(
                name: "Acc_TempBill",
                columns: table => new
                {
                    OrderGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    PlacementGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // One row per order and placement pair, so a single order may be linked to
                    // several placements.
                    table.PrimaryKey("PK_Acc_TempBill", x => new { x.OrderGuid, x.PlacementGuid });
                    table.ForeignKey(
                        name: "FK_Acc_TempBill_Acc_Order_OrderGuid",
                        column: x => x.OrderGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Order",
                        principalColumn: "Guid");
                    // The default NoAction delete rule applies here too, so a placement cannot be
                    // deleted while this table still refers to it.
                    table.ForeignKey(
                        name: "FK_Acc_TempBill_Acc_Placement_PlacementGuid",
                        column: x => x.PlacementGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Placement",
                        principalColumn: "Guid");
                });

            migrationBuilder.CreateTable(
                name: "Hotel_RoomFacilitiesRelation",
                columns: table => new
                {
                    RoomGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    FacilitiesGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // Follows the same composite-key and foreign-key pattern as the placement link
                    // table, but points at the hotel room and hotel facility tables.
                    table.PrimaryKey("PK_Hotel_RoomFacilitiesRelation", x => new { x.RoomGuid, x.FacilitiesGuid });
                    table.ForeignKey(
                        name: "FK_Hotel_RoomFacilitiesRelation_Hotel_Facilities_FacilitiesGuid",
                        column: x => x.FacilitiesGuid,
                        principalSchema: "Dbo",
                        principalTable: "Hotel_Facilities",
                        principalColumn: "Guid");
                    table.ForeignKey(
                        name: "FK_Hotel_RoomFacilitiesRelation_Hotel_Room_RoomGuid",
                        column: x => x.RoomGuid,
                        principalSchema: "Dbo",
                        principalTable: "Hotel_Room",
                        principalColumn: "Guid");
                });
        }
    }
}
