/*
 * Defines an Entity Framework Core migration that adds six tables to the Acc_Model schema:
 * accounting entries with their records, bills with a one-to-one document and bill records, and a
 * table linking accounts to documents. Up creates each table with its columns, primary key and
 * cascading foreign keys, then indexes every foreign-key column that is not itself the primary
 * key. Down drops the same six tables, removing the tables that point at Acc_Bill or
 * Acc_AccountingEntry before those tables. The migrations tooling runs Up when the database moves
 * to this migration and Down when it moves back.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_Bill_and_Placement : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Id is an identity column with seed 1 and increment 1, so the database numbers
            // entries 1, 2, 3 and so on. Every other column is nullable, including the three
            // foreign keys, so an entry can be saved without an operator, slip or
            // account-of-document link. A foreign key is checked only when its value is not null.
            migrationBuilder.CreateTable(
                name: "Acc_AccountingEntry",
                schema: "Acc_Model",
                columns: table => new
                {
                    Id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Date = table.Column<DateTime>(type: "datetime2", nullable: true),
                    TotalRemaining = table.Column<decimal>(type: "decimal(18,2)", maxLength: 50, nullable: true),
                    TotalLiters = table.Column<long>(type: "bigint", nullable: true),
                    Status = table.Column<bool>(type: "bit", maxLength: 50, nullable: true),
                    AccountOfDocumentId = table.Column<long>(type: "bigint", nullable: true),
                    OperatorId = table.Column<long>(type: "bigint", nullable: true),
                    CheckoutSlipId = table.Column<long>(type: "bigint", nullable: true),
                    SyncId = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_AccountingEntry", x => x.Id);
                    // Deleting an Account_AccountOfDocument row deletes every accounting entry
                    // pointing at it, and through the key on Acc_AccountingEntryRecord also
                    // deletes those entries' records.
                    table.ForeignKey(
                        name: "FK_Acc_AccountingEntry_Account_AccountOfDocument_AccountOfDocumentId",
                        column: x => x.AccountOfDocumentId,
                        principalSchema: "Acc_Model",
                        principalTable: "Account_AccountOfDocument",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a checkout slip deletes every accounting entry whose CheckoutSlipId
                    // matches it.
                    table.ForeignKey(
                        name: "FK_Acc_AccountingEntry_NozzleHandling_CheckoutSlip_CheckoutSlipId",
                        column: x => x.CheckoutSlipId,
                        principalSchema: "Acc_Model",
                        principalTable: "NozzleHandling_CheckoutSlip",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting an operator row also deletes every accounting entry recorded with
                    // that OperatorId.
                    table.ForeignKey(
                        name: "FK_Acc_AccountingEntry_Security_Operator_OperatorId",
                        column: x => x.OperatorId,
                        principalSchema: "Acc_Model",
                        principalTable: "Security_Operator",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Id has no identity annotation, so the application must supply each bill's key.
            // Acc_Document and Acc_BillRecord reuse that same value as their own key.
            migrationBuilder.CreateTable(
                name: "Acc_Bill",
                schema: "Acc_Model",
                columns: table => new
                {
                    Id = table.Column<long>(type: "bigint", nullable: false),
                    Description = table.Column<string>(type: "nvarchar(4000)", maxLength: 4000, nullable: true),
                    Issued_Date_Time = table.Column<DateTime>(type: "datetime2", nullable: true),
                    PriceSecondCurrency = table.Column<decimal>(type: "decimal(18,2)", maxLength: 50, nullable: true),
                    SyncId = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: true),
                    RecipientId = table.Column<long>(type: "bigint", nullable: true),
                    SenderId = table.Column<long>(type: "bigint", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_Bill", x => x.Id);
                    // The key references AccountId rather than Id. SQL Server requires a
                    // referenced column to be the primary key or carry a unique constraint, so
                    // each RecipientId matches at most one balance row. Deleting that row deletes
                    // its bills, and through them their documents and bill records.
                    table.ForeignKey(
                        name: "FK_Acc_Bill_Acc_RecipientAccountProductBalance_RecipientId",
                        column: x => x.RecipientId,
                        principalSchema: "Acc_Model",
                        principalTable: "Acc_RecipientAccountProductBalance",
                        principalColumn: "AccountId",
                        onDelete: ReferentialAction.Cascade);
                    // The sender side works the same way. Both columns are nullable, so a bill may
                    // name a recipient, a sender, both or neither.
                    table.ForeignKey(
                        name: "FK_Acc_Bill_Acc_SenderAccountProductBalance_SenderId",
                        column: x => x.SenderId,
                        principalSchema: "Acc_Model",
                        principalTable: "Acc_SenderAccountProductBalance",
                        principalColumn: "AccountId",
                        onDelete: ReferentialAction.Cascade);
                });

            // Acc_Document shares its key with Acc_Bill because Id is both the primary key and the
            // foreign key. Each document therefore belongs to the bill with the same Id, and each
            // bill has at most one document. The bill row must be inserted first.
            migrationBuilder.CreateTable(
                name: "Acc_Document",
                schema: "Acc_Model",
                columns: table => new
                {
                    Id = table.Column<long>(type: "bigint", nullable: false),
                    IssuedDateTime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    PriceSecondCurrency = table.Column<decimal>(type: "decimal(18,2)", maxLength: 50, nullable: true),
                    SyncId = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_Document", x => x.Id);
                    // The foreign key sits on the primary-key column, which is already indexed, so
                    // no separate index is created for it.
                    table.ForeignKey(
                        name: "FK_Acc_Document_Acc_Bill_Id",
                        column: x => x.Id,
                        principalSchema: "Acc_Model",
                        principalTable: "Acc_Bill",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // This table has no identity column either. Id is supplied by the application and must
            // match an existing bill.
            migrationBuilder.CreateTable(
                name: "Acc_BillRecord",
                schema: "Acc_Model",
                columns: table => new
                {
                    Id = table.Column<long>(type: "bigint", nullable: false),
                    PriceSecondCurrency = table.Column<decimal>(type: "decimal(18,2)", maxLength: 50, nullable: true),
                    Rate = table.Column<decimal>(type: "decimal(18,2)", maxLength: 50, nullable: true),
                    SyncId = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_BillRecord", x => x.Id);
                    // A bill record can only be inserted after an Acc_Bill row with the same Id
                    // exists. Because Id is also the primary key, each bill has at most one
                    // Acc_BillRecord row. Deleting the bill removes that row.
                    table.ForeignKey(
                        name: "FK_Acc_BillRecord_Acc_Bill_Id",
                        column: x => x.Id,
                        principalSchema: "Acc_Model",
                        principalTable: "Acc_Bill",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Acc_BillRecord_NozzleHandling_Product_Id",
                        column: x => x.Id,
                        principalSchema: "Acc_Model",
                        principalTable: "NozzleHandling_Product",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Records get database-generated identity keys. Quantity is a whole-number bigint,
            // while Rate and PriceSecondCurrency are decimal(18,2), allowing up to 16 digits
            // before the point and 2 after.
            migrationBuilder.CreateTable(
                name: "Acc_AccountingEntryRecord",
                schema: "Acc_Model",
                columns: table => new
                {
                    Id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    CheckoutSlipId = table.Column<long>(type: "bigint", nullable: true),
                    AccountingEntryId = table.Column<long>(type: "bigint", nullable: true),
                    Quantity = table.Column<long>(type: "bigint", nullable: true),
                    Type = table.Column<int>(type: "int", maxLength: 10, nullable: true),
                    Rate = table.Column<decimal>(type: "decimal(18,2)", maxLength: 50, nullable: true),
                    PriceSecondCurrency = table.Column<decimal>(type: "decimal(18,2)", maxLength: 50, nullable: true),
                    SyncId = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_AccountingEntryRecord", x => x.Id);
                    // AccountingEntryId is not unique, so one entry can own many records. Deleting
                    // the entry deletes all of them.
                    table.ForeignKey(
                        name: "FK_Acc_AccountingEntryRecord_Acc_AccountingEntry_AccountingEntryId",
                        column: x => x.AccountingEntryId,
                        principalSchema: "Acc_Model",
                        principalTable: "Acc_AccountingEntry",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Acc_AccountingEntryRecord_NozzleHandling_CheckoutSlip_CheckoutSlipId",
                        column: x => x.CheckoutSlipId,
                        principalSchema: "Acc_Model",
                        principalTable: "NozzleHandling_CheckoutSlip",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Type is a non-null tinyint holding 0 to 255, and it is the only non-key column that
            // must always be set. DocumentId gets no foreign-key constraint here, so the database
            // does not check its values against any table.
            migrationBuilder.CreateTable(
                name: "Account_AccountOfDocument",
                schema: "Acc_Model",
                columns: table => new
                {
                    Id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    DocumentId = table.Column<long>(type: "bigint", nullable: true),
                    AccountId = table.Column<long>(type: "bigint", nullable: true),
                    Type = table.Column<byte>(type: "tinyint", maxLength: 50, nullable: false),
                    Date = table.Column<DateTime>(type: "datetime2", nullable: true),
                    SyncId = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Account_AccountOfDocument", x => x.Id);
                    // Deleting an Account_Account row cascades to its link rows, then to their
                    // accounting entries, and then to those entries' records.
                    table.ForeignKey(
                        name: "FK_Account_AccountOfDocument_Account_Account_AccountId",
                        column: x => x.AccountId,
                        principalSchema: "Acc_Model",
                        principalTable: "Account_Account",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each foreign-key column gets an IX_<table>_<column> index. This lets joins and
            // cascade deletes find dependent rows without scanning the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_AccountingEntry_AccountOfDocumentId",
                schema: "Acc_Model",
                table: "Acc_AccountingEntry",
                column: "AccountOfDocumentId");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_AccountingEntry_CheckoutSlipId",
                schema: "Acc_Model",
                table: "Acc_AccountingEntry",
                column: "CheckoutSlipId");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_AccountingEntry_OperatorId",
                schema: "Acc_Model",
                table: "Acc_AccountingEntry",
                column: "OperatorId");

            // This index supports loading all records of one accounting entry and finding them
            // when that entry is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_AccountingEntryRecord_AccountingEntryId",
                schema: "Acc_Model",
                table: "Acc_AccountingEntryRecord",
                column: "AccountingEntryId");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_AccountingEntryRecord_CheckoutSlipId",
                schema: "Acc_Model",
                table: "Acc_AccountingEntryRecord",
                column: "CheckoutSlipId");

            // This index supports looking up all bills for a recipient balance row and cascading
            // deletes from it.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Bill_RecipientId",
                schema: "Acc_Model",
                table: "Acc_Bill",
                column: "RecipientId");

            // This index supports looking up all bills for a sender balance row and cascading
            // deletes from it.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Bill_SenderId",
                schema: "Acc_Model",
                table: "Acc_Bill",
                column: "SenderId");

            // This index supports finding the link rows of one account when that account is read
            // or deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Account_AccountOfDocument_AccountId",
                schema: "Acc_Model",
                table: "Account_AccountOfDocument",
                column: "AccountId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This table is dropped first because it references Acc_AccountingEntry, and SQL
            // Server refuses to drop a table that a foreign key still references. Dropping a table
            // also removes its own keys and indexes, so Down does not drop indexes separately.
            migrationBuilder.DropTable(
                name: "Acc_AccountingEntryRecord",
                schema: "Acc_Model");

            // This table references Acc_Bill, so it is removed before Acc_Bill is dropped.
            migrationBuilder.DropTable(
                name: "Acc_BillRecord",
                schema: "Acc_Model");

            // Acc_Document shares its key with Acc_Bill through a foreign key, so it must be gone
            // before Acc_Bill is dropped.
            migrationBuilder.DropTable(
                name: "Acc_Document",
                schema: "Acc_Model");

            migrationBuilder.DropTable(
                name: "Account_AccountOfDocument",
                schema: "Acc_Model");

            migrationBuilder.DropTable(
                name: "Acc_AccountingEntry",
                schema: "Acc_Model");

            // Acc_Bill is dropped last, once Acc_Document and Acc_BillRecord, which both point at
            // it, no longer exist.
            migrationBuilder.DropTable(
                name: "Acc_Bill",
                schema: "Acc_Model");
        }
    }
}
