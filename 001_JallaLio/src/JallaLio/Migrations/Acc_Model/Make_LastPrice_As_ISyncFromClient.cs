/*
 * Schema migration for the Acc_LastPrice table in the Dbo schema: Up adds seven columns (a
 * delivery date, id, message and short message, a Guid, HostRefrenced and ServerStatus), and Down
 * drops the same seven, returning the table to its earlier shape. The attributes tie the migration
 * to Acc_ModelContext and give the migration id that Entity Framework Core records in its history
 * once the migration has run.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210522062553_Make_LastPrice_As_ISyncFromClient")]
    public partial class Make_LastPrice_As_ISyncFromClient : Migration
    {
        /// <summary>
        /// Every non-nullable column gets a default so the column can be added to a table that
        /// already holds rows; the nullable columns leave existing rows with NULL.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only this column sets an explicit store type; the others take the provider's default
            // mapping for their CLR type.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_LastPrice",
                type: "datetime",
                nullable: true);

            // Rows already in the table receive 0 here, and ServerStatus below fills them the same
            // way.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_LastPrice",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_LastPrice",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_LastPrice",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "Guid",
                schema: "Dbo",
                table: "Acc_LastPrice",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_LastPrice",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_LastPrice",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <summary>
        /// Down drops the same seven columns Up added, so running it discards any data written to
        /// them since.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_LastPrice");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_LastPrice");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_LastPrice");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_LastPrice");

            migrationBuilder.DropColumn(
                name: "Guid",
                schema: "Dbo",
                table: "Acc_LastPrice");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_LastPrice");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_LastPrice");
        }
    }
}
