/*
 * Undoes a schema change in Entity Framework Core migrations. It removes three foreign keys on
 * each of Acc_SanadDet, Acc_ViewSanadDetail and Acc_ViewSanadDetailCover, where TafsilGuid2,
 * TafsilGuid3 and TafsilGuid4 point to Acc_Tafsil. It then deletes six Hotel tables, the indexes
 * and columns behind those keys, and the Level column of Acc_MoeinTafsilLevelRelations. All steps
 * go through the one MigrationBuilder, which runs them in the order they are written, so the order
 * here matters.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_Hote_Tables : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys are dropped first, because a column that a foreign key constraint still
            // uses generally cannot be removed. The DropColumn calls further down depend on this.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_SanadDet_Acc_Tafsil_TafsilGuid2",
                table: "Acc_SanadDet",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_SanadDet_Acc_Tafsil_TafsilGuid3",
                table: "Acc_SanadDet",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_SanadDet_Acc_Tafsil_TafsilGuid4",
                table: "Acc_SanadDet",
                schema: "Dbo");

            // The same three TafsilGuid keys are dropped from Acc_ViewSanadDetail. The constraint
            // names must match the ones in the database exactly, or the drop fails.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ViewSanadDetail_Acc_Tafsil_TafsilGuid2",
                table: "Acc_ViewSanadDetail",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ViewSanadDetail_Acc_Tafsil_TafsilGuid3",
                table: "Acc_ViewSanadDetail",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ViewSanadDetail_Acc_Tafsil_TafsilGuid4",
                table: "Acc_ViewSanadDetail",
                schema: "Dbo");

            // This is the third table with the same set of three keys. Taken together, nine
            // foreign keys are removed before any table or column is touched.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ViewSanadDetailCover_Acc_Tafsil_TafsilGuid2",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ViewSanadDetailCover_Acc_Tafsil_TafsilGuid3",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ViewSanadDetailCover_Acc_Tafsil_TafsilGuid4",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo");

            // Whole Hotel tables are dropped here, and every row in them is lost when the
            // migration is rolled back. The table names are written exactly as they exist in the
            // schema, so Hotel_ReciptDetal and Hotel_Recipt keep their spelling.
            migrationBuilder.DropTable(
                name: "Hotel_ReciptDetal",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Hotel_RoomFacilities",
                schema: "Dbo");

            // Hotel_Recipt is dropped after Hotel_ReciptDetal, and the last four tables follow in
            // this fixed order. Reordering them could break the rollback if one of these tables is
            // referenced by another.
            migrationBuilder.DropTable(
                name: "Hotel_Recipt",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Hotel_Facilities",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Hotel_Room",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Hotel_Hall",
                schema: "Dbo");

            // Indexes on the TafsilGuid columns are removed after their foreign keys and before
            // their columns, so each column is free of both when it is dropped.
            migrationBuilder.DropIndex(
                name: "IX_Acc_ViewSanadDetailCover_TafsilGuid2",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ViewSanadDetailCover_TafsilGuid3",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ViewSanadDetailCover_TafsilGuid4",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ViewSanadDetail_TafsilGuid2",
                table: "Acc_ViewSanadDetail",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ViewSanadDetail_TafsilGuid3",
                table: "Acc_ViewSanadDetail",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ViewSanadDetail_TafsilGuid4",
                table: "Acc_ViewSanadDetail",
                schema: "Dbo");

            // This is the last group of indexes: the three on Acc_SanadDet. Its foreign keys were
            // already dropped at the top of the method.
            migrationBuilder.DropIndex(
                name: "IX_Acc_SanadDet_TafsilGuid2",
                table: "Acc_SanadDet",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_SanadDet_TafsilGuid3",
                table: "Acc_SanadDet",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_SanadDet_TafsilGuid4",
                table: "Acc_SanadDet",
                schema: "Dbo");

            // Columns are dropped only now, once no constraint or index refers to them. The values
            // stored in them are discarded.
            migrationBuilder.DropColumn(
                name: "TafsilGuid2",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TafsilGuid3",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TafsilGuid4",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TafsilGuid2",
                table: "Acc_ViewSanadDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TafsilGuid3",
                table: "Acc_ViewSanadDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TafsilGuid4",
                table: "Acc_ViewSanadDetail",
                schema: "Dbo");

            // Acc_SanadDet loses TafsilGuid2 to TafsilGuid4, which completes the nine column drops
            // across the three tables.
            migrationBuilder.DropColumn(
                name: "TafsilGuid2",
                table: "Acc_SanadDet",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TafsilGuid3",
                table: "Acc_SanadDet",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TafsilGuid4",
                table: "Acc_SanadDet",
                schema: "Dbo");

            // Level does not depend on any of the steps above, so it can safely be dropped last.
            // Its data is discarded as well.
            migrationBuilder.DropColumn(
                name: "Level",
                table: "Acc_MoeinTafsilLevelRelations",
                schema: "Dbo");
        }
    }
}
