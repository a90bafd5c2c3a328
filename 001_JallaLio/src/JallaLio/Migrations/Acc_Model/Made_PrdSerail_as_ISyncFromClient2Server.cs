/*
 * Entity Framework Core migration that extends the Dbo.Acc_PrdSerial table with six delivery and
 * server-status columns in Up and removes them again in Down. The DbContext attribute binds it to
 * Acc_ModelContext, and the migration id string decides where it runs in the migration sequence.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221008130910_Made_PrdSerail_as_ISyncFromClient2Server")]
    public partial class Made_PrdSerail_as_ISyncFromClient2Server : Migration
    {
        /// <summary>
        /// Applies the schema change; each column is added to rows that already exist in the table.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows simply hold NULL here.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                type: "datetime",
                nullable: true);

            // Non-nullable, so defaultValue 0 is what gives existing rows a value when the column
            // is added.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                nullable: false,
                defaultValue: 0);

            // No column type is given, so the provider's default string mapping applies to this
            // and the next two text columns.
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

            // The default is cast to short so it matches the column's generic type; existing rows
            // get 0.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_PrdSerial",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <summary>
        /// Reverses Up by dropping the same six columns, so any data stored in them is lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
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
