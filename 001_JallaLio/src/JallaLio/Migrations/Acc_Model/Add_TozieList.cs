/*
 * Entity Framework Core migration that adds a master table, Acc_TozieList, and a child table,
 * Acc_TozieListDetails, in the Dbo schema. Each master row must point at an existing Acc_Cashier
 * row, and each detail row at an existing master row. Up creates the tables parent first and then
 * indexes both foreign-key columns; Down drops them child first.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220611082525_Add_TozieList")]
    public partial class Add_TozieList : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The master table must be created before the details table, because the details
            // table's foreign key below names this table as its principal.
            migrationBuilder.CreateTable(
                name: "Acc_TozieList",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    DateShamsi = table.Column<DateTime>(type: "datetime", nullable: false),
                    TimeShamsi = table.Column<int>(nullable: false),
                    DateMiladi = table.Column<DateTime>(type: "datetime", nullable: false),
                    ShiftString = table.Column<string>(maxLength: 250, nullable: false),
                    OnvanAnbar = table.Column<string>(maxLength: 250, nullable: true),
                    OnvanBahreBardar = table.Column<string>(maxLength: 250, nullable: true),
                    OnvanNagelandeHamlBare = table.Column<string>(maxLength: 250, nullable: true),
                    OnvanDarjePakateBandi = table.Column<string>(maxLength: 500, nullable: true),
                    CashierGuid = table.Column<Guid>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_TozieList", x => x.Guid);
                    // The Acc_Cashier table must already exist. With NoAction, deleting a cashier
                    // that is still referenced here is rejected by the database rather than
                    // cascading to these rows.
                    table.ForeignKey(
                        name: "FK_Acc_TozieList_Acc_Cashier_CashierGuid",
                        column: x => x.CashierGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // Each detail row belongs to exactly one master row through the non-nullable
            // MasterGuid column.
            migrationBuilder.CreateTable(
                name: "Acc_TozieListDetails",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    Datetime = table.Column<DateTime>(type: "datetime", nullable: false),
                    PersonnelGuid = table.Column<Guid>(nullable: false),
                    Tedad = table.Column<short>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_TozieListDetails", x => x.Guid);
                    // Here too NoAction applies, so a master row cannot be deleted while detail
                    // rows still reference it; the details have to be removed first.
                    table.ForeignKey(
                        name: "FK_Acc_TozieListDetails_Acc_TozieList_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_TozieList",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // Indexes on the foreign-key columns let lookups and joins by CashierGuid or
            // MasterGuid avoid scanning the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_TozieList_CashierGuid",
                schema: "Dbo",
                table: "Acc_TozieList",
                column: "CashierGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_TozieListDetails_MasterGuid",
                schema: "Dbo",
                table: "Acc_TozieListDetails",
                column: "MasterGuid");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The order is the reverse of Up: dropping the master table first would fail while the
            // details table's foreign key still references it.
            migrationBuilder.DropTable(
                name: "Acc_TozieListDetails",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_TozieList",
                schema: "Dbo");
        }
    }
}
