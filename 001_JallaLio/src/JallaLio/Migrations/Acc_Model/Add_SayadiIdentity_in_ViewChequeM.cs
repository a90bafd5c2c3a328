/*
 * Schema migration that replaces the old name and NationalCode columns of three check tables with
 * SayadiName and SayadiNationalCode, and adds three Sayadi columns to Acc_ViewCheckM. Up runs in a
 * required order: it adds the new columns with defaults so that tables with existing rows accept
 * them, copies the old values over with UPDATE statements, and only then drops the old columns.
 * Down drops every added column and re-adds the old ones with the same '' and 0 defaults, but
 * copies no values back, so a rollback leaves the restored columns at those defaults.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221026054756_Add_SayadiIdentity_in_ViewChequeM")]
    public partial class Add_SayadiIdentity_in_ViewChequeM : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in Acc_ViewCheckM simply get NULL and no default is
            // needed; nothing later in Up fills this column or Sayadi_Name.
            migrationBuilder.AddColumn<string>(
                name: "Sayadi_Identity",
                schema: "Dbo",
                table: "Acc_ViewCheckM",
                maxLength: 100,
                nullable: true);

            // Same shape as Sayadi_Identity: up to 100 characters, NULL for existing rows.
            migrationBuilder.AddColumn<string>(
                name: "Sayadi_Name",
                schema: "Dbo",
                table: "Acc_ViewCheckM",
                maxLength: 100,
                nullable: true);

            // Unlike the two string columns this one is non-nullable, so existing rows need the 0
            // default; no UPDATE below touches Acc_ViewCheckM, so those rows keep 0.
            migrationBuilder.AddColumn<long>(
                name: "Sayadi_NationalCode",
                schema: "Dbo",
                table: "Acc_ViewCheckM",
                nullable: false,
                defaultValue: 0L);

            // Non-nullable with a SQL default of empty string, so the column can be added to a
            // table that already has rows; existing rows get '' until the former payer name is
            // copied in below.
            migrationBuilder.AddColumn<string>(
                name: "SayadiName",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                maxLength: 100,
                nullable: false,
                defaultValueSql: "((''))");

            // Existing rows get 0 here until their former NationalCode is copied in below.
            migrationBuilder.AddColumn<long>(
                name: "SayadiNationalCode",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                nullable: false,
                defaultValue: 0L);

            // Acc_PardakhtCheckSh gets the same pair as Acc_ReceptionCheck, with '' and 0 as
            // placeholders until the UPDATE below overwrites them.
            migrationBuilder.AddColumn<string>(
                name: "SayadiName",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh",
                maxLength: 100,
                nullable: false,
                defaultValueSql: "((''))");

            migrationBuilder.AddColumn<long>(
                name: "SayadiNationalCode",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh",
                nullable: false,
                defaultValue: 0L);

            // For Acc_PardakhtCheckM the name placeholder is later filled from GirandeName rather
            // than PardazandeName.
            migrationBuilder.AddColumn<string>(
                name: "SayadiName",
                schema: "Dbo",
                table: "Acc_PardakhtCheckM",
                maxLength: 100,
                nullable: false,
                defaultValueSql: "((''))");

            migrationBuilder.AddColumn<long>(
                name: "SayadiNationalCode",
                schema: "Dbo",
                table: "Acc_PardakhtCheckM",
                nullable: false,
                defaultValue: 0L);

            // Copy the old values into the new columns before the old columns are dropped.
            migrationBuilder.Sql("UPDATE [Dbo].[Acc_ReceptionCheck] SET [SayadiName] = ISNULL([PardazandeName], ''), [SayadiNationalCode] = ISNULL([NationalCode], 0)");
            // Same copy for the Sh table; ISNULL turns a NULL old value into '' or 0 because the
            // new columns reject NULL, so a row whose NationalCode is NULL ends with
            // SayadiNationalCode 0.
            migrationBuilder.Sql("UPDATE [Dbo].[Acc_PardakhtCheckSh] SET [SayadiName] = ISNULL([PardazandeName], ''), [SayadiNationalCode] = ISNULL([NationalCode], 0)");
            // The M table's name comes from GirandeName; these three statements must run after the
            // AddColumn calls and before the drops below, or the target or source columns would
            // not exist.
            migrationBuilder.Sql("UPDATE [Dbo].[Acc_PardakhtCheckM] SET [SayadiName] = ISNULL([GirandeName], ''), [SayadiNationalCode] = ISNULL([NationalCode], 0)");

            // Drops start only after all three copies, and from here the old values exist only in
            // the Sayadi columns.
            migrationBuilder.DropColumn(
                name: "NationalCode",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            migrationBuilder.DropColumn(
                name: "PardazandeName",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            migrationBuilder.DropColumn(
                name: "NationalCode",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh");

            migrationBuilder.DropColumn(
                name: "PardazandeName",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh");

            // These last two drops remove the M table's source columns that the final UPDATE read.
            migrationBuilder.DropColumn(
                name: "GirandeName",
                schema: "Dbo",
                table: "Acc_PardakhtCheckM");

            migrationBuilder.DropColumn(
                name: "NationalCode",
                schema: "Dbo",
                table: "Acc_PardakhtCheckM");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down removes the new columns first, discarding their values along with the names and
            // codes Up copied into them.
            migrationBuilder.DropColumn(
                name: "Sayadi_Identity",
                schema: "Dbo",
                table: "Acc_ViewCheckM");

            migrationBuilder.DropColumn(
                name: "Sayadi_Name",
                schema: "Dbo",
                table: "Acc_ViewCheckM");

            migrationBuilder.DropColumn(
                name: "Sayadi_NationalCode",
                schema: "Dbo",
                table: "Acc_ViewCheckM");

            // Dropping SayadiName and SayadiNationalCode here loses the data Up moved into them,
            // since nothing writes it back to the re-added columns.
            migrationBuilder.DropColumn(
                name: "SayadiName",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            migrationBuilder.DropColumn(
                name: "SayadiNationalCode",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            migrationBuilder.DropColumn(
                name: "SayadiName",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh");

            migrationBuilder.DropColumn(
                name: "SayadiNationalCode",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh");

            migrationBuilder.DropColumn(
                name: "SayadiName",
                schema: "Dbo",
                table: "Acc_PardakhtCheckM");

            migrationBuilder.DropColumn(
                name: "SayadiNationalCode",
                schema: "Dbo",
                table: "Acc_PardakhtCheckM");

            // Old columns return non-nullable with explicit bigint and nvarchar(100) types; the
            // defaults let them be added to populated tables, so every existing row gets 0 or ''.
            migrationBuilder.AddColumn<long>(
                name: "NationalCode",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                type: "bigint",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<string>(
                name: "PardazandeName",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: false,
                defaultValueSql: "((''))");

            migrationBuilder.AddColumn<long>(
                name: "NationalCode",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh",
                type: "bigint",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<string>(
                name: "PardazandeName",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: false,
                defaultValueSql: "((''))");

            // GirandeName returns only on Acc_PardakhtCheckM, matching the one table where Up
            // dropped it.
            migrationBuilder.AddColumn<string>(
                name: "GirandeName",
                schema: "Dbo",
                table: "Acc_PardakhtCheckM",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: false,
                defaultValueSql: "((''))");

            migrationBuilder.AddColumn<long>(
                name: "NationalCode",
                schema: "Dbo",
                table: "Acc_PardakhtCheckM",
                type: "bigint",
                nullable: false,
                defaultValue: 0L);
        }
    }
}
