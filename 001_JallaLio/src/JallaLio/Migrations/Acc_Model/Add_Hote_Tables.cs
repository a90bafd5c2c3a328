/*
 * Extends an accounting schema and adds hotel tables, as the Up step of an Entity Framework Core
 * migration. Three tables (Acc_ViewSanadDetailCover, Acc_ViewSanadDetail and Acc_SanadDet) each
 * gain three nullable Guid columns, and Acc_MoeinTafsilLevelRelations gains a required Level
 * column. Six Hotel_ tables follow, each created after any table its foreign keys point at: halls
 * before rooms, receipts and rooms before receipt details, facilities and rooms before room
 * facilities. Indexes are then built on the new reference columns, and foreign keys to Acc_Tafsil
 * are attached last, once their columns exist. Every foreign key here uses
 * ReferentialAction.NoAction, so a referenced row cannot be deleted while another row still points
 * at it.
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
    [Migration("20230227124648_Add_Hote_Tables")]
    public partial class Add_Hote_Tables : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so rows already in the table get NULL and need no default
            // value. That NULL also lets those rows pass the Acc_Tafsil foreign key that is
            // attached to this column at the end of the method.
            migrationBuilder.AddColumn<Guid>(
                name: "TafsilGuid2",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                nullable: true);

            // Same shape as TafsilGuid2. It stays nullable for the same reason: existing rows keep
            // NULL until code fills the column.
            migrationBuilder.AddColumn<Guid>(
                name: "TafsilGuid3",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                nullable: true);

            // The third of three parallel reference columns on this table. All three point at
            // Acc_Tafsil once the foreign keys at the end of the method are added.
            migrationBuilder.AddColumn<Guid>(
                name: "TafsilGuid4",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                nullable: true);

            // Repeats the TafsilGuid2–4 trio on Acc_ViewSanadDetail. Same types, same nullability
            // and same later foreign keys, so these tables stay in step.
            migrationBuilder.AddColumn<Guid>(
                name: "TafsilGuid2",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "TafsilGuid3",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "TafsilGuid4",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                nullable: true);

            // The trio is added a third time, here on Acc_SanadDet, again nullable so existing
            // rows remain valid.
            migrationBuilder.AddColumn<Guid>(
                name: "TafsilGuid2",
                schema: "Dbo",
                table: "Acc_SanadDet",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "TafsilGuid3",
                schema: "Dbo",
                table: "Acc_SanadDet",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "TafsilGuid4",
                schema: "Dbo",
                table: "Acc_SanadDet",
                nullable: true);

            // Adding a NOT NULL column to a table that already has rows needs a value for those
            // rows. The server-side default 1 supplies it, so each existing relation gets Level 1
            // and new inserts that omit Level also get 1.
            migrationBuilder.AddColumn<short>(
                name: "Level",
                schema: "Dbo",
                table: "Acc_MoeinTafsilLevelRelations",
                nullable: false,
                defaultValueSql: "((1))");

            // Hotel_Facilities has no foreign keys, so it can be created first.
            // Hotel_RoomFacilities references it later. Cost as decimal(18, 3) holds at most 15
            // digits before the point and 3 after.
            migrationBuilder.CreateTable(
                name: "Hotel_Facilities",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Name = table.Column<string>(maxLength: 500, nullable: true),
                    Cost = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    DateFromSol = table.Column<DateTime>(type: "datetime", nullable: false),
                    IsNeed = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    // Guid is the key column, and no default SQL is set for it here. An insert
                    // therefore has to carry the key value itself; Entity Framework Core can
                    // generate it on the client side.
                    table.PrimaryKey("PK_Hotel_Facilities", x => x.Guid);
                });

            // Hotel_Hall must exist before Hotel_Room, whose MasterGuid foreign key targets this
            // table's Guid. Its own MasterGuid is nullable and gets no constraint in this
            // migration.
            migrationBuilder.CreateTable(
                name: "Hotel_Hall",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    DateFromSol = table.Column<DateTime>(type: "datetime", nullable: false),
                    IsReserved = table.Column<bool>(nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: true),
                    Name = table.Column<string>(maxLength: 500, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Hotel_Hall", x => x.Guid);
                });

            // Hotel_Recipt points at Acc_Tafsil through CustomerGuid and at Acc_Order through
            // OrderGuid. Both tables must already be in the Dbo schema. Both columns are
            // non-nullable, so every receipt needs an existing customer row and an existing order
            // row.
            migrationBuilder.CreateTable(
                name: "Hotel_Recipt",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Number = table.Column<int>(nullable: false),
                    Amount = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    CustomerGuid = table.Column<Guid>(nullable: false),
                    Discound = table.Column<int>(nullable: false),
                    DiscoudAmount = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    OrderGuid = table.Column<Guid>(nullable: false),
                    PeymentMode = table.Column<string>(nullable: true),
                    DateFromSol = table.Column<DateTime>(type: "datetime", nullable: false),
                    IsCancel = table.Column<bool>(nullable: false),
                    Comp = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // The receipt's Guid key is what Hotel_ReciptDetal.MasterGuid refers to
                    // further down.
                    table.PrimaryKey("PK_Hotel_Recipt", x => x.Guid);
                    // With NoAction, deleting an Acc_Tafsil row that is still used as a receipt
                    // customer fails instead of cascading or clearing the column.
                    table.ForeignKey(
                        name: "FK_Hotel_Recipt_Acc_Tafsil_CustomerGuid",
                        column: x => x.CustomerGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // Same no-action rule for orders: an Acc_Order row cannot be removed while any
                    // receipt references it.
                    table.ForeignKey(
                        name: "FK_Hotel_Recipt_Acc_Order_OrderGuid",
                        column: x => x.OrderGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Order",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // Each room must belong to a hall, because MasterGuid is non-nullable here, unlike
            // Hotel_Hall.MasterGuid. Cost is stored as int, whereas Hotel_Facilities.Cost and the
            // receipt amounts use decimal(18, 3).
            migrationBuilder.CreateTable(
                name: "Hotel_Room",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    DateFromSol = table.Column<DateTime>(type: "datetime", nullable: false),
                    IsCancel = table.Column<bool>(nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    Number = table.Column<int>(nullable: false),
                    Status = table.Column<short>(nullable: false),
                    Cost = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Hotel_Room", x => x.Guid);
                    // A hall with rooms cannot be deleted until those rooms are removed or moved
                    // to another hall.
                    table.ForeignKey(
                        name: "FK_Hotel_Room_Hotel_Hall_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Hotel_Hall",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // Receipt details need both Hotel_Recipt and Hotel_Room to exist first, because they
            // reference both. Every detail row requires a parent receipt and a room, since both
            // columns are non-nullable.
            migrationBuilder.CreateTable(
                name: "Hotel_ReciptDetal",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    CalcDateGre = table.Column<DateTime>(type: "datetime", nullable: false),
                    CalcDateSol = table.Column<DateTime>(type: "datetime", nullable: false),
                    Amount = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    CalcAmount = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    TotalCalcAmount = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    RoomGuid = table.Column<Guid>(nullable: false),
                    DateFromSol = table.Column<DateTime>(type: "datetime", nullable: false),
                    IsNeed = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Hotel_ReciptDetal", x => x.Guid);
                    // NoAction here means a receipt cannot be deleted while detail rows point at
                    // it. Delete the details first.
                    table.ForeignKey(
                        name: "FK_Hotel_ReciptDetal_Hotel_Recipt_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Hotel_Recipt",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // A room referenced by any receipt detail cannot be deleted, which keeps each
                    // detail tied to an existing room.
                    table.ForeignKey(
                        name: "FK_Hotel_ReciptDetal_Hotel_Room_RoomGuid",
                        column: x => x.RoomGuid,
                        principalSchema: "Dbo",
                        principalTable: "Hotel_Room",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // Links rooms to facilities through its own Guid key. No unique constraint covers the
            // (FacilitiesGuid, RoomGuid) pair, so the same room–facility pair may be stored more
            // than once.
            migrationBuilder.CreateTable(
                name: "Hotel_RoomFacilities",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    FacilitiesGuid = table.Column<Guid>(nullable: false),
                    RoomGuid = table.Column<Guid>(nullable: false),
                    DateFromSol = table.Column<DateTime>(type: "datetime", nullable: false),
                    IsCancel = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    // The link row has its own key rather than a composite key of the two
                    // references. Two rows for one pair therefore differ only by Guid.
                    table.PrimaryKey("PK_Hotel_RoomFacilities", x => x.Guid);
                    // A facility still linked to any room cannot be deleted.
                    table.ForeignKey(
                        name: "FK_Hotel_RoomFacilities_Hotel_Facilities_FacilitiesGuid",
                        column: x => x.FacilitiesGuid,
                        principalSchema: "Dbo",
                        principalTable: "Hotel_Facilities",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // Likewise, a room with facility links cannot be deleted until those links are
                    // removed.
                    table.ForeignKey(
                        name: "FK_Hotel_RoomFacilities_Hotel_Room_RoomGuid",
                        column: x => x.RoomGuid,
                        principalSchema: "Dbo",
                        principalTable: "Hotel_Room",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // Indexes on the new reference columns are created only after the columns exist. They
            // are non-unique, so many rows may share one Tafsil value or hold NULL.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetailCover_TafsilGuid2",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                column: "TafsilGuid2");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetailCover_TafsilGuid3",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                column: "TafsilGuid3");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetailCover_TafsilGuid4",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                column: "TafsilGuid4");

            // Same per-column index set for Acc_ViewSanadDetail, one index per TafsilGuid column.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetail_TafsilGuid2",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                column: "TafsilGuid2");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetail_TafsilGuid3",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                column: "TafsilGuid3");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetail_TafsilGuid4",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                column: "TafsilGuid4");

            // Acc_SanadDet gets matching indexes, which supports lookups by each reference and the
            // checks made when an Acc_Tafsil row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_SanadDet_TafsilGuid2",
                schema: "Dbo",
                table: "Acc_SanadDet",
                column: "TafsilGuid2");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_SanadDet_TafsilGuid3",
                schema: "Dbo",
                table: "Acc_SanadDet",
                column: "TafsilGuid3");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_SanadDet_TafsilGuid4",
                schema: "Dbo",
                table: "Acc_SanadDet",
                column: "TafsilGuid4");

            // The ForeignKey calls inside CreateTable do not create indexes, so the hotel
            // reference columns are indexed separately here.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_Recipt_CustomerGuid",
                schema: "Dbo",
                table: "Hotel_Recipt",
                column: "CustomerGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Hotel_Recipt_OrderGuid",
                schema: "Dbo",
                table: "Hotel_Recipt",
                column: "OrderGuid");

            // Indexing MasterGuid speeds up fetching a receipt's detail rows and the no-action
            // check made when a receipt is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_ReciptDetal_MasterGuid",
                schema: "Dbo",
                table: "Hotel_ReciptDetal",
                column: "MasterGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Hotel_ReciptDetal_RoomGuid",
                schema: "Dbo",
                table: "Hotel_ReciptDetal",
                column: "RoomGuid");

            // Supports listing the rooms of a hall and the check made when a hall is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_Room_MasterGuid",
                schema: "Dbo",
                table: "Hotel_Room",
                column: "MasterGuid");

            // Both columns of the room–facility link are indexed separately, so lookups can start
            // from either side.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_RoomFacilities_FacilitiesGuid",
                schema: "Dbo",
                table: "Hotel_RoomFacilities",
                column: "FacilitiesGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Hotel_RoomFacilities_RoomGuid",
                schema: "Dbo",
                table: "Hotel_RoomFacilities",
                column: "RoomGuid");

            // Foreign keys are attached after the columns and their indexes exist. Existing rows
            // hold NULL in these columns and NULL is not checked, so creating the constraint
            // succeeds; any non-NULL value written later must match an Acc_Tafsil Guid.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_SanadDet_Acc_Tafsil_TafsilGuid2",
                schema: "Dbo",
                table: "Acc_SanadDet",
                column: "TafsilGuid2",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // Same constraint for TafsilGuid3 on Acc_SanadDet, with no cascading on delete.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_SanadDet_Acc_Tafsil_TafsilGuid3",
                schema: "Dbo",
                table: "Acc_SanadDet",
                column: "TafsilGuid3",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // TafsilGuid4 completes the trio for Acc_SanadDet. All three columns then reference
            // Acc_Tafsil independently.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_SanadDet_Acc_Tafsil_TafsilGuid4",
                schema: "Dbo",
                table: "Acc_SanadDet",
                column: "TafsilGuid4",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // The same three constraints are repeated for Acc_ViewSanadDetail, beginning with
            // TafsilGuid2.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ViewSanadDetail_Acc_Tafsil_TafsilGuid2",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                column: "TafsilGuid2",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // An Acc_Tafsil row referenced through TafsilGuid3 here cannot be deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ViewSanadDetail_Acc_Tafsil_TafsilGuid3",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                column: "TafsilGuid3",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // Completes the Acc_ViewSanadDetail constraints.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ViewSanadDetail_Acc_Tafsil_TafsilGuid4",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                column: "TafsilGuid4",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // The last group covers Acc_ViewSanadDetailCover, mirroring the other two tables
            // column by column.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ViewSanadDetailCover_Acc_Tafsil_TafsilGuid2",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                column: "TafsilGuid2",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // A TafsilGuid3 value on this table must match an existing Acc_Tafsil Guid or be NULL.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ViewSanadDetailCover_Acc_Tafsil_TafsilGuid3",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                column: "TafsilGuid3",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // After this final constraint, the nine TafsilGuid2–4 columns across the three tables
            // each reference Acc_Tafsil with no-action delete behavior.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ViewSanadDetailCover_Acc_Tafsil_TafsilGuid4",
                schema: "Dbo",
                table: "Acc_ViewSanadDetailCover",
                column: "TafsilGuid4",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
