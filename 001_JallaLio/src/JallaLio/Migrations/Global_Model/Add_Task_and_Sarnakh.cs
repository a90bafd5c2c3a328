/*
 * Schema migration whose Up creates three tables in the Dbo schema: a standalone task tracking
 * table, the Global_SarNakh table, and a link table pairing each SarNakh row with cashier Guids.
 * Down reverses it by dropping all three. Only the link table has a foreign key, and it points at
 * Global_SarNakh, which fixes both the creation order in Up and the reverse drop order in Down.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Global_Model
{
    /// <inheritdoc />
    public partial class Add_Task_and_Sarnakh : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The task tracking table stands alone: Guid_AccHeaderGuid and CreatorGuid are
            // required but carry no foreign key, so the database does not check them against any
            // other table.
            migrationBuilder.CreateTable(
                name: "Accounting_TaskTrackingVOne",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ConstructorJson = table.Column<string>(type: "nvarchar(4000)", maxLength: 4000, nullable: true),
                    GuidFileOptional = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    NameDecryption = table.Column<string>(type: "nvarchar(250)", maxLength: 250, nullable: false),
                    SoftwareVersion = table.Column<string>(type: "nvarchar(12)", maxLength: 12, nullable: false),
                    WaitingTaskCount = table.Column<int>(type: "int", nullable: false),
                    TaskList = table.Column<int[]>(type: "int[]", nullable: false),
                    IntervalInMiliSecound = table.Column<double>(type: "float", nullable: false),
                    Guid_AccHeaderGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CreatorGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // Rows are identified only by their Guid; no other column in this table is
                    // declared unique.
                    table.PrimaryKey("PK_Accounting_TaskTrackingVOne", x => x.Guid);
                });

            // Global_SarNakh has to exist before the link table below, since that table's foreign
            // key references its Guid column.
            migrationBuilder.CreateTable(
                name: "Global_SarNakh",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(250)", maxLength: 250, nullable: false),
                    SanadNumberingType = table.Column<string>(type: "nvarchar(110)", maxLength: 110, nullable: true),
                    SanadCurrencyGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    SanadNo = table.Column<int>(type: "int", nullable: false),
                    SanadNo_Ex = table.Column<int>(type: "int", nullable: true),
                    SanadCurrency_Display = table.Column<int>(type: "int", nullable: false),
                    IsTemporary = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Global_SarNakh", x => x.Guid);
                });

            migrationBuilder.CreateTable(
                name: "Global_SarNakhCashierRelation",
                schema: "Dbo",
                columns: table => new
                {
                    SarNakhGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CashierGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key lets a cashier be linked to many SarNakh rows and the
                    // reverse, but rejects the same pair twice; for example inserting (S1, C1)
                    // twice fails while (S1, C2) succeeds.
                    table.PrimaryKey("PK_Global_SarNakhCashierRelation", x => new { x.SarNakhGuid, x.CashierGuid });
                    // With NoAction, deleting a Global_SarNakh row that still has link rows fails,
                    // so those link rows must be removed first; CashierGuid gets no foreign key
                    // here.
                    table.ForeignKey(
                        name: "FK_Global_SarNakhCashierRelation_Global_SarNakh_SarNakhGuid",
                        column: x => x.SarNakhGuid,
                        principalSchema: "Dbo",
                        principalTable: "Global_SarNakh",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The task tracking table has no foreign keys in either direction, so its place in the
            // drop order does not matter.
            migrationBuilder.DropTable(
                name: "Accounting_TaskTrackingVOne",
                schema: "Dbo");

            // The link table is dropped before Global_SarNakh because its foreign key would
            // otherwise block dropping the table it references.
            migrationBuilder.DropTable(
                name: "Global_SarNakhCashierRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Global_SarNakh",
                schema: "Dbo");
        }
    }
}
