/*
 * Reverses a cheque-table merge by dropping the two combined operation tables,
 * Acc_ChequeMOperation and Acc_ChequeShOperation, and rebuilding seven separate cheque tables in
 * the "Dbo" schema. The drops run first and the creates follow, so the database never holds both
 * layouts at once. Each rebuilt table gets a Guid primary key and foreign keys to tables this
 * method does not create: Acc_Moein, Acc_Tafsil, Acc_Cashier and Acc_ReceptionCheck. Those tables
 * must therefore already exist. Every foreign key column then gets its own index, and these
 * indexes are added only after all seven tables exist. The rebuilt tables start empty, because
 * nothing here copies rows out of the dropped tables.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Merge_Cheque_Tables : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a table removes its rows with it, so any cheque operations stored in the
            // merged layout are lost when this method runs. The rows are not moved into the tables
            // created below.
            migrationBuilder.DropTable(
                name: "Acc_ChequeMOperation",
                schema: "Dbo");

            // The second merged table is dropped before any old table is recreated. Both drops
            // name the "Dbo" schema explicitly, so the same schema must be passed when a table is
            // referred to anywhere in this method.
            migrationBuilder.DropTable(
                name: "Acc_ChequeShOperation",
                schema: "Dbo");

            // Records cheques against a bank account. BankMoeinGuid and BankTafsilGuid point to
            // the bank side of the entry, and DebitMoeinGuid with the optional DebitTafsilGuid
            // point to the debit side. Every date column uses the SQL Server datetime type, which
            // accepts only years 1753 to 9999 and rounds to about 3.33 ms. A .NET
            // DateTime.MinValue therefore cannot be stored in CreateDate, FsDate or PrintDate, all
            // of which are non-nullable. AfterGuid is non-nullable but has no foreign key.
            migrationBuilder.CreateTable(
                name: "Acc_BankCheque",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    BankMoeinGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    BankTafsilGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    FsDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    DebitMoeinGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DebitTafsilGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    UserGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    PrintDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    PrintNo = table.Column<int>(type: "int", nullable: false),
                    PrintPageNo = table.Column<short>(type: "smallint", nullable: false),
                    HadAfter = table.Column<bool>(type: "bit", nullable: false),
                    AfterGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // The key is the client-supplied Guid column. No default value or identity is
                    // declared for it here, so every insert must provide one.
                    table.PrimaryKey("PK_Acc_BankCheque", x => x.Guid);
                    // Every foreign key in this method uses ReferentialAction.Restrict. For
                    // example, deleting an Acc_Moein row whose Guid still appears in BankMoeinGuid
                    // is rejected by the server instead of cascading or setting the column to
                    // null.
                    table.ForeignKey(
                        name: "FK_Acc_BankCheque_Acc_Moein_BankMoeinGuid",
                        column: x => x.BankMoeinGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Moein",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Acc_BankCheque_Acc_Tafsil_BankTafsilGuid",
                        column: x => x.BankTafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Acc_BankCheque_Acc_Moein_DebitMoeinGuid",
                        column: x => x.DebitMoeinGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Moein",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                    // DebitTafsilGuid is the only nullable reference in this table. A null there
                    // satisfies the constraint, while any non-null value must match an existing
                    // Acc_Tafsil Guid.
                    table.ForeignKey(
                        name: "FK_Acc_BankCheque_Acc_Tafsil_DebitTafsilGuid",
                        column: x => x.DebitTafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                    // UserGuid references Acc_Cashier rather than a user table. The same pattern
                    // repeats in all seven tables, so none of their rows can be inserted until a
                    // matching Acc_Cashier row exists.
                    table.ForeignKey(
                        name: "FK_Acc_BankCheque_Acc_Cashier_UserGuid",
                        column: x => x.UserGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                });

            // The table name is spelled "Check", unlike the "Cheque" spelling of the other tables.
            // The name must be used exactly as written in the indexes below. GuidCheque has no
            // foreign key in this table, so the database does not check it against any cheque row.
            // Only UserGuid is constrained.
            migrationBuilder.CreateTable(
                name: "Acc_CheckSHPardakht",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    GuidCheque = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    InsertDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    InsertTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    PrintNo = table.Column<int>(type: "int", nullable: false),
                    PrintPageNo = table.Column<short>(type: "smallint", nullable: false),
                    UserGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // Constraint names follow the PK_/FK_ table-and-column pattern. Any later
                    // migration that drops these constraints must use the same strings.
                    table.PrimaryKey("PK_Acc_CheckSHPardakht", x => x.Guid);
                    table.ForeignKey(
                        name: "FK_Acc_CheckSHPardakht_Acc_Cashier_UserGuid",
                        column: x => x.UserGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                });

            // Id here is a smallint, so it ranges from -32,768 to 32,767, while the Id in
            // Acc_ChequeSHBargasht is a uniqueidentifier. InsertDate and InsertTime are both
            // stored as full datetime values.
            migrationBuilder.CreateTable(
                name: "Acc_ChequeMBargasht",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Id = table.Column<short>(type: "smallint", nullable: false),
                    InsertDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    InsertTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    GuidCheque = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DatePardakht = table.Column<DateTime>(type: "datetime", nullable: false),
                    PrintNo = table.Column<int>(type: "int", nullable: false),
                    PrintPageNo = table.Column<short>(type: "smallint", nullable: false),
                    UserGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_ChequeMBargasht", x => x.Guid);
                    // GuidCheque points at Acc_ReceptionCheck. A row here can only be added for a
                    // cheque that already exists there, and that cheque cannot be deleted while
                    // this row refers to it.
                    table.ForeignKey(
                        name: "FK_Acc_ChequeMBargasht_Acc_ReceptionCheck_GuidCheque",
                        column: x => x.GuidCheque,
                        principalSchema: "Dbo",
                        principalTable: "Acc_ReceptionCheck",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Acc_ChequeMBargasht_Acc_Cashier_UserGuid",
                        column: x => x.UserGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                });

            // Unlike Acc_ChequeMBargasht, this table has no GuidCheque column and no DatePardakht
            // column. Its only foreign key is UserGuid. The Id column is a Guid and is not
            // constrained against any table.
            migrationBuilder.CreateTable(
                name: "Acc_ChequeSHBargasht",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    InsertDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    InsertTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    PrintNo = table.Column<int>(type: "int", nullable: false),
                    PrintPageNo = table.Column<short>(type: "smallint", nullable: false),
                    UserGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_ChequeSHBargasht", x => x.Guid);
                    table.ForeignKey(
                        name: "FK_Acc_ChequeSHBargasht_Acc_Cashier_UserGuid",
                        column: x => x.UserGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                });

            // This is the narrowest of the seven tables: an Id, the insert date and time, and the
            // cashier reference. It has no print counters and no account references.
            migrationBuilder.CreateTable(
                name: "Acc_ChequeSHEbtal",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    InsertDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    InsertTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    UserGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_ChequeSHEbtal", x => x.Guid);
                    table.ForeignKey(
                        name: "FK_Acc_ChequeSHEbtal_Acc_Cashier_UserGuid",
                        column: x => x.UserGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                });

            // Links a received cheque to the credit side of an entry through CreditMoeinGuid and
            // the optional CreditTafsilGuid, alongside the PardakhtDate and print counters. It
            // carries four foreign keys, the most of any table rebuilt here apart from
            // Acc_BankCheque, which has five.
            migrationBuilder.CreateTable(
                name: "Acc_ChequeVosol",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreditMoeinGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreditTafsilGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    InsertDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    InsertTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    GuidCheque = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    PardakhtDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    PrintNo = table.Column<int>(type: "int", nullable: false),
                    PrintPageNo = table.Column<short>(type: "smallint", nullable: false),
                    UserGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_ChequeVosol", x => x.Guid);
                    table.ForeignKey(
                        name: "FK_Acc_ChequeVosol_Acc_Moein_CreditMoeinGuid",
                        column: x => x.CreditMoeinGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Moein",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                    // CreditTafsilGuid is nullable, so a row may omit the detail account. When a
                    // value is given, it must match a Guid in Acc_Tafsil.
                    table.ForeignKey(
                        name: "FK_Acc_ChequeVosol_Acc_Tafsil_CreditTafsilGuid",
                        column: x => x.CreditTafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Acc_ChequeVosol_Acc_ReceptionCheck_GuidCheque",
                        column: x => x.GuidCheque,
                        principalSchema: "Dbo",
                        principalTable: "Acc_ReceptionCheck",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Acc_ChequeVosol_Acc_Cashier_UserGuid",
                        column: x => x.UserGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                });

            // Stores cheque entries with a VsNo, VsDate and VsAmount together with a count and
            // cashbox accounts. VsAmount is an int, so the largest storable amount is
            // 2,147,483,647. A value such as 2,500,000,000 is out of range. Cnt is a smallint
            // capped at 32,767.
            migrationBuilder.CreateTable(
                name: "Acc_SandoghCheque",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    InsertDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    InsertTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    GuidCheque = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    VsNo = table.Column<int>(type: "int", nullable: false),
                    VsDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    VsAmount = table.Column<int>(type: "int", nullable: false),
                    Cnt = table.Column<short>(type: "smallint", nullable: false),
                    SandoghMoeinGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    SandoghTafsilGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    UserGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_SandoghCheque", x => x.Guid);
                    // Acc_ReceptionCheck is referenced from three rebuilt tables:
                    // Acc_ChequeMBargasht, Acc_ChequeVosol and this one. A reception cheque used
                    // by any of them cannot be deleted while those rows remain.
                    table.ForeignKey(
                        name: "FK_Acc_SandoghCheque_Acc_ReceptionCheck_GuidCheque",
                        column: x => x.GuidCheque,
                        principalSchema: "Dbo",
                        principalTable: "Acc_ReceptionCheck",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Acc_SandoghCheque_Acc_Moein_SandoghMoeinGuid",
                        column: x => x.SandoghMoeinGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Moein",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Acc_SandoghCheque_Acc_Tafsil_SandoghTafsilGuid",
                        column: x => x.SandoghTafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Acc_SandoghCheque_Acc_Cashier_UserGuid",
                        column: x => x.UserGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                });

            // The indexes are created after all seven tables, one per foreign key column. None is
            // unique, so several rows may share the same account, cheque or cashier Guid. For
            // example, two bank cheques against one BankMoeinGuid are allowed.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_BankCheque_BankMoeinGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "BankMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_BankCheque_BankTafsilGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "BankTafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_BankCheque_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "DebitMoeinGuid");

            // DebitTafsilGuid is nullable. This non-unique index holds every null row under the
            // same key, so many cheques without a detail account can coexist.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_BankCheque_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "DebitTafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_BankCheque_UserGuid",
                schema: "Dbo",
                table: "Acc_BankCheque",
                column: "UserGuid");

            // This is the only index on Acc_CheckSHPardakht, because UserGuid is its sole
            // constrained column. The index name carries the "Check" spelling of the table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_CheckSHPardakht_UserGuid",
                schema: "Dbo",
                table: "Acc_CheckSHPardakht",
                column: "UserGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeMBargasht_GuidCheque",
                schema: "Dbo",
                table: "Acc_ChequeMBargasht",
                column: "GuidCheque");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeMBargasht_UserGuid",
                schema: "Dbo",
                table: "Acc_ChequeMBargasht",
                column: "UserGuid");

            // Acc_ChequeSHBargasht likewise gets a single index, on UserGuid. Its Id column has no
            // foreign key and is left unindexed.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeSHBargasht_UserGuid",
                schema: "Dbo",
                table: "Acc_ChequeSHBargasht",
                column: "UserGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeSHEbtal_UserGuid",
                schema: "Dbo",
                table: "Acc_ChequeSHEbtal",
                column: "UserGuid");

            // Acc_ChequeVosol receives four indexes, matching its four foreign keys. That is one
            // more than Acc_SandoghCheque has for the cashbox side below and one fewer than
            // Acc_BankCheque.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeVosol_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_ChequeVosol",
                column: "CreditMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeVosol_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_ChequeVosol",
                column: "CreditTafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeVosol_GuidCheque",
                schema: "Dbo",
                table: "Acc_ChequeVosol",
                column: "GuidCheque");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ChequeVosol_UserGuid",
                schema: "Dbo",
                table: "Acc_ChequeVosol",
                column: "UserGuid");

            // GuidCheque is indexed on each table that constrains it, which helps the Restrict
            // checks when an Acc_ReceptionCheck row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_SandoghCheque_GuidCheque",
                schema: "Dbo",
                table: "Acc_SandoghCheque",
                column: "GuidCheque");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_SandoghCheque_SandoghMoeinGuid",
                schema: "Dbo",
                table: "Acc_SandoghCheque",
                column: "SandoghMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_SandoghCheque_SandoghTafsilGuid",
                schema: "Dbo",
                table: "Acc_SandoghCheque",
                column: "SandoghTafsilGuid");

            // This final index completes the layout. Every foreign key declared above now has a
            // matching IX_ index named by the same table-and-column pattern.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_SandoghCheque_UserGuid",
                schema: "Dbo",
                table: "Acc_SandoghCheque",
                column: "UserGuid");
        }
    }
}
