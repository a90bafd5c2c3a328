/*
 * Adds seven columns to the Dbo.Acc_Evaluation table when the migration is applied and drops the
 * same seven when it is reverted. EF Core calls Up when migrating forward and Down when rolling
 * back, so Down must name exactly the columns Up creates, with matching schema and table names.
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
    [Migration("20250405073946_Fix_Evaluation")]
    public partial class Fix_Evaluation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Given an explicit datetime store type and marked nullable, so rows already in the
            // table simply hold NULL and no default is needed.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_Evaluation",
                type: "datetime",
                nullable: true);

            // A non-nullable column added to a table that may already have rows needs a default,
            // so every existing row gets 0 here.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_Evaluation",
                nullable: false,
                defaultValue: 0);

            // No store type is given, so the database provider picks its default string column
            // type; being nullable, existing rows hold NULL.
            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_Evaluation",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_Evaluation",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_Evaluation",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "Id2",
                schema: "Dbo",
                table: "Acc_Evaluation",
                nullable: false,
                defaultValue: 0);

            // Same default-zero rule as the int columns, with the cast to short so the default
            // matches the column's CLR type.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_Evaluation",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a column discards its data, so rolling back and then reapplying leaves
            // these columns holding their defaults or NULL, not the earlier values.
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_Evaluation");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_Evaluation");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_Evaluation");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_Evaluation");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_Evaluation");

            migrationBuilder.DropColumn(
                name: "Id2",
                schema: "Dbo",
                table: "Acc_Evaluation");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_Evaluation");
        }
    }
}
