/*
 * An Entity Framework Core migration that adds six nullable and non-nullable columns to the
 * Acc_VisitorArea table in the Dbo schema, and removes them when rolled back. Up adds the columns
 * and Down drops the same six by name, so any column added or renamed in one method has to be
 * matched in the other.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20221127103715_Make_VisitorArea_as_Sync")]
    public partial class Make_VisitorArea_as_Sync : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // DeliveryDate is stored with the datetime type and is nullable, so rows already in
            // the table get NULL.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_VisitorArea",
                type: "datetime",
                nullable: true);

            // DeliveryId cannot be null, so existing rows need a value; the default of 0 fills
            // them when the column is added.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_VisitorArea",
                nullable: false,
                defaultValue: 0);

            // No column type is given for the string columns, so the database provider's default
            // string mapping is used.
            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_VisitorArea",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_VisitorArea",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_VisitorArea",
                nullable: true);

            // ServerStatus is a non-nullable short, and every existing row starts at 0.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_VisitorArea",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a column discards the data stored in it, so rolling back loses any values
            // written since Up ran.
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_VisitorArea");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_VisitorArea");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_VisitorArea");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_VisitorArea");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_VisitorArea");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_VisitorArea");
        }
    }
}
