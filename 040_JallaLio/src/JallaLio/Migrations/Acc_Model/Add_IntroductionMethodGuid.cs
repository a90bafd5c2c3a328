/*
 * An Entity Framework Core migration that adds ten columns to four tables in the Dbo schema: six
 * to Acc_SanadStatusReport, one to Acc_ProductVahed, one to Acc_Order and two to Acc_Customer. Up
 * adds the columns and Down drops the same ten, so the two methods must list the same set. Each
 * non-nullable column carries a default that fills rows already in the table.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20221119110010_Add_IntroductionMethodGuid")]
    public partial class Add_IntroductionMethodGuid : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The only column given an explicit store type; the others use the provider's default
            // mapping for their CLR type. Being nullable, existing rows get NULL.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_SanadStatusReport",
                type: "datetime",
                nullable: true);

            // A NOT NULL column added to a table that already has rows needs a default, so every
            // existing row gets 0 here.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_SanadStatusReport",
                nullable: false,
                defaultValue: 0);

            // No type or maximum length is given, so this string column takes the provider's
            // default string mapping and starts as NULL in existing rows.
            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_SanadStatusReport",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_SanadStatusReport",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_SanadStatusReport",
                nullable: true);

            // The (short) cast keeps the default the same CLR type as the column; a bare 0 would
            // be an int.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_SanadStatusReport",
                nullable: false,
                defaultValue: (short)0);

            // Existing rows get false.
            migrationBuilder.AddColumn<bool>(
                name: "DecimalSales",
                schema: "Dbo",
                table: "Acc_ProductVahed",
                nullable: false,
                defaultValue: false);

            // A nullable Guid with no foreign key or index declared here, so existing orders start
            // with NULL and nothing checks the value against another table.
            migrationBuilder.AddColumn<Guid>(
                name: "IntroductionMethodGuid",
                schema: "Dbo",
                table: "Acc_Order",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "GlobaAreaGuid",
                schema: "Dbo",
                table: "Acc_Customer",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "GlobaCityGuid",
                schema: "Dbo",
                table: "Acc_Customer",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a column deletes whatever data it holds, so running Down and then Up
            // restores the columns but not their values.
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                schema: "Dbo",
                table: "Acc_SanadStatusReport");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                schema: "Dbo",
                table: "Acc_SanadStatusReport");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                schema: "Dbo",
                table: "Acc_SanadStatusReport");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                schema: "Dbo",
                table: "Acc_SanadStatusReport");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                schema: "Dbo",
                table: "Acc_SanadStatusReport");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                schema: "Dbo",
                table: "Acc_SanadStatusReport");

            migrationBuilder.DropColumn(
                name: "DecimalSales",
                schema: "Dbo",
                table: "Acc_ProductVahed");

            migrationBuilder.DropColumn(
                name: "IntroductionMethodGuid",
                schema: "Dbo",
                table: "Acc_Order");

            migrationBuilder.DropColumn(
                name: "GlobaAreaGuid",
                schema: "Dbo",
                table: "Acc_Customer");

            migrationBuilder.DropColumn(
                name: "GlobaCityGuid",
                schema: "Dbo",
                table: "Acc_Customer");
        }
    }
}
