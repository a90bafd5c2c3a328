/*
 * An Entity Framework Core migration for Acc_ModelContext that replaces the name and national-code
 * columns on three cheque tables (Acc_ReceptionCheck, Acc_PardakhtCheckSh, Acc_PardakhtCheckM)
 * with SayadiName and SayadiNationalCode. It also adds three Sayadi columns to Acc_ViewCheckM. Up
 * drops the old columns first and then adds the new ones, and Down does the reverse. No step
 * copies values between old and new columns, so applying or reverting loses the dropped data and
 * leaves the added columns at their defaults. Every table lives in the "Dbo" schema.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <summary>
    /// The Migration id is the key EF writes to its history table, and its leading timestamp sets
    /// where this migration runs relative to the others for this context.
    /// </summary>
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221026054756_Add_SayadiIdentity_in_ViewChequeM")]
    public class Add_SayadiIdentity_in_ViewChequeM : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // These six drops run before any column is added, and their values are discarded
            // rather than moved into the Sayadi columns added below.
            migrationBuilder.DropColumn("NationalCode", "Acc_ReceptionCheck", "Dbo");

            migrationBuilder.DropColumn("PardazandeName", "Acc_ReceptionCheck", "Dbo");

            migrationBuilder.DropColumn("NationalCode", "Acc_PardakhtCheckSh", "Dbo");

            migrationBuilder.DropColumn("PardazandeName", "Acc_PardakhtCheckSh", "Dbo");

            migrationBuilder.DropColumn("GirandeName", "Acc_PardakhtCheckM", "Dbo");

            migrationBuilder.DropColumn("NationalCode", "Acc_PardakhtCheckM", "Dbo");

            // Both Acc_ViewCheckM string columns are nullable, so existing rows get null. No
            // explicit store type is given, so the provider derives one from string plus maxLength
            // 100.
            migrationBuilder.AddColumn<string>(
                name: "Sayadi_Identity",
                table: "Acc_ViewCheckM",
                maxLength: 100,
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Sayadi_Name",
                table: "Acc_ViewCheckM",
                maxLength: 100,
                schema: "Dbo",
                nullable: true);

            // This column is non-nullable, so defaultValue 0 fills existing rows when it is added.
            migrationBuilder.AddColumn<long>(
                name: "Sayadi_NationalCode",
                table: "Acc_ViewCheckM",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0L);

            // The cheque-table name columns are non-nullable and use a SQL default expression for
            // an empty string. That default fills existing rows and stays in place for later
            // inserts that omit the column.
            migrationBuilder.AddColumn<string>(
                name: "SayadiName",
                table: "Acc_ReceptionCheck",
                maxLength: 100,
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "((''))");

            // Existing rows end up with 0 here, the same as Sayadi_NationalCode above.
            migrationBuilder.AddColumn<long>(
                name: "SayadiNationalCode",
                table: "Acc_ReceptionCheck",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<string>(
                name: "SayadiName",
                table: "Acc_PardakhtCheckSh",
                maxLength: 100,
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "((''))");

            migrationBuilder.AddColumn<long>(
                name: "SayadiNationalCode",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<string>(
                name: "SayadiName",
                table: "Acc_PardakhtCheckM",
                maxLength: 100,
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "((''))");

            migrationBuilder.AddColumn<long>(
                name: "SayadiNationalCode",
                table: "Acc_PardakhtCheckM",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0L);
        }

        /// <summary>
        /// Reverting drops all nine columns that Up added and then recreates the six it dropped.
        /// The restored columns come back filled with 0 or an empty string, not with their earlier
        /// contents.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn("Sayadi_Identity", "Acc_ViewCheckM", "Dbo");

            migrationBuilder.DropColumn("Sayadi_Name", "Acc_ViewCheckM", "Dbo");

            migrationBuilder.DropColumn("Sayadi_NationalCode", "Acc_ViewCheckM", "Dbo");

            migrationBuilder.DropColumn("SayadiName", "Acc_ReceptionCheck", "Dbo");

            migrationBuilder.DropColumn("SayadiNationalCode", "Acc_ReceptionCheck", "Dbo");

            migrationBuilder.DropColumn("SayadiName", "Acc_PardakhtCheckSh", "Dbo");

            migrationBuilder.DropColumn("SayadiNationalCode", "Acc_PardakhtCheckSh", "Dbo");

            migrationBuilder.DropColumn("SayadiName", "Acc_PardakhtCheckM", "Dbo");

            migrationBuilder.DropColumn("SayadiNationalCode", "Acc_PardakhtCheckM", "Dbo");

            // The explicit types bigint and nvarchar(100) pin the SQL Server column types instead
            // of leaving them to provider mapping.
            migrationBuilder.AddColumn<long>(
                name: "NationalCode",
                table: "Acc_ReceptionCheck",
                type: "bigint",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<string>(
                name: "PardazandeName",
                table: "Acc_ReceptionCheck",
                type: "nvarchar(100)",
                maxLength: 100,
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "((''))");

            migrationBuilder.AddColumn<long>(
                name: "NationalCode",
                table: "Acc_PardakhtCheckSh",
                type: "bigint",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<string>(
                name: "PardazandeName",
                table: "Acc_PardakhtCheckSh",
                type: "nvarchar(100)",
                maxLength: 100,
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "((''))");

            // GirandeName exists only on Acc_PardakhtCheckM. It is restored there alongside
            // NationalCode, but with no PardazandeName, matching the drops at the start of Up.
            migrationBuilder.AddColumn<string>(
                name: "GirandeName",
                table: "Acc_PardakhtCheckM",
                type: "nvarchar(100)",
                maxLength: 100,
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "((''))");

            migrationBuilder.AddColumn<long>(
                name: "NationalCode",
                table: "Acc_PardakhtCheckM",
                type: "bigint",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0L);
        }
    }
}
