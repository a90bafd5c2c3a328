/*
 * Schema migration for the accounting context: Up removes the tables Acc_PardakhtCheckSHA2re and
 * Acc_ReceptionChequeMA2re and gives Acc_PardakhtCheckM two Guid columns, CreditMoeinGuid and
 * CreditTafsilGuid. Each new column gets an index and a foreign key to the Guid column of
 * Acc_Moein or Acc_Tafsil. Down undoes these steps in reverse order. The DbContext and Migration
 * attributes tie the class to Acc_ModelContext and to its migration id, which orders it among that
 * context's migrations. All objects live in the Dbo schema.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220317073541_Remove_Check_AvalDore")]
    public partial class Remove_Check_AvalDore : Migration
    {
        /// <summary>
        /// The two drops stand alone; the later steps build on each other, since each index and
        /// foreign key names a column added just before it.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the table removes its rows as well; Down can recreate the table but not its
            // contents.
            migrationBuilder.DropTable(
                name: "Acc_PardakhtCheckSHA2re",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_ReceptionChequeMA2re",
                schema: "Dbo");

            // The column is non-nullable, so rows already in Acc_PardakhtCheckM are filled with
            // this fixed Guid. If the table has rows, the foreign key added below then needs an
            // Acc_Moein row with that Guid, because existing rows are checked when the constraint
            // is created.
            migrationBuilder.AddColumn<Guid>(
                name: "CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckM",
                nullable: false,
                defaultValue: new Guid("e1f57f7b-fa60-413d-aa77-c97b937026f7"));

            // The column is nullable with no default, so existing rows get null, which the foreign
            // key to Acc_Tafsil accepts.
            migrationBuilder.AddColumn<Guid>(
                name: "CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckM",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PardakhtCheckM_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckM",
                column: "CreditMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PardakhtCheckM_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckM",
                column: "CreditTafsilGuid");

            // NoAction on delete and update means a referenced Moein row cannot be deleted or have
            // its Guid changed. The statement is rejected instead of cascading to
            // Acc_PardakhtCheckM.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PardakhtCheckM_Acc_Moein_CreditMoeinGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckM",
                column: "CreditMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PardakhtCheckM_Acc_Tafsil_CreditTafsilGuid",
                schema: "Dbo",
                table: "Acc_PardakhtCheckM",
                column: "CreditTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);
        }

        /// <summary>
        /// The foreign keys and indexes are dropped before the columns they use, because a column
        /// that an index or constraint still refers to cannot be dropped.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PardakhtCheckM_Acc_Moein_CreditMoeinGuid",
                table: "Acc_PardakhtCheckM",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PardakhtCheckM_Acc_Tafsil_CreditTafsilGuid",
                table: "Acc_PardakhtCheckM",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_PardakhtCheckM_CreditMoeinGuid",
                table: "Acc_PardakhtCheckM",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_PardakhtCheckM_CreditTafsilGuid",
                table: "Acc_PardakhtCheckM",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "CreditMoeinGuid",
                table: "Acc_PardakhtCheckM",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "CreditTafsilGuid",
                table: "Acc_PardakhtCheckM",
                schema: "Dbo");

            // Only the column layout and primary key are rebuilt. Rows removed by Up are not
            // restored, so the table comes back empty.
            migrationBuilder.CreateTable(
                name: "Acc_PardakhtCheckSHA2re",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    CreationDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    CreatorUserId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ModificationDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    ModifierUserId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DocumentShomareh = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // Guid is the only key column, so each row needs a distinct Guid.
                    table.PrimaryKey("PK_Acc_PardakhtCheckSHA2re", x => x.Guid);
                });

            // Same layout and same empty result as the table recreated above, with its own primary
            // key name.
            migrationBuilder.CreateTable(
                name: "Acc_ReceptionChequeMA2re",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    CreationDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    CreatorUserId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ModificationDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    ModifierUserId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DocumentShomareh = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_ReceptionChequeMA2re", x => x.Guid);
                });
        }
    }
}
