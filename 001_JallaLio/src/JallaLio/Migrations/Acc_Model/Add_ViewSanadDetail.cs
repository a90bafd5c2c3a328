/*
 * Creates the Acc_ViewSanadDetail table in the Dbo schema through Entity Framework Core
 * migrations. It sets up the table's columns, a nonclustered primary key on Guid, five foreign
 * keys to other Dbo tables, and seven indexes. Up runs when the migration is applied. CreateTable
 * comes first because every CreateIndex call names the table it creates. The single clustered
 * index goes on AsGuid and AsType rather than on the key, so SQL Server stores rows ordered by
 * those two columns.
 */
#nullable disable

using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220622061005_Add_ViewSanadDetail")]
    public partial class Add_ViewSanadDetail : Migration
    {
        /// <summary>
        /// The migrations runner calls Up when this migration is applied, and the steps run in the
        /// order written. A column with nullable false becomes NOT NULL. On SQL Server a string
        /// with maxLength 500 maps to nvarchar(500), and one without maxLength maps to
        /// nvarchar(max). Each decimal(18, 3) column holds up to 15 digits before the point and
        /// exactly 3 after it.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "Acc_ViewSanadDetail",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    SanadDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    Description = table.Column<string>(maxLength: 500, nullable: true),
                    KolGuid = table.Column<Guid>(nullable: false),
                    SanadRef = table.Column<short>(nullable: false),
                    Bed = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Bes = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Row = table.Column<int>(nullable: false),
                    DetailRef = table.Column<short>(nullable: false),
                    DetailDescription = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    TafsilGuid = table.Column<Guid>(nullable: true),
                    AsDescription = table.Column<string>(maxLength: 500, nullable: true),
                    MoeinGuid = table.Column<Guid>(nullable: false),
                    DecimalGuid = table.Column<Guid>(nullable: false),
                    CashierGuid = table.Column<Guid>(nullable: true),
                    AsGuid = table.Column<Guid>(nullable: false),
                    AsDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    AsType = table.Column<short>(nullable: false),
                    AsRefDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    SanadNo = table.Column<int>(nullable: false),
                    AsCode = table.Column<string>(nullable: true),
                    AsStatus = table.Column<string>(nullable: true),
                    AsPrintStatus = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // SQL Server allows only one clustered index per table. Marking the primary
                    // key nonclustered leaves that slot free for the AsGuid and AsType index
                    // created at the end.
                    table.PrimaryKey("PK_Acc_ViewSanadDetail", x => x.Guid)
                        .Annotation("SqlServer:Clustered", false);
                    // With NoAction, deleting a principal row that is still referenced here fails
                    // instead of removing or nulling these rows. CashierGuid is nullable, so a row
                    // may have no cashier, and the constraint checks only non-null values.
                    table.ForeignKey(
                        name: "FK_Acc_ViewSanadDetail_Acc_Cashier_CashierGuid",
                        column: x => x.CashierGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Cashier",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // DecimalGuid is NOT NULL, so every row must point at an existing Acc_Decimal
                    // row before it can be inserted.
                    table.ForeignKey(
                        name: "FK_Acc_ViewSanadDetail_Acc_Decimal_DecimalGuid",
                        column: x => x.DecimalGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Decimal",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_Acc_ViewSanadDetail_Acc_Kol_KolGuid",
                        column: x => x.KolGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Kol",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_Acc_ViewSanadDetail_Acc_Moein_MoeinGuid",
                        column: x => x.MoeinGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Moein",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // TafsilGuid is nullable like CashierGuid, so the link to Acc_Tafsil is
                    // optional per row.
                    table.ForeignKey(
                        name: "FK_Acc_ViewSanadDetail_Acc_Tafsil_TafsilGuid",
                        column: x => x.TafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // Each foreign key column gets its own index. This speeds up joins to the principal
            // table and the reference check SQL Server runs when a principal row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetail_CashierGuid",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                column: "CashierGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetail_DecimalGuid",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                column: "DecimalGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetail_KolGuid",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                column: "KolGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetail_MoeinGuid",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                column: "MoeinGuid");

            // SanadNo is not a foreign key. This is a plain non-unique index, so the same number
            // may appear on many rows.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetail_SanadNo",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                column: "SanadNo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewSanadDetail_TafsilGuid",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                column: "TafsilGuid");

            // This clustered index is not unique, so rows may share an AsGuid and AsType pair. The
            // column order matters: a search on AsGuid alone can seek on the index, but a search
            // on AsType alone cannot.
            migrationBuilder.CreateIndex(
                name: "IX_AcC_ViewSanadDetail_AsGuid_AsType",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                columns: new[] { "AsGuid", "AsType" })
                .Annotation("SqlServer:Clustered", true);
        }
    }
}
