/*
 * Changes the schema for cheque operation records through an Entity Framework Core migration: Up
 * replaces three columns of Acc_ChequeMOperation with a description, two nullable flags and an
 * old/new state pair, and adds a nullable date to Acc_SanadDet. Down reverses every step so the
 * model snapshot tied to Acc_ModelContext can be rolled back. Both methods run against the "Dbo"
 * schema.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220516053951_Fix_ChequeMOperation")]
    public partial class Fix_ChequeMOperation : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old columns are dropped before any new ones are added, so whatever BeforeSt, Id2
            // and Operation held is discarded here and is not carried into OldState or NewState.
            migrationBuilder.DropColumn(
                name: "BeforeSt",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");

            migrationBuilder.DropColumn(
                name: "Id2",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");

            migrationBuilder.DropColumn(
                name: "Operation",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");

            // This is the only change to Acc_SanadDet; it is nullable, so existing rows simply get
            // null.
            migrationBuilder.AddColumn<DateTime>(
                name: "DateSarresid",
                schema: "Dbo",
                table: "Acc_SanadDet",
                type: "datetime",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Description",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "IsCreditTafsilAffective",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "IsDebitTafsilAffective",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: true);

            // NewState is the only added column that is non-nullable, so existing rows need the
            // default; every current row starts with NewState 0.
            migrationBuilder.AddColumn<int>(
                name: "NewState",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "OldState",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: true);
        }

        /// <summary>
        /// Drops the added columns first and then re-creates the removed ones, mirroring Up in
        /// reverse so that applying Up then Down leaves the same set of columns.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "DateSarresid",
                schema: "Dbo",
                table: "Acc_SanadDet");

            migrationBuilder.DropColumn(
                name: "Description",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");

            migrationBuilder.DropColumn(
                name: "IsCreditTafsilAffective",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");

            migrationBuilder.DropColumn(
                name: "IsDebitTafsilAffective",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");

            migrationBuilder.DropColumn(
                name: "NewState",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");

            migrationBuilder.DropColumn(
                name: "OldState",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");

            // The restored columns are non-nullable with default 0, so after a rollback every
            // existing row reads 0 in BeforeSt, Id2 and Operation rather than its earlier value.
            migrationBuilder.AddColumn<short>(
                name: "BeforeSt",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<int>(
                name: "Id2",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "Operation",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                type: "int",
                nullable: false,
                defaultValue: 0);
        }
    }
}
