/*
 * Entity Framework Core migration that creates, and on rollback removes, a master table Acc_TTMS
 * and a detail table Acc_TTMSDetail in the Dbo schema for Acc_ModelContext. Up builds the master
 * first, then the detail table, whose MasterGuid column references the master's Guid key, then an
 * index on that column. Down drops the tables in reverse order, so the foreign key never points at
 * a missing table.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221103115625_Add_TTMS")]
    public partial class Add_TTMS : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "Acc_TTMS",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    AddTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    PostingTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    NoSerie = table.Column<string>(nullable: true),
                    No = table.Column<int>(nullable: false),
                    LocalIdentifier = table.Column<short>(nullable: false),
                    DocumentLocalIdentifier = table.Column<short>(nullable: false)
                },
                constraints: table =>
                {
                    // Rows are keyed by Guid, and no database default is configured for it, so
                    // each insert has to supply the value.
                    table.PrimaryKey("PK_Acc_TTMS", x => x.Guid);
                });

            migrationBuilder.CreateTable(
                name: "Acc_TTMSDetail",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    AddTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    ToolGuid = table.Column<Guid>(nullable: false),
                    Qty = table.Column<short>(nullable: false),
                    Comment = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_TTMSDetail", x => x.Guid);
                    // NoAction on delete and update makes the database reject deleting or
                    // re-keying a master row that still has detail rows, so those detail rows must
                    // be removed first.
                    table.ForeignKey(
                        name: "FK_Acc_TTMSDetail_Acc_TTMS_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_TTMS",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                });

            // The index on the foreign key column speeds up lookups of the detail rows that belong
            // to one master row.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_TTMSDetail_MasterGuid",
                schema: "Dbo",
                table: "Acc_TTMSDetail",
                column: "MasterGuid");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The detail table is dropped first, because dropping the master first would fail
            // while the foreign key still references it.
            migrationBuilder.DropTable(
                name: "Acc_TTMSDetail",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_TTMS",
                schema: "Dbo");
        }
    }
}
