/*
 * Adds six nullable or defaulted columns to the Dbo.Acc_PrdSerial table in Up and drops the same
 * six in Down, so the migration can be applied and reverted. The Migration attribute's id places
 * it in Acc_ModelContext's migration sequence, which Entity Framework Core applies in id order.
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
    [Migration("20221008130910_Made_PrdSerail_as_ISyncFromClient2Server")]
    public partial class Made_PrdSerail_as_ISyncFromClient2Server : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows get NULL and no default is needed; the column type is
            // fixed to datetime rather than left to the provider.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "datetime",
                nullable: true);

            // Non-nullable, so defaultValue 0 fills existing rows; without it, adding a NOT NULL
            // column to a table that already has rows would fail.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                nullable: false,
                defaultValue: 0);

            // No type is given here or for the next two string columns, so the provider's default
            // string column type is used.
            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                nullable: true);

            // Stored as short, with (short)0 written into existing rows because the column is NOT
            // NULL.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverting discards all data held in these six columns.
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_PrdSerial");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_PrdSerial");
        }
    }
}
