/*
 * Adds the same six columns to two tables in the Dbo schema, Acc_Tolid and Acc_PrdAnbarGardani,
 * and removes them again on rollback. Entity Framework Core runs Up when the database migrates
 * forward past this migration and Down when it is reverted. The DbContext attribute ties the
 * migration to Acc_ModelContext. Down mirrors Up column for column, so both tables end with
 * matching schemas either way. Rows that already exist get null in the nullable columns and zero
 * in the two required numeric ones.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;


namespace JallaLio.Migrations.Acc_Model
{
    /* <inheritdoc /> */
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220507081317_Add_ServerFields_to_Tolid_AnbarGardani")]
    public partial class Add_ServerFields_to_Tolid_AnbarGardani : Migration
    {
        /* <inheritdoc /> */
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // DeliveryDate is pinned to the SQL datetime type instead of the provider's default
            // DateTime mapping. It is nullable, so existing rows need no value.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_Tolid",
                type: "datetime",
                nullable: true);

            // DeliveryId is required, so the default is what lets it be added to a table that
            // already holds rows; each of those rows gets 0.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_Tolid",
                nullable: false,
                defaultValue: 0);

            // No store type is given for the string columns, so the provider's default string
            // mapping applies and values may be null.
            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_Tolid",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_Tolid",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_Tolid",
                nullable: true);

            // ServerStatus is required like DeliveryId. The (short) cast makes the default match
            // the column's short type, so existing rows start at status 0.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_Tolid",
                nullable: false,
                defaultValue: (short)0);

            // These six definitions repeat those above for Acc_Tolid, which keeps the two tables'
            // new columns identical.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                type: "datetime",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                nullable: false,
                defaultValue: (short)0);
        }

        /* <inheritdoc /> */
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rollback drops each column Up created, and the data stored in them is lost. The
            // order follows Up, but it does not matter because no column depends on another.
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani");

            // Once this last drop runs, both tables are back to the columns they had before Up.
            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani");
        }
    }
}
