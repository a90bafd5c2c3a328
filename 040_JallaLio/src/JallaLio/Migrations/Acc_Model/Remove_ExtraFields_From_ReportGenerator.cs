/*
 * Removes thirty columns from the Dbo.Acc_ReportGenerator table and adds a ParameterType column to
 * Dbo.Acc_ReportGeneratorDet. It is an Entity Framework Core schema migration, bound to
 * Acc_ModelContext by its attributes. The framework calls Up when the database moves forward past
 * this migration's id and Down when it is rolled back below it. Down recreates every dropped
 * column with its former name and store type and removes ParameterType, so the schema comes back.
 * The row data in the dropped columns does not: after a rollback those columns hold NULL or the
 * defaults given in Down.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20220205140727_Remove_ExtraFields_From_ReportGenerator")]
    public partial class Remove_ExtraFields_From_ReportGenerator : Migration
    {
        /// <summary>
        /// Each call here only records an operation on migrationBuilder, and the framework turns
        /// the recorded list into SQL afterwards. The drops all touch Acc_ReportGenerator and the
        /// single addition touches Acc_ReportGeneratorDet, so no drop depends on the addition that
        /// follows.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping a column discards its values for every row at once. SQL Server refuses to
            // drop a column that an index, key or constraint still references, so such objects
            // have to be gone before this step runs.
            migrationBuilder.DropColumn(
                name: "Asli",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "CodeG",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "CodeHesab",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "CodeKol",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "CodeS",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "DateM",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "DateM1",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "DateM2",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "Desc",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "Faree",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            // HTreeGuid, PrdgGroupGuid, SelectedHesab and SelectedPrd are the four
            // uniqueidentifier columns removed here. This migration drops them as plain columns
            // and removes no foreign key alongside them.
            migrationBuilder.DropColumn(
                name: "HTreeGuid",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "HType",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "Logs",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "MoeinCode",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "NahiyeId",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "Num1",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "Num2",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "Numbers",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            // Percent and Desc are reserved words in T-SQL. The SQL Server generator brackets
            // every identifier, which lets these names pass through unchanged in both directions.
            migrationBuilder.DropColumn(
                name: "Percent",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "PrdgGroupGuid",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            // Six decimal(18, 3) columns are dropped from here through PriceD2, and Down adds them
            // back in the same order.
            migrationBuilder.DropColumn(
                name: "Price1",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "Price2",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "PriceC1",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "PriceC2",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "PriceD1",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "PriceD2",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "SelectedHesab",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "SelectedPrd",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            migrationBuilder.DropColumn(
                name: "Serial",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            // This is the last drop on Acc_ReportGenerator. After it, the table keeps only the
            // columns this migration does not mention.
            migrationBuilder.DropColumn(
                name: "ShahrId",
                schema: "Dbo",
                table: "Acc_ReportGenerator");

            // ParameterType is non-nullable, so every existing row of Acc_ReportGeneratorDet needs
            // a value, and the default of 0 is written into each row as the column is added. SQL
            // Server accepts a NOT NULL column on a table that already has rows only when a
            // default supplies those values. No store type is given, so the provider derives it
            // from short, which is smallint on SQL Server, with a range of -32768 to 32767.
            migrationBuilder.AddColumn<short>(
                name: "ParameterType",
                schema: "Dbo",
                table: "Acc_ReportGeneratorDet",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <summary>
        /// Down reverses Up: ParameterType goes first, then each dropped column is added back.
        /// Every re-added column names its store type explicitly, so the rollback produces these
        /// exact SQL types rather than whatever the provider would infer from the C# type.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping ParameterType loses the values stored in the detail rows. If Up is applied
            // again later, every row starts over at 0.
            migrationBuilder.DropColumn(
                name: "ParameterType",
                schema: "Dbo",
                table: "Acc_ReportGeneratorDet");

            // Nullable nvarchar(max) columns such as Asli come back with NULL in every existing
            // row, because no default is given for them.
            migrationBuilder.AddColumn<string>(
                name: "Asli",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "CodeG",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "nvarchar(max)",
                nullable: true);

            // Non-nullable value columns need defaultValue so that existing rows can be filled.
            // CodeHesab, NahiyeId, Num1, Num2 and ShahrId all receive 0 this way.
            migrationBuilder.AddColumn<int>(
                name: "CodeHesab",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "CodeKol",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "CodeS",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "nvarchar(max)",
                nullable: true);

            // The date columns are non-nullable datetime. Existing rows are filled with the
            // DateTime default passed here, the earliest value the datetime type accepts,
            // January 1, 1753, at midnight. The same value applies to DateM1 and DateM2.
            migrationBuilder.AddColumn<DateTime>(
                name: "DateM",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "datetime",
                nullable: false,
                defaultValue: new DateTime(1753, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            migrationBuilder.AddColumn<DateTime>(
                name: "DateM1",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "datetime",
                nullable: false,
                defaultValue: new DateTime(1753, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            migrationBuilder.AddColumn<DateTime>(
                name: "DateM2",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "datetime",
                nullable: false,
                defaultValue: new DateTime(1753, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            migrationBuilder.AddColumn<string>(
                name: "Desc",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Faree",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "nvarchar(max)",
                nullable: true);

            // Each non-nullable uniqueidentifier column, here and in PrdgGroupGuid, SelectedHesab
            // and SelectedPrd, is filled in existing rows with the Guid passed as defaultValue.
            migrationBuilder.AddColumn<Guid>(
                name: "HTreeGuid",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // HType returns as smallint, matching the C# short, so its values are limited to
            // -32768 through 32767. Existing rows get 0.
            migrationBuilder.AddColumn<short>(
                name: "HType",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<string>(
                name: "Logs",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MoeinCode",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "NahiyeId",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "Num1",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "Num2",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "Numbers",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "nvarchar(max)",
                nullable: true);

            // float with no length is SQL Server's 8-byte floating type, the store match for C#
            // double. The default 0.0 is represented exactly in it.
            migrationBuilder.AddColumn<double>(
                name: "Percent",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "float",
                nullable: false,
                defaultValue: 0.0);

            migrationBuilder.AddColumn<Guid>(
                name: "PrdgGroupGuid",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // decimal(18, 3) holds 18 digits with 3 after the point, which leaves 15 before it.
            // For example, 123.4567 is stored as 123.457, and 1000000000000000, which has 16
            // integer digits, does not fit. The same holds for the other five price columns below.
            migrationBuilder.AddColumn<decimal>(
                name: "Price1",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "Price2",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "PriceC1",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "PriceC2",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "PriceD1",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "PriceD2",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<Guid>(
                name: "SelectedHesab",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<Guid>(
                name: "SelectedPrd",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // Serial returns as nvarchar(max) text rather than a number. Comparisons on it are
            // therefore string comparisons, where '10' sorts before '9'.
            migrationBuilder.AddColumn<string>(
                name: "Serial",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "nvarchar(max)",
                nullable: true);

            // ShahrId is the last column restored. SQL Server appends each added column at the end
            // of the table, so the restored columns follow the ones that stayed, and their
            // positions can differ from where they stood before Up ran.
            migrationBuilder.AddColumn<int>(
                name: "ShahrId",
                schema: "Dbo",
                table: "Acc_ReportGenerator",
                type: "int",
                nullable: false,
                defaultValue: 0);
        }
    }
}
