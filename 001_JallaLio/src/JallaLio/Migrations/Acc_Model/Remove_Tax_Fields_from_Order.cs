/*
 * Entity Framework Core migration for the Acc_ModelContext model. Up runs a SQL script stored in
 * the project resources, then removes seven tax columns from Dbo.Acc_Order. Down adds those seven
 * columns back with their former SQL types and lengths. The migrations runner calls both methods,
 * and the id in the Migration attribute sets this migration's place among the others.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;
using JallaLio.Properties;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231121125913_Remove_Tax_Fields_from_Order")]
    public partial class Remove_Tax_Fields_from_Order : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The script runs before any DropColumn, so all seven columns still exist while it
            // executes; moving it below the drops would leave it facing a table without them.
            migrationBuilder.Sql(Resources.InsertTaxOdrerLog);
            // Each drop deletes the column's stored values along with it, and Down cannot bring
            // those values back.
            migrationBuilder.DropColumn(
                name: "TaxOrderId",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TaxRefrenceNumber",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TaxResult",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TaxResultErrorCode",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TaxResultMessage",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TaxSendDate",
                table: "Acc_Order",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TaxUid",
                table: "Acc_Order",
                schema: "Dbo");
        }

        /// <summary>
        /// Down restores only the schema: the columns return empty, and no step here reverses the
        /// resource script run in Up.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<string>(
                name: "TaxOrderId",
                table: "Acc_Order",
                schema: "Dbo",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "TaxRefrenceNumber",
                table: "Acc_Order",
                schema: "Dbo",
                type: "nvarchar(200)",
                maxLength: 200,
                nullable: true);

            // TaxResult is the only re-added column that is not nullable, so every existing row
            // receives the default 0 when it is added.
            migrationBuilder.AddColumn<short>(
                name: "TaxResult",
                table: "Acc_Order",
                schema: "Dbo",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<string>(
                name: "TaxResultErrorCode",
                table: "Acc_Order",
                schema: "Dbo",
                type: "nvarchar(200)",
                maxLength: 200,
                nullable: true);

            // Stored as nvarchar(max) with no maxLength, unlike the other string columns, which
            // are capped at 50 or 200 characters.
            migrationBuilder.AddColumn<string>(
                name: "TaxResultMessage",
                table: "Acc_Order",
                schema: "Dbo",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "TaxSendDate",
                table: "Acc_Order",
                schema: "Dbo",
                type: "datetime",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "TaxUid",
                table: "Acc_Order",
                schema: "Dbo",
                type: "nvarchar(200)",
                maxLength: 200,
                nullable: true);
        }
    }
}
