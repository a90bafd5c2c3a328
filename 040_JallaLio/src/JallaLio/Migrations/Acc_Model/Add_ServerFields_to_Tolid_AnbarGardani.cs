/*
 * Adds the same six delivery and server-status columns to two tables, Acc_Tolid and
 * Acc_PrdAnbarGardani, in the Dbo schema. Up creates them and Down drops exactly the same twelve
 * columns, so the two methods must stay in step. The DbContext attribute ties this migration to
 * Acc_ModelContext, and the Migration id sets its place in the ordered migration history.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220507081317_Add_ServerFields_to_Tolid_AnbarGardani")]
    public partial class Add_ServerFields_to_Tolid_AnbarGardani : Migration
    {
        /// <summary>
        /// Columns added as nullable leave existing rows holding null. Columns added as
        /// non-nullable get an explicit default, so rows already in the table are filled with zero
        /// rather than making the ALTER fail.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The store type is given explicitly as "datetime" instead of leaving it to the
            // provider's default for DateTime.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_Tolid",
                type: "datetime",
                nullable: true);

            // DeliveryId is NOT NULL, so defaultValue 0 is what populates every existing row when
            // the column is created.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_Tolid",
                nullable: false,
                defaultValue: 0);

            // No store type is given for the string columns, so the provider's default string type
            // is used. Being nullable, existing rows get null.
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

            // The column name HostRefrenced must be spelled identically in Down, or the drop will
            // not find the column.
            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_Tolid",
                nullable: true);

            // The (short) cast keeps the default value's type matching the column's CLR type
            // short. ServerStatus starts at 0 for existing rows.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_Tolid",
                nullable: false,
                defaultValue: (short)0);

            // The same column set is repeated for the second table, with identical types,
            // nullability and defaults.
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

        /// <summary>
        /// Dropping the columns discards any delivery or status data stored in them. None of the
        /// columns depends on another here, so the drop order carries no constraint.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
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

            // These drops mirror the second half of Up for Acc_PrdAnbarGardani.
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

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani");
        }
    }
}
