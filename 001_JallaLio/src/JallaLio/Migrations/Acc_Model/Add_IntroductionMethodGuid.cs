/*
 * An Entity Framework Core migration bound to Acc_ModelContext that adds ten columns to four
 * tables in the Dbo schema. Up adds six delivery and status columns to Acc_SanadStatusReport, a
 * flag to Acc_ProductVahed, a Guid to Acc_Order and two Guids to Acc_Customer. Down drops exactly
 * those columns, which returns the schema to its prior shape. Columns declared non-nullable carry
 * a default value so that rows already in the tables receive one.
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
    [Migration("20221119110010_Add_IntroductionMethodGuid")]
    public partial class Add_IntroductionMethodGuid : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The store type is fixed to datetime here instead of being left to the provider's
            // mapping for DateTime; being nullable, existing rows get NULL.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                table: "Acc_SanadStatusReport",
                type: "datetime",
                schema: "Dbo",
                nullable: true);

            // Non-nullable, so the default of 0 is what every existing row receives; without a
            // default, adding a NOT NULL column to a table that already has rows would fail.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                table: "Acc_SanadStatusReport",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);

            // String columns without a type or length get the provider's default string type;
            // these are nullable, so existing rows hold NULL.
            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                table: "Acc_SanadStatusReport",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                table: "Acc_SanadStatusReport",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                table: "Acc_SanadStatusReport",
                schema: "Dbo",
                nullable: true);

            // The default is cast to short so that its type matches the column's CLR type;
            // existing rows get 0.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                table: "Acc_SanadStatusReport",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            // Existing product rows get false for this new flag.
            migrationBuilder.AddColumn<bool>(
                name: "DecimalSales",
                table: "Acc_ProductVahed",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            // Only the column is added; this migration creates no index or foreign key for it.
            migrationBuilder.AddColumn<Guid>(
                name: "IntroductionMethodGuid",
                table: "Acc_Order",
                schema: "Dbo",
                nullable: true);

            // Both customer Guid columns are nullable, so no default is needed for existing rows.
            migrationBuilder.AddColumn<Guid>(
                name: "GlobaAreaGuid",
                table: "Acc_Customer",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "GlobaCityGuid",
                table: "Acc_Customer",
                schema: "Dbo",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Each drop undoes one AddColumn from Up, and any values stored in these columns are
            // lost on rollback.
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                table: "Acc_SanadStatusReport",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                table: "Acc_SanadStatusReport",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                table: "Acc_SanadStatusReport",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                table: "Acc_SanadStatusReport",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                table: "Acc_SanadStatusReport",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                table: "Acc_SanadStatusReport",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DecimalSales",
                table: "Acc_ProductVahed",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "IntroductionMethodGuid",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "GlobaAreaGuid",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "GlobaCityGuid",
                table: "Acc_Customer",
                schema: "Dbo");
        }
    }
}
