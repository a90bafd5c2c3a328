/*
 * Adds formula-link columns to three production tables and changes one existing column, as an
 * Entity Framework Core schema migration; Down undoes both. Up gives each of Acc_Tolid_Mavad,
 * Acc_Tolid_Hazine and Acc_Tolid_Export a nullable TolidFormulaGuid and a non-null
 * TolidFormulaIndex. It also adds a non-null Type column to Acc_Tolid_Hazine and lets that table's
 * TafsilGuid hold nulls. Down drops the seven added columns and makes TafsilGuid required again.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211109095919_Add_FormulGuid_To_TolidDetails")]
    public partial class Add_FormulGuid_To_TolidDetails : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable Guid columns can be added to tables that already hold rows without a
            // default; those rows simply get null here.
            migrationBuilder.AddColumn<Guid>(
                name: "TolidFormulaGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Mavad",
                nullable: true);

            // A non-null column added to a populated table needs a default, so every existing row
            // gets index 0.
            migrationBuilder.AddColumn<short>(
                name: "TolidFormulaIndex",
                schema: "Dbo",
                table: "Acc_Tolid_Mavad",
                nullable: false,
                defaultValue: (short)0);

            // The old CLR type and store type describe the column as it was (a required
            // uniqueidentifier), so the provider can emit the ALTER that drops the NOT NULL
            // constraint.
            migrationBuilder.AlterColumn<Guid>(
                name: "TafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            migrationBuilder.AddColumn<Guid>(
                name: "TolidFormulaGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "TolidFormulaIndex",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine",
                nullable: false,
                defaultValue: (short)0);

            // Existing cost rows all start with Type 0, the same default as the index columns.
            migrationBuilder.AddColumn<short>(
                name: "Type",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<Guid>(
                name: "TolidFormulaGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Export",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "TolidFormulaIndex",
                schema: "Dbo",
                table: "Acc_Tolid_Export",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <summary>
        /// Drops each column that Up added, then restores TafsilGuid last, reversing Up's change to
        /// that column.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "TolidFormulaGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Mavad");

            migrationBuilder.DropColumn(
                name: "TolidFormulaIndex",
                schema: "Dbo",
                table: "Acc_Tolid_Mavad");

            migrationBuilder.DropColumn(
                name: "TolidFormulaGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine");

            migrationBuilder.DropColumn(
                name: "TolidFormulaIndex",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine");

            migrationBuilder.DropColumn(
                name: "Type",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine");

            migrationBuilder.DropColumn(
                name: "TolidFormulaGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Export");

            migrationBuilder.DropColumn(
                name: "TolidFormulaIndex",
                schema: "Dbo",
                table: "Acc_Tolid_Export");

            // Making the column non-null again only succeeds if no row of Acc_Tolid_Hazine has a
            // null TafsilGuid when Down runs.
            migrationBuilder.AlterColumn<Guid>(
                name: "TafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine",
                type: "uniqueidentifier",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);
        }
    }
}
