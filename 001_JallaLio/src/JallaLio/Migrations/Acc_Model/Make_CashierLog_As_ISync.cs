/*
 * Adds six columns to the Dbo.Acc_CashiersLog table when the migration is applied and drops the
 * same six when it is rolled back. Entity Framework Core calls Up or Down with a MigrationBuilder.
 * The attributes tie the migration to Acc_ModelContext and give the identifier that orders it
 * among that context's migrations.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20210725072623_Make_CashierLog_As_ISync")]
    public partial class Make_CashierLog_As_ISync : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The SQL type is set to datetime here. The column is nullable, so rows that already
            // exist get null.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_CashiersLog",
                type: "datetime",
                nullable: true);

            // The column is NOT NULL, so defaultValue 0 is what fills rows that already exist.
            // Without a default, adding this column to a table that has rows would fail.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_CashiersLog",
                nullable: false,
                defaultValue: 0);

            // No SQL type is given, so the provider's default string type is used. Existing rows
            // get null.
            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_CashiersLog",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_CashiersLog",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_CashiersLog",
                nullable: true);

            // Rows that already exist get 0 through the default.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_CashiersLog",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <summary>
        /// Reverses Up by dropping the six columns, which deletes any data stored in them.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_CashiersLog");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_CashiersLog");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_CashiersLog");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_CashiersLog");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_CashiersLog");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_CashiersLog");
        }
    }
}
