/*
 * An Entity Framework Core schema migration for Ralvibex_ModelContext: Up applies the change and
 * Down reverts it. Up removes the two foreign keys into RalvibexMstIPQC_Specification_Master,
 * drops that table and RalvibexMstCustomerReject, and replaces the composite primary keys of the
 * two specification link tables with a key on ID alone. It also renames several columns and
 * creates two tables that link witness master rows to RalvibexIPQC_FQC and RalvibexIPQC1 rows.
 * Down reverses each step in roughly the opposite order, but it recreates the dropped tables
 * empty, so their former rows are not brought back.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Ralvibex_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Ralvibex_ModelContext))]
    [Migration("20250405073946_Fix_Evaluation")]
    public partial class Fix_Evaluation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both foreign keys that reference RalvibexMstIPQC_Specification_Master are removed
            // first, because SQL Server will not drop a table that another table's foreign key
            // still references.
            migrationBuilder.DropForeignKey(
                name: "FK_RalvibexIPQC_Specification_ID_RalvibexIPQC1_RalvibexIPQC1_Specification_ID_RalvibexMstIPQC_Specification_MasterID",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC1");

            migrationBuilder.DropForeignKey(
                name: "FK_RalvibexIPQC_Specification_ID_RalvibexIPQC_FQC_RalvibexIPQC_FQC_Specification_ID_RalvibexMstIPQC_Specification_MasterID",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC_FQC");

            // Dropping the table discards its rows. Down recreates it with a fresh identity
            // column, so the old ID values are not kept.
            migrationBuilder.DropTable(
                name: "RalvibexMstIPQC_Specification_Master");

            // Dropping this table also removes its CustomerGroup index and its foreign key to
            // RalvibexMstCustomer, which Down recreates separately.
            migrationBuilder.DropTable(
                name: "RalvibexMstCustomerReject");

            // A table has only one primary key, so the old composite key must be removed before a
            // key with the same name is added on ID at the AddPrimaryKey step below.
            migrationBuilder.DropPrimaryKey(
                name: "PK_RalvibexIPQC_Specification_ID_RalvibexIPQC_FQC",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC_FQC");

            migrationBuilder.DropPrimaryKey(
                name: "PK_RalvibexIPQC_Specification_ID_RalvibexIPQC1",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC1");

            // RenameColumn changes only the name. The stored values stay in place and are not
            // converted.
            migrationBuilder.RenameColumn(
                name: "Lcons",
                table: "RalvibexLoadingControlSpecification",
                newName: "Cons");

            // Only the name moves from ACPT to REJ. Whatever quantities are already stored in this
            // column are read under the new name unchanged.
            migrationBuilder.RenameColumn(
                name: "ID_12OZ_ACPT_QTY",
                table: "RalvibexIndicatorFpmOperation120Details",
                newName: "ID_12OZ_REJ_QTY");

            migrationBuilder.RenameColumn(
                name: "TSpecification",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC_FQC",
                newName: "Specification");

            // These three renames on the IPQC1 link table each drop the leading R from the column
            // name. Down restores the R.
            migrationBuilder.RenameColumn(
                name: "Rst_Wc",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC1",
                newName: "St_Wc");

            migrationBuilder.RenameColumn(
                name: "Rhno_Wc",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC1",
                newName: "Hno_Wc");

            migrationBuilder.RenameColumn(
                name: "Rblg_Wc",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC1",
                newName: "Blg_Wc");

            // The new key covers ID alone, so this step fails if existing rows repeat an ID value.
            migrationBuilder.AddPrimaryKey(
                name: "PK_RalvibexIPQC_Specification_ID_RalvibexIPQC_FQC",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC_FQC",
                column: "ID");

            migrationBuilder.AddPrimaryKey(
                name: "PK_RalvibexIPQC_Specification_ID_RalvibexIPQC1",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC1",
                column: "ID");

            // The primary key and the foreign key to RalvibexIPQC_FQC use the same three columns,
            // so each FQC row can have at most one witness link.
            migrationBuilder.CreateTable(
                name: "RalvibexSpecificationWitness_ID_RalvibexIPQC_FQC",
                columns: table => new
                {
                    QA_Section = table.Column<string>(type: "nchar(10)", fixedLength: true, maxLength: 10, nullable: false),
                    QC_No = table.Column<string>(type: "nchar(10)", fixedLength: true, maxLength: 10, nullable: false),
                    WCode = table.Column<string>(type: "nchar(8)", fixedLength: true, maxLength: 8, nullable: false),
                    SpecificationWitnessID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The key columns are nchar, so SQL Server pads shorter values with spaces to
                    // 10, 10 and 8 characters. They must match the principal columns in
                    // RalvibexIPQC_FQC for the foreign key to hold.
                    table.PrimaryKey("PK_RalvibexSpecificationWitness_ID_RalvibexIPQC_FQC", x => new { x.QA_Section, x.QC_No, x.WCode });
                    // With Cascade, deleting an RalvibexIPQC_FQC row also deletes its witness link
                    // row.
                    table.ForeignKey(
                        name: "FK_RalvibexSpecificationWitness_ID_RalvibexIPQC_FQC_RalvibexIPQC_FQC_QA_Section_QC_No_WCode",
                        columns: x => new { x.QA_Section, x.QC_No, x.WCode },
                        principalTable: "RalvibexIPQC_FQC",
                        principalColumns: new[] { "QA_Section", "QC_No", "WCode" },
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a RalvibexMstSpecificationWitness row also deletes every link row
                    // that points to it through SpecificationWitnessID.
                    table.ForeignKey(
                        name: "FK_RalvibexSpecificationWitness_ID_RalvibexIPQC_FQC_RalvibexMstSpecificationWitness_SpecificationWitnessID",
                        column: x => x.SpecificationWitnessID,
                        principalTable: "RalvibexMstSpecificationWitness",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // This has the same shape as the FQC witness table, but the parent key uses TxnNo, an
            // nchar(12) column, in place of QC_No.
            migrationBuilder.CreateTable(
                name: "RalvibexSpecificationWitness_ID_RalvibexIPQC1",
                columns: table => new
                {
                    QA_Section = table.Column<string>(type: "nchar(10)", fixedLength: true, maxLength: 10, nullable: false),
                    TxnNo = table.Column<string>(type: "nchar(12)", fixedLength: true, maxLength: 12, nullable: false),
                    WCode = table.Column<string>(type: "nchar(8)", fixedLength: true, maxLength: 8, nullable: false),
                    SpecificationWitnessID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The key equals the foreign key to RalvibexIPQC1, which allows one witness
                    // link per IPQC1 row. TxnNo values are space-padded to 12 characters.
                    table.PrimaryKey("PK_RalvibexSpecificationWitness_ID_RalvibexIPQC1", x => new { x.QA_Section, x.TxnNo, x.WCode });
                    // Cascade here removes the link row when its RalvibexIPQC1 parent row is
                    // deleted.
                    table.ForeignKey(
                        name: "FK_RalvibexSpecificationWitness_ID_RalvibexIPQC1_RalvibexIPQC1_QA_Section_TxnNo_WCode",
                        columns: x => new { x.QA_Section, x.TxnNo, x.WCode },
                        principalTable: "RalvibexIPQC1",
                        principalColumns: new[] { "QA_Section", "TxnNo", "WCode" },
                        onDelete: ReferentialAction.Cascade);
                    // As in the FQC table, deleting a witness master row cascades to every IPQC1
                    // link row that references it.
                    table.ForeignKey(
                        name: "FK_RalvibexSpecificationWitness_ID_RalvibexIPQC1_RalvibexMstSpecificationWitness_SpecificationWitnessID",
                        column: x => x.SpecificationWitnessID,
                        principalTable: "RalvibexMstSpecificationWitness",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // The primary key index starts with QA_Section, so it cannot serve lookups by
            // SpecificationWitnessID. This index covers those lookups, including the cascade
            // deletes from the witness master.
            migrationBuilder.CreateIndex(
                name: "IX_RalvibexSpecificationWitness_ID_RalvibexIPQC_FQC_SpecificationWitnessID",
                table: "RalvibexSpecificationWitness_ID_RalvibexIPQC_FQC",
                column: "SpecificationWitnessID");

            migrationBuilder.CreateIndex(
                name: "IX_RalvibexSpecificationWitness_ID_RalvibexIPQC1_SpecificationWitnessID",
                table: "RalvibexSpecificationWitness_ID_RalvibexIPQC1",
                column: "SpecificationWitnessID");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The new tables are dropped first because nothing references them. Any witness links
            // stored in them are lost.
            migrationBuilder.DropTable(
                name: "RalvibexSpecificationWitness_ID_RalvibexIPQC_FQC");

            migrationBuilder.DropTable(
                name: "RalvibexSpecificationWitness_ID_RalvibexIPQC1");

            // The ID-only keys from Up are removed before the composite keys are restored at the
            // AddPrimaryKey steps further down.
            migrationBuilder.DropPrimaryKey(
                name: "PK_RalvibexIPQC_Specification_ID_RalvibexIPQC_FQC",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC_FQC");

            migrationBuilder.DropPrimaryKey(
                name: "PK_RalvibexIPQC_Specification_ID_RalvibexIPQC1",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC1");

            // These renames restore the column names Up replaced, so the following AddPrimaryKey
            // calls refer to columns by their old names.
            migrationBuilder.RenameColumn(
                name: "Cons",
                table: "RalvibexLoadingControlSpecification",
                newName: "Lcons");

            migrationBuilder.RenameColumn(
                name: "ID_12OZ_REJ_QTY",
                table: "RalvibexIndicatorFpmOperation120Details",
                newName: "ID_12OZ_ACPT_QTY");

            migrationBuilder.RenameColumn(
                name: "Specification",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC_FQC",
                newName: "TSpecification");

            migrationBuilder.RenameColumn(
                name: "St_Wc",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC1",
                newName: "Rst_Wc");

            migrationBuilder.RenameColumn(
                name: "Hno_Wc",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC1",
                newName: "Rhno_Wc");

            migrationBuilder.RenameColumn(
                name: "Blg_Wc",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC1",
                newName: "Rblg_Wc");

            // This restores the four-column key, which uses WcCode on this table. The step fails
            // if existing rows now share the same combination of these values.
            migrationBuilder.AddPrimaryKey(
                name: "PK_RalvibexIPQC_Specification_ID_RalvibexIPQC_FQC",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC_FQC",
                columns: new[] { "QA_Section", "QC_No", "ID", "WcCode" });

            // The IPQC1 link table gets back its composite key, which includes TxnNo and WCode.
            migrationBuilder.AddPrimaryKey(
                name: "PK_RalvibexIPQC_Specification_ID_RalvibexIPQC1",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC1",
                columns: new[] { "QA_Section", "TxnNo", "ID", "WCode" });

            // The table is recreated with no rows. Identity numbering restarts with seed 1 and
            // step 1.
            migrationBuilder.CreateTable(
                name: "RalvibexMstCustomerReject",
                columns: table => new
                {
                    ID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    CustomerGroup = table.Column<string>(type: "nchar(10)", fixedLength: true, maxLength: 10, nullable: true),
                    Header = table.Column<string>(type: "nchar(30)", fixedLength: true, maxLength: 30, nullable: false),
                    TariffCode = table.Column<string>(type: "nchar(10)", fixedLength: true, maxLength: 10, nullable: true),
                    TariffCond = table.Column<string>(type: "nchar(30)", fixedLength: true, maxLength: 30, nullable: true),
                    TuiSource = table.Column<string>(type: "nchar(40)", fixedLength: true, maxLength: 40, nullable: true),
                    TuiSubRemarks = table.Column<string>(type: "nchar(200)", fixedLength: true, maxLength: 200, nullable: true)
                },
                constraints: table =>
                {
                    // The key is the identity ID column alone.
                    table.PrimaryKey("PK_RalvibexMstCustomerReject", x => x.ID);
                    // No onDelete is given, so EF Core uses NoAction: deleting a
                    // RalvibexMstCustomer row that reject rows still reference fails. Rows with a
                    // null CustomerGroup are not checked.
                    table.ForeignKey(
                        name: "FK_RalvibexMstCustomerReject_RalvibexMstCustomer_CustomerGroup",
                        column: x => x.CustomerGroup,
                        principalTable: "RalvibexMstCustomer",
                        principalColumn: "CustomerGroup");
                });

            // The specification master is recreated empty, with a fresh identity ID and nullable
            // Lang and Specification columns.
            migrationBuilder.CreateTable(
                name: "RalvibexMstIPQC_Specification_Master",
                columns: table => new
                {
                    ID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Lang = table.Column<string>(type: "nchar(3)", fixedLength: true, maxLength: 3, nullable: true),
                    Specification = table.Column<string>(type: "nchar(200)", fixedLength: true, maxLength: 200, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_RalvibexMstIPQC_Specification_Master", x => x.ID);
                });

            // This restores the index on the foreign key column of the recreated reject table.
            migrationBuilder.CreateIndex(
                name: "IX_RalvibexMstCustomerReject_CustomerGroup",
                table: "RalvibexMstCustomerReject",
                column: "CustomerGroup");

            // Foreign keys are added last because their principal table must already exist. SQL
            // Server checks existing rows when the key is added, so every stored Specification_ID
            // must match an ID in the recreated table.
            migrationBuilder.AddForeignKey(
                name: "FK_RalvibexIPQC_Specification_ID_RalvibexIPQC1_RalvibexIPQC1_Specification_ID_RalvibexMstIPQC_Specification_MasterID",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC1",
                column: "Specification_ID",
                principalTable: "RalvibexMstIPQC_Specification_Master",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);

            // The FQC link table gets the same check against the recreated master. Its cascade
            // delete removes link rows when a master specification row is deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_RalvibexIPQC_Specification_ID_RalvibexIPQC_FQC_RalvibexIPQC_FQC_Specification_ID_RalvibexMstIPQC_Specification_MasterID",
                table: "RalvibexIPQC_Specification_ID_RalvibexIPQC_FQC",
                column: "Specification_ID",
                principalTable: "RalvibexMstIPQC_Specification_Master",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
