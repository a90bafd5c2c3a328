/*
 * Changes the database schema for the accounting context. It adds six cheque-delivery and
 * server-status columns to Acc_SanadArchives. It also creates two tables of the same shape, one
 * for paid cheques and one for received cheques, each keyed by the cheque it describes and linked
 * to cashier and account rows. Up runs in a fixed order: alter the existing table, create both new
 * tables, then index their foreign-key columns.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230124170130_Add_ChequeEntezami")]
    public partial class Add_ChequeEntezami : Migration
    {
        /// <summary>
        /// Applies the schema change; the referenced tables Acc_SanadArchives, Acc_Cashier,
        /// Acc_Moein, Acc_Tafsil, Acc_PardakhtCheckSh and Acc_ReceptionCheck must already exist in
        /// schema Dbo or the ALTER and foreign-key statements fail.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable with an explicit datetime store type, so existing archive rows simply get
            // NULL here, and the column type does not fall back to the provider's default mapping
            // for DateTime.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_SanadArchives",
                type: "datetime",
                nullable: true);

            // Non-nullable, so existing rows need a value; defaultValue 0 is what fills them when
            // the column is added.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_SanadArchives",
                nullable: false,
                defaultValue: 0);

            // Both message columns give no store type, so their width comes from the provider's
            // default string mapping; existing rows read NULL.
            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_SanadArchives",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_SanadArchives",
                nullable: true);

            // Nullable string like the message columns; the name is kept exactly as spelled
            // because it must match the model's property mapping.
            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_SanadArchives",
                nullable: true);

            // Non-nullable 16-bit status; every existing archive row starts at (short)0 through
            // the default, so code reading the status must treat 0 as the initial state.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_SanadArchives",
                nullable: false,
                defaultValue: (short)0);

            // Table for paid cheques; Debit and Credit Moein are required while the Tafsil pair is
            // nullable, so an entry can name its main accounts without a detail account.
            migrationBuilder.CreateTable(
                name: "Acc_PardakhtChequeEntezami",
                schema: "Dbo",
                columns: table => new
                {
                    ChequeGuid = table.Column<Guid>(nullable: false),
                    DatePardakht = table.Column<DateTime>(type: "datetime", nullable: false),
                    CashierGuid = table.Column<Guid>(nullable: false),
                    DebitMoeinGuid = table.Column<Guid>(nullable: false),
                    DebitTafsilGuid = table.Column<Guid>(nullable: true),
                    CreditMoeinGuid = table.Column<Guid>(nullable: false),
                    CreditTafsilGuid = table.Column<Guid>(nullable: true),
                    Amount = table.Column<int>(nullable: false),
                    Description = table.Column<string>(nullable: true),
                    CreatorUserFullName = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // ChequeGuid is both the primary key and a foreign key, which gives a
                    // one-to-one link: each cheque row in Acc_PardakhtCheckSh can have at most one
                    // row here, and inserting a second row for the same cheque fails with a key
                    // violation.
                    table.PrimaryKey("PK_Acc_PardakhtChequeEntezami", x => x.ChequeGuid);
                    // No onDelete is passed, so the builder's default NoAction applies to this and
                    // every other foreign key in the file, and the database rejects deleting a
                    // cashier, cheque or account row that a row here still refers to.
                    table.ForeignKey(
                        name: "FK_Acc_PardakhtChequeEntezami_Acc_Cashier_CashierGuid",
                        column: x => x.CashierGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid");
                    // This key ties the row to an existing paid cheque; a ChequeGuid with no
                    // matching Guid in Acc_PardakhtCheckSh is rejected on insert.
                    table.ForeignKey(
                        name: "FK_Acc_PardakhtChequeEntezami_Acc_PardakhtCheckSh_ChequeGuid",
                        column: x => x.ChequeGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_PardakhtCheckSh",
                        principalColumn: "Guid");
                    // Credit and debit both point at Acc_Moein, so one entry refers to two account
                    // rows in the same table through separate constraints.
                    table.ForeignKey(
                        name: "FK_Acc_PardakhtChequeEntezami_Acc_Moein_CreditMoeinGuid",
                        column: x => x.CreditMoeinGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Moein",
                        principalColumn: "Guid");
                    // The column is nullable, so the constraint is checked only when a detail
                    // account is given; NULL passes.
                    table.ForeignKey(
                        name: "FK_Acc_PardakhtChequeEntezami_Acc_Tafsil_CreditTafsilGuid",
                        column: x => x.CreditTafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid");
                    table.ForeignKey(
                        name: "FK_Acc_PardakhtChequeEntezami_Acc_Moein_DebitMoeinGuid",
                        column: x => x.DebitMoeinGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Moein",
                        principalColumn: "Guid");
                    table.ForeignKey(
                        name: "FK_Acc_PardakhtChequeEntezami_Acc_Tafsil_DebitTafsilGuid",
                        column: x => x.DebitTafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid");
                });

            // Same column set as the paid table except the date column, so changes to one of the
            // two tables usually need a matching change in the other.
            migrationBuilder.CreateTable(
                name: "Acc_ReceptionChequeEntezami",
                schema: "Dbo",
                columns: table => new
                {
                    ChequeGuid = table.Column<Guid>(nullable: false),
                    DateReception = table.Column<DateTime>(type: "datetime", nullable: false),
                    CashierGuid = table.Column<Guid>(nullable: false),
                    DebitMoeinGuid = table.Column<Guid>(nullable: false),
                    DebitTafsilGuid = table.Column<Guid>(nullable: true),
                    CreditMoeinGuid = table.Column<Guid>(nullable: false),
                    CreditTafsilGuid = table.Column<Guid>(nullable: true),
                    Amount = table.Column<int>(nullable: false),
                    Description = table.Column<string>(nullable: true),
                    CreatorUserFullName = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // One-to-one with Acc_ReceptionCheck in the same way: the received cheque's
                    // Guid is the key, so each received cheque has at most one row here.
                    table.PrimaryKey("PK_Acc_ReceptionChequeEntezami", x => x.ChequeGuid);
                    table.ForeignKey(
                        name: "FK_Acc_ReceptionChequeEntezami_Acc_Cashier_CashierGuid",
                        column: x => x.CashierGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid");
                    // Links the row to an existing received cheque rather than a paid one; this is
                    // the only foreign key that differs in target between the two tables.
                    table.ForeignKey(
                        name: "FK_Acc_ReceptionChequeEntezami_Acc_ReceptionCheck_ChequeGuid",
                        column: x => x.ChequeGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_ReceptionCheck",
                        principalColumn: "Guid");
                    table.ForeignKey(
                        name: "FK_Acc_ReceptionChequeEntezami_Acc_Moein_CreditMoeinGuid",
                        column: x => x.CreditMoeinGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Moein",
                        principalColumn: "Guid");
                    table.ForeignKey(
                        name: "FK_Acc_ReceptionChequeEntezami_Acc_Tafsil_CreditTafsilGuid",
                        column: x => x.CreditTafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid");
                    table.ForeignKey(
                        name: "FK_Acc_ReceptionChequeEntezami_Acc_Moein_DebitMoeinGuid",
                        column: x => x.DebitMoeinGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Moein",
                        principalColumn: "Guid");
                    table.ForeignKey(
                        name: "FK_Acc_ReceptionChequeEntezami_Acc_Tafsil_DebitTafsilGuid",
                        column: x => x.DebitTafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid");
                });

            // Indexes come after both CreateTable calls because the tables must exist first; each
            // non-key foreign-key column gets one, while ChequeGuid needs none because its primary
            // key already indexes it.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PardakhtChequeEntezami_CashierGuid",
                schema: "Dbo",
                table: "Acc_PardakhtChequeEntezami",
                column: "CashierGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PardakhtChequeEntezami_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtChequeEntezami",
                column: "CreditMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PardakhtChequeEntezami_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_PardakhtChequeEntezami",
                column: "CreditTafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PardakhtChequeEntezami_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtChequeEntezami",
                column: "DebitMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PardakhtChequeEntezami_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_PardakhtChequeEntezami",
                column: "DebitTafsilGuid");

            // The received-cheque table gets the same five indexes, one per foreign-key column
            // other than ChequeGuid.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionChequeEntezami_CashierGuid",
                schema: "Dbo",
                table: "Acc_ReceptionChequeEntezami",
                column: "CashierGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionChequeEntezami_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionChequeEntezami",
                column: "CreditMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionChequeEntezami_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionChequeEntezami",
                column: "CreditTafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionChequeEntezami_DebitMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionChequeEntezami",
                column: "DebitMoeinGuid");

            // Last index; it matters for lookups and for the NoAction check when an Acc_Tafsil row
            // is deleted, which scans this column for remaining references.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionChequeEntezami_DebitTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionChequeEntezami",
                column: "DebitTafsilGuid");
        }
    }
}
