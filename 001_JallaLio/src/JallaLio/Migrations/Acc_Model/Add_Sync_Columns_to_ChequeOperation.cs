/*
 * Adds the same six columns to the Acc_ChequeShOperation and Acc_ChequeMOperation tables in the
 * Dbo schema, and removes them again on rollback. Up adds the six columns to the first table and
 * then to the second, in the same order. Down drops them in that same order. The DbContext
 * attribute ties the migration to Acc_ModelContext, so it runs only for that context's database.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220608134446_Add_Sync_Columns_to_ChequeOperation")]
    public partial class Add_Sync_Columns_to_ChequeOperation : Migration
    {
        /// <summary>
        /// Each table gets three nullable text columns, one nullable date column, and two
        /// non-nullable numeric columns. Rows that already exist get null in the nullable columns
        /// and the default in the others.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column type is pinned to "datetime" rather than left to the provider's default
            // mapping for DateTime. Existing rows get null here.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                type: "datetime",
                nullable: true);

            // The column is NOT NULL, so defaultValue 0 is what lets it be added to a table that
            // already holds rows. For example, a row that exists before Up reads DeliveryId = 0
            // afterwards.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                nullable: false,
                defaultValue: 0);

            // No type is given, so the column type comes from the provider's default mapping for
            // string.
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

            // The cast to short makes the default match the column's CLR type. Existing rows read
            // ServerStatus = 0.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                nullable: false,
                defaultValue: (short)0);

            // This repeats the same six definitions for the second table. A change to one table's
            // columns should be mirrored here so the two tables stay alike.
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
        /// Reverses Up column by column. Any data written to these columns is lost, and running Up
        /// again restores defaults or nulls, not the earlier values.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Each drop names its schema and table, matching the AddColumn calls, because the same
            // column names exist in both tables.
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

            // These drops remove the second table's copies of the six columns.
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
