/*
 * Applies an Entity Framework Core schema change for Acc_ModelContext. Up removes thirty columns
 * from Dbo.Acc_ReportGenerator and adds a required smallint ParameterType column to
 * Dbo.Acc_ReportGeneratorDet. Down reverses this in the opposite order: it drops ParameterType
 * first and then re-adds the thirty columns with explicit SQL Server types. EF Core runs Up when
 * the database is migrated forward past this migration's id, and Down when it is rolled back below
 * it. The id's timestamp prefix places this migration among the others bound to the same context.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220205140727_Remove_ExtraFields_From_ReportGenerator")]
    public partial class Remove_ExtraFields_From_ReportGenerator : Migration
    {
        /// <summary>
        /// Each DropColumn removes the column together with every value stored in it, so Up
        /// discards data that Down cannot bring back. SQL Server refuses to drop a column while an
        /// index or constraint still depends on it, so such an object would make the migration fail
        /// at that step.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The drops run in alphabetical order of column name, one operation each. Every drop
            // targets the same table and schema, so a column that is renamed or missing in the
            // database will fail its own step.
            migrationBuilder.DropColumn(
                name: "Asli",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "CodeG",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "CodeHesab",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "CodeKol",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "CodeS",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateM",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateM1",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateM2",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Desc",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            // Faree and the columns after it are dropped in the same way. Dropping a column does
            // not touch the other rows or columns of Acc_ReportGenerator.
            migrationBuilder.DropColumn(
                name: "Faree",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "HTreeGuid",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "HType",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Logs",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MoeinCode",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "NahiyeId",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Num1",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Num2",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Numbers",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            // Percent and the price columns are numeric columns in this table, and Down recreates
            // them as required columns.
            migrationBuilder.DropColumn(
                name: "Percent",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "PrdgGroupGuid",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Price1",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Price2",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "PriceC1",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "PriceC2",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "PriceD1",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "PriceD2",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "SelectedHesab",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "SelectedPrd",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Serial",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ShahrId",
                table: "Acc_ReportGenerator",
                schema: "Dbo");

            // ParameterType is NOT NULL, so it needs a default to be added to a table that already
            // has rows. Without defaultValue, SQL Server rejects adding a NOT NULL column to a
            // non-empty table. With it, every existing detail row starts with 0. No store type is
            // given, so the provider maps short to smallint.
            migrationBuilder.AddColumn<short>(
                name: "ParameterType",
                table: "Acc_ReportGeneratorDet",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <summary>
        /// Down restores the dropped columns with their shapes, not their data: every row gets null
        /// for the nvarchar(max) columns and 0, the all-zero Guid or 1753-01-01 for the NOT NULL
        /// ones. A report definition that held filter values before Up ran comes back with those
        /// values lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // ParameterType is removed before the parent columns come back. Any values written to
            // it after Up ran are deleted with it.
            migrationBuilder.DropColumn(
                name: "ParameterType",
                table: "Acc_ReportGeneratorDet",
                schema: "Dbo");

            // The string columns are recreated as nullable nvarchar(max). No default is needed,
            // and every existing row gets null.
            migrationBuilder.AddColumn<string>(
                name: "Asli",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "CodeG",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "nvarchar(max)",
                nullable: true);

            // CodeHesab is a required int. defaultValue: 0 lets SQL Server fill the column for
            // rows that already exist, the same reason the default was needed for ParameterType in
            // Up.
            migrationBuilder.AddColumn<int>(
                name: "CodeHesab",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "CodeKol",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "CodeS",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "nvarchar(max)",
                nullable: true);

            // SQL Server's datetime type starts at 1753-01-01, so that is the default; 0001-01-01
            // lies outside its range. Existing rows get this default, and the same applies to
            // DateM1 and DateM2.
            migrationBuilder.AddColumn<DateTime>(
                name: "DateM",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "datetime",
                nullable: false,
                defaultValue: new DateTime(1753, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            migrationBuilder.AddColumn<DateTime>(
                name: "DateM1",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "datetime",
                nullable: false,
                defaultValue: new DateTime(1753, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            migrationBuilder.AddColumn<DateTime>(
                name: "DateM2",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "datetime",
                nullable: false,
                defaultValue: new DateTime(1753, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            // Desc, like the other nullable string columns, comes back empty for every row. Code
            // that reads it must cope with null.
            migrationBuilder.AddColumn<string>(
                name: "Desc",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Faree",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "nvarchar(max)",
                nullable: true);

            // The uniqueidentifier columns are recreated as NOT NULL. Existing rows take the
            // default Guid passed here, because a value must exist for each row.
            migrationBuilder.AddColumn<Guid>(
                name: "HTreeGuid",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // HType uses smallint to match the C# short type and defaults to (short)0. The cast is
            // needed so the default has the same CLR type as the column.
            migrationBuilder.AddColumn<short>(
                name: "HType",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<string>(
                name: "Logs",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MoeinCode",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "nvarchar(max)",
                nullable: true);

            // NahiyeId, Num1, Num2 and ShahrId follow the same pattern as CodeHesab: int, NOT NULL
            // and default 0.
            migrationBuilder.AddColumn<int>(
                name: "NahiyeId",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "Num1",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "Num2",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "Numbers",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "nvarchar(max)",
                nullable: true);

            // Percent is stored as SQL Server float, which holds a C# double. Its default is
            // therefore written as the double 0.0, not an integer.
            migrationBuilder.AddColumn<double>(
                name: "Percent",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "float",
                nullable: false,
                defaultValue: 0.0);

            migrationBuilder.AddColumn<Guid>(
                name: "PrdgGroupGuid",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // decimal(18, 3) allows 18 digits in total, 3 of them after the point, so the largest
            // value is 999,999,999,999,999.999. The default 0m is a decimal literal, which matches
            // the column's CLR type.
            migrationBuilder.AddColumn<decimal>(
                name: "Price1",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Price2",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "PriceC1",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "PriceC2",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            // PriceD1 and PriceD2 repeat the shape of the other price columns, so all six price
            // columns come back with the same precision and a zero value.
            migrationBuilder.AddColumn<decimal>(
                name: "PriceD1",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "PriceD2",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            // SelectedHesab and SelectedPrd are required uniqueidentifier columns, like HTreeGuid
            // and PrdgGroupGuid. Rows restored by Down carry the default given here, not the Guid
            // they held before Up.
            migrationBuilder.AddColumn<Guid>(
                name: "SelectedHesab",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<Guid>(
                name: "SelectedPrd",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // Serial comes back as a nullable nvarchar(max) and holds null in all existing rows.
            migrationBuilder.AddColumn<string>(
                name: "Serial",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "nvarchar(max)",
                nullable: true);

            // ShahrId is the last column restored, which completes the reverse of the thirty drops
            // in Up. After Down, the table has the same columns as before Up, but the values in
            // the NOT NULL columns are defaults.
            migrationBuilder.AddColumn<int>(
                name: "ShahrId",
                table: "Acc_ReportGenerator",
                schema: "Dbo",
                type: "int",
                nullable: false,
                defaultValue: 0);
        }
    }
}
