/*
 * Builds a SQL Server schema of three tables through Entity Framework Core's migration builder: a
 * group table keyed by a generated string id, a quota table that points to it, and a separate
 * table of outgoing transactions with an auto-numbered key. Up creates the group table before the
 * quota table so the foreign key has a table to point to, then adds the indexes once all tables
 * exist. Down drops the tables in reverse dependency order, so running Down after Up returns the
 * database to its state before this step.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Global_Model
{
    [DbContext(typeof(Global_ModelContext))]
    [Migration("20210408102244_Global_FirstMigration")]
    public partial class Global_FirstMigration : Migration
    {
        /// <summary>
        /// Runs when the migration is applied; each builder call is recorded as an operation and
        /// executed in the order written, so the order of the creates matters.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // GroupId falls back to NEWID() when an insert gives no value, and the generated GUID
            // is stored as text in a 128-character column; CreateStamp likewise defaults to the
            // server's current time. ExpireSysTimeMillis is non-null with no default, so every
            // insert must supply it.
            migrationBuilder.CreateTable(
                name: "Macaroon_Group",
                columns: table => new
                {
                    GroupId = table.Column<string>(type: "NVARCHAR (128)", maxLength: 128, nullable: false, defaultValueSql: "NEWID ()"),
                    AllocProfileId = table.Column<string>(type: "NVARCHAR (128)", maxLength: 128, nullable: true),
                    TimestampSignature = table.Column<string>(type: "NVARCHAR (MAX)", nullable: true),
                    TimestampSigningKey = table.Column<string>(type: "NVARCHAR (MAX)", nullable: true),
                    TimestampVerifyKey = table.Column<string>(type: "NVARCHAR (MAX)", nullable: true),
                    Active = table.Column<string>(type: "NVARCHAR (128)", maxLength: 128, nullable: true),
                    NotifyMobileOff = table.Column<string>(type: "NVARCHAR (128)", maxLength: 128, nullable: true),
                    NotifyMobileOn = table.Column<string>(type: "NVARCHAR (128)", maxLength: 128, nullable: true),
                    ExpireSysTimeMillis = table.Column<long>(type: "BIGINT", nullable: false),
                    IpList = table.Column<string>(type: "NVARCHAR (MAX)", nullable: true),
                    PushListener = table.Column<string>(type: "NVARCHAR (MAX)", nullable: true),
                    SignatureObject = table.Column<string>(type: "NVARCHAR (MAX)", nullable: true),
                    SuspiciousDevices = table.Column<string>(type: "NVARCHAR (MAX)", nullable: true),
                    ApnsPushCredentials = table.Column<string>(type: "NVARCHAR (MAX)", nullable: true),
                    CreateStamp = table.Column<DateTime>(type: "DATETIME2", nullable: false, defaultValueSql: "(getdate())")
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Macaroon_Group", x => x.GroupId);
                });

            // The key column is an identity that starts at 1 and steps by 1, so rows receive 1, 2,
            // 3 and so on. No foreign key links this table to the other two, so it could be
            // created at any point in the sequence. ExpirationTime has no default and must be set
            // on insert.
            migrationBuilder.CreateTable(
                name: "TransactionBlockchain_Send",
                columns: table => new
                {
                    TransactionBlockchain_SendId = table.Column<int>(type: "INT", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    TransactionPkBase64 = table.Column<string>(type: "NVARCHAR (MAX)", nullable: true),
                    TransactionXDRBase64 = table.Column<string>(type: "NVARCHAR (MAX)", nullable: true),
                    ExpirationTime = table.Column<DateTime>(type: "DATETIME2", nullable: false),
                    TransactionPoolId = table.Column<string>(type: "NVARCHAR (128)", maxLength: 128, nullable: true),
                    TransactionStatusId = table.Column<string>(type: "NVARCHAR (128)", maxLength: 128, nullable: true),
                    ErrorMsg = table.Column<string>(type: "NVARCHAR (MAX)", nullable: true),
                    ResultMetaXDR = table.Column<string>(type: "NVARCHAR (MAX)", nullable: true),
                    ResultXDR = table.Column<string>(type: "NVARCHAR (MAX)", nullable: true),
                    CreateStamp = table.Column<DateTime>(type: "DATETIME2", nullable: false, defaultValueSql: "(getdate())")
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TransactionBlockchain_Send", x => x.TransactionBlockchain_SendId);
                });

            // All ten minute and count columns are non-null BIGINT without defaults, so an insert
            // must set each of them; the server fills only QuotaId and CreateStamp.
            migrationBuilder.CreateTable(
                name: "Macaroon_Quota",
                columns: table => new
                {
                    QuotaId = table.Column<string>(type: "NVARCHAR (128)", maxLength: 128, nullable: false, defaultValueSql: "NEWID ()"),
                    GroupId = table.Column<string>(type: "NVARCHAR (128)", maxLength: 128, nullable: true),
                    IdentityValue = table.Column<string>(type: "NVARCHAR (MAX)", nullable: true),
                    FromMinutes = table.Column<long>(type: "BIGINT", nullable: false),
                    FromCount = table.Column<long>(type: "BIGINT", nullable: false),
                    DailyMinutes = table.Column<long>(type: "BIGINT", nullable: false),
                    DailyCount = table.Column<long>(type: "BIGINT", nullable: false),
                    WeekMinutes = table.Column<long>(type: "BIGINT", nullable: false),
                    WeekCount = table.Column<long>(type: "BIGINT", nullable: false),
                    MonthMinutes = table.Column<long>(type: "BIGINT", nullable: false),
                    MonthCount = table.Column<long>(type: "BIGINT", nullable: false),
                    TotalMinutes = table.Column<long>(type: "BIGINT", nullable: false),
                    TotalCount = table.Column<long>(type: "BIGINT", nullable: false),
                    CreateStamp = table.Column<DateTime>(type: "DATETIME2", nullable: false, defaultValueSql: "(getdate())")
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Macaroon_Quota", x => x.QuotaId);
                    // GroupId is nullable, so a quota row may exist without a group; when it is
                    // set, it must match an existing Macaroon_Group row. Restrict makes the server
                    // refuse to delete a group while any quota row still references it.
                    table.ForeignKey(
                        name: "FK_Macaroon_Quota_Macaroon_Group",
                        column: x => x.GroupId,
                        principalTable: "Macaroon_Group",
                        principalColumn: "GroupId",
                        onDelete: ReferentialAction.Restrict);
                });

            // A unique index with no filter on a nullable column lets at most one group row hold a
            // null AllocProfileId, since SQL Server treats nulls as equal for uniqueness.
            migrationBuilder.CreateIndex(
                name: "UQ__Macaroon__420FEEA14E0C2663",
                table: "Macaroon_Group",
                column: "AllocProfileId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "UQ__Macaroon__ACF0704140DE7882",
                table: "Macaroon_Group",
                column: "TimestampVerifyKey",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "UQ__Macaroon__CC9513E0E9FA5A05",
                table: "Macaroon_Group",
                column: "TimestampSigningKey",
                unique: true);

            // This non-unique index speeds up lookups of a group's quotas and the checks the
            // foreign key runs when a group row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Macaroon_Quota_GroupId",
                table: "Macaroon_Quota",
                column: "GroupId");

            migrationBuilder.CreateIndex(
                name: "IX_Macaroon_Quota_IdentityValue",
                table: "Macaroon_Quota",
                column: "IdentityValue");

            migrationBuilder.CreateIndex(
                name: "UQ__Macaroon__847630A52DAF2045",
                table: "Macaroon_Quota",
                column: "IdentityValue",
                unique: true,
                filter: "[IdentityValue] IS NOT NULL");
        }

        /// <summary>
        /// Only the three drops are needed, because dropping a table also removes its indexes and
        /// constraints.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This table is dropped first because its foreign key into Macaroon_Group would
            // otherwise block dropping that table.
            migrationBuilder.DropTable(
                name: "Macaroon_Quota");

            migrationBuilder.DropTable(
                name: "TransactionBlockchain_Send");

            // This table is dropped last, once no remaining table references it.
            migrationBuilder.DropTable(
                name: "Macaroon_Group");
        }
    }
}
