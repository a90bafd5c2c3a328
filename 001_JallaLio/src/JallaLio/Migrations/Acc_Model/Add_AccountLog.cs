/*
 * Defines an Entity Framework Core migration for the Acc_ModelContext. Up creates the
 * Dbo.Acc_AccountLog table, its keys, its foreign keys to Acc_Moein and Acc_Tafsil, and an index
 * on each of those two reference columns. Down reverses this by dropping the table.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230405161617_Add_AccountLog")]
    public partial class Add_AccountLog : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // TafsilGuid is the only nullable reference, so a log row may carry no Acc_Tafsil
            // link. Bed and Bes are decimal(18, 3), which stores up to 15 digits before the point
            // and 3 after.
            migrationBuilder.CreateTable(
                name: "Acc_AccountLog",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    LogDateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    MoeinGuid = table.Column<Guid>(nullable: false),
                    TafsilGuid = table.Column<Guid>(nullable: true),
                    LogUser = table.Column<Guid>(nullable: false),
                    LogType = table.Column<short>(nullable: false),
                    DocumentDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    Bed = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Bes = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    DocumentNote = table.Column<string>(maxLength: 1000, nullable: true),
                    SlaveCount = table.Column<short>(nullable: false)
                },
                constraints: table =>
                {
                    // Guid is the key column, and no default value is configured for it here.
                    table.PrimaryKey("PK_Acc_AccountLog", x => x.Guid);
                    // NoAction means deleting an Acc_Moein row that log rows still reference fails
                    // rather than cascading.
                    table.ForeignKey(
                        name: "FK_Acc_AccountLog_Acc_Moein_MoeinGuid",
                        column: x => x.MoeinGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Moein",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // Rows whose TafsilGuid is null are not checked against Acc_Tafsil.
                    table.ForeignKey(
                        name: "FK_Acc_AccountLog_Acc_Tafsil_TafsilGuid",
                        column: x => x.TafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // These indexes speed up lookups and joins on the reference columns.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_AccountLog_MoeinGuid",
                schema: "Dbo",
                table: "Acc_AccountLog",
                column: "MoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_AccountLog_TafsilGuid",
                schema: "Dbo",
                table: "Acc_AccountLog",
                column: "TafsilGuid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its keys and indexes. The Acc_Moein and Acc_Tafsil
            // tables are left in place.
            migrationBuilder.DropTable(
                name: "Acc_AccountLog",
                schema: "Dbo");
        }
    }
}
