/*
 * Adds the same six delivery and status columns to the two tables Acc_ChequeShOperation and
 * Acc_ChequeMOperation in the Dbo schema, and removes them again on rollback. Entity Framework
 * Core runs Up when this migration is applied and Down when the database is migrated back past it.
 * The attributes tie the migration to Acc_ModelContext, and the timestamp in the migration id
 * fixes its place in the apply order. Each column is added or dropped on its own, so no step
 * depends on another.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220608134446_Add_Sync_Columns_to_ChequeOperation")]
    public partial class Add_Sync_Columns_to_ChequeOperation : Migration
    {
        /// <summary>
        /// Alters existing tables in place; rows already present get NULL in the nullable columns
        /// and the given default in the non-nullable ones.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The store type is given explicitly as datetime rather than left to the provider's
            // choice for DateTime, and the column is nullable, so existing rows start with no
            // date.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                type: "datetime",
                nullable: true);

            // Non-nullable, so every existing row needs a value; the defaultValue makes each one
            // start at 0.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                nullable: false,
                defaultValue: 0);

            // With no type or length given, the provider picks its default store type for strings;
            // nullable, so existing rows hold NULL.
            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                nullable: true);

            // defaultValue is typed object, so the literal is cast to short to match the column's
            // CLR type instead of boxing an int; existing rows start at 0.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                nullable: false,
                defaultValue: (short)0);

            // Repeats the six additions for the second table with identical names, types,
            // nullability and defaults, so the two tables end with the same new columns.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                type: "datetime",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <summary>
        /// Undoes Up by dropping all twelve added columns; any values written to them since the
        /// migration was applied are lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_ChequeShOperation");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_ChequeShOperation");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_ChequeShOperation");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_ChequeShOperation");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_ChequeShOperation");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_ChequeShOperation");

            // Drops the second table's six columns, matching the second half of Up.
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");
        }
    }
}
