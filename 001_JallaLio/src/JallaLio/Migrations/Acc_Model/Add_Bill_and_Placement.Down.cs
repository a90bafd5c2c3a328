/*
 * Reverts the billing and placement schema by dropping the Acc_ bill, placement and relation
 * tables and the PlacementGuid link on Hotel_ReciptDetal. It then renames Acc_Hall and
 * Acc_Facilities back to Hotel_Hall and Hotel_Facilities. Finally it rebuilds the room tables and
 * ties receipt details to rooms through RoomGuid. The steps run in dependency order: constraints
 * that point at a table or column are removed before it, and keys exist before anything references
 * them.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_Bill_and_Placement : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This foreign key references Acc_Placement, so it must go before that table can be
            // dropped; SQL Server refuses to drop a table still referenced by a constraint.
            migrationBuilder.DropForeignKey(
                name: "FK_Hotel_ReciptDetal_Acc_Placement_PlacementGuid",
                schema: "Dbo",
                table: "Hotel_ReciptDetal");

            migrationBuilder.DropTable(
                name: "Acc_BillDetail",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_PlacementFacilitiesRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_TempBill",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_BillMaster",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_Placement",
                schema: "Dbo");

            // The index on PlacementGuid has to be removed before the column itself, since SQL
            // Server will not drop a column that an index still covers.
            migrationBuilder.DropIndex(
                name: "IX_Hotel_ReciptDetal_PlacementGuid",
                schema: "Dbo",
                table: "Hotel_ReciptDetal");

            // Renaming a table does not rename its primary key constraint, so the Acc_ keys are
            // dropped here and recreated under Hotel_ names after the rename.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_Hall",
                schema: "Dbo",
                table: "Acc_Hall");

            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_Facilities",
                schema: "Dbo",
                table: "Acc_Facilities");

            migrationBuilder.DropColumn(
                name: "PlacementGuid",
                schema: "Dbo",
                table: "Hotel_ReciptDetal");

            migrationBuilder.RenameTable(
                name: "Acc_Hall",
                schema: "Dbo",
                newName: "Hotel_Hall",
                newSchema: "Dbo");

            migrationBuilder.RenameTable(
                name: "Acc_Facilities",
                schema: "Dbo",
                newName: "Hotel_Facilities",
                newSchema: "Dbo");

            // The column is non-nullable, so a default is supplied to fill every existing
            // receipt-detail row when the column is added.
            migrationBuilder.AddColumn<Guid>(
                name: "RoomGuid",
                schema: "Dbo",
                table: "Hotel_ReciptDetal",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // The key is restored before Hotel_Room is created, because that table's foreign key
            // to Hotel_Hall.Guid needs a key on the principal column.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Hotel_Hall",
                schema: "Dbo",
                table: "Hotel_Hall",
                column: "Guid");

            migrationBuilder.AddPrimaryKey(
                name: "PK_Hotel_Facilities",
                schema: "Dbo",
                table: "Hotel_Facilities",
                column: "Guid");

            // Each room belongs to a hall through MasterGuid and carries its own nightly price,
            // price multiplier, active flag and Index ordering value.
            migrationBuilder.CreateTable(
                name: "Hotel_Room",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    RoomId = table.Column<int>(type: "int", nullable: false),
                    PricePerNight = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    MasterGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ActionDateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    ActionOperatorId = table.Column<int>(type: "int", nullable: false),
                    PriceMultiplierForWiseUsers = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    IsActive = table.Column<bool>(type: "bit", nullable: false),
                    Index = table.Column<short>(type: "smallint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Hotel_Room", x => x.Guid);
                    table.ForeignKey(
                        name: "FK_Hotel_Room_Hotel_Hall_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Hotel_Hall",
                        principalColumn: "Guid");
                });

            migrationBuilder.CreateTable(
                name: "Hotel_RoomFacilitiesRelation",
                schema: "Dbo",
                columns: table => new
                {
                    RoomGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    FacilitiesGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                });

            // Indexes the new RoomGuid column so receipt-detail lookups and checks against the
            // foreign key added below can use it.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_ReciptDetal_RoomGuid",
                schema: "Dbo",
                table: "Hotel_ReciptDetal",
                column: "RoomGuid");

            // Gives the MasterGuid foreign key an index so lookups of rooms by hall do not scan
            // the table.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_Room_MasterGuid",
                schema: "Dbo",
                table: "Hotel_Room",
                column: "MasterGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Hotel_RoomFacilitiesRelation_FacilitiesGuid",
                schema: "Dbo",
                table: "Hotel_RoomFacilitiesRelation",
                column: "FacilitiesGuid");

            // Added only now because Hotel_Room and its Guid key must already exist before a
            // receipt detail can reference a room.
            migrationBuilder.AddForeignKey(
                name: "FK_Hotel_ReciptDetal_Hotel_Room_RoomGuid",
                schema: "Dbo",
                table: "Hotel_ReciptDetal",
                column: "RoomGuid",
                principalSchema: "Dbo",
                principalTable: "Hotel_Room",
                principalColumn: "Guid");
        }
    }
}
