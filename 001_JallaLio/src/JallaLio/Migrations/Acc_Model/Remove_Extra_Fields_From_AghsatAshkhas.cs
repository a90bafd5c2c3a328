/*
 * Removes eleven columns from the Acc_AghsatAshkhas table in the Dbo schema and, on rollback, adds
 * them back with their earlier column types. The attributes tie this migration to Acc_ModelContext
 * and give it the identifier that Entity Framework Core records in its migrations history to
 * decide whether Up still needs to run. Up and Down are exact mirrors: every column dropped in Up
 * is re-created in Down.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210726070840_Remove_Extra_Fields_From_AghsatAshkhas")]
    public partial class Remove_Extra_Fields_From_AghsatAshkhas : Migration
    {
        /// <summary>
        /// Applies the schema change. Each DropColumn removes a column together with the values
        /// stored in it, and nothing here copies those values elsewhere, so any data in these
        /// columns is gone once this runs. The drops do not depend on each other, so their order
        /// does not matter.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every call names the schema explicitly as "Dbo". This must match the schema the
            // table was created under, or the column will not be found.
            migrationBuilder.DropColumn(
                name: "Code",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");

            migrationBuilder.DropColumn(
                name: "DateSarResidSh",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");

            migrationBuilder.DropColumn(
                name: "FullCode",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");

            migrationBuilder.DropColumn(
                name: "FullName",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");

            migrationBuilder.DropColumn(
                name: "ReceptionDateM",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");

            migrationBuilder.DropColumn(
                name: "ReceptionDateSh",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");

            migrationBuilder.DropColumn(
                name: "ReceptionDescription",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");

            migrationBuilder.DropColumn(
                name: "ReceptionId2",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");

            migrationBuilder.DropColumn(
                name: "ReceptionSanadNo",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");

            migrationBuilder.DropColumn(
                name: "ReceptionSum",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");

            migrationBuilder.DropColumn(
                name: "UserName",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Text columns come back as nullable nvarchar(max), so existing rows simply hold NULL
            // and need no default.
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

            // ReceptionDateM is the only date column here. It is nullable datetime, so existing
            // rows get NULL.
            migrationBuilder.AddColumn<DateTime>(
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

            // ReceptionId2 is NOT NULL. The database needs a value for rows that already exist, so
            // defaultValue 0 fills each of them.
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

            // decimal(18, 3) allows 18 digits in total, 3 of them after the point, for example
            // 123456789012345.678. Because the column is NOT NULL, existing rows receive 0m.
            migrationBuilder.AddColumn<decimal>(
                name: "ReceptionSum",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            // UserName follows the same nullable nvarchar(max) pattern as the other text columns.
            migrationBuilder.AddColumn<string>(
                name: "UserName",
                schema: "Dbo",
                table: "Acc_AghsatAshkhas",
                type: "nvarchar(max)",
                nullable: true);
        }
    }
}
