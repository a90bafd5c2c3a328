/*
 * Moves the accounting schema forward to hold shipping-mark data on depot receipts, and back
 * again. Up adds a nullable shipping-mark reference on receipt details, plus a car-info text and a
 * destination party reference on receipts. It also renames the existing party column to mark it as
 * the source, and creates the Acc_ShippingMark table with a unique index on Guid. Down removes
 * these in dependency order: foreign keys first, then the table, indexes and columns. It ends by
 * restoring the old column name with its index and foreign key.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20260108090614_Add_ShippingMark")]
    public partial class Add_ShippingMark : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing detail rows receive NULL and no default value is needed; no
            // index or foreign key is added for this column here.
            migrationBuilder.AddColumn<Guid>(
                name: "ShippingMarkGuid",
                schema: "Dbo",
                table: "Acc_DepotReceiptDetail",
                nullable: true);

            // Both new receipt columns are nullable, so rows already in Acc_DepotReceipt stay
            // valid without backfilling; CarInfo holds at most 150 characters.
            migrationBuilder.AddColumn<string>(
                name: "CarInfo",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                maxLength: 150,
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "DestinationTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                nullable: true);

            // A rename rather than drop-and-add, so the party value already stored on each receipt
            // survives under the new name.
            migrationBuilder.RenameColumn(
                name: "TafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                newName: "SourceTafsilGuid");

            // The constraints block is empty, so the unique index created below on Guid is the
            // only uniqueness rule this migration declares for the table. The amount columns use
            // decimal(18, 3), which allows at most 15 digits before the point and 3 after, so the
            // largest storable value is 999,999,999,999,999.999.
            migrationBuilder.CreateTable(
                name: "Acc_ShippingMark",
                schema: "Dbo",
                columns: table => new
                {
                    Address = table.Column<string>(maxLength: 250, nullable: false),
                    OSGuid = table.Column<Guid>(nullable: false),
                    Creator = table.Column<short>(nullable: false),
                    Guid = table.Column<Guid>(nullable: false),
                    Value = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Price = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Cost = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Carriage = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    UpdatedDate = table.Column<string>(maxLength: 100, nullable: false),
                    LastUpdatedDateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    IsDeleted = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                });

            // The index and foreign key come after the AddColumn for DestinationTafsilGuid, since
            // both need that column to exist.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepotReceipt_DestinationTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                column: "DestinationTafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ShippingMark_Guid",
                schema: "Dbo",
                table: "Acc_ShippingMark",
                column: "Guid",
                unique: true);

            // Links the destination to Acc_Tafsil.Guid; because the column is nullable, receipts
            // without a destination are still allowed.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_DepotReceipt_Acc_Tafsil_DestinationTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                column: "DestinationTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys are dropped first, because a column cannot be dropped while a
            // constraint still references it.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_DepotReceipt_Acc_Tafsil_DestinationTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            // This constraint and the index dropped below carry the TafsilGuid name; both are
            // created again after the column is renamed back.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_DepotReceipt_Acc_Tafsil_TafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            migrationBuilder.DropTable(
                name: "Acc_ShippingMark",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_DepotReceipt_DestinationTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            migrationBuilder.DropIndex(
                name: "IX_Acc_DepotReceipt_TafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            // Dropping these columns discards any shipping-mark, car and destination values stored
            // since Up ran.
            migrationBuilder.DropColumn(
                name: "ShippingMarkGuid",
                schema: "Dbo",
                table: "Acc_DepotReceiptDetail");

            migrationBuilder.DropColumn(
                name: "CarInfo",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            migrationBuilder.DropColumn(
                name: "DestinationTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt");

            // Renaming this column back keeps the source party values as TafsilGuid.
            migrationBuilder.RenameColumn(
                name: "SourceTafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                newName: "TafsilGuid");

            // Created after the rename so the index and the foreign key point at the restored
            // TafsilGuid column.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_DepotReceipt_TafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                column: "TafsilGuid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_DepotReceipt_Acc_Tafsil_TafsilGuid",
                schema: "Dbo",
                table: "Acc_DepotReceipt",
                column: "TafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid");
        }
    }
}
