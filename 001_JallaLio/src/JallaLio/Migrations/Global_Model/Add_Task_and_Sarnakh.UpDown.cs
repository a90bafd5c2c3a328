/*
 * Applies an Entity Framework Core schema change that adds three child tables under the "Dbo"
 * schema: ordered location points and phone-style numbers hanging off a SarNakh row, and a
 * task-to-cashier link table. Up creates them with composite primary keys and foreign keys to the
 * existing Global_SarNakh and Global_Task tables; Down drops the same three tables again.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Global_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Global_ModelContext))]
    [Migration("20240304114114_Add_Task_and_Sarnakh")]
    public partial class Add_Task_and_Sarnakh : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Global_SarNakh must already exist with a Guid column, since this table's foreign key
            // points at it; coordinates are stored both as single-precision "real" values and as
            // optional text of up to 50 characters.
            migrationBuilder.CreateTable(
                name: "Global_SarNakhLocation",
                schema: "Dbo",
                columns: table => new
                {
                    SarNakhGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Ordinal = table.Column<int>(type: "int", nullable: false),
                    Latitude = table.Column<float>(type: "real", nullable: false),
                    Longitude = table.Column<float>(type: "real", nullable: false),
                    LatString = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    LngString = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true)
                },
                constraints: table =>
                {
                    // Keying on (SarNakhGuid, Ordinal) means one SarNakh can hold points 1, 2 and
                    // 3 as separate rows, but a second row with Ordinal 2 for that same SarNakh is
                    // rejected.
                    table.PrimaryKey("PK_Global_SarNakhLocation", x => new { x.SarNakhGuid, x.Ordinal });
                    // No delete action is given, so the migration default of no action applies and
                    // deleting a SarNakh that still has location rows fails.
                    table.ForeignKey(
                        name: "FK_Global_SarNakhLocation_Global_SarNakh_SarNakhGuid",
                        column: x => x.SarNakhGuid,
                        principalSchema: "Dbo",
                        principalTable: "Global_SarNakh",
                        principalColumn: "Guid");
                });

            migrationBuilder.CreateTable(
                name: "Global_SarNakhNumbers",
                schema: "Dbo",
                columns: table => new
                {
                    SarNakhGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Number = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: false)
                },
                constraints: table =>
                {
                    // The number is part of the key, so the same number cannot appear twice for
                    // one SarNakh but may be shared by different SarNakh rows.
                    table.PrimaryKey("PK_Global_SarNakhNumbers", x => new { x.SarNakhGuid, x.Number });
                    table.ForeignKey(
                        name: "FK_Global_SarNakhNumbers_Global_SarNakh_SarNakhGuid",
                        column: x => x.SarNakhGuid,
                        principalSchema: "Dbo",
                        principalTable: "Global_SarNakh",
                        principalColumn: "Guid");
                });

            migrationBuilder.CreateTable(
                name: "Global_TaskCashierRelation",
                schema: "Dbo",
                columns: table => new
                {
                    TaskGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CashierGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // Only TaskGuid gets a foreign key; CashierGuid values are not checked against
                    // any table here.
                    table.PrimaryKey("PK_Global_TaskCashierRelation", x => new { x.TaskGuid, x.CashierGuid });
                    table.ForeignKey(
                        name: "FK_Global_TaskCashierRelation_Global_Task_TaskGuid",
                        column: x => x.TaskGuid,
                        principalSchema: "Dbo",
                        principalTable: "Global_Task",
                        principalColumn: "Guid");
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // None of the three tables references another, so they can be dropped in any order
            // without breaking a constraint.
            migrationBuilder.DropTable(
                name: "Global_SarNakhLocation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Global_SarNakhNumbers",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Global_TaskCashierRelation",
                schema: "Dbo");
        }
    }
}
