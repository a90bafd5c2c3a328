/*
 * Reshapes the Dbo schema behind Acc_ModelContext. Up drops seven tables and creates two new ones,
 * Acc_ChequeMOperation and Acc_ChequeShOperation, each keyed by a Guid and linked by foreign keys
 * to Acc_Cashier, Acc_Moein, Acc_Tafsil and one cheque table. The steps run in a fixed order: all
 * drops first, then each table with its keys, then one index per foreign-key column. Up copies no
 * rows from the dropped tables into the new ones, so any data they held is gone once it runs. EF
 * Core finds the class through its DbContext and Migration attributes and applies it in migration
 * ID order.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220430082348_Merge_Cheque_Tables")]
    public partial class Merge_Cheque_Tables : Migration
    {
        /// <summary>
        /// Runs as one migration step against the database of Acc_ModelContext. Each builder call
        /// only queues an operation, and EF Core turns the queue into SQL in the order the calls
        /// appear here.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // DropTable removes the table together with all its rows and its constraints.
            migrationBuilder.DropTable(
                name: "Acc_BankCheque",
                schema: "Dbo");

            // The next six drops follow the same pattern. None of the tables created below refers
            // to a dropped table, so the new foreign keys do not depend on any of these names.
            migrationBuilder.DropTable(
                name: "Acc_CheckSHPardakht",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_ChequeMBargasht",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_ChequeSHBargasht",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_ChequeSHEbtal",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_ChequeVosol",
                schema: "Dbo");

            // This is the last of the seven drops. Only after it do the two new tables get
            // created.
            migrationBuilder.DropTable(
                name: "Acc_SandoghCheque",
                schema: "Dbo");

            // Each row records one operation on a cheque from Acc_ReceptionCheck. Beside its own
            // dates it keeps BranchNo, BankAccountNo and BankCode. ChequeStatus is a nullable
            // bool, so it can hold true, false or null. OperationDate and ClacDate are stored as
            // int while OperationDateTime is a SQL datetime, so date values reach this table in
            // two forms.
            migrationBuilder.CreateTable(
                name: "Acc_ChequeMOperation",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    datetime = table.Column<DateTime>(type: "datetime", nullable: false),
                    GuidCheque = table.Column<Guid>(nullable: false),
                    BranchNo = table.Column<int>(nullable: false),
                    BankAccountNo = table.Column<short>(nullable: false),
                    ChequeSarResiDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    ChequeStatus = table.Column<bool>(nullable: true),
                    CashierGuid = table.Column<Guid>(nullable: false),
                    CreditMoeinGuid = table.Column<Guid>(nullable: false),
                    CreditTafsilGuid = table.Column<Guid>(nullable: true),
                    DebitMoeinGuid = table.Column<Guid>(nullable: false),
                    DebitTafsilGuid = table.Column<Guid>(nullable: true),
                    BankCode = table.Column<short>(nullable: false),
                    ClacDate = table.Column<int>(nullable: false),
                    OperationType = table.Column<short>(nullable: false),
                    OperationDate = table.Column<int>(nullable: false),
                    OperationDateTime = table.Column<DateTime>(type: "datetime", nullable: false)
                },
                constraints: table =>
                {
                    // The Guid column is the primary key, so it must be unique and non-null. The
                    // database indexes it through the key, which is why no separate index on Guid
                    // is created below.
                    table.PrimaryKey("PK_Acc_ChequeMOperation", x => x.Guid);
                    // Every foreign key in this table uses NoAction. Deleting a referenced
                    // Acc_Cashier, Acc_Moein, Acc_Tafsil or Acc_ReceptionCheck row is refused
                    // while an operation row still points at it, and nothing cascades.
                    table.ForeignKey(
                        name: "FK_Acc_ChequeMOperation_Acc_Cashier_CashierGuid",
                        column: x => x.CashierGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // Two columns here point at Acc_Moein, CreditMoeinGuid and DebitMoeinGuid, and
                    // both are non-null. Every row therefore needs two existing Acc_Moein rows,
                    // which may be the same row.
                    table.ForeignKey(
                        name: "FK_Acc_ChequeMOperation_Acc_Moein_CreditMoeinGuid",
                        column: x => x.CreditMoeinGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Moein",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // CreditTafsilGuid is nullable. A null value is not checked against
                    // Acc_Tafsil, so a row may have no credit Tafsil at all.
                    table.ForeignKey(
                        name: "FK_Acc_ChequeMOperation_Acc_Tafsil_CreditTafsilGuid",
                        column: x => x.CreditTafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // This is the debit counterpart of the CreditMoeinGuid key above, with the
                    // same rule that the value must exist in Acc_Moein.
                    table.ForeignKey(
                        name: "FK_Acc_ChequeMOperation_Acc_Moein_DebitMoeinGuid",
                        column: x => x.DebitMoeinGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Moein",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // DebitTafsilGuid is nullable like CreditTafsilGuid. Only non-null values have
                    // to match an Acc_Tafsil row.
                    table.ForeignKey(
                        name: "FK_Acc_ChequeMOperation_Acc_Tafsil_DebitTafsilGuid",
                        column: x => x.DebitTafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // The cheque link is named GuidCheque here but ChequeGuid in
                    // Acc_ChequeShOperation, so code or queries that span both tables must use
                    // each table's own name.
                    table.ForeignKey(
                        name: "FK_Acc_ChequeMOperation_Acc_ReceptionCheck_GuidCheque",
                        column: x => x.GuidCheque,
                        principalSchema: "Dbo",
                        principalTable: "Acc_ReceptionCheck",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // This table has the same ledger columns and operation fields as Acc_ChequeMOperation.
            // It has no ChequeSarResiDate, ChequeStatus, BankCode or ClacDate, and its cheque key
            // points at Acc_PardakhtCheckSh instead of Acc_ReceptionCheck.
            migrationBuilder.CreateTable(
                name: "Acc_ChequeShOperation",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    BankAccountNo = table.Column<short>(nullable: false),
                    BranchNo = table.Column<int>(nullable: false),
                    datetime = table.Column<DateTime>(type: "datetime", nullable: false),
                    ChequeGuid = table.Column<Guid>(nullable: false),
                    CashierGuid = table.Column<Guid>(nullable: false),
                    CreditMoeinGuid = table.Column<Guid>(nullable: false),
                    CreditTafsilGuid = table.Column<Guid>(nullable: true),
                    DebitMoeinGuid = table.Column<Guid>(nullable: false),
                    DebitTafsilGuid = table.Column<Guid>(nullable: true),
                    OperationType = table.Column<short>(nullable: false),
                    OperationDate = table.Column<int>(nullable: false),
                    OperationDateTime = table.Column<DateTime>(type: "datetime", nullable: false)
                },
                constraints: table =>
                {
                    // The primary key on Guid makes each operation row unique and gives it its own
                    // index.
                    table.PrimaryKey("PK_Acc_ChequeShOperation", x => x.Guid);
                    // All six foreign keys here also use NoAction, so a principal row cannot be
                    // deleted while an Acc_ChequeShOperation row refers to it.
                    table.ForeignKey(
                        name: "FK_Acc_ChequeShOperation_Acc_Cashier_CashierGuid",
                        column: x => x.CashierGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // ChequeGuid is non-null, so every operation must belong to an existing
                    // Acc_PardakhtCheckSh row at insert time.
                    table.ForeignKey(
                        name: "FK_Acc_ChequeShOperation_Acc_PardakhtCheckSh_ChequeGuid",
                        column: x => x.ChequeGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_PardakhtCheckSh",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // This key and the debit Moein key both point at Acc_Moein, and each one is
                    // checked on its own.
                    table.ForeignKey(
                        name: "FK_Acc_ChequeShOperation_Acc_Moein_CreditMoeinGuid",
                        column: x => x.CreditMoeinGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Moein",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // CreditTafsilGuid is nullable, so null passes this check and any other value
                    // must exist in Acc_Tafsil.
                    table.ForeignKey(
                        name: "FK_Acc_ChequeShOperation_Acc_Tafsil_CreditTafsilGuid",
                        column: x => x.CreditTafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // DebitMoeinGuid is required, and every row must name an existing Acc_Moein
                    // row.
                    table.ForeignKey(
                        name: "FK_Acc_ChequeShOperation_Acc_Moein_DebitMoeinGuid",
                        column: x => x.DebitMoeinGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Moein",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // DebitTafsilGuid is optional in the same way as CreditTafsilGuid.
                    table.ForeignKey(
                        name: "FK_Acc_ChequeShOperation_Acc_Tafsil_DebitTafsilGuid",
                        column: x => x.DebitTafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // The indexes are created only after both tables exist, because CreateIndex needs its
            // table. Each index covers one foreign-key column and is non-unique, so many
            // operations can share a cashier, ledger row or cheque.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeMOperation_CashierGuid",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                column: "CashierGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeMOperation_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                column: "CreditMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeMOperation_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                column: "CreditTafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeMOperation_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                column: "DebitMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeMOperation_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                column: "DebitTafsilGuid");

            // Indexing GuidCheque speeds up finding every operation recorded for one
            // Acc_ReceptionCheck row. It also speeds up the reference check the database runs when
            // such a row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeMOperation_GuidCheque",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                column: "GuidCheque");

            // The six indexes on Acc_ChequeShOperation match its six foreign-key columns one to
            // one, the same as the six on Acc_ChequeMOperation.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeShOperation_CashierGuid",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                column: "CashierGuid");

            // This index supports looking up the operations of one Acc_PardakhtCheckSh row through
            // ChequeGuid.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeShOperation_ChequeGuid",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                column: "ChequeGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeShOperation_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                column: "CreditMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeShOperation_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                column: "CreditTafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeShOperation_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                column: "DebitMoeinGuid");

            // This is the last queued operation. Up finishes with both tables in place and every
            // foreign-key column indexed.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeShOperation_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                column: "DebitTafsilGuid");
        }
    }
}
