/*
 * Reverses a schema change on accounting tables in the Dbo schema. It removes the Serial column
 * from Acc_SanadDet and puts back that table's MasterSanad and MasterType columns. It then
 * rebuilds the Acc_ConnectedSanad_Det table with five foreign keys and one index per foreign key
 * column. EF Core calls Down when the database is rolled back past this migration. Only the
 * structure returns: Serial values are discarded and the rebuilt table starts with no rows.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Fix_SanadDetail_And_Remove_SanadConnected : Migration
    {
        /// <summary>
        /// The steps run in the order written, so the table has to be created before the indexes
        /// that target it.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {

            // Dropping the column deletes the value it held for every Acc_SanadDet row.
            migrationBuilder.DropColumn(
                name: "Serial",
                schema: "Dbo",
                table: "Acc_SanadDet");

            // The column is non-nullable, so every existing row is filled with the given default.
            // No foreign key is added for it here, unlike the same-named column in the recreated
            // table.
            migrationBuilder.AddColumn<Guid>(
                name: "MasterSanad",
                schema: "Dbo",
                table: "Acc_SanadDet",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // As above, the non-nullable column gets a default, so existing rows receive 0 as
            // MasterType.
            migrationBuilder.AddColumn<short>(
                name: "MasterType",
                schema: "Dbo",
                table: "Acc_SanadDet",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0);

            // SanadGuid and Description are the only nullable columns, so inserts must supply
            // every other value. Row is stored as float and Order as int.
            migrationBuilder.CreateTable(
                name: "Acc_ConnectedSanad_Det",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    MoeinGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Status = table.Column<short>(type: "smallint", nullable: false),
                    Debit = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Credit = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    SanadGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DecimalGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    MasterGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    MasterType = table.Column<short>(type: "smallint", nullable: false),
                    MasterCreateDateTimeJalali = table.Column<DateTime>(type: "datetime", nullable: false),
                    MasterSanad = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Row = table.Column<double>(type: "float", nullable: false),
                    Order = table.Column<int>(type: "int", nullable: false),
                    TafsilGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // The Guid column alone identifies a row.
                    table.PrimaryKey("PK_Acc_ConnectedSanad_Det", x => x.Guid);
                    // With NoAction, deleting an Acc_Decimal row fails while any detail row still
                    // points at it. Nothing is cascaded.
                    table.ForeignKey(
                        name: "FK_Acc_ConnectedSanad_Det_Acc_Decimal_DecimalGuid",
                        column: x => x.DecimalGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Decimal",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // MasterGuid points at Acc_Order with the same restricting rule, so an order
                    // row cannot be removed while details reference it.
                    table.ForeignKey(
                        name: "FK_Acc_ConnectedSanad_Det_Acc_Order_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Order",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // MasterSanad links each detail to its Acc_Sanad row, and deleting that Sanad
                    // is likewise blocked.
                    table.ForeignKey(
                        name: "FK_Acc_ConnectedSanad_Det_Acc_Sanad_MasterSanad",
                        column: x => x.MasterSanad,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Sanad",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // MoeinGuid is required and restricted in the same way against Acc_Moein.
                    table.ForeignKey(
                        name: "FK_Acc_ConnectedSanad_Det_Acc_Moein_MoeinGuid",
                        column: x => x.MoeinGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Moein",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // TafsilGuid is also non-nullable, so every detail row must name an existing
                    // Acc_Tafsil row.
                    table.ForeignKey(
                        name: "FK_Acc_ConnectedSanad_Det_Acc_Tafsil_TafsilGuid",
                        column: x => x.TafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // Each index covers one foreign key column, so lookups by that key and the delete
            // checks above do not need to scan the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ConnectedSanad_Det_DecimalGuid",
                schema: "Dbo",
                table: "Acc_ConnectedSanad_Det",
                column: "DecimalGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ConnectedSanad_Det_MasterGuid",
                schema: "Dbo",
                table: "Acc_ConnectedSanad_Det",
                column: "MasterGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ConnectedSanad_Det_MasterSanad",
                schema: "Dbo",
                table: "Acc_ConnectedSanad_Det",
                column: "MasterSanad");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ConnectedSanad_Det_MoeinGuid",
                schema: "Dbo",
                table: "Acc_ConnectedSanad_Det",
                column: "MoeinGuid");

            // This last index, on TafsilGuid, completes the set: each of the five foreign key
            // columns now has its own index.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ConnectedSanad_Det_TafsilGuid",
                schema: "Dbo",
                table: "Acc_ConnectedSanad_Det",
                column: "TafsilGuid");
        }
    }
}
