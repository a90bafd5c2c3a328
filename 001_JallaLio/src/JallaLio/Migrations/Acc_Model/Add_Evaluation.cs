/*
 * Creates the Acc_Evaluation table in the Dbo schema for Acc_ModelContext when applied, and drops
 * it on rollback. Up defines the columns, a Guid primary key, three required foreign keys (two to
 * Acc_PrdAnbarGardani, one to Acc_Cashier) and one non-unique index per foreign key column. Down
 * removes the table and everything defined on it. Acc_PrdAnbarGardani and Acc_Cashier must already
 * exist when Up runs, or the foreign key creation fails.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250405071150_Add_Evaluation")]
    public partial class Add_Evaluation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only Note and BedehkarTypeInfo accept null. UpdiTime falls back to the server's
            // getdate() when an insert omits it. CreationTime has no default, so every insert must
            // supply it.
            migrationBuilder.CreateTable(
                name: "Acc_Evaluation",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Creator = table.Column<DateTime>(type: "datetime", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    CreationTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    UpdiTime = table.Column<DateTime>(type: "datetime", nullable: false, defaultValueSql: "getdate()"),
                    VersionNumber = table.Column<int>(type: "int", nullable: false),
                    IsSystemic = table.Column<short>(type: "smallint", nullable: false),
                    CashierGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Note = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AnbarGardaniEzafeGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    AnbarGardaniKasrGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    BedehkarTypeInfo = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    // The Guid key column has no server default, so the inserting code must
                    // generate and supply the value.
                    table.PrimaryKey("PK_Acc_Evaluation", x => x.Guid);
                    // Both AnbarGardani columns reference the same principal column. With
                    // NoAction, deleting a referenced Acc_PrdAnbarGardani row fails while any
                    // evaluation still points to it; nothing cascades.
                    table.ForeignKey(
                        name: "FK_Acc_Evaluation_Acc_PrdAnbarGardani_AnbarGardaniEzafeGuid",
                        column: x => x.AnbarGardaniEzafeGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_PrdAnbarGardani",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_Acc_Evaluation_Acc_PrdAnbarGardani_AnbarGardaniKasrGuid",
                        column: x => x.AnbarGardaniKasrGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_PrdAnbarGardani",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // The same NoAction rule applies here: a cashier cannot be deleted while
                    // evaluations reference it.
                    table.ForeignKey(
                        name: "FK_Acc_Evaluation_Acc_Cashier_CashierGuid",
                        column: x => x.CashierGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // SQL Server does not index foreign key columns on its own. These indexes serve joins
            // and the reference checks run when principal rows are deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Evaluation_AnbarGardaniEzafeGuid",
                schema: "Dbo",
                table: "Acc_Evaluation",
                column: "AnbarGardaniEzafeGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Evaluation_AnbarGardaniKasrGuid",
                schema: "Dbo",
                table: "Acc_Evaluation",
                column: "AnbarGardaniKasrGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Evaluation_CashierGuid",
                schema: "Dbo",
                table: "Acc_Evaluation",
                column: "CashierGuid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its keys, constraints and indexes, so no separate
            // drop calls are needed. Any rows stored in it are lost.
            migrationBuilder.DropTable(
                name: "Acc_Evaluation",
                schema: "Dbo");
        }
    }
}
