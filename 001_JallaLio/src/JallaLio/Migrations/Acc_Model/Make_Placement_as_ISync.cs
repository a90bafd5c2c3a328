/*
 * Adds six columns to each of three tables in the Dbo schema (Acc_Reservation, Acc_Placement and
 * Acc_Hall) and removes them again on rollback. Up gives every table the same set: a nullable
 * delivery timestamp, a required integer DeliveryId, three nullable text columns and a required
 * short ServerStatus. Down drops exactly those eighteen columns, so a rollback discards any values
 * written to them. The DbContext attribute binds the migration to Acc_ModelContext, and the
 * Migration identifier sets where it runs among that context's migrations.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20260706070144_Make_Placement_as_ISync")]
    public partial class Make_Placement_as_ISync : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The store type is pinned to "datetime" instead of the provider's default mapping for
            // DateTime. Because the column is nullable, existing rows take NULL without needing a
            // default.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_Reservation",
                type: "datetime",
                nullable: true);

            // A non-nullable column added to a table that already holds rows needs a value for
            // those rows, so every existing reservation receives DeliveryId 0.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_Reservation",
                nullable: false,
                defaultValue: 0);

            // No store type is given, so the text columns use the provider's default string
            // mapping. Being nullable keeps existing rows valid with NULL.
            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_Reservation",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_Reservation",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_Reservation",
                nullable: true);

            // defaultValue is typed object, so the cast boxes a short rather than an int and
            // matches the column's CLR type. Existing rows start with ServerStatus 0.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_Reservation",
                nullable: false,
                defaultValue: (short)0);

            // Acc_Placement receives the same six columns with identical types, nullability and
            // defaults, so code reading these columns sees the same shape on each table.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_Placement",
                type: "datetime",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_Placement",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_Placement",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_Placement",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_Placement",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_Placement",
                nullable: false,
                defaultValue: (short)0);

            // Acc_Hall gets the third identical copy of the set. Keeping the three tables alike
            // means changing all three copies together, in Up and in Down.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_Hall",
                type: "datetime",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_Hall",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_Hall",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_Hall",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_Hall",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_Hall",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down reverses Up column by column. None of these columns carries an index or key in
            // Up, so dropping them in the same table order as they were added needs no extra
            // steps.
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_Reservation");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_Reservation");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_Reservation");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_Reservation");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_Reservation");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_Reservation");

            // Dropping a column deletes its data, so rolling back past this migration loses the
            // delivery and status values stored on placements.
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_Placement");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_Placement");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_Placement");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_Placement");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_Placement");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_Placement");

            // Down must name every column Up added. A column left out here would remain in
            // Acc_Hall after rollback and clash when Up is applied again and tries to add it.
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_Hall");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_Hall");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_Hall");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_Hall");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_Hall");

            // After this last drop, all three tables are back to their shape before Up.
            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_Hall");
        }
    }
}
