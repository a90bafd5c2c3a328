/*
 * Adds a DateUtc datetime column in the Dbo schema to nineteen accounting tables, then calls a
 * shared helper for the rows that already exist. Down removes the same nineteen columns. The
 * helper is called last, after every column exists, because it works on the new columns. Eleven
 * columns are non-nullable with a getdate() default, seven are nullable with the same default, and
 * one is non-nullable with a fixed literal default. The calls differ only in table name and these
 * options, so changing one table's mapping means editing both its AddColumn here and its
 * DropColumn in Down.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_UtcDate : Migration
    {
        /// <summary>
        /// Adds the DateUtc column to every table whose entity maps one, as the model maps it
        /// (datetime, filled by getdate() where the model gives that default). No earlier migration
        /// creates or adds DateUtc; Acc_Evaluation is created later (Add_Evaluation) and is left out.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Non-nullable with a SQL default, so SQL Server can add the column to a table that
            // already has rows. Each existing row gets the value getdate() returns when the
            // statement runs, which is the server's local time. Later inserts that omit DateUtc
            // get the time of the insert.
            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo",
                type: "datetime",
                nullable: false,
                defaultValueSql: "getdate()");

            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_AghsatShakhsi",
                schema: "Dbo",
                type: "datetime",
                nullable: false,
                defaultValueSql: "getdate()");

            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_CallingLog",
                schema: "Dbo",
                type: "datetime",
                nullable: false,
                defaultValueSql: "getdate()");

            // Unlike the other non-nullable columns, this one gets a fixed literal default instead
            // of getdate(). Existing rows, and inserts that omit DateUtc, hold that constant,
            // which is the lowest value the SQL Server datetime type accepts. Switching to the
            // DateTime.MinValue of .NET would fail here, because datetime cannot store dates that
            // early.
            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_CashiersLog",
                schema: "Dbo",
                type: "datetime",
                nullable: false,
                defaultValue: new DateTime(1753, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_ChequeMOperation",
                schema: "Dbo",
                type: "datetime",
                nullable: false,
                defaultValueSql: "getdate()");

            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_ChequeShOperation",
                schema: "Dbo",
                type: "datetime",
                nullable: false,
                defaultValueSql: "getdate()");

            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_Note",
                schema: "Dbo",
                type: "datetime",
                nullable: false,
                defaultValueSql: "getdate()");

            // Acc_Order is the first of the seven tables whose DateUtc is nullable. The getdate()
            // default still applies to inserts that omit the column, and the application may also
            // store NULL explicitly.
            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_Order",
                schema: "Dbo",
                type: "datetime",
                nullable: true,
                defaultValueSql: "getdate()");

            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_Pardakht",
                schema: "Dbo",
                type: "datetime",
                nullable: false,
                defaultValueSql: "getdate()");

            // The three Acc_Pardakht detail tables, like the three Acc_Reception detail tables
            // below, are nullable, while their parent tables Acc_Pardakht and Acc_Reception are
            // non-nullable. Keep these flags matched to the model's mapping, or the next generated
            // migration will try to alter them.
            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_PardakhtBank",
                schema: "Dbo",
                type: "datetime",
                nullable: true,
                defaultValueSql: "getdate()");

            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo",
                type: "datetime",
                nullable: true,
                defaultValueSql: "getdate()");

            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_PardakhtNaghd",
                schema: "Dbo",
                type: "datetime",
                nullable: true,
                defaultValueSql: "getdate()");

            // Back to non-nullable: the getdate() default fills the existing rows of
            // Acc_PrdAnbarGardani.
            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_PrdAnbarGardani",
                schema: "Dbo",
                type: "datetime",
                nullable: false,
                defaultValueSql: "getdate()");

            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_Reception",
                schema: "Dbo",
                type: "datetime",
                nullable: false,
                defaultValueSql: "getdate()");

            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_ReceptionCheck",
                schema: "Dbo",
                type: "datetime",
                nullable: true,
                defaultValueSql: "getdate()");

            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_ReceptionHavale",
                schema: "Dbo",
                type: "datetime",
                nullable: true,
                defaultValueSql: "getdate()");

            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_ReceptionNaghd",
                schema: "Dbo",
                type: "datetime",
                nullable: true,
                defaultValueSql: "getdate()");

            // AddColumn issues ALTER TABLE, so Acc_ViewCheckM and Acc_ViewCheckSh must be real
            // tables in the database and not SQL views, or this step fails.
            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_ViewCheckM",
                schema: "Dbo",
                type: "datetime",
                nullable: false,
                defaultValueSql: "getdate()");

            migrationBuilder.AddColumn<DateTime>(
                name: "DateUtc",
                table: "Acc_ViewCheckSh",
                schema: "Dbo",
                type: "datetime",
                nullable: false,
                defaultValueSql: "getdate()");

            // The rows already there take their UTC date from their local one.
            JallaLio.AssistanceClasses.ConnectionSqlQueries.FixUtcDates(migrationBuilder);
        }

        /// <summary>
        /// Reverses Up by dropping DateUtc from each of the nineteen tables, in the same order Up
        /// added them. There is no step that undoes the helper, because dropping the columns
        /// removes whatever it wrote.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // SQL Server refuses to drop a column that still has a default constraint. EF Core's
            // SQL Server provider drops that constraint before the column, so no separate step is
            // needed for the getdate() or literal defaults.
            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_AghsatShakhsi",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_CallingLog",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_CashiersLog",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_ChequeMOperation",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_ChequeShOperation",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_Note",
                schema: "Dbo");

            // Dropping the column discards every stored DateUtc value, including those set by the
            // helper and by inserts since Up ran. Reapplying Up runs the helper again on the rows
            // present at that time.
            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_Pardakht",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_PardakhtBank",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_PardakhtNaghd",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_PrdAnbarGardani",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_Reception",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_ReceptionCheck",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_ReceptionHavale",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_ReceptionNaghd",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_ViewCheckM",
                schema: "Dbo");

            // The order of these drops does not matter, because no key, index or other column in
            // this migration depends on DateUtc.
            migrationBuilder.DropColumn(
                name: "DateUtc",
                table: "Acc_ViewCheckSh",
                schema: "Dbo");
        }
    }
}
