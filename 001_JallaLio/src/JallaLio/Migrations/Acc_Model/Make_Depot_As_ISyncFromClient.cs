/*
 * An Entity Framework Core migration for the Acc_ModelContext model that adds six columns to the
 * Dbo.Acc_Depot table. Up adds them and Down drops the same six columns again, so the two methods
 * undo each other.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210522052215_Make_Depot_As_ISyncFromClient")]
    public partial class Make_Depot_As_ISyncFromClient : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // DeliveryDate is nullable with an explicit SQL type of datetime, so rows already in
            // the table get NULL.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_Depot",
                type: "datetime",
                nullable: true);

            // DeliveryId is not nullable, so defaultValue 0 fills every existing row; without a
            // default the database could not add a NOT NULL column to a table that already holds
            // rows.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_Depot",
                nullable: false,
                defaultValue: 0);

            // No length or SQL type is given for the string columns, so the database provider
            // picks their type.
            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_Depot",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_Depot",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_Depot",
                nullable: true);

            // The (short) cast makes the default value a short, which matches the column's type.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_Depot",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <summary>
        /// Dropping these columns deletes any data stored in them, so rolling back loses those
        /// values.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_Depot");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_Depot");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_Depot");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_Depot");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_Depot");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_Depot");
        }
    }
}
