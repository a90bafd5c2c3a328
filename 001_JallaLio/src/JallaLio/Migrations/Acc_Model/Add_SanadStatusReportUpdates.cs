/*
 * Creates the SanadStatusReportUpdates table in the Dbo schema and removes it on rollback. Each
 * row points at one cashier and one status record through foreign keys. Up defines the columns,
 * then the keys, then the indexes. Down drops the table, which takes its own keys and indexes with
 * it.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231115100446_Add_SanadStatusReportUpdates")]
    public partial class Add_SanadStatusReportUpdates : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only StatusNote, StatusLastUpdateDateTime and the three Parameter columns accept
            // nulls. The three date columns are pinned to SQL Server's datetime type rather than
            // the provider default.
            migrationBuilder.CreateTable(
                name: "SanadStatusReportUpdates",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    AsGuid = table.Column<Guid>(nullable: false),
                    CashierGuid = table.Column<Guid>(nullable: false),
                    AsType = table.Column<short>(nullable: false),
                    Ordinal = table.Column<int>(nullable: false),
                    StatusId = table.Column<int>(nullable: false),
                    StatusDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    StatusNote = table.Column<string>(nullable: true),
                    StatusCreationNo = table.Column<int>(nullable: false),
                    StatusCreationDateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    StatusLastUpdateNo = table.Column<short>(nullable: false),
                    StatusLastUpdateDateTime = table.Column<DateTime>(type: "datetime", nullable: true),
                    IsConfirmed = table.Column<int>(nullable: false),
                    Parameter1 = table.Column<string>(nullable: true),
                    Parameter2 = table.Column<string>(nullable: true),
                    Parameter3 = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // The primary key on Guid is made nonclustered so that the table's single
                    // allowed clustered index can be the AsGuid/Ordinal/AsType index created
                    // below.
                    table.PrimaryKey("PK_SanadStatusReportUpdates", x => x.Guid)
                        .Annotation("SqlServer:Clustered", false);
                    // With NoAction, deleting or re-keying an Acc_Cashier row fails while any
                    // update row still references it.
                    table.ForeignKey(
                        name: "FK_SanadStatusReportUpdates_Acc_Cashier_CashierGuid",
                        column: x => x.CashierGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                    // StatusId is an int so that it matches the Id column it references in
                    // Acc_SanadStatusReport. Deletes there are blocked in the same way as for
                    // cashiers.
                    table.ForeignKey(
                        name: "FK_SanadStatusReportUpdates_Acc_SanadStatusReport_StatusId",
                        column: x => x.StatusId,
                        principalSchema: "Dbo",
                        principalTable: "Acc_SanadStatusReport",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                });

            // Indexing the foreign key column speeds joins to Acc_Cashier and the reference check
            // run when a cashier is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_SanadStatusReportUpdates_CashierGuid",
                schema: "Dbo",
                table: "SanadStatusReportUpdates",
                column: "CashierGuid");

            // Serves the same purpose for StatusId lookups against Acc_SanadStatusReport.
            migrationBuilder.CreateIndex(
                name: "IX_SanadStatusReportUpdates_StatusId",
                schema: "Dbo",
                table: "SanadStatusReportUpdates",
                column: "StatusId");

            // Rows are stored ordered by AsGuid, then Ordinal, then AsType. The index is not
            // unique, so repeated combinations are accepted.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_SanadStatusReportUpdates_AsGuid_Ordinal_AsType",
                schema: "Dbo",
                table: "SanadStatusReportUpdates",
                columns: new[] { "AsGuid", "Ordinal", "AsType" })
                .Annotation("SqlServer:Clustered", true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Only this table is dropped. Acc_Cashier and Acc_SanadStatusReport are left as they
            // are.
            migrationBuilder.DropTable(
                name: "SanadStatusReportUpdates",
                schema: "Dbo");
        }
    }
}
