/*
 * Extends the Dbo.Acc_Cashier table with seven columns and removes them again on rollback, as an
 * Entity Framework Core schema migration. Up adds the columns, and Down drops the same seven by
 * name, so the two lists must stay matched. Neither method moves or converts data. Existing rows
 * simply receive the default or null given for each column.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210520111000_Make_Cashier_As_ISyncFromClientToServer")]
    public partial class Make_Cashier_As_ISyncFromClientToServer : Migration
    {
        /// <summary>
        /// Runs when the migration is applied, and each AddColumn becomes its own schema operation
        /// on Dbo.Acc_Cashier.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable with an explicit datetime store type, so existing rows get null instead of
            // a default date.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_Cashier",
                type: "datetime",
                nullable: true);

            // Non-nullable, so existing rows need a value and every current cashier row is filled
            // with 0.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: false,
                defaultValue: 0);

            // With no store type given, this string column takes the provider's default string
            // mapping and starts as null in existing rows.
            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: true);

            // Non-nullable as well, so existing rows start at (short)0.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<string>(
                name: "Setting",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: true);
        }

        /// <summary>
        /// Reverses Up, and dropping these columns discards whatever values were stored in them.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "Setting",
                schema: "Dbo",
                table: "Acc_Cashier");
        }
    }
}
