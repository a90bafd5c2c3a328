/*
 * An EF Core migration for Acc_ModelContext that renames the Dbo.TolidSummaryDetail table to
 * Acc_TolidSummaryDetail and brings its key, index and constraint names into line with the new
 * table name. Up strips the three foreign keys and the primary key, renames the table and then its
 * three indexes, and recreates the keys under Acc_-prefixed names. Down runs the same steps in the
 * same order with every name swapped back, so applying and then reverting leaves the original
 * schema.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221006103835_Rename_TolidSummary")]
    public partial class Rename_TolidSummary : Migration
    {
        /// <summary>
        /// Runs when this migration is applied; the steps execute in the order written, and the
        /// later steps depend on the earlier ones.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The three foreign keys are on this table's own DepotGuid, MasterGuid and ProductGuid
            // columns and point at other tables. They are dropped only so they can be recreated
            // with names carrying the new table name.
            migrationBuilder.DropForeignKey(
                name: "FK_TolidSummaryDetail_Acc_Depot_DepotGuid",
                table: "TolidSummaryDetail",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_TolidSummaryDetail_Acc_TolidSummary_MasterGuid",
                table: "TolidSummaryDetail",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_TolidSummaryDetail_Acc_Product_ProductGuid",
                table: "TolidSummaryDetail",
                schema: "Dbo");

            // Dropped for the same reason; from here until AddPrimaryKey the table has no primary
            // key.
            migrationBuilder.DropPrimaryKey(
                name: "PK_TolidSummaryDetail",
                table: "TolidSummaryDetail",
                schema: "Dbo");

            // Only the table name changes; the schema stays Dbo, and the columns and rows are
            // carried over unchanged.
            migrationBuilder.RenameTable(
                name: "TolidSummaryDetail",
                schema: "Dbo",
                newName: "Acc_TolidSummaryDetail",
                newSchema: "Dbo");

            // The table argument must already be the new name, because the rename above has run by
            // now. The indexes survive the table rename, so only their names change; they are not
            // rebuilt.
            migrationBuilder.RenameIndex(
                name: "IX_TolidSummaryDetail_ProductGuid",
                schema: "Dbo",
                table: "Acc_TolidSummaryDetail",
                newName: "IX_Acc_TolidSummaryDetail_ProductGuid");

            migrationBuilder.RenameIndex(
                name: "IX_TolidSummaryDetail_MasterGuid",
                schema: "Dbo",
                table: "Acc_TolidSummaryDetail",
                newName: "IX_Acc_TolidSummaryDetail_MasterGuid");

            migrationBuilder.RenameIndex(
                name: "IX_TolidSummaryDetail_DepotGuid",
                schema: "Dbo",
                table: "Acc_TolidSummaryDetail",
                newName: "IX_Acc_TolidSummaryDetail_DepotGuid");

            // Restores the primary key on the same Guid column, now named
            // PK_Acc_TolidSummaryDetail.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_TolidSummaryDetail",
                schema: "Dbo",
                table: "Acc_TolidSummaryDetail",
                column: "Guid");

            // Recreates the foreign keys with the same columns and principals as before. No
            // onDelete argument is passed, so the library's default referential action applies.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_TolidSummaryDetail_Acc_Depot_DepotGuid",
                schema: "Dbo",
                table: "Acc_TolidSummaryDetail",
                column: "DepotGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Depot",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_TolidSummaryDetail_Acc_TolidSummary_MasterGuid",
                schema: "Dbo",
                table: "Acc_TolidSummaryDetail",
                column: "MasterGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_TolidSummary",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_TolidSummaryDetail_Acc_Product_ProductGuid",
                schema: "Dbo",
                table: "Acc_TolidSummaryDetail",
                column: "ProductGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Product",
                principalColumn: "Guid");
        }

        /// <summary>
        /// Runs when this migration is reverted, undoing Up step for step.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraints to drop are the Acc_-prefixed ones that Up created, so they are
            // looked up on Acc_TolidSummaryDetail.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_TolidSummaryDetail_Acc_Depot_DepotGuid",
                schema: "Dbo",
                table: "Acc_TolidSummaryDetail");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_TolidSummaryDetail_Acc_TolidSummary_MasterGuid",
                schema: "Dbo",
                table: "Acc_TolidSummaryDetail");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_TolidSummaryDetail_Acc_Product_ProductGuid",
                schema: "Dbo",
                table: "Acc_TolidSummaryDetail");

            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_TolidSummaryDetail",
                schema: "Dbo",
                table: "Acc_TolidSummaryDetail");

            // After this rename, the later steps must refer to the table as TolidSummaryDetail.
            migrationBuilder.RenameTable(
                name: "Acc_TolidSummaryDetail",
                schema: "Dbo",
                newName: "TolidSummaryDetail",
                newSchema: "Dbo");

            // The index renames address the already-restored table name, in the same way as in Up.
            migrationBuilder.RenameIndex(
                name: "IX_Acc_TolidSummaryDetail_ProductGuid",
                schema: "Dbo",
                table: "TolidSummaryDetail",
                newName: "IX_TolidSummaryDetail_ProductGuid");

            migrationBuilder.RenameIndex(
                name: "IX_Acc_TolidSummaryDetail_MasterGuid",
                schema: "Dbo",
                table: "TolidSummaryDetail",
                newName: "IX_TolidSummaryDetail_MasterGuid");

            migrationBuilder.RenameIndex(
                name: "IX_Acc_TolidSummaryDetail_DepotGuid",
                schema: "Dbo",
                table: "TolidSummaryDetail",
                newName: "IX_TolidSummaryDetail_DepotGuid");

            // Puts the original primary key name back on the Guid column.
            migrationBuilder.AddPrimaryKey(
                name: "PK_TolidSummaryDetail",
                schema: "Dbo",
                table: "TolidSummaryDetail",
                column: "Guid");

            // The principal tables Acc_Depot, Acc_TolidSummary and Acc_Product are the same in
            // both directions; only the dependent table's name and the constraint names differ
            // from Up.
            migrationBuilder.AddForeignKey(
                name: "FK_TolidSummaryDetail_Acc_Depot_DepotGuid",
                schema: "Dbo",
                table: "TolidSummaryDetail",
                column: "DepotGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Depot",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_TolidSummaryDetail_Acc_TolidSummary_MasterGuid",
                schema: "Dbo",
                table: "TolidSummaryDetail",
                column: "MasterGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_TolidSummary",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_TolidSummaryDetail_Acc_Product_ProductGuid",
                schema: "Dbo",
                table: "TolidSummaryDetail",
                column: "ProductGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Product",
                principalColumn: "Guid");
        }
    }
}
