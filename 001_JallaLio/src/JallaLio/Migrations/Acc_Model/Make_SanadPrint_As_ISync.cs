/*
 * Adds seven columns to the Dbo.Acc_SanadPrint table through Up and removes the same seven through
 * Down; Entity Framework Core runs these overrides for Acc_ModelContext. Because both methods name
 * the same columns, reverting restores the earlier column set, but any values stored in these
 * columns are lost.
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
    [Migration("20250522085333_Make_SanadPrint_As_ISync")]
    public partial class Make_SanadPrint_As_ISync : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // This column is nullable, so existing rows get NULL here. The explicit datetime store
            // type fixes the SQL type instead of leaving it to the provider's DateTime mapping.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                table: "Acc_SanadPrint",
                type: "datetime",
                schema: "Dbo",
                nullable: true);

            // A non-nullable column needs a value for rows already in the table. Each existing row
            // therefore reads DeliveryId 0, MobileLong 0 and ServerStatus 0 after Up.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                table: "Acc_SanadPrint",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);

            // No store type is given for the string columns, so the provider picks their SQL type
            // from its string mapping.
            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                table: "Acc_SanadPrint",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                table: "Acc_SanadPrint",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                table: "Acc_SanadPrint",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "MobileLong",
                table: "Acc_SanadPrint",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0L);

            // The (short) cast makes the default match the short column type; a plain 0 literal
            // would be an int.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                table: "Acc_SanadPrint",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a column discards its data, and Down does not copy those values anywhere
            // first.
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                table: "Acc_SanadPrint",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                table: "Acc_SanadPrint",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                table: "Acc_SanadPrint",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                table: "Acc_SanadPrint",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                table: "Acc_SanadPrint",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MobileLong",
                table: "Acc_SanadPrint",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                table: "Acc_SanadPrint",
                schema: "Dbo");
        }
    }
}
