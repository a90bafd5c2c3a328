/*
 * Reshapes Acc_Tolid and six line tables in the Dbo schema. Afterwards each line row points to its
 * parent through a MasterGuid column, and to depot, product and unit rows through DepotGuid,
 * ProductGuid and V2Guid. These replace the older DPTGuid, OrderGuid, FormulaGuid, PRDGuid and
 * VGuid links. The steps run in a fixed sequence: old foreign keys, then old indexes, then old
 * columns are removed; some columns get new letter casing; new columns are added; three Acc_Tolid
 * totals become NOT NULL; and indexes and foreign keys are built over the new columns. Each stage
 * relies on the one before it, so the steps cannot be freely reordered.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211028093701_Improve_Tolid")]
    public partial class Improve_Tolid : Migration
    {
        /// <summary>
        /// Each call on migrationBuilder only records an operation and does not touch the database
        /// yet. EF Core turns the recorded list into SQL and runs it in the order written, so where
        /// a call sits in this method is part of what it does.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Foreign keys go first because SQL Server will not drop a column that a constraint
            // still references. The DropColumn calls further down remove every column that these
            // four Acc_Tolid_Export constraints are built on.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Export_Acc_Depot_DPTGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            // This Acc_Tolid_Export link to Acc_Order has no counterpart among the foreign keys
            // added at the end. Export rows are tied to Acc_Tolid through MasterGuid instead.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Export_Acc_Order_OrderGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Export_Acc_Product_PRDGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            // The VGuid link is replaced further down by a link from V2Guid to the same
            // Acc_ProductVahed table, and V2Guid is nullable.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Export_Acc_ProductVahed_VGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            // Acc_Tolid_Formula_Export loses the same four kinds of link as Acc_Tolid_Export,
            // except that FormulaGuid stands where OrderGuid stood.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Formula_Export_Acc_Depot_DPTGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            // FormulaGuid gives way to MasterGuid, which again references Acc_Tolid_Formula, as
            // the foreign key added near the end shows.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Formula_Export_Acc_Tolid_Formula_FormulaGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Formula_Export_Acc_Product_PRDGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Formula_Export_Acc_ProductVahed_VGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            // This is the only constraint on Acc_Tolid_Formula_Hazine. After the migration, that
            // table's only link is MasterGuid to Acc_Tolid_Formula.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Formula_Hazine_Acc_Tolid_Formula_FormulaGuid",
                table: "Acc_Tolid_Formula_Hazine",
                schema: "Dbo");

            // Acc_Tolid_Formula_Mavad has the same four-link shape as Acc_Tolid_Formula_Export,
            // and all four constraints are dropped here.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Formula_Mavad_Acc_Depot_DPTGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Formula_Mavad_Acc_Tolid_Formula_FormulaGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Formula_Mavad_Acc_Product_PRDGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Formula_Mavad_Acc_ProductVahed_VGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            // Acc_Tolid_Hazine has only this one constraint, to Acc_Order. Its replacement is a
            // MasterGuid link to Acc_Tolid.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Hazine_Acc_Order_OrderGuid",
                table: "Acc_Tolid_Hazine",
                schema: "Dbo");

            // The last four drops cover Acc_Tolid_Mavad. After them, none of the old foreign keys
            // remain on the six line tables.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Mavad_Acc_Depot_DPTGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Mavad_Acc_Order_OrderGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Mavad_Acc_Product_PRDGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Mavad_Acc_ProductVahed_VGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            // Indexes come out after the foreign keys and before the columns, because a column
            // still covered by an index cannot be dropped either. Each name follows
            // IX_<table>_<column>, so the last part names the single column the index covers.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Mavad_DPTGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Mavad_OrderGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Mavad_PRDGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Mavad_VGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            // Acc_Tolid_Hazine has just this one index, matching its single dropped foreign key.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Hazine_OrderGuid",
                table: "Acc_Tolid_Hazine",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Formula_Mavad_DPTGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Formula_Mavad_FormulaGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Formula_Mavad_PRDGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Formula_Mavad_VGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            // FormulaGuid is the only indexed column on Acc_Tolid_Formula_Hazine.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Formula_Hazine_FormulaGuid",
                table: "Acc_Tolid_Formula_Hazine",
                schema: "Dbo");

            // Acc_Tolid_Formula_Export loses four indexes, one per dropped link column.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Formula_Export_DPTGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Formula_Export_FormulaGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Formula_Export_PRDGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Formula_Export_VGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            // The last four drops cover Acc_Tolid_Export. After them, the old link columns have
            // neither constraints nor indexes and can be dropped.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Export_DPTGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Export_OrderGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Export_PRDGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Export_VGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            // Dropping a column discards its values. Nothing here copies them into the DepotGuid,
            // MasterGuid, ProductGuid or V2Guid columns added below. Those new columns start with
            // what AddColumn puts in them, not with the old links.
            migrationBuilder.DropColumn(
                name: "DPTGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "OrderGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "PRDGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "VGuid",
                table: "Acc_Tolid_Mavad",
                schema: "Dbo");

            // Acc_Tolid_Hazine loses three columns, HType, OrderGuid and Type, and gains only
            // MasterGuid below.
            migrationBuilder.DropColumn(
                name: "HType",
                table: "Acc_Tolid_Hazine",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "OrderGuid",
                table: "Acc_Tolid_Hazine",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Type",
                table: "Acc_Tolid_Hazine",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DPTGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "FormulaGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "PRDGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "VGuid",
                table: "Acc_Tolid_Formula_Mavad",
                schema: "Dbo");

            // Acc_Tolid_Formula_Hazine is reshaped like Acc_Tolid_Hazine: FormulaGuid, HType and
            // Type go, and MasterGuid is added later.
            migrationBuilder.DropColumn(
                name: "FormulaGuid",
                table: "Acc_Tolid_Formula_Hazine",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "HType",
                table: "Acc_Tolid_Formula_Hazine",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Type",
                table: "Acc_Tolid_Formula_Hazine",
                schema: "Dbo");

            // Acc_Tolid_Formula_Export drops its four link columns, so the DepotGuid, MasterGuid,
            // ProductGuid and V2Guid columns added later are the only links it keeps.
            migrationBuilder.DropColumn(
                name: "DPTGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "FormulaGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "PRDGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "VGuid",
                table: "Acc_Tolid_Formula_Export",
                schema: "Dbo");

            // Acc_Tolid_Export drops its four link columns, including OrderGuid, which has no
            // successor under that name.
            migrationBuilder.DropColumn(
                name: "DPTGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "OrderGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "PRDGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "VGuid",
                table: "Acc_Tolid_Export",
                schema: "Dbo");

            // Status on Acc_Tolid is removed, and no column takes its place in this migration.
            migrationBuilder.DropColumn(
                name: "Status",
                table: "Acc_Tolid",
                schema: "Dbo");

            // These renames change only letter case, so the column keeps its data and type, which
            // a drop and add would not. Only Acc_Tolid_Mavad and Acc_Tolid_Export have V2QT
            // renamed here; the formula tables get no such rename.
            migrationBuilder.RenameColumn(
                name: "V2QT",
                table: "Acc_Tolid_Mavad",
                newName: "V2Qt",
                schema: "Dbo");

            migrationBuilder.RenameColumn(
                name: "V2QT",
                table: "Acc_Tolid_Export",
                newName: "V2Qt",
                schema: "Dbo");

            // Six Acc_Tolid columns get new casing: SanadST, SanadNO, the three SUM totals and
            // ID2. Their contents are left as they are.
            migrationBuilder.RenameColumn(
                name: "SanadST",
                table: "Acc_Tolid",
                newName: "SanadSt",
                schema: "Dbo");

            migrationBuilder.RenameColumn(
                name: "SanadNO",
                table: "Acc_Tolid",
                newName: "SanadNo",
                schema: "Dbo");

            migrationBuilder.RenameColumn(
                name: "SUMMavad",
                table: "Acc_Tolid",
                newName: "SumMavad",
                schema: "Dbo");

            migrationBuilder.RenameColumn(
                name: "SUMMahsol",
                table: "Acc_Tolid",
                newName: "SumMahsol",
                schema: "Dbo");

            migrationBuilder.RenameColumn(
                name: "SUMHazine",
                table: "Acc_Tolid",
                newName: "SumHazine",
                schema: "Dbo");

            // ID2 becomes Id2, the last of the six Acc_Tolid renames.
            migrationBuilder.RenameColumn(
                name: "ID2",
                table: "Acc_Tolid",
                newName: "Id2",
                schema: "Dbo");

            // SQL Server only adds a NOT NULL column to a table that already has rows if a default
            // is given. It writes defaultValue into every existing row, and the value stays on the
            // column as its default constraint for later inserts that omit it.
            migrationBuilder.AddColumn<Guid>(
                name: "DepotGuid",
                table: "Acc_Tolid_Mavad",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            // MasterGuid ties each Acc_Tolid_Mavad row to its parent; the foreign key at the end
            // points it at Acc_Tolid.
            migrationBuilder.AddColumn<Guid>(
                name: "MasterGuid",
                table: "Acc_Tolid_Mavad",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "ProductGuid",
                table: "Acc_Tolid_Mavad",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            // V2Guid is nullable and has no default, so existing rows get NULL. The foreign key
            // added later accepts NULL, so a line may carry no Acc_ProductVahed reference.
            migrationBuilder.AddColumn<Guid>(
                name: "V2Guid",
                table: "Acc_Tolid_Mavad",
                nullable: true,
                schema: "Dbo");

            // Acc_Tolid_Hazine gains only MasterGuid, the same NOT NULL parent link that the Mavad
            // and Export tables get.
            migrationBuilder.AddColumn<Guid>(
                name: "MasterGuid",
                table: "Acc_Tolid_Hazine",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            // Acc_Tolid_Formula_Mavad gets the same four columns as Acc_Tolid_Mavad. Its
            // MasterGuid, however, is tied to Acc_Tolid_Formula, not Acc_Tolid.
            migrationBuilder.AddColumn<Guid>(
                name: "DepotGuid",
                table: "Acc_Tolid_Formula_Mavad",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "MasterGuid",
                table: "Acc_Tolid_Formula_Mavad",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "ProductGuid",
                table: "Acc_Tolid_Formula_Mavad",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "V2Guid",
                table: "Acc_Tolid_Formula_Mavad",
                nullable: true,
                schema: "Dbo");

            // For Acc_Tolid_Formula_Hazine, MasterGuid is the only new column; it links to
            // Acc_Tolid_Formula.
            migrationBuilder.AddColumn<Guid>(
                name: "MasterGuid",
                table: "Acc_Tolid_Formula_Hazine",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            // Acc_Tolid_Formula_Export gets the same four columns, with the same nullability, as
            // Acc_Tolid_Formula_Mavad.
            migrationBuilder.AddColumn<Guid>(
                name: "DepotGuid",
                table: "Acc_Tolid_Formula_Export",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "MasterGuid",
                table: "Acc_Tolid_Formula_Export",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "ProductGuid",
                table: "Acc_Tolid_Formula_Export",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "V2Guid",
                table: "Acc_Tolid_Formula_Export",
                nullable: true,
                schema: "Dbo");

            // Acc_Tolid_Export is the last table to gain columns. Its DepotGuid, MasterGuid and
            // ProductGuid are NOT NULL, and V2Guid is nullable.
            migrationBuilder.AddColumn<Guid>(
                name: "DepotGuid",
                table: "Acc_Tolid_Export",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "MasterGuid",
                table: "Acc_Tolid_Export",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "ProductGuid",
                table: "Acc_Tolid_Export",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            // As on the other tables, V2Guid is the one new link that may stay NULL.
            migrationBuilder.AddColumn<Guid>(
                name: "V2Guid",
                table: "Acc_Tolid_Export",
                nullable: true,
                schema: "Dbo");

            // A total still NULL becomes 0 first, as SQL Server will not make a column that holds
            // a NULL NOT NULL. The rename above must come first, because this step looks the
            // column up by its new name.
            migrationBuilder.Sql("UPDATE [Dbo].[Acc_Tolid] SET [SumMavad] = ISNULL([SumMavad], 0), [SumMahsol] = ISNULL([SumMahsol], 0), [SumHazine] = ISNULL([SumHazine], 0)");
            // AlterColumn keeps the decimal(18, 3) type and only changes nullability; the old*
            // arguments describe the column as it was before. Example: a row with SumMavad NULL
            // and SumHazine 12.500 leaves the UPDATE with 0 and 12.500, because ISNULL returns its
            // first argument when that is not NULL. This ALTER then succeeds.
            migrationBuilder.AlterColumn<decimal>(
                name: "SumMavad",
                table: "Acc_Tolid",
                type: "decimal(18, 3)",
                nullable: false,
                oldClrType: typeof(decimal),
                oldType: "decimal(18, 3)",
                oldNullable: true,
                schema: "Dbo");

            // The type is unchanged at decimal(18, 3): 18 digits in all, 3 of them after the
            // point. So the largest value that fits is 999999999999999.999, with 15 digits before
            // the point.
            migrationBuilder.AlterColumn<decimal>(
                name: "SumMahsol",
                table: "Acc_Tolid",
                type: "decimal(18, 3)",
                nullable: false,
                oldClrType: typeof(decimal),
                oldType: "decimal(18, 3)",
                oldNullable: true,
                schema: "Dbo");

            // After this step none of the three totals can hold NULL. Any insert or update on
            // Acc_Tolid that sets one of them to NULL is rejected by the database.
            migrationBuilder.AlterColumn<decimal>(
                name: "SumHazine",
                table: "Acc_Tolid",
                type: "decimal(18, 3)",
                nullable: false,
                oldClrType: typeof(decimal),
                oldType: "decimal(18, 3)",
                oldNullable: true,
                schema: "Dbo");

            // The new indexes are built before the foreign keys that use the same columns. None is
            // marked unique, so many lines can share one DepotGuid, MasterGuid, ProductGuid or
            // V2Guid value, as many lines under one parent require.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Mavad_DepotGuid",
                table: "Acc_Tolid_Mavad",
                column: "DepotGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Mavad_MasterGuid",
                table: "Acc_Tolid_Mavad",
                column: "MasterGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Mavad_ProductGuid",
                table: "Acc_Tolid_Mavad",
                column: "ProductGuid",
                schema: "Dbo");

            // V2Guid allows NULL. A plain non-unique index like this one includes the NULL rows as
            // well and does not reject repeated NULLs.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Mavad_V2Guid",
                table: "Acc_Tolid_Mavad",
                column: "V2Guid",
                schema: "Dbo");

            // Acc_Tolid_Hazine gets one index, on its only new column.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Hazine_MasterGuid",
                table: "Acc_Tolid_Hazine",
                column: "MasterGuid",
                schema: "Dbo");

            // The four Acc_Tolid_Formula_Mavad indexes mirror the four columns added to that
            // table, one index each.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Formula_Mavad_DepotGuid",
                table: "Acc_Tolid_Formula_Mavad",
                column: "DepotGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Formula_Mavad_MasterGuid",
                table: "Acc_Tolid_Formula_Mavad",
                column: "MasterGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Formula_Mavad_ProductGuid",
                table: "Acc_Tolid_Formula_Mavad",
                column: "ProductGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Formula_Mavad_V2Guid",
                table: "Acc_Tolid_Formula_Mavad",
                column: "V2Guid",
                schema: "Dbo");

            // Acc_Tolid_Formula_Hazine likewise gets a single index, on MasterGuid.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Formula_Hazine_MasterGuid",
                table: "Acc_Tolid_Formula_Hazine",
                column: "MasterGuid",
                schema: "Dbo");

            // Acc_Tolid_Formula_Export gets one index per new column, named by the same
            // IX_<table>_<column> pattern.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Formula_Export_DepotGuid",
                table: "Acc_Tolid_Formula_Export",
                column: "DepotGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Formula_Export_MasterGuid",
                table: "Acc_Tolid_Formula_Export",
                column: "MasterGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Formula_Export_ProductGuid",
                table: "Acc_Tolid_Formula_Export",
                column: "ProductGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Formula_Export_V2Guid",
                table: "Acc_Tolid_Formula_Export",
                column: "V2Guid",
                schema: "Dbo");

            // The last four indexes cover Acc_Tolid_Export, so every column added above is now
            // indexed.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Export_DepotGuid",
                table: "Acc_Tolid_Export",
                column: "DepotGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Export_MasterGuid",
                table: "Acc_Tolid_Export",
                column: "MasterGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Export_ProductGuid",
                table: "Acc_Tolid_Export",
                column: "ProductGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Export_V2Guid",
                table: "Acc_Tolid_Export",
                column: "V2Guid",
                schema: "Dbo");

            // Foreign keys come last, once their columns and indexes exist. Each points at the
            // Guid column of its principal table. Adding one checks the rows already stored: every
            // DepotGuid in Acc_Tolid_Export must match a Guid in Acc_Depot, or the statement
            // fails. NoAction means deleting a referenced Acc_Depot row is refused rather than
            // cascaded.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Export_Acc_Depot_DepotGuid",
                table: "Acc_Tolid_Export",
                column: "DepotGuid",
                principalTable: "Acc_Depot",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // With NoAction, an Acc_Tolid row that still has Acc_Tolid_Export lines cannot be
            // deleted. Those lines must be deleted, or moved to another MasterGuid, first.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Export_Acc_Tolid_MasterGuid",
                table: "Acc_Tolid_Export",
                column: "MasterGuid",
                principalTable: "Acc_Tolid",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Export_Acc_Product_ProductGuid",
                table: "Acc_Tolid_Export",
                column: "ProductGuid",
                principalTable: "Acc_Product",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // Rows whose V2Guid is NULL are not checked against Acc_ProductVahed. Only non-NULL
            // values must match an existing Guid.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Export_Acc_ProductVahed_V2Guid",
                table: "Acc_Tolid_Export",
                column: "V2Guid",
                principalTable: "Acc_ProductVahed",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // The formula tables get the same four kinds of key, with MasterGuid aimed at
            // Acc_Tolid_Formula.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Formula_Export_Acc_Depot_DepotGuid",
                table: "Acc_Tolid_Formula_Export",
                column: "DepotGuid",
                principalTable: "Acc_Depot",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // An Acc_Tolid_Formula row cannot be deleted while Acc_Tolid_Formula_Export lines
            // still reference it through MasterGuid.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Formula_Export_Acc_Tolid_Formula_MasterGuid",
                table: "Acc_Tolid_Formula_Export",
                column: "MasterGuid",
                principalTable: "Acc_Tolid_Formula",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Formula_Export_Acc_Product_ProductGuid",
                table: "Acc_Tolid_Formula_Export",
                column: "ProductGuid",
                principalTable: "Acc_Product",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Formula_Export_Acc_ProductVahed_V2Guid",
                table: "Acc_Tolid_Formula_Export",
                column: "V2Guid",
                principalTable: "Acc_ProductVahed",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // This key also guards Acc_Tolid_Formula deletes: Acc_Tolid_Formula_Hazine lines must
            // go first.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Formula_Hazine_Acc_Tolid_Formula_MasterGuid",
                table: "Acc_Tolid_Formula_Hazine",
                column: "MasterGuid",
                principalTable: "Acc_Tolid_Formula",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // Acc_Tolid_Formula_Mavad gets the full set of four keys, mirroring
            // Acc_Tolid_Formula_Export.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Formula_Mavad_Acc_Depot_DepotGuid",
                table: "Acc_Tolid_Formula_Mavad",
                column: "DepotGuid",
                principalTable: "Acc_Depot",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // This makes three tables, Export, Hazine and Mavad, whose MasterGuid references
            // Acc_Tolid_Formula. All three must be emptied of a formula's lines before that
            // formula can be deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Formula_Mavad_Acc_Tolid_Formula_MasterGuid",
                table: "Acc_Tolid_Formula_Mavad",
                column: "MasterGuid",
                principalTable: "Acc_Tolid_Formula",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Formula_Mavad_Acc_Product_ProductGuid",
                table: "Acc_Tolid_Formula_Mavad",
                column: "ProductGuid",
                principalTable: "Acc_Product",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Formula_Mavad_Acc_ProductVahed_V2Guid",
                table: "Acc_Tolid_Formula_Mavad",
                column: "V2Guid",
                principalTable: "Acc_ProductVahed",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // Acc_Tolid_Hazine lines now hang off Acc_Tolid rather than Acc_Order. Deleting an
            // Acc_Tolid row that still has Hazine lines is refused.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Hazine_Acc_Tolid_MasterGuid",
                table: "Acc_Tolid_Hazine",
                column: "MasterGuid",
                principalTable: "Acc_Tolid",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // The last four keys cover Acc_Tolid_Mavad. Deleting an Acc_Depot row still referenced
            // here is refused, as for the other tables.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Mavad_Acc_Depot_DepotGuid",
                table: "Acc_Tolid_Mavad",
                column: "DepotGuid",
                principalTable: "Acc_Depot",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // Together with the Export and Hazine keys, this means an Acc_Tolid row can only be
            // deleted once all three of its line tables hold no row with its Guid.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Mavad_Acc_Tolid_MasterGuid",
                table: "Acc_Tolid_Mavad",
                column: "MasterGuid",
                principalTable: "Acc_Tolid",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Mavad_Acc_Product_ProductGuid",
                table: "Acc_Tolid_Mavad",
                column: "ProductGuid",
                principalTable: "Acc_Product",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // The final key again accepts NULL in V2Guid. Once this statement runs, every new link
            // column is constrained.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Mavad_Acc_ProductVahed_V2Guid",
                table: "Acc_Tolid_Mavad",
                column: "V2Guid",
                principalTable: "Acc_ProductVahed",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
