/*
 * Rolls back a schema change on the Acc_Tolid table family in the Dbo schema; EF Core runs Down
 * when this migration is reverted. The work goes in a fixed order. First it removes every foreign
 * key, then every index, then every column named DepotGuid, MasterGuid, ProductGuid or V2Guid on
 * the child tables. Next it restores the older capitalisation of several column names and adds
 * back the DPTGuid, OrderGuid, FormulaGuid, PRDGuid, VGuid, HType, Type and Status columns. Last
 * it rebuilds indexes and foreign keys on the re-added key columns. Each stage depends on the one
 * before it, so the blocks should not be reordered.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Improve_Tolid : Migration
    {
        /// <summary>
        /// The operations run one after another in the order written, so each block can rely on the
        /// schema the earlier blocks left behind. Values stored in the columns this method drops
        /// are discarded. Nothing here copies them into the columns it adds back, so rolling back
        /// loses those links.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys go first because SQL Server will not drop an index or a column that a
            // constraint still depends on. Reordering these blocks after the index or column drops
            // would make the rollback fail at that point.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Export_Acc_Depot_DepotGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Export_Acc_Tolid_MasterGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Export_Acc_Product_ProductGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Export_Acc_ProductVahed_V2Guid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            // The four Formula_Export constraints mirror the four on Acc_Tolid_Export: depot,
            // master row, product and ProductVahed unit. Here, though, the master row is
            // Acc_Tolid_Formula rather than Acc_Tolid.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Formula_Export_Acc_Depot_DepotGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Formula_Export_Acc_Tolid_Formula_MasterGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Formula_Export_Acc_Product_ProductGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Formula_Export_Acc_ProductVahed_V2Guid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            // Acc_Tolid_Formula_Hazine carries only a master link, with no depot, product or unit
            // key, so it has just this one constraint to remove.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Formula_Hazine_Acc_Tolid_Formula_MasterGuid",
                table: "Acc_Tolid_Formula_Hazine",
                schema: "Dbo");

            // Acc_Tolid_Formula_Mavad follows the same four-key pattern as the two Export tables,
            // with its master link pointing at Acc_Tolid_Formula.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Formula_Mavad_Acc_Depot_DepotGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Formula_Mavad_Acc_Tolid_Formula_MasterGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Formula_Mavad_Acc_Product_ProductGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Formula_Mavad_Acc_ProductVahed_V2Guid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            // Like its Formula counterpart, Acc_Tolid_Hazine has only the master link to
            // Acc_Tolid. Its replacement further down points at Acc_Order rather than Acc_Tolid.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Hazine_Acc_Tolid_MasterGuid",
                table: "Acc_Tolid_Hazine",
                schema: "Dbo");

            // These are the last of the constraints on the columns being removed. Once this block
            // runs, no foreign key refers to DepotGuid, MasterGuid, ProductGuid or V2Guid on any
            // of the six child tables.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Mavad_Acc_Depot_DepotGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Mavad_Acc_Tolid_MasterGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Mavad_Acc_Product_ProductGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Mavad_Acc_ProductVahed_V2Guid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            // The indexes are dropped only after all constraints are gone and before the columns,
            // because SQL Server rejects dropping a column that an index still covers. Each index
            // name matches the IX_<table>_<column> pattern of the column it covers.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Mavad_DepotGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Mavad_MasterGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Mavad_ProductGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Mavad_V2Guid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            // The Hazine tables each had a single index, on MasterGuid, matching their single
            // foreign key.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Hazine_MasterGuid",
                table: "Acc_Tolid_Hazine",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Formula_Mavad_DepotGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Formula_Mavad_MasterGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Formula_Mavad_ProductGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Formula_Mavad_V2Guid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Formula_Hazine_MasterGuid",
                table: "Acc_Tolid_Formula_Hazine",
                schema: "Dbo");

            // The Export-table indexes are removed last among the index drops. The order among
            // index drops does not matter, since none depends on another.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Formula_Export_DepotGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Formula_Export_MasterGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Formula_Export_ProductGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Formula_Export_V2Guid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Export_DepotGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Export_MasterGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Export_ProductGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Export_V2Guid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            // With constraints and indexes gone, the columns themselves can be dropped. Any data
            // they hold is removed with them, and it is not carried into the columns that are
            // re-added below.
            migrationBuilder.DropColumn(
                name: "DepotGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MasterGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ProductGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "V2Guid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            // Acc_Tolid_Hazine loses only MasterGuid. It regains OrderGuid, HType and Type further
            // down.
            migrationBuilder.DropColumn(
                name: "MasterGuid",
                table: "Acc_Tolid_Hazine",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DepotGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MasterGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ProductGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "V2Guid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            // Acc_Tolid_Formula_Hazine likewise loses only MasterGuid and later regains
            // FormulaGuid, HType and Type.
            migrationBuilder.DropColumn(
                name: "MasterGuid",
                table: "Acc_Tolid_Formula_Hazine",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DepotGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MasterGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ProductGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "V2Guid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            // The Acc_Tolid_Export drops finish the removal stage. After this, none of the four
            // removed key names remains on any of the six child tables.
            migrationBuilder.DropColumn(
                name: "DepotGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MasterGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ProductGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "V2Guid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            // These renames differ only in letter case, for example V2Qt becomes V2QT. They keep
            // the stored values and change only the names that SQL and the EF model mapping must
            // match.
            migrationBuilder.RenameColumn(
                name: "V2Qt",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo",
                newName: "V2QT");

            // Only Acc_Tolid_Mavad and Acc_Tolid_Export get the V2Qt rename. The Formula tables
            // are not touched by any rename here.
            migrationBuilder.RenameColumn(
                name: "V2Qt",
                table: "Acc_Tolid_Export",
                schema: "Dbo",
                newName: "V2QT");

            // The Acc_Tolid renames must run before the AlterColumn calls further down, because
            // those calls already refer to the upper-case names SUMMavad, SUMMahsol and SUMHazine.
            // Moving them later would make the alterations target columns that do not yet exist
            // under those names.
            migrationBuilder.RenameColumn(
                name: "SumMavad",
                table: "Acc_Tolid",
                schema: "Dbo",
                newName: "SUMMavad");

            migrationBuilder.RenameColumn(
                name: "SumMahsol",
                table: "Acc_Tolid",
                schema: "Dbo",
                newName: "SUMMahsol");

            migrationBuilder.RenameColumn(
                name: "SumHazine",
                table: "Acc_Tolid",
                schema: "Dbo",
                newName: "SUMHazine");

            migrationBuilder.RenameColumn(
                name: "SanadSt",
                table: "Acc_Tolid",
                schema: "Dbo",
                newName: "SanadST");

            migrationBuilder.RenameColumn(
                name: "SanadNo",
                table: "Acc_Tolid",
                schema: "Dbo",
                newName: "SanadNO");

            // Id2 becomes ID2. Like the renames above, only the casing changes, and the column's
            // type and data are untouched.
            migrationBuilder.RenameColumn(
                name: "Id2",
                table: "Acc_Tolid",
                schema: "Dbo",
                newName: "ID2");

            // A NOT NULL column cannot be added to a populated table without a value for the
            // existing rows, so each non-nullable column here carries a defaultValue. That value
            // is written into every row already present.
            migrationBuilder.AddColumn<Guid>(
                name: "DPTGuid",
                table: "Acc_Tolid_Mavad",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            // OrderGuid takes the place of the dropped MasterGuid on the Tolid child tables. Its
            // foreign key, added at the end, points at Acc_Order instead of Acc_Tolid.
            migrationBuilder.AddColumn<Guid>(
                name: "OrderGuid",
                table: "Acc_Tolid_Mavad",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "PRDGuid",
                table: "Acc_Tolid_Mavad",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            // VGuid is nullable and has no default, so rows that exist when it is added hold NULL.
            // Its foreign key still succeeds because SQL Server does not check NULL values against
            // the principal table.
            migrationBuilder.AddColumn<Guid>(
                name: "VGuid",
                table: "Acc_Tolid_Mavad",
                type: "uniqueidentifier",
                nullable: true,
                schema: "Dbo");

            // HType and Type are plain smallint columns. Existing rows receive 0 for both, and
            // neither gets an index or a foreign key below.
            migrationBuilder.AddColumn<short>(
                name: "HType",
                table: "Acc_Tolid_Hazine",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0,
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "OrderGuid",
                table: "Acc_Tolid_Hazine",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<short>(
                name: "Type",
                table: "Acc_Tolid_Hazine",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0,
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "DPTGuid",
                table: "Acc_Tolid_Formula_Mavad",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            // On the Formula child tables FormulaGuid takes the place of MasterGuid. Its foreign
            // key goes to Acc_Tolid_Formula, the same table the dropped MasterGuid constraint
            // used.
            migrationBuilder.AddColumn<Guid>(
                name: "FormulaGuid",
                table: "Acc_Tolid_Formula_Mavad",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "PRDGuid",
                table: "Acc_Tolid_Formula_Mavad",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "VGuid",
                table: "Acc_Tolid_Formula_Mavad",
                type: "uniqueidentifier",
                nullable: true,
                schema: "Dbo");

            // Acc_Tolid_Formula_Hazine regains FormulaGuid plus the same HType and Type smallint
            // pair that Acc_Tolid_Hazine regains.
            migrationBuilder.AddColumn<Guid>(
                name: "FormulaGuid",
                table: "Acc_Tolid_Formula_Hazine",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<short>(
                name: "HType",
                table: "Acc_Tolid_Formula_Hazine",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0,
                schema: "Dbo");

            migrationBuilder.AddColumn<short>(
                name: "Type",
                table: "Acc_Tolid_Formula_Hazine",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0,
                schema: "Dbo");

            // Acc_Tolid_Formula_Export gets the same depot, formula, product and unit set as
            // Acc_Tolid_Formula_Mavad: three NOT NULL Guids and a nullable VGuid.
            migrationBuilder.AddColumn<Guid>(
                name: "DPTGuid",
                table: "Acc_Tolid_Formula_Export",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "FormulaGuid",
                table: "Acc_Tolid_Formula_Export",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "PRDGuid",
                table: "Acc_Tolid_Formula_Export",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "VGuid",
                table: "Acc_Tolid_Formula_Export",
                type: "uniqueidentifier",
                nullable: true,
                schema: "Dbo");

            // Acc_Tolid_Export gets the Tolid-side set, with OrderGuid in place of FormulaGuid,
            // matching Acc_Tolid_Mavad.
            migrationBuilder.AddColumn<Guid>(
                name: "DPTGuid",
                table: "Acc_Tolid_Export",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "OrderGuid",
                table: "Acc_Tolid_Export",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "PRDGuid",
                table: "Acc_Tolid_Export",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "VGuid",
                table: "Acc_Tolid_Export",
                type: "uniqueidentifier",
                nullable: true,
                schema: "Dbo");

            // Only nullability changes here, because the type stays decimal(18, 3). No oldNullable
            // is passed, so the previous state is recorded as NOT NULL and the column becomes
            // nullable again. Making a column nullable cannot fail on existing rows, since every
            // present value is still allowed.
            migrationBuilder.AlterColumn<decimal>(
                name: "SUMMavad",
                table: "Acc_Tolid",
                type: "decimal(18, 3)",
                nullable: true,
                oldClrType: typeof(decimal),
                oldType: "decimal(18, 3)",
                schema: "Dbo");

            migrationBuilder.AlterColumn<decimal>(
                name: "SUMMahsol",
                table: "Acc_Tolid",
                type: "decimal(18, 3)",
                nullable: true,
                oldClrType: typeof(decimal),
                oldType: "decimal(18, 3)",
                schema: "Dbo");

            // This is the third of the sum columns made nullable. Together with the two above it
            // covers every AlterColumn in this method, and each targets Acc_Tolid.
            migrationBuilder.AlterColumn<decimal>(
                name: "SUMHazine",
                table: "Acc_Tolid",
                type: "decimal(18, 3)",
                nullable: true,
                oldClrType: typeof(decimal),
                oldType: "decimal(18, 3)",
                schema: "Dbo");

            // Status is a non-nullable bit, so existing Acc_Tolid rows are filled with false (0).
            migrationBuilder.AddColumn<bool>(
                name: "Status",
                table: "Acc_Tolid",
                type: "bit",
                nullable: false,
                defaultValue: false,
                schema: "Dbo");

            // The indexes are created only after their columns exist. Each one covers a single
            // column and is non-unique, because no unique flag is given. One is built for every
            // re-added Guid column that later gets a foreign key.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Mavad_DPTGuid",
                table: "Acc_Tolid_Mavad",
                column: "DPTGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Mavad_OrderGuid",
                table: "Acc_Tolid_Mavad",
                column: "OrderGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Mavad_PRDGuid",
                table: "Acc_Tolid_Mavad",
                column: "PRDGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Mavad_VGuid",
                table: "Acc_Tolid_Mavad",
                column: "VGuid",
                schema: "Dbo");

            // Acc_Tolid_Hazine has an index only on OrderGuid. HType and Type are left unindexed.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Hazine_OrderGuid",
                table: "Acc_Tolid_Hazine",
                column: "OrderGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Formula_Mavad_DPTGuid",
                table: "Acc_Tolid_Formula_Mavad",
                column: "DPTGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Formula_Mavad_FormulaGuid",
                table: "Acc_Tolid_Formula_Mavad",
                column: "FormulaGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Formula_Mavad_PRDGuid",
                table: "Acc_Tolid_Formula_Mavad",
                column: "PRDGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Formula_Mavad_VGuid",
                table: "Acc_Tolid_Formula_Mavad",
                column: "VGuid",
                schema: "Dbo");

            // Acc_Tolid_Formula_Hazine is indexed only on FormulaGuid, mirroring the single index
            // on the Tolid-side Hazine table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Formula_Hazine_FormulaGuid",
                table: "Acc_Tolid_Formula_Hazine",
                column: "FormulaGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Formula_Export_DPTGuid",
                table: "Acc_Tolid_Formula_Export",
                column: "DPTGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Formula_Export_FormulaGuid",
                table: "Acc_Tolid_Formula_Export",
                column: "FormulaGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Formula_Export_PRDGuid",
                table: "Acc_Tolid_Formula_Export",
                column: "PRDGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Formula_Export_VGuid",
                table: "Acc_Tolid_Formula_Export",
                column: "VGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Export_DPTGuid",
                table: "Acc_Tolid_Export",
                column: "DPTGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Export_OrderGuid",
                table: "Acc_Tolid_Export",
                column: "OrderGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Export_PRDGuid",
                table: "Acc_Tolid_Export",
                column: "PRDGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Export_VGuid",
                table: "Acc_Tolid_Export",
                column: "VGuid",
                schema: "Dbo");

            // The foreign keys come last, so both their columns and indexes are already in place.
            // No onDelete is given, so EF Core uses ReferentialAction.NoAction, and deleting a
            // referenced Acc_Depot, Acc_Order, Acc_Product, Acc_ProductVahed or Acc_Tolid_Formula
            // row is refused while child rows still point at it. Every constraint references the
            // Guid column of its principal table in Dbo.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Export_Acc_Depot_DPTGuid",
                table: "Acc_Tolid_Export",
                column: "DPTGuid",
                principalTable: "Acc_Depot",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            // SQL Server checks existing rows when a constraint is added, so this fails if any
            // OrderGuid value in Acc_Tolid_Export has no matching Acc_Order.Guid. The same check
            // applies to each non-nullable key column in this section.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Export_Acc_Order_OrderGuid",
                table: "Acc_Tolid_Export",
                column: "OrderGuid",
                principalTable: "Acc_Order",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Export_Acc_Product_PRDGuid",
                table: "Acc_Tolid_Export",
                column: "PRDGuid",
                principalTable: "Acc_Product",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Export_Acc_ProductVahed_VGuid",
                table: "Acc_Tolid_Export",
                column: "VGuid",
                principalTable: "Acc_ProductVahed",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Formula_Export_Acc_Depot_DPTGuid",
                table: "Acc_Tolid_Formula_Export",
                column: "DPTGuid",
                principalTable: "Acc_Depot",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            // Formula_Export rows link back to their formula through FormulaGuid. This restores
            // the relationship that the dropped MasterGuid constraint to Acc_Tolid_Formula
            // provided.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Formula_Export_Acc_Tolid_Formula_FormulaGuid",
                table: "Acc_Tolid_Formula_Export",
                column: "FormulaGuid",
                principalTable: "Acc_Tolid_Formula",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Formula_Export_Acc_Product_PRDGuid",
                table: "Acc_Tolid_Formula_Export",
                column: "PRDGuid",
                principalTable: "Acc_Product",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Formula_Export_Acc_ProductVahed_VGuid",
                table: "Acc_Tolid_Formula_Export",
                column: "VGuid",
                principalTable: "Acc_ProductVahed",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            // This is the only constraint added to Acc_Tolid_Formula_Hazine, matching the single
            // one dropped from it at the start.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Formula_Hazine_Acc_Tolid_Formula_FormulaGuid",
                table: "Acc_Tolid_Formula_Hazine",
                column: "FormulaGuid",
                principalTable: "Acc_Tolid_Formula",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Formula_Mavad_Acc_Depot_DPTGuid",
                table: "Acc_Tolid_Formula_Mavad",
                column: "DPTGuid",
                principalTable: "Acc_Depot",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Formula_Mavad_Acc_Tolid_Formula_FormulaGuid",
                table: "Acc_Tolid_Formula_Mavad",
                column: "FormulaGuid",
                principalTable: "Acc_Tolid_Formula",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Formula_Mavad_Acc_Product_PRDGuid",
                table: "Acc_Tolid_Formula_Mavad",
                column: "PRDGuid",
                principalTable: "Acc_Product",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Formula_Mavad_Acc_ProductVahed_VGuid",
                table: "Acc_Tolid_Formula_Mavad",
                column: "VGuid",
                principalTable: "Acc_ProductVahed",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            // The Tolid-side Hazine table is now tied to Acc_Order, not Acc_Tolid, in the same way
            // as the Mavad and Export tables.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Hazine_Acc_Order_OrderGuid",
                table: "Acc_Tolid_Hazine",
                column: "OrderGuid",
                principalTable: "Acc_Order",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Mavad_Acc_Depot_DPTGuid",
                table: "Acc_Tolid_Mavad",
                column: "DPTGuid",
                principalTable: "Acc_Depot",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Mavad_Acc_Order_OrderGuid",
                table: "Acc_Tolid_Mavad",
                column: "OrderGuid",
                principalTable: "Acc_Order",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Mavad_Acc_Product_PRDGuid",
                table: "Acc_Tolid_Mavad",
                column: "PRDGuid",
                principalTable: "Acc_Product",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");

            // This is the final step. VGuid is nullable, so rows left with NULL pass the
            // constraint, and only non-null values must exist in Acc_ProductVahed.Guid.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Mavad_Acc_ProductVahed_VGuid",
                table: "Acc_Tolid_Mavad",
                column: "VGuid",
                principalTable: "Acc_ProductVahed",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid");
        }
    }
}
