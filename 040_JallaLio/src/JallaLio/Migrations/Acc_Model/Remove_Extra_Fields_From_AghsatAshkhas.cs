/*
 * Removes eleven columns from the Dbo.Acc_AghsatAshkhas table as an Entity Framework Core
 * migration bound to Acc_ModelContext, and can put them back on rollback. Up drops each column in
 * turn, and Down re-adds the same columns with their SQL types and nullability. EF Core uses the
 * numeric prefix of the Migration attribute's id to decide when this migration runs relative to
 * the others for the same context. Down restores only the table's shape. Values held in the
 * dropped columns are gone once Up has run, so a rollback leaves NULL, or the stated default, in
 * every existing row.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210726070840_Remove_Extra_Fields_From_AghsatAshkhas")]
    public partial class Remove_Extra_Fields_From_AghsatAshkhas : Migration
    {
        /// <summary>
        /// Each DropColumn names the same table and schema, so every call acts on
        /// Dbo.Acc_AghsatAshkhas. None of the dropped columns is used by the others here, so their
        /// order has no effect on the result.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Code",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateSarResidSh",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "FullCode",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "FullName",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ReceptionDateM",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ReceptionDateSh",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ReceptionDescription",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ReceptionId2",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ReceptionSanadNo",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ReceptionSum",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "UserName",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");
        }

        /// <summary>
        /// Down re-adds the columns in the same order Up dropped them. Each type and nullable flag
        /// must match the model as it stood before this migration, or the schema and the model
        /// snapshot will disagree after a rollback.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<string>(
                name: "Code",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DateSarResidSh",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "FullCode",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "FullName",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                type: "nvarchar(max)",
                nullable: true);

            // ReceptionDateM is the only column restored as datetime. Because it is nullable,
            // existing rows come back with NULL instead of a date.
            migrationBuilder.AddColumn<System.DateTime>(
                name: "ReceptionDateM",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                type: "datetime",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ReceptionDateSh",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ReceptionDescription",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                type: "nvarchar(max)",
                nullable: true);

            // A non-nullable column added to a table that already has rows needs a value for those
            // rows. Here every existing row gets 0.
            migrationBuilder.AddColumn<int>(
                name: "ReceptionId2",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "ReceptionSanadNo",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                type: "nvarchar(max)",
                nullable: true);

            // decimal(18, 3) keeps 18 digits in total, 3 of them after the point. That leaves 15
            // integer digits, so 123456789012345.678 fits. As with ReceptionId2, defaultValue 0m
            // fills rows that already exist.
            migrationBuilder.AddColumn<decimal>(
                name: "ReceptionSum",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            // UserName is the last column restored, as nullable nvarchar(max), which matches how
            // the other text columns come back.
            migrationBuilder.AddColumn<string>(
                name: "UserName",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                type: "nvarchar(max)",
                nullable: true);
        }
    }
}
